/*
 * Fills the text with AccountInfo.userTypeContent each time the object becomes enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Data;
using FenviRenV2.Engine;

public class PersonalBasic : MonoBehaviour
{
    public Text Text;
    void Start()
    {

    }

    private void OnEnable()
    {
        Text.text = AccountInfo.userTypeContent;
    }

    void Update()
    {

    }
}
