/*
 * Builds a paged list of check records for the current account. Each page is fetched from HttpApi,
 * and each record becomes one clone of Item under Content. The check name decides how the row's
 * result text is formatted. Contrast and vision rows whose remark holds a ';' get a details button
 * bound to a GaborRecord; clicking it parses both eyes' values into the shared GaborGraph and
 * redraws it. Enabling the panel restarts at page 1, the page buttons clear the rows before
 * loading the neighbouring page, and each row is also added to MainScenceStatics.checkRecords.
 */
using System.Collections;
using System.Collections.Generic;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CheckRecordPanel : MonoBehaviour
{
    /// <summary>
    /// Keeps one record's right and left detail strings until its details button is clicked.
    /// </summary>
    class GaborRecord
    {
        public string RightEyeDetail;
        public string LeftEyeDetail;
        public GaborGraph GaborGraph;
        /// <summary>
        /// Parses each detail as comma-separated 'E|CPD' pairs: "0.2|0.5,0.4|1" gives E values
        /// [0.2, 0.4] and CPD values [0.5, 1]. An empty detail gives six zero E values at CPD 0.5,
        /// 1, 2, 4, 8 and 16.
        /// </summary>
        public void Show()
        {
            if (RightEyeDetail == "")
            {
                rightEyeEVals = new List<float>() { 0, 0, 0, 0, 0, 0 };
                rightEyeCPDValues = new List<float>() { 0.5f, 1f, 2f, 4f, 8f, 16f };
            }
            else
            {
                string[] pairs = RightEyeDetail.Split(',');
                rightEyeEVals = new List<float>();
                rightEyeCPDValues = new List<float>();

                foreach (var p in pairs)
                {
                    string[] parts = p.Split('|');
                    rightEyeEVals.Add(float.Parse(parts[0]));
                    rightEyeCPDValues.Add(float.Parse(parts[1]));
                }
            }
            if (LeftEyeDetail == "")
            {
                leftEyeEVals = new List<float>() { 0, 0, 0, 0, 0, 0 };
                leftEyeCPDValues = new List<float>() { 0.5f, 1f, 2f, 4f, 8f, 16f };
            }
            else
            {
                string[] pairs = LeftEyeDetail.Split(',');
                leftEyeEVals = new List<float>();
                leftEyeCPDValues = new List<float>();

                foreach (var p in pairs)
                {
                    string[] parts = p.Split('|');
                    leftEyeEVals.Add(float.Parse(parts[0]));
                    leftEyeCPDValues.Add(float.Parse(parts[1]));
                }
            }

            // The graph receives these list objects themselves, and they are replaced on every
            // Show before RanderGraph draws them.
            GaborGraph.leftEyeEVals = leftEyeEVals;
            GaborGraph.leftEyeCPDValues = leftEyeCPDValues;

            GaborGraph.rightEyeEVals = rightEyeEVals;
            GaborGraph.rightEyeCPDValues = rightEyeCPDValues;

            GaborGraph.RanderGraph();
        }

        /// <summary>
        /// Filled by Show; the empty lists set here are overwritten on each call.
        /// </summary>
        public List<float> rightEyeEVals = new List<float>();
        public List<float> rightEyeCPDValues = new List<float>();

        public List<float> leftEyeEVals = new List<float>();
        public List<float> leftEyeCPDValues = new List<float>();
    }



    public Button CheckLogUpPage;   //上一页
    public Button CheckLogDownPage;   //下一页

    public Text CheckLogPageMin;  //当前页数
    public Text CheckLogPageMax;  //总页数


    public GameObject Item;

    public GameObject Content;
    public int pagemin = 1;  //显示第几页
    /// <summary>
    /// Page count from the last load that returned a data list; while it is 0 the next-page handler
    /// does nothing.
    /// </summary>
    public int pagemax;
    /// <summary>
    /// Rows per page, used only to compute pagemax.
    /// </summary>
    public int pageSize = 12;

    public ScrollRect scroll_view;
    public GaborGraph GaborGraph;
    public CheckReport CheckReport;
    /// <summary>
    /// Wires the page buttons and caches localized labels once; the formatters read the contrast
    /// and eye labels in English mode.
    /// </summary>
    private void Awake()
    {
        CheckLogUpPage.onClick.AddListener(CheckLogUpPageOnClick);
        CheckLogDownPage.onClick.AddListener(CheckLogDownPageOnClick);

        parallaxLabel = TipsController.Text("视差");
        leftEyeLabel = TipsController.Text("左眼视力");
        rightEyeLabel = TipsController.Text("右眼视力");

        convergenceLabel = TipsController.Text("集合度");
        divergenceLabel = TipsController.Text("散开度");
        contrastLabel = TipsController.Text("对比度");

        normalLabel = TipsController.Text("正常");
        strabismusLabel = TipsController.Text("斜视");
        absentLabel = TipsController.Text("不存在");
    }



    // Start is called before the first frame update
    void Start()
    {
        // Both scroll axes are turned off, so the page buttons are the only way to move through
        // records.
        scroll_view.horizontal = false;
        scroll_view.vertical = false;
    }

    /// <summary>
    /// Runs on every enable, so reopening the panel always shows page 1 again.
    /// </summary>
    private void OnEnable()
    {
        MainScenceStatics.ClearCheckRecords();

        pagemin = 1;
        CheckLogPageMin.text = pagemin.ToString();
        SetDataPage(1);
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void CheckLogUpPageOnClick()
    {
        if (pagemin > 1)
        {
            // Old rows are destroyed before the new page is built, so two pages never stack in
            // Content.
            ClearAll(Content.transform);


            pagemin--;
            CheckLogPageMin.text = pagemin.ToString();
            SetDataPage(pagemin);
        }
    }
    public void CheckLogDownPageOnClick()
    {
        if (pagemin < pagemax)
        {
            ClearAll(Content.transform);


            pagemin++;
            CheckLogPageMin.text = pagemin.ToString();
            SetDataPage(pagemin);
        }
    }

    /// <summary>
    /// Fetches page index synchronously and appends one row per returned record. content.total
    /// counts records across all pages, and content.data lists this page. Without a data list the
    /// rows and page labels stay unchanged. A total below 1 also shows a toast.
    /// </summary>
    public void SetDataPage(int index)
    {
        Hashtable ht = HttpApi.CheckAllLog(AccountInfo.id, index);
        string code = HashTool.RandHash(ht, "code").ToString();
        string msg = HashTool.RandHash(ht, "msg").ToString();

        Hashtable content = HashTool.ObjAsHashtable(HashTool.RandHash(ht, "content"));
        int total = int.Parse(HashTool.RandHash(content, "total").ToString());
        ArrayList datas = HashTool.RandHash(content, "data") as ArrayList;

        if (total < 1)
        {
            Toast.toast.Run(TipsController.Text("无记录"), 1.5f);
        }

        if (datas != null)
        {
            // Ceiling division: total 25 with pageSize 12 gives (25 + 11) / 12 = 3 pages, and
            // total 0 gives 0.
            pagemax = (total + pageSize - 1) / pageSize;
            CheckLogPageMax.text = "/" + pagemax.ToString();
            CheckLogPageMin.text = pagemin.ToString();
            for (int i = 0; i < datas.Count; i++)
            {
                //初始化item的位置
                Hashtable slot = HashTool.ObjAsHashtable(datas[i]);
                // Each clone's first child holds the number, name, time and result texts and the
                // details button, at indices 0 to 4.
                Transform go = GameObject.Instantiate(Item, Content.transform).transform;
                //编号
                Text TitleNum = go.GetChild(0).GetChild(0).GetComponent<Text>();
                //训练类型
                Text TitleType = go.GetChild(0).GetChild(1).GetComponent<Text>();
                //训练时间
                Text txtTime = go.GetChild(0).GetChild(2).GetComponent<Text>();
                //训练内容
                string CheckNameStr = AdaptTrainType(slot["checkName"].ToString());
                // Two-digit running number across pages: page 2, i = 0 gives (2 - 1) * 12 + 0 + 1
                // = 13, and page 1, i = 0 gives 01.
                TitleNum.text = $"{(index - 1) * 12 + i + 1:00}";
                TitleType.text = CheckNameStr;
                txtTime.text = slot["loginTime"].ToString();
                //测试结果
                string TitleCheck = slot["checkResult"].ToString();
                //单次结果
                string TitleSingle = slot["details"].ToString();
                string remark = string.Empty;
                // If remark is absent it stays empty, so the ';' checks below fail and no details
                // button appears.
                if (slot["remark"] != null)
                {
                    remark = slot["remark"].ToString();
                }

                // 点击查看详情显示记录
                txtTime.GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        // The lambda captures this row's txtTime, so each row opens the report
                        // with its own time.
                        CheckReport.time = txtTime.text;
                        CheckReport.gameObject.SetActive(true);
                    });

                Text SingleData = go.GetChild(0).GetChild(3).GetComponent<Text>();
                Button btnShow = go.GetChild(0).GetChild(4).GetComponent<Button>();

                // Hidden by default; only vision and contrast rows with a ';' in the remark turn
                // it back on.
                btnShow.gameObject.SetActive(false);

                //实时更新3个检查项目的单次记录
                if (CheckNameStr == TipsController.Text("同时视检测"))
                {
                    SingleData.text = AdaptResult_TSS(TitleCheck, TitleSingle, remark);
                }

                else if (CheckNameStr == TipsController.Text("融合视检测"))
                {

                    SingleData.text = AdaptResult_RHS(TitleSingle);
                }
                else if (CheckNameStr == TipsController.Text("立体视检测"))
                {
                    SingleData.text = AdaptResult_LTS(TitleSingle);
                }
                else if (CheckNameStr == TipsController.Text("视力检测"))
                {
                    if (remark.Contains(";"))
                    {
                        // The remark reads 'right;left': the part before the first ';' goes to the
                        // right eye and the next part to the left. The details are set after the
                        // listener is added, which works because Show reads them only on click.
                        GaborRecord gaborRecord = new GaborRecord();
                        gaborRecord.GaborGraph = GaborGraph;
                        string[] split = remark.Split(';');
                        btnShow.gameObject.SetActive(true);
                        // Clears earlier listeners so a click runs only this record's Show.
                        btnShow.onClick.RemoveAllListeners();
                        btnShow.onClick.AddListener(gaborRecord.Show);

                        gaborRecord.RightEyeDetail = split[0];
                        gaborRecord.LeftEyeDetail = split[1];
                    }
                    else
                    {
                        btnShow.gameObject.SetActive(false);
                    }

                    SingleData.text = AdaptResult_VIS(TitleSingle);
                }
                else if (CheckNameStr == TipsController.Text("知觉眼位检测"))
                {
                    SingleData.text = remark;
                    btnShow.gameObject.SetActive(false);
                }
                else if (CheckNameStr == TipsController.Text("对比敏感度检测"))
                {
                    SingleData.text = TipsController.Text("请见详情");

                    if (remark.Contains(";"))
                    {
                        GaborRecord gaborRecord = new GaborRecord();
                        gaborRecord.GaborGraph = GaborGraph;
                        string[] split = remark.Split(';');
                        btnShow.gameObject.SetActive(true);
                        btnShow.onClick.RemoveAllListeners();
                        btnShow.onClick.AddListener(gaborRecord.Show);

                        gaborRecord.RightEyeDetail = split[0];
                        gaborRecord.LeftEyeDetail = split[1];
                    }
                }
                // Moving each clone to the end keeps the rows in the order of datas.
                go.SetAsLastSibling();
                go.gameObject.SetActive(true);

                MainScenceStatics.checkRecords.Add(go.gameObject);
            }
        }

    }

    /// <summary>
    /// Maps the server's check names to localized display names. Both visualchack names map to the
    /// same vision label, and unknown names give an empty string.
    /// </summary>
    private string AdaptTrainType(string name)
    {
        string result = string.Empty;
        if (name == "simultaneousvisioncheck")
        {
            result = TipsController.Text("同时视检测");
        }
        else if (name == "fusioncheck")
        {
            result = TipsController.Text("融合视检测");
        }
        else if (name == "stereopsischeck")
        {
            result = TipsController.Text("立体视检测");
        }
        else if (name == "visualchack")
        {
            result = TipsController.Text("视力检测");
        }

        else if (name == "visualchack1")
        {
            result = TipsController.Text("视力检测");
        }
        else if (name == "eyepositioncheck")
        {
            result = TipsController.Text("知觉眼位检测");
        }
        else if (name == "CSFcheck")
        {
            result = TipsController.Text("对比敏感度检测");
        }
        return result;
    }

    /// <summary>
    /// Joins the localized result, the detail and the remark with spaces. For example, d = "对比度:1"
    /// becomes "对比度:1.0", and in English mode its label is swapped for contrastLabel.
    /// </summary>
    private string AdaptResult_TSS(string r, string d, string gabor)
    {
        if (d == "对比度:1")
        {
            d = "对比度:1.0";
        }
        if (TipsController.curr_words_key == "en")
        {
            d = d.Replace("对比度", contrastLabel);
        }

        return TipsController.Text(r) + " " + d + " " + gabor;
    }

    /// <summary>
    /// Needs at least four ';'-separated fields and shows the third (convergence) and the fourth
    /// (divergence). "a;b;集合度:0.00°;散开度:3.50°" gives the localized 集合度 and 不存在 labels followed by
    /// 散开度:3.50°. Fewer fields throw inside the try and yield an empty string.
    /// </summary>
    private string AdaptResult_RHS(string d)
    {
        if (string.IsNullOrEmpty(d))
        {
            return string.Empty;
        }
        try
        {
            string[] fields = d.Split(';');
            string c = fields[2];
            string t = fields[3];

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // A zero convergence (c) or divergence (t) is shown as that term's name and "不存在".
            if (c.Contains("集合度:0.00°") || c.Contains("Convergence:0.00°"))
            {
                sb.Append(TipsController.Text("集合度") + " " + TipsController.Text("不存在"));
            }
            else
            {
                sb.Append(c);
            }

            sb.Append(" ");

            if (t.Contains("散开度:0.00°") || t.Contains("Divergence:0.00°"))
            {
                sb.Append(TipsController.Text("散开度") + " " + TipsController.Text("不存在"));
            }
            else
            {
                sb.Append(t);
            }

            return sb.ToString();
        }
        catch (System.Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Shows the parallax label followed by the text after the first ':' in the second ';' field,
    /// so "x;视差:40" gives the localized label and 40. If d contains "视差:0", the localized 不存在 label
    /// replaces the value. A missing field or ':' throws and returns empty.
    /// </summary>
    private string AdaptResult_LTS(string d)
    {
        if (string.IsNullOrEmpty(d)) return string.Empty;

        try
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string p = d.Split(';')[1].Split(':')[1];
            sb.Append(TipsController.Text("视差"));
            sb.Append(" ");
            if (d.Contains("视差:0"))
            {
                sb.Append(TipsController.Text("不存在"));
            }
            else
            {
                sb.Append(p);
            }
            return sb.ToString();
        }
        catch (System.Exception)
        {
            return string.Empty;
        }

    }

    private string parallaxLabel;
    private string leftEyeLabel;
    private string rightEyeLabel;
    /// <summary>
    /// Vision details pass through unchanged, except in English mode, where both eye labels are
    /// replaced with the cached translations.
    /// </summary>
    private string AdaptResult_VIS(string d)
    {
        if (string.IsNullOrEmpty(d)) return string.Empty;

        if (TipsController.curr_words_key == "en")
        {
            return d.Replace("左眼视力", leftEyeLabel).Replace("右眼视力", rightEyeLabel);
        }

        return d;
    }

    private string convergenceLabel;
    private string divergenceLabel;
    private string contrastLabel;
    private string normalLabel;
    private string strabismusLabel;
    private string absentLabel;

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so the loop still visits every child
    /// while they are being marked for removal.
    /// </summary>
    public static void ClearAll(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Object is named explicitly so the call reaches Unity's Destroy rather than this method
    /// itself.
    /// </summary>
    public static void Destroy(GameObject game)
    {
        Object.Destroy(game);
    }
}
