/*
 * Static session hub for a vision-training app. It holds the plan list, the current stage, the
 * countdown and the last check result, and converts between canvas units, pixels, centimetres and
 * disparity angles. AdjustSetting fetches the latest check record for a stage, either from HttpApi
 * or, offline, from Edata values with the _def constants as fallbacks. It parses the record's
 * "label:value;…" details string into GameParam.data and returns GameParam.CopyCheck().
 * SetCurrentStage picks a stage that still has an incomplete plan and sets TrainIndex and UseTime.
 * Update counts UseTime down and then shows a completion dialog whose OK callback returns to the
 * main scene. The stage index 0–4 ties everything together: plan Projectid is stage+1, Edata keys
 * end in stage+1, and CurrentCheckScene maps the stage to a check name.
 */
using System;
using FenviRenV2;
using FenviRenV2.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace FenviRenV2.Engine
{
/// <summary>
/// Besides its static members, the component only has Awake, which stamps lastTrainTime and
/// loginTime when the object wakes. Everything else is static and shared across scenes.
/// </summary>
public class TreatManager : MonoBehaviour
{
    /// <summary>
    /// Inputs for LiTiShiMiao: PD and D feed the formula directly. MathMiao overwrites d with a
    /// distance it derives from pos, so d's default of 1 only matters when LiTiShiMiao is called
    /// with it directly.
    /// </summary>
    public class MiaoInfo
    {
        public float PD = 5;
        public float pix = 0.0f;
        public float value_pix = 0.0f;
        public float value_du = 0.0f;
        public float d = 1.0f;
        public float D = 50.0f;
        public float pos = 8.0f;
    }
    public static AtlasType currentAtlas = AtlasType.High;
    public static CaseInfo caseInfo = null;
    public static DoctorInfo doctorInfo = null;
    public static bool IsLogin = false;
    /// <summary>
    /// One entry of the patient's plan. Projectid minus one is the stage index used everywhere
    /// else. The code compares trainEyeType against "双眼", "右眼", "左眼" and "右眼+左眼".
    /// eyeCompletedStatus steps 0 → 1 → 2 for "右眼+左眼" plans. SetUseTime chooses between treatTime
    /// and DurationTime.
    /// </summary>
    public class TreatPlan
        {
            public int id;
            public string TrainEyeType = "";
            public int DurationTime;
            public string ProjectName = "";
            public int UserId;
            public int Projectid;
            public int treatTime;
            public bool completed;
            public string trainEyeType = "左眼";
            public int eyeCompletedStatus;
            public string ProjectNameLang = "";
        }
    /// <summary>
    /// Searched linearly by Projectid. The completed flags drive ExistInTreatPlan, IsAllOver and
    /// IsAllOverBeforeUpdate.
    /// </summary>
    public static List<TreatPlan> treatPlanLists = new List<TreatPlan>();
    public static List<FenviRenV2.Data.CaseRecord> caseRecords = new List<CaseRecord>();
    /// <summary>
    /// A single shared instance. GetLiTiValue and GetSanKaiJiHeValue overwrite it in place and
    /// return it, so a caller holding the reference sees later overwrites.
    /// </summary>
    public static ValueGetInfo dataInfo = new ValueGetInfo();
    /// <summary>
    /// jihe is filled from AdjuectData.dispersed and sankai from polymerization; the V fields hold
    /// the processed copies.
    /// </summary>
    public class ValueGetInfo
        {
            /// <summary>
            /// 原始值集合
            /// </summary>
            public float jihe, sankai; //原始值

            /// <summary>
            /// 处理后值集合
            /// </summary>
            public float jiheV, sankaiV;  //现在值 
        }
    /// <summary>
    /// Training parameters derived from a check. disPix is the stereopsis disparity. dispersed and
    /// polymerization are the fusion amounts. E is the visual-training size. mode, the colours,
    /// Alpha and mainEye drive the red/cyan anaglyph. el and er keep the raw acuity strings.
    /// </summary>
    public class AdjuectData
    {
        public float disPix;
        public float dispersed;
        public float polymerization;
        public float E;
        public string mode = "红蓝眼镜（右蓝）";
        public Color colorL = Color.red;
        public Color colorR = Color.cyan;
        public string mainEye = "右眼为主导眼";
        public float Alpha = 1f;
        public string el = "0.05";
        public string er = "0.05";
    }




    /// <summary>
    /// Set true by SetChackResult once a check result has been recorded in this session.
    /// </summary>
    public static bool IsCheck = false;
    public static bool complate = false;
    public static bool IsOneEnter = false;
    /// <summary>
    /// Written only by IsAllOverBeforeUpdate, mirroring its return value.
    /// </summary>
    public static bool CurrentPlanIsFinish = false;

    /// <summary>
    /// Keep this index in step with Projectid-1, with the Edata key suffix stage+1 and with
    /// CurrentCheckScene and GetTrainIndexByTreatmentType.
    /// </summary>
    public static int currentStage = 3;  // 0=同时视 1=集合 2=立体 3=视标刺激(Gabor大) 4=视标刺激(Gabor小)
    /// <summary>
    /// Set from GetTrainIndexByTreatmentType, which reorders stages 3,4,0,1,2 into indices 0–4.
    /// </summary>
    public static int TrainIndex = 0;   //训练索引
    /// <summary>
    /// Seconds left in the current module. SetUseTime resets it and Update decrements it.
    /// </summary>
    public static float UseTime = 20;   //使用时间  
    public static TreatPlan treatPlan = null;
    public static string treatName = "";
    public static int LastGameScore = 0;
    /// <summary>
    /// A latch that Update sets to 1 while counting down and clears when it shows the completion
    /// dialog. Without it the dialog would reopen every frame once UseTime is 0. A countdown that
    /// starts at 0 never sets it, so no dialog appears in that case.
    /// </summary>
    public static int S = 0;

    public static string AlertDaysMassage = string.Empty;

    public static MiaoInfo arrow_MiaoInfo = new MiaoInfo();
    public static MiaoInfo bg_MiaoInfo = new MiaoInfo();
    public static MiaoInfo Info_SanKai = new MiaoInfo();
    public static MiaoInfo Info_JiHe = new MiaoInfo();
    /// <summary>
    /// Converts each info's doubled pos into d and stores it back on both objects as a side effect.
    /// It then returns the background's angle minus the arrow's angle from LiTiShiMiao.
    /// </summary>
    public static float MathMiao(MiaoInfo info_Arrow, MiaoInfo info_Bg)
    {
        info_Arrow.d = MathDistanceCM(info_Arrow.pos * 2);//实际距离
        info_Bg.d = MathDistanceCM(info_Bg.pos * 2);//实际距离
        float miaoBG  = LiTiShiMiao(info_Bg.PD, info_Bg.d, info_Bg.D);
        float miaoARROW = LiTiShiMiao(info_Arrow.PD, info_Arrow.d, info_Arrow.D);
        return miaoBG - miaoARROW;
    }
    /// <summary>
    /// Screen.dpi is multiplied in and divided out again, so the result is pos × canvas width /
    /// Screen.width × 2.54 × 0.01. Example: pos 16 with canvas and screen both 1920 wide gives
    /// 0.4064. A dpi of 0 turns the intermediate into 0/0, which is NaN.
    /// </summary>
    public static float MathDistanceCM(float nowPos)
    {
        float dpi = Screen.dpi;//屏幕真正的dpi  
        // Needs an object named "Canvas" with a CanvasScaler in the scene; otherwise
        // GameObject.Find returns null and the chain throws. The same holds for every
        // GameObject.Find("Canvas") call below.
        float scaler_width = GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>().GetComponent<RectTransform>().rect.width;
        nowPos = nowPos * dpi / Screen.width * scaler_width;
        return float.Parse(((2.54f * nowPos) / dpi * 0.01f).ToString());
    }
    /// <summary>
    /// Pixels to canvas units through the reference width. Example: reference 1920 on a 3840-pixel
    /// screen maps 100 pixels to 50 units.
    /// </summary>
    public static float MathDistance_PixToPos(float pix)
    {
        return GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>().referenceResolution.x * pix / Screen.width;
    }
    /// <summary>
    /// The inverse of MathDistance_PixToPos: with reference 1920 and screen 3840, 50 units become
    /// 100 pixels.
    /// </summary>
    public static float MathDistance_PosToPix(float pos)
    {
        CanvasScaler canvasScaler = GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>();
        return pos * Screen.width / canvasScaler.referenceResolution.x;
    }
    /// <summary>
    /// The atan terms are in radians. Their sum is doubled, turned into degrees and multiplied by
    /// 3600, giving arcseconds.
    /// </summary>
    public static float LiTiShiMiao(float PD, float d, float D)
    {
        // ER is the horizontal split point for the given PD, d and D. Example: PD 5, d 1, D 50
        // gives ER = 1000 / 402 ≈ 2.488.
        float ER = (PD * D * (PD - d)) / (2 * d * d + 2 * D * (PD - d));
        // When d equals PD the divisor is 0; the float quotient becomes infinite and Atan returns
        // ±π/2. With the example values it is atan(12.5) ≈ 1.491.
        float f = (Mathf.Atan((D * d) / (PD - d)));//zuo0
        float f1 = (Mathf.Atan(ER / D)); //zuo
        float f2 = (Mathf.Atan((PD - ER) / D)); //you
        // Example continued: f1 ≈ 0.0497 and f2 ≈ 0.0502, so 2 × (0.0999 − 1.491) rad ≈ −159.4°,
        // about −5.74e5 after the ×3600.
        return 2 * (f1 + f2 - f) * Mathf.Rad2Deg * 3600;//大于0 us
    }
    /// <summary>
    /// Maps dropdown index 0, 1, 2, 3 to 60, 50, 40, 30, and any other index to 20. Only d's value
    /// is read.
    /// </summary>
    public static int InitMiao(Dropdown d, Dropdown e = null)
    {
        if (d.value == 0)
        {
            return 60;//大
        }
        else if (d.value == 1)
        {
            return 50;//大
        }
        else if (d.value == 2)
        {
            return 40;//中
        }
        else if (d.value == 3)
        {
            return 30;//小
        }
        else
        {
            return 20;
        }
    }
    /// <summary>
    /// Multiplies by dpi / Screen.width × canvas rect width and rounds up. Example: 10 with dpi 96,
    /// screen and canvas 1920 gives 960.
    /// </summary>
    public static float Get_ShaderOffect(float vvv)//像素转位置
    {
        CanvasScaler canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        vvv = vvv * Screen.dpi / Screen.width * canvasScaler.GetComponent<RectTransform>().rect.width;
        return Mathf.Ceil(vvv);
    }
    /// <summary>
    /// Reverses Get_ShaderOffect without rounding: 960 / 1920 × 1920 / 96 gives back 10.
    /// </summary>
    public static float Get_PosOffect(float vvv)//位置转像素
    {
        CanvasScaler canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        vvv = (vvv / canvasScaler.GetComponent<RectTransform>().rect.width) * Screen.width / Screen.dpi;
        return vvv;
    }
 


    /////////////////////////////2022.09.09公式
    public static TreatManager.AdjuectData data2022;
    /// <summary>
    /// Reloads the fusion parameters and writes the same numbers into both the raw and the
    /// processed fields.
    /// </summary>
    public static ValueGetInfo GetLiTiValue()
    {
        data2022 = AdjustSetting("fusioncheck");
        dataInfo.jihe = data2022.dispersed;
        dataInfo.sankai = data2022.polymerization;
        dataInfo.jiheV = data2022.dispersed;
        dataInfo.sankaiV = data2022.polymerization;
        return dataInfo;
    }
    /// <summary>
    /// Refreshes only jihe and sankai; jiheV and sankaiV keep whatever they held before.
    /// </summary>
    public static ValueGetInfo GetSanKaiJiHeValue()
    {
        data2022 = AdjustSetting("fusioncheck");
        dataInfo.jihe = data2022.dispersed ;
        dataInfo.sankai = data2022.polymerization ;
        return dataInfo;
    }
    public static float PixToDegInFusion(float offset)
    {
        float dpi = Screen.dpi;
        //镜片上偏移的厘米距离   换成厘米
        float offset_cm = Mathf.Abs(offset * 2) / dpi * 2.54f;
        // Edata.CheckDistanceCM returning -1 selects the fallback branch below, which scales by
        // 27.4545 and uses 600 as the distance.
        float cm = Edata.CheckDistanceCM();
        float miao = 0;
        if (cm == -1)
        {
            miao = 2 * Mathf.Atan(offset_cm * 27.4545f / 2 / 600) * 57.29578f;
        }
        else
        {
            // The full angle is 2·atan(half-offset / distance) in degrees. Example: 2.54 cm at 60
            // cm gives 2·atan(0.02117) ≈ 2.425°.
            miao = 2 * Mathf.Atan(offset_cm / 2 / cm) * 57.29578f;
        }

        // The sign comes only from the input's direction, since the magnitude was taken with Abs:
        // a positive pixel offset reports a negative angle.
        if (offset > 0) miao = -miao;

        return miao;
    }

    public static float PixToDegInStero(float offset_pix, float offset_bg_pix)
    {
        float dpi = Screen.dpi;
        //镜片上偏移的厘米距离   换成厘米
        float offset_cm = offset_pix / dpi * 2.54f;
        float offset_bg_cm = offset_bg_pix / dpi * 2.54f;

        float distance_cm = Edata.CheckDistanceCM();
        // With no measured distance the code switches both offsets and the distance to the same
        // scaled units, keeping their ratio consistent.
        if (distance_cm == -1)
        {
            distance_cm = 600;
            offset_cm *= 27.4545f;//物理尺寸 转 逻辑尺寸
            offset_bg_cm *= 27.4545f;
        }
        float pd_default = 5f;//5厘米
        //设偏移为a     a=(PD*d1)/(2d)   d1视标偏离距离  d屏幕距离 PD虚拟瞳间距离5厘米

        //左右眼的偏离距离
        //看的物体  offset_cm
        //背景    offset_bg_cm
        float d1 = (pd_default + offset_cm) / (2 * distance_cm);
        float d2 = (pd_default + offset_bg_cm) / (2 * distance_cm);
        float miao1 = Mathf.Atan(d1);
        float miao2 = Mathf.Atan(d2);
        miao1 = miao1 * 2 * 57.29578f * 3600;
        miao2 = miao2 * 2 * 57.29578f * 3600;
        
        // Difference in arcseconds. Example continued: 2 × (0.06275 − 0.04164) rad × 206265 ≈
        // 8707″. Equal offsets give 0.
        return miao1 - miao2;
    }
    
    public static float UnitToDegInStero(float offset, float offset_bg, CanvasScaler scaler)
    {
        // The rect width is the canvas width in units. The local named dpi below is really pixels
        // per canvas unit.
        float referenceResolutionWidth = scaler.GetComponent<RectTransform>().rect.width;

        // Example: a 3840-pixel screen over a 1920-unit canvas gives 2 pixels per unit.
        float dpi = Screen.width / referenceResolutionWidth;
        
        // Offsets are doubled and made positive before conversion. With 2 px per unit, an offset
        // of -12 units becomes 48 px.
        float offset_pix = Mathf.Abs(offset * 2) * dpi;
        float offset_bg_pix = Mathf.Abs(offset_bg * 2) * dpi;

        return PixToDegInStero(offset_pix, offset_bg_pix);
    }
    /// <summary>
    /// The same pixels-per-unit ratio as UnitToDegInStero, but with no doubling and no Abs.
    /// </summary>
    public static float UnitToPix(float units, CanvasScaler canvasScaler)
    {
        float referenceResolutionWidth = canvasScaler.GetComponent<RectTransform>().rect.width;
        float dpi = Screen.width / referenceResolutionWidth;
        return units * dpi;
    }

    /// <summary>
    /// Two decimals followed by the arcsecond mark, after the localized "视差" label.
    /// </summary>
    public static string DegToStringInStero(float miao)
    {
        return $"{TipsController.Text("视差")}：{miao.ToString("F2")}″";
    }


        /// <summary>
        /// The localized text key is built as "开始" + msg + "训练". The "debugger" component is loaded
        /// with the "notice" style.
        /// </summary>
        public static void BoxMsg(string msg = "提示")//提示
    {
        Debug.Log("显示提示-----------------" + msg);
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("msg", TipsController.Text("开始" + msg + "训练"));
        dic.Add("style", "notice");
        ComponentManager.LoadComponent("debugger", dic);
    }
    /// <summary>
    /// A confirmation dialog: Cancel only hides it, while Sure calls Application.Quit.
    /// </summary>
    public static void BoxMsgQuite(string msg = "确定关闭软件？")//提示
    {
        Debug.Log($"<color=yellow>  box quite:{msg}   </color>");
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("msg", TipsController.Text(msg));
        dic.Add("style", "");
        Transform dialog = ComponentManager.LoadComponent("debugger", dic).gameObject.transform;
        // RemoveAllListeners clears listeners added from code, so reopening the dialog does not
        // stack extra handlers.
        dialog.Find("Image/Image/Cancel").GetComponent<Button>().onClick.RemoveAllListeners();
        dialog.Find("Image/Image/Cancel").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                dialog.gameObject.SetActive(false);
                Debug.Log("2222");
            });
        dialog.Find("Image/Image/Sure").GetComponent<Button>().onClick.RemoveAllListeners();
        dialog.Find("Image/Image/Sure").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                Application.Quit();
            });
    }


    /// <summary>
    /// Like BoxMsg, but it localizes msg as given, without wrapping it.
    /// </summary>
    public static void Box_Msg(string msg = "提示")//提示
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("msg", TipsController.Text(msg));
        dic.Add("style", "notice");
        ComponentManager.LoadComponent("debugger", dic);
    }
    //提示强制推出
    public static void BoxMsg_Finish_Alert(string msg)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("msg", msg);
        dic.Add("style", "");
        Transform dialog = ComponentManager.LoadComponent("debugger", dic).gameObject.transform;
        // The Cancel button is hidden together with Close. The only button left visible is Sure,
        // which quits the application.
        Button cancel = dialog.Find("Image/Image/Cancel").GetComponent<Button>();
        Button sure = dialog.Find("Image/Image/Sure").GetComponent<Button>();
        Button close = dialog.Find("Image/Image/Close").GetComponent<Button>();
        // Listeners are cleared before the buttons are hidden so that a reused dialog keeps no old
        // handlers.
        cancel.onClick.RemoveAllListeners();
        sure.onClick.RemoveAllListeners();
        close.onClick.RemoveAllListeners();
        cancel.gameObject.SetActive(false);
        close.gameObject.SetActive(false);
        sure.onClick.AddListener(
            () =>
            {
                Application.Quit();
            });
    }
    public static void _BoxMsg(string str)//提示
    {
        // Makes the cursor visible so the dialog can be clicked even if a training scene hid it.
        Cursor.visible = true;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("msg", str);
        dic.Add("style", "notice");
        // The "notice" style is used only when the game is being force-terminated; otherwise the
        // style is empty.
        if (!GameParam.forcedTerminationGame)
        {
            dic["style"] = "";
        }
        Transform dialog = ComponentManager.LoadComponent("debugger", dic).gameObject.transform;
        // Finds Sure by child order under the dialog rather than by the full path used by the
        // other boxes, so it depends on that hierarchy layout.
        Button button = dialog.GetChild(0).GetChild(0).Find("Sure").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(
            () =>
            {
                dialog.gameObject.SetActive(false);
                // The flag is read when Sure is clicked, not when the dialog opens. It then
                // returns to the main scene with fromState 4 and topState 3.
                if (GameParam.forcedTerminationGame)
                {
                    MainScene.fromState = 4;
                    MainScene.topState = 3;
                    SceneManager.BackToMain();
                }
            });
    }
    /// <summary>
    /// Offline fallbacks for GetLastCheck. They must fit AdjustSetting's parsers. "对比度:1" gives
    /// Alpha 1. Details2 gives 4 and 4. In details3 the stereopsis parser reads "24.00 ", which
    /// float.Parse accepts with its trailing space. Details4 and 5 give "0.05", which the acuity
    /// table maps to 2.
    /// </summary>
    public const string checkRecordDetails1_def = "对比度:1";
    public const string checkRecordDetails2_def = "集合距离:4;散开距离:4;集合度:0.00°;散开度:0.00°";
    public const string checkRecordDetails3_def = "视差:24.00 ;视差:0.00″";
    public const string checkRecordDetails4_def = $"左眼视力:0.05;右眼视力:0.05";
    public const string checkRecordDetails5_def = $"左眼视力:0.05;右眼视力:0.05";

    public const string checkRecordResults1_def = "正常";
    public const string checkRecordResults2_def = "集合距离:4;散开距离:4;集合度:0.00°;散开度:0.00°";
    public const string checkRecordResults3_def = "视差:24.00 ;视差:0.00″";
    public const string checkRecordResults4_def = $"左眼视力:0.05;右眼视力:0.05";
    public const string checkRecordResults5_def = $"左眼视力:0.05;右眼视力:0.05";
    //保存本地检查记录
    public static void SaveCheckResultLocal()
    {

        // Runs only right after a check scene. It copies the pending result and details into the
        // Edata key for currentStage+1; stages outside 0–4 write nothing.
        if (SceneManager.lastSceneInfo.sceneType == TreatmentSceneType.CheckScene)
        {
            switch (currentStage)
            {
                case 0:
                    Edata.SetData("checkRecordResults1", lastCheckResult);
                    Edata.SetData("checkRecordDetails1", lastCheckDetails);
                    break;
                case 1:
                    Edata.SetData("checkRecordResults2", lastCheckResult);
                    Edata.SetData("checkRecordDetails2", lastCheckDetails);
                    break;
                case 2:
                    Edata.SetData("checkRecordResults3", lastCheckResult);
                    Edata.SetData("checkRecordDetails3", lastCheckDetails);
                    break;
                case 3:
                    Edata.SetData("checkRecordResults4", lastCheckResult);
                    Edata.SetData("checkRecordDetails4", lastCheckDetails);
                    break;
                case 4:
                    Edata.SetData("checkRecordResults5", lastCheckResult);
                    Edata.SetData("checkRecordDetails5", lastCheckDetails);
                    break;
                default:
                    break;
            }
        }
    }

    //上次训练数据
    public static string lastCheckResult = null;
    public static string lastCheckDetails = null;
    public static string lastGaborCheckResult = null;
    /// <summary>
    /// Start of the interval reported by UpgameRecordLogInGame. Awake, UpdateLastTrainTime and a
    /// successful upload reset it.
    /// </summary>
    public static DateTime lastTrainTime;
    public static DateTime loginTime;

    public static int gameRecordId = 0;

    public static string admin_bear_token;
    public static string admin_acc;

    /// <summary>
    /// Uploads one game-record row covering lastTrainTime to now, with the score from LastGameScore
    /// and the scene type and name from SceneManager.currentSceneInfo. Offline builds skip it.
    /// </summary>
    public static void UpgameRecordLogInGame()
    {
        if (Loading.softWareType == SoftWareType.Offline)
        {
            return;
        }
        Hashtable hash = new Hashtable();
        hash.Add("userId", AccountInfo.id);
        hash.Add("gameId", "0");
        hash.Add("loginTime", lastTrainTime.ToString("yyyy-MM-dd HH:mm:ss"));
        hash.Add("logoutTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        hash.Add("gameMode", Edata.GetData("3DMode", "0"));
        hash.Add("score", LastGameScore.ToString());
        hash.Add("accuracy", "0");
        hash.Add("type", SceneManager.currentSceneInfo.treatmentType.ToString());//训练场景
        hash.Add("gameName", SceneManager.currentSceneInfo.serverName);//场景名
        hash.Add("gameDate", "0");
        Hashtable res = HttpApi.WgameRecordLog(hash);
        // lastTrainTime moves forward only on code "10000", so after a failed upload the next
        // report spans both periods.
        if (res["code"].ToString() == "10000")
        {
            Debug.Log("上传训练记录成功！");
            lastTrainTime = DateTime.Now; // 登陆时间
        }
    }


    private void Awake()
    {
        lastTrainTime = DateTime.Now;
        loginTime = DateTime.Now;
    }

    public static void Update()
    {
        // The countdown runs only in builds that are neither Offline nor Advanced, and only while
        // FilePath.IsPLAY is set.
        if (Loading.softWareType == SoftWareType.Offline || Loading.softWareType == SoftWareType.Advanced) return;
        if (!FilePath.IsPLAY) return;
        if (UseTime > 0)
        {
            UseTime -= Time.deltaTime;
            S = 1;
            // Anything under one second snaps to 0. Example: 0.98 becomes 0, and the next frame
            // takes the completion branch.
            if (UseTime < 1)
            {
                UseTime = 0;
            }
        }
        else
        {
            if (S == 1)
            {
                S = 0;
                UseTime = 0;
                // A plan must exist for currentStage; GetTreatInfoByStage returns null otherwise,
                // and the next line dereferences it.
                TreatPlan planInfo = GetTreatInfoByStage(currentStage);
                if (planInfo.trainEyeType == "右眼+左眼")
                {
                    switch (planInfo.eyeCompletedStatus)
                    {
                        // After the right eye finishes, this branch only prompts.
                        // eyeCompletedStatus is left at 0, and the OK handler returns to the main
                        // scene with toState 3.
                        case 0:
                            TipsController.Play("右眼训练已完成");
                            MessageBox.ShowMessageBox("右眼训练已完成，点击确定进入左眼训练！", OkClickOnEyeFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            break;
                        case 1:
                            // Marking 2 before calling IsAllOverBeforeUpdate keeps this plan's
                            // two-eye check there from reporting "not finished" when it is the
                            // last incomplete plan.
                            planInfo.eyeCompletedStatus = 2;
                            if (IsAllOverBeforeUpdate())
                            {
                                TipsController.Play("全部训练已完成");
                                MessageBox.ShowMessageBox("全部训练已完成", OkClickOnAllFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            }
                            else
                            {
                                TipsController.Play("当前模块训练已完成");
                                MessageBox.ShowMessageBox("当前模块训练已完成，点击确定进入下一个模块训练！", OkClickOnCurrentFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            }
                            break;
                        default:
                            Debug.Log($"右眼+左眼 已完成");
                            if (IsAllOverBeforeUpdate())
                            {
                                TipsController.Play("全部训练已完成");
                                MessageBox.ShowMessageBox("全部训练已完成", OkClickOnAllFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            }
                            else
                            {
                                TipsController.Play("当前模块训练已完成");
                                MessageBox.ShowMessageBox("当前模块训练已完成", OkClickOnCurrentFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            }
                            break;
                    }
                }
                else
                {
                    // Single-eye and two-eye-together plans go straight to the all-done versus
                    // next-module choice.
                    if (IsAllOverBeforeUpdate())
                    {
                        TipsController.Play("全部训练已完成");
                        MessageBox.ShowMessageBox("全部训练已完成", OkClickOnAllFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                    }
                    else
                    {
                        TipsController.Play("当前模块训练已完成");
                        MessageBox.ShowMessageBox("当前模块训练已完成，点击确定进入下一个模块训练！", OkClickOnCurrentFinish, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the default cursor and shows the main scene root with fromState 4 and toState 2;
    /// OkClickOnCurrentFinish does exactly the same.
    /// </summary>
    public static void OkClickOnAllFinish()
    {
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        MainScene.fromState = 4;
        MainScene.toState = 2;
        SceneManager.mainscene_root.SetActive(true);
    }
    public static void OkClickOnCurrentFinish()
    {
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        MainScene.fromState = 4;
        MainScene.toState = 2;
        SceneManager.mainscene_root.SetActive(true);
    }
    /// <summary>
    /// Like the finish handlers but with toState 3, and it sets GameParam.IsTipsEyeRule so the main
    /// scene knows the eye rule tip is due.
    /// </summary>
    public static void OkClickOnEyeFinish()
    {
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        MainScene.fromState = 4;
        MainScene.toState = 3;
        GameParam.IsTipsEyeRule = true;
        SceneManager.mainscene_root.SetActive(true);
    }

    /// <summary>
    /// Stops any tip audio first, then returns to the main scene with toState 3 without a dialog.
    /// </summary>
    public static void BackToMain()
    {

        TipsController.StopPlay();

        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        MainScene.fromState = 4;
        MainScene.toState = 3;
        SceneManager.mainscene_root.SetActive(true);
    }

    /// <summary>
    /// Caches the result for SaveCheckResultLocal and marks IsCheck. Offline builds also persist
    /// the result under the key for currentStage+1 at once.
    /// </summary>
    public static void SetChackResult(string result, string details = "", string lastGaborCheck = "")
    {
        lastCheckResult = result;
        lastCheckDetails = details;
        lastGaborCheckResult = lastGaborCheck;
        IsCheck = true;
        if (Loading.softWareType == SoftWareType.Offline)
        {
            switch (currentStage)
            {
                case 0:
                    Edata.SetData("checkRecordResults1", result);
                    Edata.SetData("checkRecordDetails1", details);
                    break;
                case 1:
                    Edata.SetData("checkRecordResults2", result);
                    Edata.SetData("checkRecordDetails2", details);
                    break;
                case 2:
                    Edata.SetData("checkRecordResults3", result);
                    Edata.SetData("checkRecordDetails3", details);
                    break;
                case 3:
                    Edata.SetData("checkRecordResults4", result);
                    Edata.SetData("checkRecordDetails4", details);
                    break;
                case 4:
                    Edata.SetData("checkRecordResults5", result);
                    Edata.SetData("checkRecordDetails5", details);
                    break;
                default:
                    break;
            }
            // All four NeedUpdate flags are raised so the next AdjustSetting re-parses. Each parse
            // branch clears only its own flag.
            GameParam.NeedUpdate_SimultaneousVision = true;
            GameParam.NeedUpdate_FusionVision = true;
            GameParam.NeedUpdate_Stereopsis = true;
            GameParam.NeedUpdate_Visual = true;
        }
    }

  

    public static string GetSceneType()
    {
        TreatPlan plan = GetTreatInfoByStage(currentStage);
        if (plan == null) return "";
        // ProjectName + 0 appends the character "0" to form the text key; when no plan matches,
        // the result is an empty string.
        return TipsController.Text(plan.ProjectName + 0);
    }
    public static string GetTimeNew(int t)
    {
        // Index 0 is the year, 1 the two-digit month and 2 the two-digit day; any other index
        // throws IndexOutOfRangeException.
        return DateTime.Now.ToString("yyyy-MM-dd").Split('-')[t];
    }

    //timeStamp传过来是毫秒级的，第一个0省略了
    public static DateTime ConvertTSToDateTime(long timeStamp)
    {
        // The Unix epoch shifted to local time.
        System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Milliseconds × 10000 gives 100-ns ticks. Example: 1500 ms becomes 15,000,000 ticks,
        // which is 1.5 s.
        System.TimeSpan toNow = new System.TimeSpan(timeStamp * 10000);
        return dtStart.Add(toNow);
    }

    public static void UpdateLastTrainTime()
    {
        lastTrainTime = DateTime.Now;
    }
    
    /// <summary>
    /// Both sources go through the same parsing. Offline reads the bundled default JSON, whose code
    /// must be "10000" for AdjustSetting to go on. A missing response or any other code returns
    /// code "4000". Any exception, such as a missing key or a bad date, returns null.
    /// </summary>
    public static CheckRecord GetLastCheck(string checkSceneName)
    {
        CheckRecord record = new CheckRecord();
        try
        {
            Hashtable res;
            if (Loading.softWareType == SoftWareType.Offline)
            {
                res = JSON.jsonDecode(ApiDefaultJson.checkRecordByUser) as Hashtable;
            }
            else
            {
                res = HttpApi.CheckRecordNew(AccountInfo.id, checkSceneName);
            }
            if (res == null)
            {
                record.code = "4000";
                record.msg = "检查记录为空";
                return record;
            }
            string code = res["code"].ToString();
            string msg = res["msg"].ToString();

            record.code = code;
            record.msg = msg;

            if (code != "10000")
            {
                record.code = "4000";
                record.msg = "检查记录为空";
                Debug.LogError(code);
                return record;
            }
            Hashtable content = res["content"] as Hashtable;
            record.loginTime = DateTime.Parse(content["loginTime"].ToString());
            record.logoutTime = DateTime.Parse(content["logoutTime"].ToString());
            record.type = content["type"].ToString();
            record.result = content["checkResult"].ToString();
            record.details = content["details"].ToString();
            record.checkMode = content["checkMode"].ToString();
            // Offline, the JSON's type, result and details are replaced by the locally saved
            // values for the current stage, or by the _def constants when nothing was saved.
            if (Loading.softWareType == SoftWareType.Offline)
            {
                switch (currentStage)
                {
                    case 0:
                        record.type = "simultaneousvisioncheck";
                        record.result = Edata.GetData("checkRecordResults1", checkRecordResults1_def);
                        record.details = Edata.GetData("checkRecordDetails1", checkRecordDetails1_def);
                        break;
                    case 1:
                        record.type = "fusioncheck";
                        record.result = Edata.GetData("checkRecordResults2", checkRecordResults2_def);
                        record.details = Edata.GetData("checkRecordDetails2", checkRecordDetails2_def);
                        break;
                    case 2:
                        record.type = "stereopsischeck";
                        record.result = Edata.GetData("checkRecordResults3", checkRecordResults3_def);
                        record.details = Edata.GetData("checkRecordDetails3", checkRecordDetails3_def);
                        break;
                    case 3:
                        record.type = "VisualFineness";
                        record.result = Edata.GetData("checkRecordResults4", checkRecordResults4_def);
                        record.details = Edata.GetData("checkRecordDetails4", checkRecordDetails4_def);
                        break;
                    case 4:
                        record.type = "VisualStimulation";
                        record.result = Edata.GetData("checkRecordResults5", checkRecordResults5_def);
                        record.details = Edata.GetData("checkRecordDetails5", checkRecordDetails5_def);
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("获取检查记录为  0" + e);
            return null;
        }
        return record;
    }
    public static AdjuectData AdjustSetting(string gameName)
    {
        // When BLL reports nothing to refresh, the cached GameParam values are returned as a copy
        // with no request made.
        if (!BLL.NeedUpdateAdjustData())
        {   
            return GameParam.CopyCheck();
        }
        if (gameName == null || gameName == "")
        {
            UnityEngine.Debug.LogError("获取参数,参数不能为空");
            // These two early returns hand back GameParam.data itself, not CopyCheck(), so a
            // caller that edits the result changes the shared data.
            return GameParam.data;
        }
        CheckRecord res = GetLastCheck(gameName);

        if (res == null || res.code != "10000")
        {
            MessageBox.ShowMessageBox("获取检测数据失败", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            return GameParam.data;
        }
        switch (gameName)
        {
            case "stereopsischeck":
                {
                    GameParam.data.mode = res.checkMode;
                    // Reads the number after the first colon of the first field. Example:
                    // "视差:24.00 ;视差:0.00″" gives 24.
                    float offset = float.Parse(res.details.Split(';')[0].Split(':')[1]);

                    // A zero check result falls back to 24; otherwise GameParam.stereopsis is
                    // added and the sum is clamped at 0. Example: 24 + (−30) gives 0.
                    if (offset == 0f)
                    {
                        GameParam.data.disPix = 24f;
                    }
                    else
                    {
                        GameParam.data.disPix = Mathf.Max(0, offset + GameParam.stereopsis);
                    }

                    if (GameParam.data.mode == "红蓝眼镜（右蓝）")
                    {
                        GameParam.data.colorL = Color.red;
                        GameParam.data.colorR = Color.cyan;
                    }
                    else if (GameParam.data.mode == "红蓝眼镜（左蓝）")
                    {
                        GameParam.data.colorL = Color.cyan;
                        GameParam.data.colorR = Color.red;
                    }
                    else
                    {
                        // An unknown mode string is replaced with the right-blue name, but the
                        // colours keep whatever values they had.
                        GameParam.data.mode = "红蓝眼镜（右蓝）";
                    }
                    GameParam.NeedUpdate_Stereopsis = false;
                    break;
                }

            case "fusioncheck":
                {
                    GameParam.data.mode = res.checkMode;
                    string[] fields = res.details.Split(';');
                    // The first field feeds dispersed and the second polymerization. Each is
                    // scaled by its initial-value factor and offset by its setting. Example: the
                    // default details give 4 × jh_training_initial_value + fusionVisualSet.
                    float jihe = float.Parse(fields[0].Split(':')[1]);
                    float sankai = float.Parse(fields[1].Split(':')[1]);

                    GameParam.data.dispersed = jihe * GameParam.jh_training_initial_value + GameParam.fusionVisualSet;
                    GameParam.data.polymerization = sankai * GameParam.sk_training_initial_value + GameParam.fusionOpticDispersion;
                    // Right-blue needs no change here; only left-blue swaps the colours.
                    if (GameParam.data.mode == "红蓝眼镜（右蓝）")
                    {
                    }
                    else if (GameParam.data.mode == "红蓝眼镜（左蓝）")
                    {
                        GameParam.data.colorR = Color.red;
                        GameParam.data.colorL = Color.cyan;
                    }
                    else
                    {
                        GameParam.data.mode = "红蓝眼镜（右蓝）";
                    }
                    GameParam.NeedUpdate_FusionVision = false;
                    break;
                }
            case "simultaneousvisioncheck":
                {
                    GameParam.data.mode = res.checkMode;
                    // Splits on ':' only, so the details must hold a single "label:value" pair.
                    // "对比度:1" gives Alpha 1.
                    string[] parts = res.details.Split(':');
                    GameParam.data.Alpha = float.Parse(parts[1]);//像素
                    GameParam.data.colorL = new Color(1, 0, 0, 1);//红
                    GameParam.data.colorR = new Color(0, 1, 1, 1);//cyan
                    GameParam.data.mainEye = res.result;//左

                    // Colours are reset to right-blue defaults just before this, so SetColor
                    // decides the final layout from mainEye and mode alone.
                    SetColor(ref GameParam.data);
                    GameParam.NeedUpdate_SimultaneousVision = false;
                    break;
                }
            case "visualchack":
            case "visualchack1":
                {
                    string[] fields = res.details.Split(';');
                    Dictionary<string, float> acuityLevels = new Dictionary<string, float>()
                    {
                        { "0.05",2f},
                        { "0.10",1f},
                        { "0.1",1f},
                        { "0.12",1.5f},
                        { "0.15",2f},
                        { "0.20",3},
                        { "0.2",3},
                        { "0.25",4},
                        { "0.30",5},
                        { "0.3",5},
                        { "0.40",6},
                        { "0.4",6},
                        { "0.50",6.5f},
                        { "0.5",6.5f},
                        { "0.60",7.5f},
                        { "0.6",7.5f},
                        { "0.80",8.5f},
                        { "0.8",8.5f},
                        { "1.00",9},
                        { "1.0",9},
                        { "1.20",10},
                        { "1.2",10},
                        { "1.50",11},
                        { "1.5",11},
                        { "2.00",12},
                        { "2.0",12},
                    };
                    // 1 / level × 100 / 5 equals 20 / level. Example: "0.05" maps to 2, giving 10. "1.0"
                    // maps to 9, giving about 2.22. A higher acuity gives a smaller value.
                    float lok = 1 / acuityLevels[fields[0].Split(':')[1]] * 100 / 5;
                    float rok = 1 / acuityLevels[fields[1].Split(':')[1]] * 100 / 5;
                    float value = GameParam.visionValue;

                    // A plan for currentStage must exist, because its trainEyeType is read below.
                    TreatPlan plan = GetTreatInfoByStage(currentStage);
                    GameParam.data.el = fields[0].Split(':')[1];
                    GameParam.data.er = fields[1].Split(':')[1];
                    // "双眼" takes the smaller, stricter value. Example: el "0.05" and er "0.5" give
                    // 10 and about 3.08, so E = 3.08 × visionValue.
                    if (plan.trainEyeType == "双眼")
                    {
                        GameParam.data.E = Mathf.Min(lok, rok) * value;
                    }
                    else if(plan.trainEyeType == "右眼")
                    {
                        GameParam.data.E = lok * value;
                    }
                    else if(plan.trainEyeType == "左眼")
                    {
                        GameParam.data.E = rok * value;
                    }
                    else if(plan.trainEyeType == "右眼+左眼")
                    {
                        //训练阶段 completed（是否训练完成） eyeCompletedStatus 左眼右眼是否完成
                        if (plan.eyeCompletedStatus == 0)
                        {
                            GameParam.data.E = lok * value;
                        }
                        else if(plan.eyeCompletedStatus == 1)
                        {
                            GameParam.data.E = rok * value;
                        }
                        else
                        {
                            Debug.Log("不会出现的情况");
                            GameParam.data.E = lok * value;
                        }
                    }
                    else
                    {
                        Debug.Log("不会出现的情况");
                        GameParam.data.E = lok * value;
                    }
                    GameParam.NeedUpdate_Visual = false;
                    break;
                }
            default:
                break;
        }

        return GameParam.CopyCheck();
    }
    /// <summary>
    /// The three mainEye tests first set the right-blue layout. The eye named dominant has its
    /// partner colour dimmed by Alpha. "正常" and "斜视" force full opacity and Alpha 1. A mainEye
    /// matching none of these keeps the caller's colours.
    /// </summary>
    public static void SetColor(ref AdjuectData data)
    {
        if (data.mainEye == "左眼为主导眼" || data.mainEye == "左眼被抑制")
        {
            data.colorL = new Color(1, 0, 0, 1);//红
            data.colorR = new Color(0, 1, 1, data.Alpha);//cyan
        }
        if (data.mainEye == "右眼为主导眼" || data.mainEye == "右眼被抑制")
        {
            data.colorL = new Color(1, 0, 0, data.Alpha);
            data.colorR = new Color(0, 1, 1, 1);
        }
        if (data.mainEye == "正常" || data.mainEye == "斜视")
        {
            data.colorL = new Color(1, 0, 0, 1);
            data.colorR = new Color(0, 1, 1, 1);
            data.Alpha = 1;
        }
        // Left-blue glasses repeat the same rules with red and cyan swapped, overwriting the
        // assignments above.
        if (data.mode == "红蓝眼镜（左蓝）")
        {
            if (data.mainEye == "左眼为主导眼" || data.mainEye == "左眼被抑制")
            {
                data.colorL = new Color(0, 1, 1, 1);
                data.colorR = new Color(1, 0, 0, data.Alpha);
            }
            if (data.mainEye == "右眼为主导眼" || data.mainEye == "右眼被抑制")
            {
                data.colorL = new Color(0, 1, 1, data.Alpha);
                data.colorR = new Color(1, 0, 0, 1);
            }
            if (data.mainEye == "正常" || data.mainEye == "斜视")
            {
                data.colorL = new Color(0, 1, 1, 1);
                data.colorR = new Color(1, 0, 0, 1);
                data.Alpha = 1;
            }
        }
    }

    /// <summary>
    /// Returns whether finishing the current module ends the whole plan. It also mirrors the answer
    /// into CurrentPlanIsFinish.
    /// </summary>
    public static bool IsAllOverBeforeUpdate()
    {
        //在最近更新之前判断是否全部训练完成
        List<TreatPlan> incompletePlans =
            treatPlanLists.Where(t => { return t.completed == false; }).ToList();
        // One incomplete plan is taken to be the current one. Example: with A completed, B
        // incomplete, UseTime 0 and B single-eye, the method returns true.
        if (incompletePlans.Count == 1)
        {
            if (UseTime > 0)
            {
                CurrentPlanIsFinish = false;
                return false;
            }
            TreatPlan last = incompletePlans[0];
            // A two-eye plan still on status 0 or 1 has another pass to run, so the plan is not
            // over.
            if (last.trainEyeType == "右眼+左眼")
            {
                if (last.eyeCompletedStatus == 0
                    || last.eyeCompletedStatus == 1)
                {
                    CurrentPlanIsFinish = false;
                    return false;
                }
            }
            CurrentPlanIsFinish = true;
            return true;
        }
        else if (incompletePlans.Count == 0)
        {
            CurrentPlanIsFinish = true;
            return true;
        }

        else
        {
            CurrentPlanIsFinish = false;
            return false;
        }
    }

    /// <summary>
    /// An empty plan list counts as all done.
    /// </summary>
    public static bool IsAllOver()
    {
        foreach (var plan in treatPlanLists)
        {
            if (!plan.completed)
            {
                return false;
            }
        }
        return true;
    }
    public static string GetPlatform() //获取平台
    {
        return "Win";
    }

    public static void SetvSyncCount(int vSyncCount)
    {
    }

    /// <summary>
    /// The success flag from TryParseHtmlString is discarded, and the out value is returned either
    /// way.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        Color color;
        ColorUtility.TryParseHtmlString(hex, out color);
        return color;
    }

    //设置当前训练位置
    public static void SetCurrentStage()
    {


        if (ExistInTreatPlan(currentStage))
        {
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
        else if (ExistInTreatPlan(3))
        {
            currentStage = 3;
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
        else if (ExistInTreatPlan(4))
        {
            currentStage = 4;
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
        else if (ExistInTreatPlan(0))
        {
            currentStage = 0;
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
        else if (ExistInTreatPlan(1))
        {
            currentStage = 1;
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
        else if (ExistInTreatPlan(2))
        {
            currentStage = 2;
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
            SetUseTime();
        }
    }

    /// <summary>
    /// Offline variant: it recomputes only TrainIndex and leaves currentStage and UseTime alone.
    /// </summary>
    public void SetCurrentStageOffline()
    {
        TrainIndex = GetTrainIndexByTreatmentType(currentStage);
    }


    //是否在训练计划里
    private static bool ExistInTreatPlan(int treatmentType)
    {
        foreach (var item in treatPlanLists)
        {
            // Only incomplete plans count; Projectid 1–5 corresponds to stages 0–4.
            if (!item.completed && item.Projectid - 1 == treatmentType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stages 0–4 map to 2, 3, 4, 0, 1; any other value maps to 3, the same as stage 1.
    /// </summary>
    public static int GetTrainIndexByTreatmentType(int TreatmentType)
    {
        switch (TreatmentType)
        {
            case 0:
                //同时视
                return 2;
            case 1:
                //集合
                return 3;
            case 2:
                //立体
                return 4;
            case 3:
                //视标刺激--Gabor
                return 0;
            case 4:
                return 1;
            default:
                return 3;
        }
    }

    /// <summary>
    /// Returns the first plan for the stage whether or not it is completed, unlike
    /// ExistInTreatPlan. It also stores the match in the static treatPlan and returns null on no
    /// match.
    /// </summary>
    public static TreatPlan GetTreatInfoByStage(int Stage)
    {
        foreach (var item in treatPlanLists)
        {
            if (item.Projectid - 1 == Stage)
            {
                treatPlan = item;
                return item;
            }
        }
        return null;
    }

    public static void SetUseTime()
    {
        if (Loading.softWareType == SoftWareType.Offline || Loading.softWareType == SoftWareType.Advanced) return;
        TreatPlan treatPlan = GetTreatInfoByStage(currentStage);
        // Uses the full DurationTime only for an incomplete plan with no time left over. Example:
        // DurationTime 600 and treatTime 0 give 600; treatTime 120 gives 120. A plan with no match
        // makes this line throw.
        if ((treatPlan.treatTime <= 0) && treatPlan.completed == false)
        {
            UseTime = treatPlan.DurationTime;
        }
        else
        {
            UseTime = treatPlan.treatTime;
        }
    }

  

    /// <summary>
    /// Stages outside 0–4 return an empty name. Stage 3 maps to "visualchack1" and stage 4 to
    /// "visualchack", both parsed by the same AdjustSetting branch.
    /// </summary>
    public static string CurrentCheckScene()
    {

        string sceneName = string.Empty;

        if (currentStage == 0)
        {
            sceneName = "simultaneousvisioncheck";//同时视判断
        }
        else if (currentStage == 1)
        {
            sceneName = "fusioncheck";//集合训练
        }
        else if (currentStage == 2)
        {
            sceneName = "stereopsischeck";//立体视训练
        }
        else if (currentStage == 3)
        {
            sceneName = "visualchack1"; //视力训练
        }
        else if (currentStage == 4)
        {
            sceneName = "visualchack"; //视力训练
        }
        return sceneName;
    }

    //获取检查界面类型
    public static string GetCheckSceneType()
    {
        string type = string.Empty;
        if (currentStage == 0)
        {
            type = "SimultaneousVision";
        }
        else if (currentStage == 1)
        {
            type = "FusionVision";
        }
        else if (currentStage == 2)
        {
            type = "Stereopsis";
        }
        else if (currentStage == 3)
        {
            type = "VisualFineness";
        }
        else if (currentStage == 4)
        {
            type = "VisualStimulation";
        }
        return type;
    }

    //判断是否检查界面
    public static bool IsCheckScene(string sceneName)
    {
        if (sceneName == "simultaneousvisioncheck")
        {
            return true;
        }
        if (sceneName == "fusioncheck")
        {
            return true;
        }
        if (sceneName == "stereopsischeck")
        {
            return true;
        }
        if (sceneName == "visualchack1")
        {
            return true;
        }
        if (sceneName == "visualchack")
        {
            return true;
        }
        return false;
    }
}
}
