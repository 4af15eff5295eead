/*
 * Builds a table of 13 visual-acuity levels and computes the optotype size for each in
 * millimetres, screen pixels and canvas units at a test distance. Awake derives pixels per
 * millimetre from Screen.dpi and canvas units per pixel, fills the table and calls RefreshList.
 * Next, Zero and IsDone move a cursor through the table in ascending order. Five DebuggerClick
 * calls open a monitor panel that receives this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisualCheck : MonoBehaviour
{
    /// <summary>
    /// 单位字符/眼
    /// </summary>
    public float E;
    /// <summary>
    /// Used as EyeValue.meter; -1 selects the far-image-screen branch of RefreshList.
    /// </summary>
    public float distance = 0.4f;
    public List<EyeValue> eyeValues = new List<EyeValue>();
    /// <summary>
    /// 每毫米像素数
    /// </summary>
    public float dpmm;
    public float pixel;
    public Canvas canvas;
    /// <summary>
    /// Canvas units per screen pixel, horizontally and vertically, from the canvas RectTransform
    /// size.
    /// </summary>
    public float wpp;
    public float hpp;
    public float unit_w;
    public float unit_h;
    public EyeValue eyeValue;
    public int eyeValueIndex;
    public VisualCheckMonitor debuggerPanel;
    public int debugerClick = 0;

    public void Awake()
    {
        // pixel is E in screen pixels (E times pixels per mm); unit_w and unit_h turn it into
        // canvas units.
        E = 1.454f;
        SetUpDPMM();
        wpp = canvas.GetComponent<RectTransform>().sizeDelta.x / Screen.width;
        hpp = canvas.GetComponent<RectTransform>().sizeDelta.y / Screen.height;
        pixel = E * dpmm;
        unit_w = pixel * wpp;
        unit_h = pixel * hpp;
        // Ordered by ascending val, so Next moves to smaller optotypes and IsDone is reached at
        // 1.20.
        eyeValues.Add(new EyeValue() { value1 = "3.7", value2 = "0.05", val = 0.05f });
        eyeValues.Add(new EyeValue() { value1 = "4.0", value2 = "0.10", val = 0.10f });
        eyeValues.Add(new EyeValue() { value1 = "4.1", value2 = "0.12", val = 0.12f });
        eyeValues.Add(new EyeValue() { value1 = "4.2", value2 = "0.15", val = 0.15f });
        eyeValues.Add(new EyeValue() { value1 = "4.3", value2 = "0.20", val = 0.20f });
        eyeValues.Add(new EyeValue() { value1 = "4.4", value2 = "0.25", val = 0.25f });
        eyeValues.Add(new EyeValue() { value1 = "4.5", value2 = "0.30", val = 0.30f });
        eyeValues.Add(new EyeValue() { value1 = "4.6", value2 = "0.40", val = 0.40f });
        eyeValues.Add(new EyeValue() { value1 = "4.7", value2 = "0.50", val = 0.50f });
        eyeValues.Add(new EyeValue() { value1 = "4.8", value2 = "0.60", val = 0.60f });
        eyeValues.Add(new EyeValue() { value1 = "4.9", value2 = "0.80", val = 0.80f });
        eyeValues.Add(new EyeValue() { value1 = "5.0", value2 = "1.00", val = 1.00f });
        eyeValues.Add(new EyeValue() { value1 = "5.1", value2 = "1.20", val = 1.20f });
        // Runs after the table is filled, with whatever distance is set at this point.
        RefreshList();
        eyeValueIndex = 0;
        eyeValue = eyeValues[0];
    }

    public void Start()
    {
    }

    /// <summary>
    /// Stops at the last entry without wrapping.
    /// </summary>
    public void Next()
    {
        if (eyeValueIndex < eyeValues.Count - 1)
        {
            eyeValueIndex++;
            eyeValue = eyeValues[eyeValueIndex];
        }
    }

    public void Zero()
    {
        eyeValueIndex = 0;
        eyeValue = eyeValues[0];
    }

    public bool IsDone()
    {
        return eyeValueIndex == eyeValues.Count - 1;
    }

    public void RefreshList()
    {
        if (distance == -1)
        {
            RefreshListFarImageScreen();
        }
        else
        {
            RefreshListCommon();
        }
    }
    /// <summary>
    /// Size = base / val * distance. Example: val 0.5 at distance 0.4 gives w_mm = 1.454 / 0.5 *
    /// 0.4 = 1.1632. Width and height differ only in canvas units, through wpp and hpp.
    /// </summary>
    public void RefreshListCommon()
    {
        for (int i = 0; i < eyeValues.Count; i++)
        {
            EyeValue item = eyeValues[i];
            item.meter = distance;
            item.w_ui = unit_w / item.val * distance;
            item.h_ui = unit_h / item.val * distance;
            item.w_pixel = pixel / item.val * distance;
            item.h_pixel = pixel / item.val * distance;
            item.w_mm = E / item.val * distance;
            item.h_mm = E / item.val * distance;
        }
    }
    /// <summary>
    /// Same formula with meter fixed at 6 and an extra division by 27.4545; for val 1.00, w_mm =
    /// 1.454 * 6 / 27.4545, about 0.318.
    /// </summary>
    public void RefreshListFarImageScreen()
    {
        for (int i = 0; i < eyeValues.Count; i++)
        {
            EyeValue item = eyeValues[i];
            item.meter = 6;
            item.w_ui = unit_w / item.val * item.meter / 27.4545f;
            item.h_ui = unit_h / item.val * item.meter / 27.4545f;
            item.w_pixel = pixel / item.val * item.meter / 27.4545f;
            item.h_pixel = pixel / item.val * item.meter / 27.4545f;
            item.w_mm = E / item.val * item.meter / 27.4545f;
            item.h_mm = E / item.val * item.meter / 27.4545f;
        }
    }

    /// <summary>
    /// The counter is never reset, so only the fifth click loads the panel and later clicks do
    /// nothing.
    /// </summary>
    public void DebuggerClick()
    {
        debugerClick++;
        if (debugerClick == 5)
        {
            LoadDebuggerPanel();
        }
    }

    public void LoadDebuggerPanel()
    {
        // On the first load the prefab is instantiated under this object as its last sibling, so
        // it draws on top, with a fixed 480 by 1080 rect. Later calls only reactivate it.
        if (debuggerPanel == null)
        {
            GameObject go = Instantiate(BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Components/VisualMonitor.prefab"));
            go.transform.SetParent(transform);
            go.transform.SetAsLastSibling();
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(-235, -540);
            rect.sizeDelta = new Vector2(480, 1080);
            rect.localScale = new Vector3(1, 1, 1);
            debuggerPanel = go.GetComponent<VisualCheckMonitor>();
            debuggerPanel.visualCheck = this;
            go.SetActive(true);
            return;
        }
        debuggerPanel.gameObject.SetActive(true);
    }


    /// <summary>
    /// 设置屏幕dpi值
    /// </summary>
    private void SetUpDPMM()
    {
        Debug.Log(SystemInfo.operatingSystem);
        // dpi / 2.54 gives pixels per cm and / 10 per mm, so 96 dpi gives about 3.78. Unity
        // reports 0 dpi when unknown, which makes every size 0.
        dpmm = Screen.dpi / 2.54f / 10;
    }

    /// <summary>
    /// 测量数据
    /// </summary>
    public class EyeValue
    {
        /// <summary>
        /// 小数记录法
        /// </summary>
        public string value1;
        /// <summary>
        /// 分数记录法
        /// </summary>
        public string value2;
        /// <summary>
        /// 视力值
        /// </summary>
        public float val;
        /// <summary>
        /// Filled by RefreshList: the distance used and the optotype width and height in canvas
        /// units, pixels and millimetres.
        /// </summary>
        public float meter;
        public float w_ui;
        public float h_ui;
        public float w_pixel;
        public float h_pixel;
        public float w_mm;
        public float h_mm;
    }
}
