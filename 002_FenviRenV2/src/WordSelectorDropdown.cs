/*
 * Translates the dropdown's option texts and its Label caption once, in Start, through
 * TipsController.Text; the caption is done separately because editing option entries doesn't
 * rewrite the shown caption.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordSelectorDropdown : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Dropdown dropdown = this.GetComponent<Dropdown>();


        foreach (Dropdown.OptionData option in dropdown.options)
        {
            option.text = TipsController.Text(option.text);
        }

        Text txt = this.transform.Find("Label").GetComponent<Text>();
        txt.text = TipsController.Text(txt.text);


    }

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
