/*
 * Carries the index that RefreshAnimal assigns from its shuffled order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Animal_zhaoxiangtong : MonoBehaviour
{
    public int index;



    
}
