using UnityEngine;
using DG.Tweening;

public class stardetectiveGame : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
      
    }

    private void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
}
