/*
 * Central static hub that fetches device, configuration, treatment-plan and case data from the
 * server and reports play and check results back. Each coroutine yields an HTTPAPI request, then
 * reads the shared HTTPAPI.RESULT or HTTPAPI.ERROR_STATE, decodes the JSON into a Hashtable and
 * copies values into the static stores of GameParam, Loading, SceneManager and TreatManager.
 * CheckVersion sets Loading.softWareType, which BaseConfig, TreatPlanByUser and
 * updateSceneInfoList then read to pick endpoints or bundled data, so it has to run first. The
 * State_ fields and the check/update flags let other code poll progress and decide which check
 * scenes still need running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using FenviRenV2;
using FenviRenV2.Data;
using FenviRenV2.Engine;

public class BLL
{
    #region State

    public static bool IsUp = false;

    /// <summary>
    /// Progress flags written by the coroutines below; the value meanings are given in BaseConfig.
    /// </summary>
    public static int State_UserFace = -1;
    public static int State_BaseConfig = -1;
    public static int State_CaseInfo = -1;
    public static int State_TreatPlan = -1;
    public static int State_GetGameRecordChart = -1;
    #endregion

    #region 静态对象, 用于保存下面变量的值
    /// <summary>
    /// Written by checkVersion, checkDeviceBind and validateDevice; on a network error the latter
    /// two store the fixed offline text instead of a reply.
    /// </summary>
    public static string Data;      //通用字符串

    public static byte[] userface;

    public static Hashtable baseConfig;
    public static Hashtable userInfo;
    public static Hashtable caseInfo;
    public static Hashtable treatPlan;
    public static Hashtable GameRecordChart;
    #endregion

    #region BLL静态函数
    /// <summary>
    /// Same endpoint as CheckVersion, but this one passes the bundled default JSON and keeps only
    /// the "data" field as text in Data, without touching Loading.
    /// </summary>
    public static IEnumerator checkVersion()
    {
        yield return HTTPAPI.GET("checkVersion", ApiDefaultJson.checkVersion, false);
        Data = (JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable)["data"].ToString();
    }

    public static IEnumerator checkDeviceBind()
    {
        // The bind result is fetched once and cached in Loading.ActiveInfo; later calls return
        // without a request.
        if (Loading.IsLoadActiveInfo)
        {
            yield break;
        }
        yield return HTTPAPI.GET("getHospitalByDevice");
        // On a network error IsLoadActiveInfo stays false, so the next call tries the request
        // again.
        if (HTTPAPI.ERROR_STATE == 1)
        {
            Data = "断网状态";
        }
        else
        {
            Hashtable ht = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;

            // 有些没有 返回空，就让其进入到StartGame的主页面上
            if (ht["data"] == null)
            {
                Data = string.Empty;
            }
            else
            {
                Data = ht["data"].ToString();
            }

            Loading.ActiveInfo = Data;
            Loading.IsLoadActiveInfo = true;
        }
    }

    /// <summary>
    /// 验证设备是否存在
    /// </summary>
    /// <returns></returns>
    public static IEnumerator validateDevice()
    {
        yield return HTTPAPI.GET("validateDevice");
        if (HTTPAPI.ERROR_STATE == 1)
        {
            Data = "断网状态";
        }
        else
        {
            // The raw reply text is stored without decoding, so callers parse it themselves.
            Data = HTTPAPI.RESULT;
        }
    }

    public static IEnumerator putDeviceInfo()
    {
        // Sends the device name and screen size as a JSON body with PUT; the reply is not read.
        Hashtable ht = new Hashtable()
        {
            { "device",GetSystemInfo.DeviceName},
            { "screenWidth",GetSystemInfo.DeviceWidth},
            { "screenHeight",GetSystemInfo.DeviceHeight}
        };
        yield return HTTPAPI.PUT("deviceInfo", JSON.jsonEncode(ht));
    }

    /// <summary>
    /// 记录登录日志
    /// </summary>
    /// <returns></returns>
    public static IEnumerator postClientLog()
    {
        // Login log body; the user id comes from AccountInfo, so this is meant to run after login
        // has filled it.
        Hashtable ht = new Hashtable();
        ht.Add("userId", AccountInfo.id);
        ht.Add("loginIp", GetSystemInfo.LocalIP);
        ht.Add("platform", GetSystemInfo.platform);
        ht.Add("systenInfo", GetSystemInfo.SystemName);
        yield return HTTPAPI.POST("clientLog", JSON.jsonEncode(ht));
    }
    /// <summary>
    /// 初始化游戏基本数据,基础配置
    /// </summary>
    public static IEnumerator BaseConfig()
    {
        // State values: -1 not started, 1 in progress, 2 done; UserFace, CaseInfo and TreatPlan also use 3 for
        // failure.
        State_BaseConfig = 1;
       
        // softWareType 2 or 3 selects the "lp/" config endpoint; any other value uses the plain
        // one.
        if (Loading.softWareType == 2 || Loading.softWareType == 3)
        {
            yield return HTTPAPI.GET("lp/baseConfig", ApiDefaultJson.baseConfig);

        }
        else
        {
            yield return HTTPAPI.GET("baseConfig", ApiDefaultJson.baseConfig);

        }
        try
        {
            // If decoding throws, the catch decodes the bundled default instead; either way the
            // state reaches 2 before updateGameParam and updateSceneInfoList read the stored
            // config.
            baseConfig = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
            State_BaseConfig = 2;
        }
        catch (Exception)
        {
            Debug.Log("json 解析失败 [baseConfig] 使用默认数据");
            baseConfig = JSON.jsonDecode(ApiDefaultJson.baseConfig) as Hashtable;
            State_BaseConfig = 2;
        }
        updateGameParam();
        updateSceneInfoList();
    }

    /// <summary>
    /// 查询疗法计划
    /// </summary>
    public static IEnumerator TreatPlanByUser()
    {
        State_TreatPlan = 1;

        // softWareType 2 uses the bundled default plan and makes no request.
        if (Loading.softWareType == 2)
        {
            treatPlan = JSON.jsonDecode(ApiDefaultJson.treatPlanByUser) as Hashtable;
        }
        else
        {
            yield return HTTPAPI.GET("treatPlanByUser");
            treatPlan = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
        }
        // A failed request keeps the plan list and ends in 3.
        if (treatPlan == null)
        {
            State_TreatPlan = 3;
            yield break;
        }
        string msg = treatPlan["msg"].ToString();
        string code = treatPlan["code"].ToString();
        // If "content" is missing, updateTreatPlanList returns early and the previous plan list
        // stays, yet the state still becomes 2.
        updateTreatPlanList(treatPlan["content"] as ArrayList);
        State_TreatPlan = 2;

    }

    public static IEnumerator CaseInfo()
    {
        State_CaseInfo = 1;
        // The user id goes in the query string, so AccountInfo.id must be set before this runs.
        yield return HTTPAPI.GET("caseInfo?userId=" + AccountInfo.id, null);
        caseInfo = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;

        Hashtable ht = caseInfo == null ? null : caseInfo["content"] as Hashtable;
        // A failed request or a reply without a case object ends in 3, keeping the GameParam values.
        if (ht == null)
        {
            State_CaseInfo = 3;
            yield break;
        }
        // Each of the three keys is optional; a missing one leaves its GameParam value unchanged,
        // while a present but non-numeric one makes int.Parse throw.
        if (ht["ratio1"] != null)
        {
            GameParam.bl_SanKai = int.Parse(ht["ratio1"].ToString());
        }

        if (ht["ratio2"] != null)
        {
            GameParam.bl_JiHe = int.Parse(ht["ratio2"].ToString());
        }

        if (ht["fuseType"] != null)
        {
            GameParam.fuseType = int.Parse(ht["fuseType"].ToString());
        }

        State_CaseInfo = 2;
    }
    /// <summary>
    /// 更新完成治疗的时长
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpdateTreatPlan()
    {
        // Builds the progress report for the current stage; by default it sends the time used and
        // the plan's current eye status with completed false.
        TreatManager.TreatPlan tp = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
        Hashtable ht = new Hashtable();
        ht.Add("projectId", tp.Projectid);
        ht.Add("treatTime", TreatManager.UseTime);
        ht.Add("completed", false); // 兼容老版本
        ht.Add("eyeCompletedStatus", tp.eyeCompletedStatus); // 兼容老版本

        // A non-positive UseTime counts as the session time being used up, and only then does the
        // eye status move forward.
        if (TreatManager.UseTime <= 0)
        {
            //如果去完治疗疗程，并且为双眼
            if (tp.trainEyeType == "右眼+左眼")
            {
                if (tp.eyeCompletedStatus == 0)
                {
                    ht["completed"] = false;
                    ht["eyeCompletedStatus"] = 1;
                    tp.eyeCompletedStatus = 1;
                }
                else if (tp.eyeCompletedStatus == 1)
                {
                    ht["completed"] = true; // compatible for old
                    ht["eyeCompletedStatus"] = 2;
                    tp.eyeCompletedStatus = 2;
                }
                else if (tp.eyeCompletedStatus == 2) //恢复到点完成?  恢复到超时完成时，eyeCompletedStatus值为2，但是completed值未更新为true
                {
                    ht["completed"] = true; // compatible for old
                    ht["eyeCompletedStatus"] = 2;
                    tp.eyeCompletedStatus = 2;
                }

            }
            else
            {
                // Single-eye plans finish in one session and always report status 0.
                ht["completed"] = true; // compatible for old
                ht["eyeCompletedStatus"] = 0;
            }
        }

        yield return HTTPAPI.POST("newUpdateTreatInfo", JSON.jsonEncode(ht));
    }

    /// <summary>
    /// 上报游戏的进度
    /// </summary>
    /// <returns>The game record.</returns>
    public static IEnumerator UpGameRecord()
    {
        // Play record: login time is TreatManager.lastTrainTime and logout time is now, both as
        // "yyyy-MM-dd HH:mm:ss"; the mode falls back to "0" when "3DMode" is not stored, and
        // gameId, accuracy and gameDate are always sent as "0".
        String s = JSON.jsonEncode(new Hashtable()
        {
            {"userId",AccountInfo.id},
            {"gameId","0"},
            { "loginTime", TreatManager.lastTrainTime.ToString("yyyy-MM-dd HH:mm:ss")},
            { "logoutTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
            { "gameMode",Edata.GetData("3DMode", "0") },
            { "score",TreatManager.LastGameScore.ToString()},
            {"accuracy","0" },
            {"type", SceneManager.lastSceneInfo.treatmentType.ToString()},
            {"gameName",SceneManager.lastSceneInfo.serverName},
            {"gameDate","0"},
            {"id",TreatManager.gameRecordId}
        });//游戏记录
        yield return HTTPAPI.POST("gameRecord2023", s);// 更改为2023版本
    }

    /// <summary>
    /// 上报检查的结果
    /// </summary>
    /// <returns>The game record.</returns>
    public static IEnumerator UpCheckRecord()   //上报检查游戏的进度
    {
        // Check record for the last scene; unlike the play record it takes its login time from
        // TreatManager.loginTime and adds the check result, details, Gabor remark and screen size.
        String s = JSON.jsonEncode(new Hashtable()
        {
            {"checkMode",Edata.GetData("3DMode", "0") },
            {"checkName",SceneManager.lastSceneInfo.serverName},
            {"type", SceneManager.lastSceneInfo.treatmentType.ToString()},
            {"userId",AccountInfo.id},
            { "checkResult",TreatManager.lastCheckResult},
            {"loginTime", TreatManager.loginTime.ToString("yyyy-MM-dd HH:mm:ss")},
            { "logoutTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
            {"details", TreatManager.lastCheckDetails},   //前端发送的详情
            {"remark", TreatManager.lastGaborCheckResult},   //GABOR图形检查 数据
            { "screenWidth",GetSystemInfo.DeviceWidth},      //进度报告  屏幕 宽度 0
            { "screenHeight",GetSystemInfo.DeviceHeight},       //进度报告  屏幕 高度 0
            { "device",GetSystemInfo.DeviceName},       //前端发送的详情 - 设备名的忠诚信息
            {"id", TreatManager.gameRecordId},
        });
        yield return HTTPAPI.POST("checkRecord2023", s); // 更改为2023版本
    }


    /// <summary>
    /// Same body as UpCheckRecord, but the user id is TreatManager.admin_acc, the scene may be
    /// passed in, and it posts to the admin endpoint.
    /// </summary>
    public static IEnumerator UpCheckRecordAdmin(SceneInfo info=null)   //上报检查游戏的进度(同帐号不同版面)
    {
        // With no scene given, the last played scene is used.
        if(info==null)
        {
            info = SceneManager.lastSceneInfo;
        }
        String s = JSON.jsonEncode(new Hashtable()
        {
            {"checkMode",Edata.GetData("3DMode", "0") },
            {"checkName",info.serverName},
            {"type", info.treatmentType.ToString()},
            {"userId",TreatManager.admin_acc},
            { "checkResult",TreatManager.lastCheckResult},
            {"loginTime", TreatManager.loginTime.ToString("yyyy-MM-dd HH:mm:ss")},
            { "logoutTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
            {"details", TreatManager.lastCheckDetails},   //前端发送的详情
            {"remark", TreatManager.lastGaborCheckResult},   //GABOR图形检查 数据
            { "screenWidth",GetSystemInfo.DeviceWidth},      //进度报告  屏幕 宽度 0
            { "screenHeight",GetSystemInfo.DeviceHeight},       //进度报告  屏幕 高度 0
            { "device",GetSystemInfo.DeviceName},       //前端发送的详情 - 设备名的忠诚信息
            { "id", TreatManager.gameRecordId},
        });
        yield return HTTPAPI.POST("checkRecordAdmin", s);
    }
    #region 上报记录
    /// <summary>
    /// Chooses the report by the last scene's type; scenes that are neither Train nor Check send
    /// nothing.
    /// </summary>
    public static IEnumerator UpRecord()
    {
        if (SceneManager.lastSceneInfo.sceneType == SceneType.Train)
        {
            yield return UpGameRecord();
        }
        if (SceneManager.lastSceneInfo.sceneType == SceneType.Check)
        {
            // Before uploading a check, its check flag is cleared and its adjust-data update flag
            // is set, so NeedCallCheck and NeedUpdateAdjustData answer differently for that check
            // type afterwards.
            SetCallCheckYes(SceneManager.lastSceneInfo.sceneName);
            SetSetAdjustDataNo(SceneManager.lastSceneInfo.sceneName);
            yield return UpCheckRecord();
        }
    }
    #endregion
    /// <summary>
    /// 同步服务器上的设备类型(BV-1A...)
    /// </summary>
    /// <returns></returns>
    public static IEnumerator CheckVersion()
    {
        yield return HTTPAPI.GET("checkVersion", null, false);
        // A network error or an empty object reply falls back to the default device through
        // SetDeviceNormal.
        if (HTTPAPI.ERROR_STATE == 1)
        {
            SetDeviceNormal();
            yield break;
        }
        else if (HTTPAPI.RESULT == "{}")
        {
            SetDeviceNormal();
            yield break;

        }
        Hashtable ht = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;    //获取的设备类型

        // Only code "10000" is treated as success; any other code shows the server's "msg" in a
        // message box and falls back to the default device.
        if (ht["code"].ToString() == "10000")   //10000 OK
        {
            Loading.name_version = ht["data"] == null ? "" : ht["data"].ToString();

            // Known names map to a software type: the plain and "A" models give 1, the "B" models
            // and "BV-2B-DIS" give 2, both active; for example "BV-2B" gives softWareType 2. An
            // unknown name keeps that name but gives type 1 and inactive. This method never sets
            // type 3.
            if (ht["data"] == null || Loading.name_version == "")
            {
                SetDeviceNormal();
            }
            else if (Loading.name_version == "BV-1" || Loading.name_version == "BV-2" || Loading.name_version == "BV-3"
                || Loading.name_version == "BV-1A" || Loading.name_version == "BV-2A" || Loading.name_version == "BV-3A")
            {
                Loading.softWareType = 1;
                Loading.IsActiveEquip = true;
            }
            else if (Loading.name_version == "BV-1B" || Loading.name_version == "BV-2B" || Loading.name_version == "BV-3B" || Loading.name_version == "BV-2B-DIS")
            {
                Loading.softWareType = 2;
                Loading.IsActiveEquip = true;
            }
            else
            {
                Loading.softWareType = 1;
                Loading.IsActiveEquip = false;
            }
        }
        else
        {
            MessageBox.ShowMessageBox(ht["msg"].ToString(), null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            SetDeviceNormal();
        }
    }

    /// <summary>
    /// Fallback device: name "BV-1", software type 1, not activated.
    /// </summary>
    static void SetDeviceNormal()
    {
        Loading.name_version = "BV-1";
        Loading.softWareType = 1;
        Loading.IsActiveEquip = false;
    }

    /// <summary>
    /// Not a coroutine: WebClient.DownloadData runs synchronously, so the caller waits until the
    /// avatar bytes arrive or the download fails.
    /// </summary>
    public static void UserFace()
    {
        try
        {
            State_UserFace = 1;
            userface = new System.Net.WebClient().DownloadData(AccountInfo.ImageUrl);
            State_UserFace = 2;
        }
        catch (System.Exception e)
        {
            // Any exception, such as an unreachable or empty image URL, is logged and ends in
            // state 3, leaving userface at its previous value.
            Debug.LogError(e);
            State_UserFace = 3;
        }
    }

    /// <summary>
    /// Keys are read straight from the decoded config object. Convert.ToSingle, ToInt32 and
    /// ToBoolean return 0 or false for a missing key, but the two training initial values and
    /// enableLog are read with Parse on ToString, so a missing one throws.
    /// </summary>
    public static void updateGameParam()
    {
        Hashtable ht = baseConfig;  //数据库读取
        GameParam.residueDays = Convert.ToSingle(ht["residueDays"]);
        GameParam.colorIntensity = Convert.ToSingle(ht["colorIntensity"]);
        GameParam.sameTimeVal = Convert.ToSingle(ht["sameTimeVal"]);
        GameParam.fusionVisualSet = Convert.ToSingle(ht["fusionVisualSet"]);
        GameParam.fusionOpticDispersion = Convert.ToSingle(ht["fusionOpticDispersion"]);
        GameParam.stereopsis = Convert.ToSingle(ht["stereopsis"]);
        GameParam.treatCount = Convert.ToInt32(ht["treatCount"]);
        GameParam.loginNumber = Convert.ToInt32(ht["loginNumber"]);
        GameParam.onlineInspectionCycle = Convert.ToInt32(ht["onlineInspectionCycle"]);
        GameParam.forcedTerminationGame = Convert.ToBoolean(ht["forcedTerminationGame"]);
        GameParam.visionValue = Convert.ToSingle(ht["visionValue"]);
        GameParam.jh_training_initial_value = float.Parse(ht["jh_training_initial_value"].ToString());
        GameParam.sk_training_initial_value = float.Parse(ht["sk_training_initial_value"].ToString());

        GameParam.enableLog = int.Parse(ht["enableLog"].ToString());
        // A missing updateClient key falls back to the string "0".
        if (ht["updateClient"] == null) //升级屏幕日志数据 v3.3.50
        {
            GameParam.updateClient = "0";//为了ipod测试
        }
        else
        {
            GameParam.updateClient = ht["updateClient"].ToString();
        }
    }

    /// <summary>
    /// Rebuilds SceneManager.sceneInfos from the bundled scene table rather than the server config;
    /// softWareType 3 reads the "sceneCheck" list and every other type reads "scene".
    /// </summary>
    public static void updateSceneInfoList()
    {
        SceneManager.sceneInfos.Clear();
        ArrayList sceneList;
        if (Loading.softWareType == 3)
        {
            sceneList = ApiDefaultJson.scene["sceneCheck"] as ArrayList;
        }
        else
        {
            sceneList = ApiDefaultJson.scene["scene"] as ArrayList;
        }
        List<SceneInfo> lists = new List<SceneInfo>();
        foreach (var item in sceneList)
        {
            Hashtable ht = item as Hashtable;
            SceneInfo sceneInfo = new SceneInfo();
            // sceneName, sceneSCName, sceneType, treatmentType and Rank are required; a missing or
            // non-numeric one makes this throw partway, after sceneInfos has already been cleared.
            sceneInfo.sceneName = ht["sceneName"].ToString();
            sceneInfo.sceneSCName = ht["sceneSCName"].ToString();

            sceneInfo.sceneType = (SceneType)int.Parse(ht["sceneType"].ToString());
            sceneInfo.treatmentType = (TreatmentType)int.Parse(ht["treatmentType"].ToString());
            sceneInfo.Rank = int.Parse(ht["Rank"].ToString());

            // Optional display, prefab, server and icon names each fall back to sceneName when
            // absent.
            if (ht["sceneEnName"] != null)    //英文名
            {
                sceneInfo.sceneEnName = ht["sceneEnName"].ToString();
            }
            else
            {
                sceneInfo.sceneEnName = sceneInfo.sceneName;
            }

            if (ht["prefabName"] != null)     //预制体名
            {
                sceneInfo.prefabName = ht["prefabName"].ToString();
            }
            else
            {
                sceneInfo.prefabName = sceneInfo.sceneName;
            }
            if (ht["serverName"] != null)  //服务器记录用
            {
                sceneInfo.serverName = ht["serverName"].ToString();
            }
            else
            {
                sceneInfo.serverName = sceneInfo.sceneName;
            }

            if (ht["iconName"] != null)
            {
                sceneInfo.iconName = ht["iconName"].ToString();
            }
            else
            {
                sceneInfo.iconName = sceneInfo.sceneName;
            }

            // Joystick support defaults to false when the key is absent.
            if (ht["IsSupportJoySticks"] != null)
            {
                if (bool.Parse(ht["IsSupportJoySticks"].ToString()))
                {
                    sceneInfo.IsSupportJoySticks = true;
                }
                else
                {
                    sceneInfo.IsSupportJoySticks = false;
                }
            }
            else
            {
                sceneInfo.IsSupportJoySticks = false;
            }

            // A missing IsEnable counts as enabled; scenes marked false are left out of the
            // dictionary entirely.
            if (ht["IsEnable"] == null)
            {
                sceneInfo.IsEnable = true;
            }
            else
            {
                if (bool.Parse(ht["IsEnable"].ToString()))   //添加新功能：可以控制游戏是否可用
                {
                    sceneInfo.IsEnable = true;
                }
                else
                {
                    sceneInfo.IsEnable = false;
                }
            }

            if (sceneInfo.IsEnable)
            {
                lists.Add(sceneInfo);
            }
        }

        // OrderBy is stable, so scenes with equal Rank keep their table order.
        lists = lists.OrderBy(i => i.Rank).ToList();

        for (int i = 0; i < lists.Count; i++)
        {
            // For duplicate names the first scene in Rank order wins; for example, entries named
            // the same with Rank 3 and Rank 1 keep the Rank 1 entry and log the other.
            if (SceneManager.sceneInfos.ContainsKey(lists[i].sceneName))
            {
                Debug.LogError("重复的名字是:" + lists[i].sceneName);
                continue;
            }
            SceneManager.sceneInfos.Add(lists[i].sceneName, lists[i]);
        }
    }

    public static void updateTreatPlanList(ArrayList planList)
    {
        // A null list returns at once and leaves the current plan list as it is.
        if (planList != null)
        {
            TreatManager.treatPlanLists.Clear();
        }
        else
        {
            return;
        }
        // One slot per project, indexed by project id minus one, so ids must be 1 to 5: an id
        // outside that range throws, and a later plan with the same id replaces an earlier one.
        TreatManager.TreatPlan[] treatPlans_temp = new TreatManager.TreatPlan[5];
        foreach (var item in planList)
        {
            TreatManager.TreatPlan treatPlan = new TreatManager.TreatPlan();
            Hashtable ht = item as Hashtable;

            #region   Project
            {
                Hashtable project = ht["project"] as Hashtable;
                treatPlan.id = int.Parse(ht["id"].ToString());
                treatPlan.DurationTime = int.Parse(ht["durationTime"].ToString());
                treatPlan.TrainEyeType = ht["trainEyeType"].ToString();
                treatPlan.UserId = int.Parse(ht["userId"].ToString());
                treatPlan.Projectid = int.Parse(project["id"].ToString());
                treatPlan.ProjectName = project["projectName"].ToString();
                // The localized name is looked up with the project name plus "0" as the key;
                // updateTreatPlanListLang uses the same rule.
                treatPlan.ProjectNameLang = TipsController.Text(treatPlan.ProjectName + "0");
                treatPlan.treatTime = int.Parse(ht["treatTime"].ToString());
                treatPlan.trainEyeType = ht["trainEyeType"].ToString();
                // A direct cast, so "completed" must decode as a JSON boolean; a string or number
                // there throws.
                treatPlan.completed = (bool)ht["completed"];
                treatPlan.eyeCompletedStatus = int.Parse(ht["eyeCompletedStatus"].ToString());
                treatPlans_temp[treatPlan.Projectid - 1] = treatPlan;
            }
            #endregion

        }
        TreatManager.treatPlanLists.Clear();

        // Copying the filled slots back orders the list by project id; for example, plans for
        // projects 3 and 1 end up as [1, 3].
        foreach (var item in treatPlans_temp)
        {
            if (item != null)
            {
                TreatManager.treatPlanLists.Add(item);
            }

        }
    }

    /// <summary>
    /// Maps the current check scene type to its check flag; any type not listed returns true, so an
    /// unknown type always asks for a check.
    /// </summary>
    public static bool NeedCallCheck()
    {
        string sceneType = TreatManager.GetCheckSceneType();    //根据游戏术语获取当前游戏的检查项目
        if (sceneType == "SimultaneousVision")  //同时视
        {
            return GameParam.NeedCheck_SimultaneousVision;
        }
        else if (sceneType == "FusionVision")   //融合视
        {
            return GameParam.NeedCheck_FusionVision;
        }
        else if (sceneType == "Stereopsis")
        {
            return GameParam.NeedCheck_Stereopsis;
        }
        else if (sceneType == "VisualFineness" || sceneType == "VisualStimulation")
        {
            return GameParam.NeedCheck_Visual;
        }
        return true;
    }

    public static bool NeedUpdateAdjustData()
    {
        // With no adjust data yet, an empty object is created and true is returned whatever the
        // scene type.
        if (GameParam.data == null)
        {
            GameParam.data = new TreatManager.AdjuectData();
            return true;
        }

        string sceneType = TreatManager.GetCheckSceneType();    //根据游戏术语获取当前游戏的检查项目
        if (sceneType == "SimultaneousVision")  //同时视
        {
            return GameParam.NeedUpdate_SimultaneousVision;
        }
        else if (sceneType == "FusionVision")   //融合视
        {
            return GameParam.NeedUpdate_FusionVision;
        }
        else if (sceneType == "Stereopsis")
        {
            return GameParam.NeedUpdate_Stereopsis;
        }
        else if (sceneType == "VisualFineness" || sceneType == "VisualStimulation")
        {
            return GameParam.NeedUpdate_Visual;
        }
        return true;
    }
    /// <summary>
    /// Marks a check as done by scene name; names that match none of the listed ones change
    /// nothing.
    /// </summary>
    public static void SetCallCheckYes(string name)
    {
        if (name == "simultaneousvisioncheck")
        {
            GameParam.NeedCheck_SimultaneousVision = false;
        }
        if (name == "fusioncheck")
        {
            GameParam.NeedCheck_FusionVision = false;
        }
        if (name == "stereopsischeck")
        {
            GameParam.NeedCheck_Stereopsis = false;
        }
        if (name == "visualchack" || name == "visualchack1")
        {
            GameParam.NeedCheck_Visual = false;
        }
    }
    /// <summary>
    /// Sets the adjust-data update flag for the check scene with that name, using the same names as
    /// SetCallCheckYes.
    /// </summary>
    public static void SetSetAdjustDataNo(string name)
    {
        if (name == "simultaneousvisioncheck")
        {
            GameParam.NeedUpdate_SimultaneousVision = true;
        }
        if (name == "fusioncheck")
        {
            GameParam.NeedUpdate_FusionVision = true;
        }
        if (name == "stereopsischeck")
        {
            GameParam.NeedUpdate_Stereopsis = true;
        }
        if (name == "visualchack" || name == "visualchack1")
        {
            GameParam.NeedUpdate_Visual = true;
        }
    }

    /// <summary>
    /// Sets every check and update flag back to true and turns IsTipsEyeRule off, so all checks are
    /// due again.
    /// </summary>
    public static void ResetParam()
    {
        GameParam.NeedCheck_SimultaneousVision = true;
        GameParam.NeedCheck_FusionVision = true;
        GameParam.NeedCheck_Stereopsis = true;
        GameParam.NeedCheck_Visual = true;
        GameParam.NeedUpdate_SimultaneousVision = true;
        GameParam.NeedUpdate_FusionVision = true;
        GameParam.NeedUpdate_Stereopsis = true;
        GameParam.NeedUpdate_Visual = true;
        GameParam.IsTipsEyeRule = false;
    }

    /// <summary>
    /// Recomputes only the localized project names of the loaded plans, without any request.
    /// </summary>
    public static void updateTreatPlanListLang()
    {
        foreach (var treatPlan in TreatManager.treatPlanLists)
        {
            treatPlan.ProjectNameLang = TipsController.Text(treatPlan.ProjectName + "0");
        }
    }
    #endregion
}
