/*
 * Holds a message box's OK and Close buttons and message text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxUnit : MonoBehaviour
{
    public Button btnOK;
    public Button btnClose;
    public Text textMsg;


    void Start()
    {
        
    }

    void Update()
    {
    }
}
