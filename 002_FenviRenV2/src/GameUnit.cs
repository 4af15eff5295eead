/*
 * Handles the enter buttons of a module tile: both child buttons call btnEnterGameClick, which
 * chooses an entry path by Loading.softWareType. Path 1, used for types 1, 4, 5 and 6, loads check
 * scenes directly. For training scenes it asks the server whether a recheck is due, then either
 * shows a message box leading to the check scene or marks the check done and loads the training
 * scene; each of these loads is gated by CheckPay. Paths 2 and 3 load the scene without the
 * payment call.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using FenviRenV2.Bahaviour;
using UnityEngine.UI;
using FenviRenV2.Engine;

/// <summary>
/// 模块选择
/// </summary>
public class GameUnit : MonoBehaviour
{
    /// <summary>
    /// 要加载的场景，不为空时点击按钮就载入场景
    /// </summary>
    public string scenceName;

    /// <summary>
    /// Expects children named btnStar and btnBlue carrying Button components; if either is missing,
    /// this throws.
    /// </summary>
    private void Awake()
    {
        transform.Find("btnStar").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(btnEnterGameClick);
        transform.Find("btnBlue").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(btnEnterGameClick);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void btnEnterGameClick()
    {
        // Any softWareType outside 1 to 6 leaves the click without effect.
        switch (Loading.softWareType)
        {
            case 1:
                btnEnterGameClick_1();
                break;
            case 2:
                btnEnterGameClick_2();
                break;
            case 3:
                btnEnterGameClick_3();
                break;
            case 4:
                btnEnterGameClick_1();
                break;
            case 5:
                btnEnterGameClick_1();
                break;
            case 6:
                btnEnterGameClick_1();
                break;
        }
    }

    public void btnEnterGameClick_1()
    {
        Debug.Log("btnEnterGameClick !");
        // Tiles with no scene configured ignore the click.
        if (string.IsNullOrEmpty(scenceName))
            return;

        TipsController.StopPlay();

        if (TreatManager.IsCheckScene(scenceName))
        {
            if (!CheckPay(scenceName))
                return;

            SceneManager.LoadScene(scenceName);

            TreatManager.lastTrainTime = DateTime.Now;
            // Clears the previous check results so the new check starts without them.
            TreatManager.lastCheckResult = "";
            TreatManager.lastCheckDetails = "";
            TreatManager.lastGaborCheckResult = "";
        }
        else if (NeedCall())
        {
            // Asks the server, for the current check type, whether a recheck is due; a content
            // value of "true" in any letter case means yes.
            Hashtable table = HttpApi.CheckIsNeedReCheck(TreatManager.GetCheckSceneType());
            string msg = HashTool.RandHash(table, "msg").ToString();

            if (HashTool.RandHash(table, "content") != null && HashTool.RandHash(table, "content").ToString().ToLower() == "true")
            {
                // 重新检查
                if (!CheckPay(TreatManager.CurrentCheckScene()))
                    return;

                // Captured in a local so the OK callback loads the scene chosen at this moment.
                string checkSceneName = TreatManager.CurrentCheckScene();

                MessageBox.Show0(new MessageBoxParam0()
                {
                    boxUnit = 1,
                    msg = msg,
                    onOKClick = delegate
                    { // 进入检查
                        TreatManager.lastTrainTime = DateTime.Now;
                        TreatManager.LastGameScore = 0;
                        SceneManager.LoadScene(checkSceneName);
                    },
                    style = MessageBox.Style.OK,
                    lavel = MessageBox.MessageLavel.Info,
                });

                TipsController.Play(msg);
            }
            else
            {
                // 直接进入训练
                BLL.SetCallCheckYes(TreatManager.CurrentCheckScene());

                if (!CheckPay(scenceName))
                    return;

                TreatManager.lastTrainTime = DateTime.Now;
                TreatManager.LastGameScore = 0;
                SceneManager.LoadScene(scenceName);
            }
        }
        else
        {
            if (!CheckPay(scenceName))
                return;

            TreatManager.lastTrainTime = DateTime.Now;
            TreatManager.LastGameScore = 0;
            SceneManager.LoadScene(scenceName);
        }
    }
    public void btnEnterGameClick_2()
    {
        TipsController.StopPlay();
        SceneManager.LoadScene(scenceName);
    }
    public void btnEnterGameClick_3()
    {
        // The scene named proagrming is never entered from here.
        if (scenceName == "proagrming")
            return;

        if (scenceName == "allCheck")
        {
            // The combined check is started through AllCheck rather than loaded by name.
            AllCheck.InitAllCheck();
            AllCheck._ins.LoadScene();
            return;
        }

        SceneManager.LoadScene(scenceName);
    }

    /// <summary>
    /// Calls reduceDays2023 for the scene. Server code 10000 means success and stores the returned
    /// gameRecordId; any other code shows the server's message through the debugger component and
    /// blocks entry.
    /// </summary>
    public static bool CheckPay(string scenceName)
    {
        var scene = SceneManager.sceneInfos[scenceName];
        int tempDay = (int)GameParam.residueDays;
        Hashtable table = HttpApi.reduceDays2023(scenceName);
        string msg = table["msg"].ToString();
        if (table["code"].ToString() == "10000")
        {
            TreatManager.gameRecordId = int.Parse(table["gameRecordId"].ToString());
            return true;
        }
        else
        {
            Dictionary<string, object> dataParam = new Dictionary<string, object>();
            dataParam.Add("style", "");
            dataParam.Add("msg", msg);
            ComponentManager.LoadComponent("debugger", dataParam);

            return false;
        }
    }

    /// <summary>
    /// Maps the current check type to its GameParam flag. Both visual types share one flag, and any
    /// other type counts as needing the call.
    /// </summary>
    private bool NeedCall()
    {
        string sceneKey = TreatManager.GetCheckSceneType();
        if (sceneKey == "SimultaneousVision")
            return GameParam.NeedCheck_SimultaneousVision;
        else if (sceneKey == "FusionVision")
            return GameParam.NeedCheck_FusionVision;
        else if (sceneKey == "Stereopsis")
            return GameParam.NeedCheck_Stereopsis;
        else if (sceneKey == "VisualFineness" || sceneKey == "VisualStimulation")
            return GameParam.NeedCheck_Visual;

        return true;
    }
}
