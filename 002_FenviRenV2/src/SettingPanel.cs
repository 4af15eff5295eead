/*
 * Slide-out settings panel whose opening and closing tween its anchored x. A slider under Row6
 * turns logging on or off through the EnableLog value in Edata. Buttons upload or delete the log
 * file, and three toggles pick the server URL that Setting holds.
 */
using DG.Tweening;
using FenviRenV2.Bahaviour;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    public Button buttonOpen;
    public Button buttonClose;

    public RectTransform grid;

    Slider Log_Slider;
    Text Log_Text;

    public bool IsOPened = false;

    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;


    void Awake()
    {
        // Awake needs grid to hold Row6 with Slider and TextNum children.
        Log_Slider = grid.Find("Row6/Slider").GetComponent<Slider>();
        Log_Text = grid.Find("Row6/TextNum").GetComponent<Text>();

        Log_Slider.onValueChanged.AddListener(Log_Slider_VC);

    }


    void Start()
    {
    }

    void Update()
    {
    }

    public void Log_Slider_VC(float v)
    {
        // The cast truncates, so 0.7 is stored as 0 and shown as off.
        var value = ((int)v).ToString();
        Edata.SetData("EnableLog", value);
        Log_Text.text = value == "0" ? "已关闭" : "已开启";
    }

    public void ButtonClose()
    {
        // The open button reappears, and IsOPened is cleared, only once the 0.3-second slide ends.
        GetComponent<RectTransform>().DOAnchorPosX(-235f, 0.3f).OnComplete(() =>
       {
           buttonOpen.gameObject.SetActive(true);
           IsOPened = false;
       });
    }

    public void ButtonOpen()
    {
        var rectTransform = GetComponent<RectTransform>();
        buttonOpen.gameObject.SetActive(false);
        rectTransform.DOAnchorPosX(240f, 0.3f);
        IsOPened = true;
        // int.Parse throws if the stored value is not an integer. Setting the slider value also
        // fires Log_Slider_VC when the value changes, which writes the same value back.
        var value = Edata.GetData("EnableLog", "0");
        Log_Slider.value = int.Parse(value);
        Log_Text.text = value == "0" ? "已关闭" : "已开启";

    }




    public void ButtonUploadLogClick()
    {
        Main.UploadLog();
    }

    public void ButtonCleanLogClick()
    {
        string lg = Application.persistentDataPath + "/lg.txt";
        if (System.IO.File.Exists(lg))
        {
            System.IO.File.Delete(lg);
            MessageBox.ShowMessageBox("已清理", null, null, MessageBox.Style.OK);
        }

        else
            MessageBox.ShowMessageBox("没有日志", null, null, MessageBox.Style.OK);
    }



    public void OnValueChanged1()
    {
        if (toggle1.isOn)
        {
            Setting.CurrentServerURL = Setting.URLServerChina;
        }
    }
    public void OnValueChanged2()
    {
        if (toggle2.isOn)
        {
            // Toggles 2 and 3 both use the stored TestServerURL, with the same fallback.
            Setting.CurrentServerURL = Edata.GetData("TestServerURL", "http://203.0.113.10:8085/api/");
        }
    }
    public void OnValueChanged3()
    {
        if (toggle3.isOn)
        {
            Setting.CurrentServerURL = Edata.GetData("TestServerURL", "http://203.0.113.10:8085/api/");
        }
    }

    public void OnOpenLogView()
    {
    }

    public void OnCloseLogView()
    {
    }
}
