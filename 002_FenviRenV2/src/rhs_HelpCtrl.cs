/*
 * Creates one instance of go on the first help click, then only reactivates that same instance on
 * later clicks.
 */
using UnityEngine;

public class rhs_HelpCtrl : MonoBehaviour
{
    public GameObject go;
    public GameObject currentGo;

    // Start is called before the first frame update
    void Start()
    {
        currentGo = null;
    }

    public void BtnHelpClick()
    {
        Debug.Log("Help  Help  Help");

        if(currentGo == null)
        {
            currentGo = Instantiate(go);
        }
        else
        {
            currentGo.SetActive(true);
        }
    }
}
