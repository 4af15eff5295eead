/*
 * Enables or disables the skip button and the four direction buttons together, depending on
 * whether any of three panels is marked open. panel_change has to be called after a flag changes,
 * because nothing here watches the flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Random = UnityEngine.Random;

public class fusioncheck_main : MonoBehaviour
{
    public GameObject btnSkip, btnTop, btnBottom, btnLeft, btnRight;
    public bool panel_explain_open, panel_changetype_open, panel_finish_open;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void btn_enable()
    {
        Button btn_sk = btnSkip.GetComponent<Button>();
        Button btn_top = btnTop.GetComponent<Button>();
        Button btn_botm = btnBottom.GetComponent<Button>();
        Button btn_left = btnLeft.GetComponent<Button>();
        Button btn_right = btnRight.GetComponent<Button>();

        // Setting Button.enabled toggles only the component, so the buttons stay visible but
        // ignore clicks.
        btn_sk.enabled = true;
        btn_top.enabled = true;
        btn_botm.enabled = true;
        btn_left.enabled = true;
        btn_right.enabled = true;
    }
    public void btn_disable()
    {
        Button btn_sk = btnSkip.GetComponent<Button>();
        Button btn_top = btnTop.GetComponent<Button>();
        Button btn_botm = btnBottom.GetComponent<Button>();
        Button btn_left = btnLeft.GetComponent<Button>();
        Button btn_right = btnRight.GetComponent<Button>();

        btn_sk.enabled = false;
        btn_top.enabled = false;
        btn_botm.enabled = false;
        btn_left.enabled = false;
        btn_right.enabled = false;
    }
    public void panel_change()
    {
        // The buttons work only while all three panels are closed; any single open panel disables
        // all five.
        if (!panel_explain_open && !panel_changetype_open && !panel_finish_open)
        {
            btn_enable();
        }
        else
        {
            btn_disable();
        }
    }

}
