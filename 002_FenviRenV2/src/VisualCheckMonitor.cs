/*
 * A panel that slides in and prints VisualCheck's sizing values every frame. Start and ButtonOpen
 * tween it to x = 240, and ButtonClose tweens it to x = -235, each over 0.5 seconds. buttonOpen
 * shows only after the panel has moved to -235. Each label pairs a value read from visualCheck
 * with text naming the formula behind it. The result lines stay blank until visualCheck.eyeValue
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VisualCheckMonitor : MonoBehaviour
{
    public VisualCheck visualCheck;

    public Button buttonOpen;
    public Button buttonClose;

    public RectTransform grid;

    public Text txtE;

    public Text txtDPI;
    public Text txtDPMM;

    public Text txtUIW;
    public Text txtUIH;

    public Text txtScreenW;
    public Text txtScreenH;

    public Text txtWPP;
    public Text txtHPP;

    public Text txtPixel;

    public Text txt_unit_w;
    public Text txt_unit_h;

    public Text txtDistance;

    public Text txtValue1;
    public Text txtValue2;

    public Text txt_mm;
    public Text txt_pixel;
    public Text txt_ui;

    void Start()
    {
        Debug.Log("DebuggerPanel Start !");
        var rt = GetComponent<RectTransform>();
        // buttonOpen is hidden only when the slide finishes, whereas ButtonOpen hides it at once.
        rt.DOAnchorPosX(240, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(false);
        });;
    }

    void Update()
    {
        // Values are read live each frame, so changes to visualCheck appear without any refresh
        // call.
        txtE.text = $"[ 1米远时 1.0的E多少毫米大小 E ] {visualCheck.E} (毫米)";

        txtDPI.text = $"[ 屏幕每英寸多少像素 DPI ] {Screen.dpi} (像素/英寸)";
        txtDPMM.text = $"[ DPI/2.54/10  DPMM ]{visualCheck.dpmm} (像素/毫米)";

        txtUIW.text = $"[UI的逻辑分辨率水平] {visualCheck.canvas.GetComponent<RectTransform>().sizeDelta.x} (单位)";
        txtUIH.text = $"[UI的逻辑分辨率垂直] {visualCheck.canvas.GetComponent<RectTransform>().sizeDelta.y} (单位)";

        txtScreenW.text = $"[系统分辨率] {Screen.width} (像素)";
        txtScreenH.text = $"[系统分辨率] {Screen.height} (像素)";

        txtWPP.text = $"[水平每像素多少UI单位 WPP = UI的逻辑分辨率水平/系统分辨率] {visualCheck.wpp} (单位/像素)";
        txtHPP.text = $"[垂直每像素多少UI单位 HPP = UI的逻辑分辨率垂直/系统分辨率] {visualCheck.hpp} (单位/像素)";

        txtPixel.text = $"[1.0的E在此设备的像素数量 pixel = E * DPMM ] {visualCheck.pixel}";
        txt_unit_w.text = $"[1.0的E在此设备的UI单位水平 unit_w = pixel * WPP ]{visualCheck.unit_w}";
        txt_unit_h.text = $"[1.0的E在此设备的UI单位垂直 unit_h = pixel * WPP ]{visualCheck.unit_h}";
        txtDistance.text = $"[检测距离distance] {visualCheck.distance} (米)";

        // Without an eye value, the five result lines are cleared rather than left showing an
        // earlier result.
        if (visualCheck.eyeValue == null)
        {
            txtValue1.text = "";

            txtValue2.text = "";

            txt_mm.text = "";
            txt_pixel.text = "";
            txt_ui.text = "";
        }
        else
        {
            txtValue1.text = $"[视力值 五分记录法] " + visualCheck.eyeValue.value1;

            txtValue2.text = $@"[视力值 小数记录法] " + visualCheck.eyeValue.value2;

            txt_mm.text = $"[大小] = {visualCheck.eyeValue.w_mm}[毫米]  (E / 视力值 * 检测距离)";
            txt_pixel.text = $"[大小] = {visualCheck.eyeValue.w_pixel}[像素]  (pixel / 视力值 * 检测距离)";
            txt_ui.text = $"[大小] = {visualCheck.eyeValue.w_ui}[Canvas 单位](unit_w / 视力值 * 检测距离)";
        }
    }

    public void ButtonClose()
    {
        var rt = GetComponent<RectTransform>();
        // The open button reappears only after the panel has finished sliding out.
        rt.DOAnchorPosX(-235, 0.5f).OnComplete(() =>
        {
            buttonOpen.gameObject.SetActive(true);
        });;
    }

    public void ButtonOpen() 
    {

        var rt = GetComponent<RectTransform>();
        buttonOpen.gameObject.SetActive(false);
        rt.DOAnchorPosX(240, 0.5f);
    }
}
