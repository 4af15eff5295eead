using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;



/// <summary>
/// Has no state; Start and Update leave the object unchanged.
/// </summary>
public class QW_Streach : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    private void Update()
    {
      
    }
}
