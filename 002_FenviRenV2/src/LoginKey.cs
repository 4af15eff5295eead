/*
 * Lets the Tab key move keyboard focus between the account and password input fields, starting on
 * the account field.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginKey : MonoBehaviour
{
    public GameObject tbxAcc;
    public GameObject tbxPwd;
    public int index = 0;
    void Start()
    {
        index = 0;
        tbxAcc.GetComponent<InputField>().ActivateInputField();
    }

    // Update is called once per frame
    void Update()
    {
        // index records only which field this script last focused. Clicking a field directly does
        // not update it, so the next Tab goes by index alone.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (index == 0)
            {
                index = 1;
                tbxPwd.GetComponent<InputField>().ActivateInputField();
            }
            else if (index == 1)
            {
                index = 0;
                tbxAcc.GetComponent<InputField>().ActivateInputField();
            }
        }
    }
}
