/*
 * Holds the index of the center sprite that buttons are compared against.
 */
using UnityEngine;

public class CenterAnimal_zhaoxiangtong : MonoBehaviour
{
    public int index;

    
}
