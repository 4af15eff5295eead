/*
 * Fetches the user's check report from the server and shows it in a panel of Text fields and a
 * GaborGraph. Each time the panel is enabled, BindData posts the account id and the time field as
 * JSON to "checkRecordReport". It then waits, reads HTTPAPI.RESULT into the nested model classes
 * and copies each section into its matching Text fields. A section missing from the reply clears
 * its fields, or hides the graph in the case of vision data. The time field must be set before the
 * panel is enabled, because it is both sent and shown as the check time.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckReport : MonoBehaviour {

    /// <summary>
    /// This is the shape of the JSON reply. Newtonsoft fills each property from the JSON key of the
    /// same name, and a key that is absent leaves the property null.
    /// </summary>
    public class CheckReportModel
    {
        /// <summary>
        /// 网络视觉查询结果的看立立体视描述
        /// </summary>
        public string stereoDegree { get; set; }
        /// <summary>
        /// 网络视觉查询结果的立体视觉描述
        /// </summary>
        public Stereoscopicresult stereoscopicResult { get; set; }
        /// <summary>
        /// 网络视觉查询结果的同时视检查结果
        /// </summary>
        public Simultaneousresult simultaneousResult { get; set; }
        /// <summary>
        /// 网络视觉查询结果的检查结果
        /// </summary>
        public Visionresult visionResult { get; set; }
        /// <summary>
        /// 网络视觉查询结果的评估描述
        /// </summary>
        public string estimate { get; set; }
        /// <summary>
        /// 网络视觉查询结果的异常散瞳
        /// </summary>
        public string dispersionDegree { get; set; }
        /// <summary>
        /// 网络视觉查询结果的眼位检查
        /// </summary>
        public string eyePosition { get; set; }
        /// <summary>
        /// 网络视觉查询结果的医院
        /// </summary>
        public string hospital { get; set; }
        /// <summary>
        /// 网络视觉查询结果的异常集合度
        /// </summary>
        public string setDegree { get; set; }
        /// <summary>
        /// 网络视觉查询结果的融合结果
        /// </summary>
        public Fusionresult fusionResult { get; set; }
    }

    /// <summary>
    /// The two values are copied into the v_1 and v_2 Text fields, or both fields are cleared when
    /// this section is missing.
    /// </summary>
    public class Stereoscopicresult
    {
        public string v_2 { get; set; }
        public string v_1 { get; set; }
    }

    public class Simultaneousresult
    {
        /// <summary>
        /// 网络视觉查询结果的正常同时视描述
        /// </summary>
        public string skd_3 { get; set; }
        /// <summary>
        /// 网络视觉查询结果的综合描述
        /// </summary>
        public string skd_1 { get; set; }
        /// <summary>
        /// 网络视觉查询结果的同时视觉描述
        /// </summary>
        public string skd_2 { get; set; }
        /// <summary>
        /// These four strings go into the zjyw_1 to zjyw_4 Text fields with the same numbers.
        /// </summary>
        public string zjyw_2 { get; set; }
        public string zjyw_1 { get; set; }
        public string zjyw_4 { get; set; }
        public string zjyw_3 { get; set; }
    }

    public class Visionresult
    {
        /// <summary>
        /// This one array is used as the CPD value list for both eyes in the graph. The left and
        /// right arrays hold each eye's values.
        /// </summary>
        public float[] standardList { get; set; }
        /// <summary>
        /// 网络视觉查询结果的左眼数据集合
        /// </summary>
        public float[] left { get; set; }
        /// <summary>
        /// 网络视觉查询结果的又眼数据集合
        /// </summary>
        public float[] right { get; set; }
    }

    /// <summary>
    /// The four strings are copied into the fk_1, fk_2, fc_1 and fc_2 Text fields.
    /// </summary>
    public class Fusionresult
    {
        public string fc_1 { get; set; }
        public string fk_2 { get; set; }
        public string fk_1 { get; set; }
        public string fc_2 { get; set; }
    }
    /// <summary>
    /// 时间
    /// </summary>
    public string time;
    /// <summary>
    /// 网络视觉查询结果的医院
    /// </summary>
    public Text hospital;
    /// <summary>
    /// 网络视觉查询结果的综合描述
    /// </summary>
    public Text skd_1;
    /// <summary>
    /// 网络视觉查询结果的同时视觉描述
    /// </summary>
    public Text skd_2;
    /// <summary>
    /// 网络视觉查询结果的正常同时视描述
    /// </summary>
    public Text sdk_3;
    public Text zjyw_1;
    public Text zjyw_2;
    public Text zjyw_3;
    public Text zjyw_4;
    public Text fk_1;
    public Text fk_2;
    public Text fc_1;
    public Text fc_2;
    public Text v_1;
    public Text v_2;
    /// <summary>
    /// 网络视觉查询结果的评估描述
    /// </summary>
    public Text estimate;
    /// <summary>
    /// Receives simultaneousResult.skd_2, the same text as the skd_2 field, or null when that
    /// section is missing.
    /// </summary>
    public Text tss;
    /// <summary>
    /// 网络视觉查询结果的眼位检查
    /// </summary>
    public Text eyePosition;
    /// <summary>
    /// 网络视觉查询结果的异常散瞳
    /// </summary>
    public Text dispersionDegree;
    /// <summary>
    /// 网络视觉查询结果的异常集合度
    /// </summary>
    public Text setDegree;
    /// <summary>
    /// 网络视觉查询结果的看立立体视描述
    /// </summary>
    public Text stereoDegree;
    /// <summary>
    /// 网络视觉查询结果的检查时间
    /// </summary>
    public Text checkTime;

    /// <summary>
    /// 网络视觉查询结果的检查结果
    /// </summary>
    public GaborGraph graph;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Because the request is made in OnEnable, the report is fetched fresh every time the panel is
    /// shown.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(BindData());
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void OnCloseClick()
    {
        // The panel is only hidden, so opening it again runs OnEnable and makes a new request.
        gameObject.SetActive(false);
    }

    public void OnPrintClick()
    {
        PrintImage.Print();
    }

    public IEnumerator BindData()
    {
        // The JSON body is built by hand in the form {"userId":"<id>", "loginTime": "<time>"}.
        string jsonData = "{" + string.Format("\"userId\":\"{0}\", \"loginTime\": \"{1}\"", FenviRenV2.Data.AccountInfo.id, time) + "}";

        // The code waits for the POST coroutine to finish, then reads the reply from the static
        // HTTPAPI.RESULT.
        yield return HTTPAPI.POST("checkRecordReport", jsonData, null, true);

        // A failed request or an empty reply gives an empty report, so every field is cleared.
        CheckReportModel data = JsonConvert.DeserializeObject<CheckReportModel>(HTTPAPI.RESULT ?? "") ?? new CheckReportModel();
        hospital.text = data.hospital;

        // Without vision data there is nothing to draw, so the graph is hidden and not left
        // showing an older report.
        if (data.visionResult == null)
        {
            graph.gameObject.SetActive(false);
        }
        else
        {
            graph.gameObject.SetActive(true);
            // When visionResult is present, its left, right and standardList arrays must all be
            // present too, because the List constructor throws on null.
            graph.rightEyeEVals = new List<float>(data.visionResult.right);
            graph.leftEyeEVals = new List<float>(data.visionResult.left);
            graph.rightEyeCPDValues = new List<float>(data.visionResult.standardList);
            graph.leftEyeCPDValues = new List<float>(data.visionResult.standardList);
            // The graph is drawn only after all four value lists are set.
            graph.RanderGraph();
        }
        
        // The seven simultaneous-view fields are cleared so that text from an earlier report is
        // not left showing. Note that the sdk_3 Text field receives the skd_3 value.
        if (data.simultaneousResult == null)
        {
            skd_1.text = string.Empty;
            skd_2.text = string.Empty;
            sdk_3.text = string.Empty;
            zjyw_1.text = string.Empty;
            zjyw_2.text = string.Empty;
            zjyw_3.text = string.Empty;
            zjyw_4.text = string.Empty;
        }
        else
        {
            skd_1.text = data.simultaneousResult.skd_1;
            skd_2.text = data.simultaneousResult.skd_2;
            sdk_3.text = data.simultaneousResult.skd_3;
            zjyw_1.text = data.simultaneousResult.zjyw_1;
            zjyw_2.text = data.simultaneousResult.zjyw_2;
            zjyw_3.text = data.simultaneousResult.zjyw_3;
            zjyw_4.text = data.simultaneousResult.zjyw_4;
        }

        // Fusion fields are cleared or filled in the same way as the simultaneous-view fields.
        if (data.fusionResult == null)
        {
            fk_1.text = string.Empty;
            fk_2.text = string.Empty;
            fc_1.text = string.Empty;
            fc_2.text = string.Empty;
        }
        else
        {
            fk_1.text = data.fusionResult.fk_1;
            fk_2.text = data.fusionResult.fk_2;
            fc_1.text = data.fusionResult.fc_1;
            fc_2.text = data.fusionResult.fc_2;
        }

        if (data.stereoscopicResult == null)
        {
            v_1.text = string.Empty;
            v_2.text = string.Empty;
        }
        else
        {
            v_1.text = data.stereoscopicResult.v_1;
            v_2.text = data.stereoscopicResult.v_2;
        }

        // Top-level strings are assigned directly, so a key missing from the reply leaves that
        // field null.
        estimate.text = data.estimate;
        tss.text = data.simultaneousResult?.skd_2;
        eyePosition.text = data.eyePosition;
        dispersionDegree.text = data.dispersionDegree;
        setDegree.text = data.setDegree;
        stereoDegree.text = data.stereoDegree;
        // The check time shown is the local time field, not a value from the reply.
        checkTime.text = time;
    }
}
