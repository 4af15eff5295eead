/*
 * Runs the main menu as a small state machine over screen states: 1 is login, 2 is training-plan
 * selection, 3 is the level list, 4 is a running game, and 0 is an entry state with no screen of
 * its own. Awake picks the first transition from Loading.softWareType and the login flag, then
 * fills StateGrid with the 25 transition methods. OnEnable and SetState run StateGrid[fromState,
 * toState], which sets the static panel flags, and then call activeState to show or hide panels
 * from those flags. Transitions that need the server start coroutines that call BLL in sequence,
 * then refresh the buttons and progress text. Most transitions end by rewiring joystick navigation
 * nodes for the target screen, and a successful login stores account data statically and moves to
 * state 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FenviRenV2.Engine;
using FenviRenV2.Data;
using System;
using UnityEngine.Events;

public class MainScene : MonoBehaviour
{
    /// <summary>
    /// Row and column into StateGrid, so each must stay in 0–4 or the lookup throws. They are
    /// static, so whatever they hold when this component is enabled is the transition OnEnable
    /// runs.
    /// </summary>
    public static int fromState;
    public static int toState;
    /// <summary>
    /// Filled once in Awake. Entries backed by empty methods change no flags, so running them only
    /// makes activeState reapply the current panel layout.
    /// </summary>
    public static Action[,] StateGrid = new Action[5, 5];

    //界面状态
    public static int loginState;
    /// <summary>
    /// Panel flags read by activeState. 0 hides and 1 shows the matching panel, while topState 1–4
    /// all show the top bar and 0 hides it.
    /// </summary>
    public static int lobby1State;
    public static int lobby2State;
    public static int topState;
    public static int middleTipState;


    /// <summary>
    /// Assigned in Awake, so the instance that ran Awake most recently is the one exposed here.
    /// </summary>
    public static MainScene _Instance;

    public GameObject login;
    public GameObject lobby1;
    public Lobby2 lobby2;
    public GameObject top;
    
    //登录界面
    public InputField accountInput;
    public InputField passwordInput;
    public Sprite SpriteLogging;
    public Sprite SpriteLogin;
    public Toggle RememberPassword;
    public Toggle ShowPassword;
    public Text txtLoginTimer;
    public Button signIn;
    /// <summary>
    /// Reset to 5 at the start of each login attempt.
    /// </summary>
    public float time = 5f;
    /// <summary>
    /// Set while a login request is outstanding and cleared on every exit path of LoginAnsyc, so
    /// repeated clicks cannot start a second request.
    /// </summary>
    public bool logging;
    /// <summary>
    /// Copies of the input text taken when the request starts, so edits made during the request do
    /// not change what is saved on success.
    /// </summary>
    public string email;
    public string password;
    
    //选择训练方案界面
    public GameObject middleTip;
    public Text toDayfinishCount;
    public Text totalCount;
    public Text toDayProgress;
    public Text text_distance;
    
    public Sprite SpriteGoTrain;
    public Sprite SpriteGoTrainEnter;
    public Sprite SpriteGoTrain_En;
    public Sprite SpriteGoTrainEnter_En;
    public GameObject btnGoTrain;

    public GameObject trainType0;
    public GameObject trainType1;
    public GameObject trainType2;
    public GameObject trainType3;
    public GameObject trainType4;
    /// <summary>
    /// Parent of the training-type buttons, indexed by training index. Each child has two children:
    /// child 0 is shown when that type is selected, child 1 when it is not.
    /// </summary>
    public Transform trainTypeButton;

    //闯关界面
    public ScrollRect ScrollRect;
    public Button btnLeft;
    public Button btnRight;
    public GameObject EyeValue;
    public GameObject BLValue;
    public Text UserName;
    public Sprite SelectBox;
    public Sprite SupportJoySticks;

    /// <summary>
    /// The initial transition depends on softWareType: 2 goes 0→2, 3 goes 0→3, and any other value
    /// goes 1→2 when already logged in or 0→1 otherwise. Only that last branch shows the middle
    /// tip. Panel flags are zeroed first, so anything a transition does not set stays hidden.
    /// </summary>
    void Awake()
    {
        _Instance = this;

        loginState = 0;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        middleTipState = 0;

        // The softWareType 1 branch and the final else branch set identical values.
        if (Loading.softWareType == 1)
        {
            if (TreatManager.IsLogin)
            {
                fromState = 1;
                toState = 2;
            }
            else
            {
                fromState = 0;
                toState = 1;
            }
            middleTipState = 1;
        }
        else if (Loading.softWareType == 2)
        {
            fromState = 0;
            toState = 2;
            middleTipState = 0;
        }
        else if (Loading.softWareType == 3)
        {
            fromState = 0;
            toState = 3;
            middleTipState = 0;
        }
        else
        {
            if (TreatManager.IsLogin)
            {
                fromState = 1;
                toState = 2;
            }
            else
            {
                fromState = 0;
                toState = 1;
            }
            middleTipState = 1;
        }

        #region 状态转化表初始化
        StateGrid[0, 0] = from0to0;
        StateGrid[0, 1] = from0to1;
        StateGrid[0, 2] = from0to2;
        StateGrid[0, 3] = from0to3;
        StateGrid[0, 4] = from0to4;

        StateGrid[1, 0] = from1to0;
        StateGrid[1, 1] = from1to1;
        StateGrid[1, 2] = from1to2;
        StateGrid[1, 3] = from1to3;
        StateGrid[1, 4] = from1to4;

        StateGrid[2, 0] = from2to0;
        StateGrid[2, 1] = from2to1;
        StateGrid[2, 2] = from2to2;
        StateGrid[2, 3] = from2to3;
        StateGrid[2, 4] = from2to4;
        
        StateGrid[3, 0] = from3to0;
        StateGrid[3, 1] = from3to1;
        StateGrid[3, 2] = from3to2;
        StateGrid[3, 3] = from3to3;
        StateGrid[3, 4] = from3to4;
        
        StateGrid[4, 0] = from4to0;
        StateGrid[4, 1] = from4to1;
        StateGrid[4, 2] = from4to2;
        StateGrid[4, 3] = from4to3;
        StateGrid[4, 4] = from4to4;
      
        // Gives topState its bar layout before the first transition runs. Transitions into the
        // login screen then override it with 0.
        setTopState();

        #endregion

        // Nodes are created once here. Later calls to LinekJoyStickMap only rewire their
        // neighbours, so this needs top and lobby2 already assigned.
        InitJoyStickMap();
    }

    /// <summary>
    /// Fixed navigation nodes. Indices 0–5 are the top-bar buttons, 6 is the go-train button, 7–11
    /// are the training-type buttons, 12 is login, and 13 and 14 are the level-list arrows.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[15];

    void Start()
    {

    }

    void OnEnable()
    {
        // Runs on every enable, so re-enabling this object replays the transition currently held
        // in fromState and toState.
        UnityEngine.Debug.Log("MainScene OnEnable");

        // Joystick handlers are reset first, so the transition's LinekJoyStickMap can bind the A
        // button on top of clean defaults.
        ResetStick();

        FilePath.IsPLAY = false;
        // A coroutine started by a transition runs synchronously up to its first yield, so flags
        // it sets before yielding are already in place when activeState runs next.
        StateGrid[fromState, toState]();
        activeState();
    }

    void Update()
    {
    }

    /// <summary>
    ///  点窗口时设置
    /// </summary>
    public void SetState()
    {
        // Callers set fromState and toState before calling this. fromState is not advanced
        // afterwards, so it keeps its old value until a caller changes it.
        ResetStick();

        StateGrid[fromState, toState]();
        activeState();
        // Also refreshes the Top component, which OnEnable does not do.
        top.GetComponent<Top>().SetState();
    }


    #region 状态转化表


    //登陆界面
    void from0to0()
    {
    }
    void from1to0()
    {
    }
    void from2to0()
    {
    }
    void from3to0()
    {
    }
    void from4to0()
    {
    }


    void from0to1()
    {
        // Login screen: only the login panel is shown and the top bar is hidden.
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        
        try
        {
            // Restores saved fields from Edata. bool.Parse throws FormatException on any stored
            // value other than "True" or "False"; the catch logs it and leaves the remaining
            // fields unchanged.
            accountInput.text = Edata.GetData("Account", "");
            passwordInput.text = Edata.GetData("Password", "");
            RememberPassword.isOn = bool.Parse(Edata.GetData("RememberPassword", "False"));
            ShowPassword.isOn = bool.Parse(Edata.GetData("ShowPassword", "False"));
            // Matches the password field's masking to the restored toggle, so a saved "show"
            // setting takes effect without a click.
            if (ShowPassword.isOn)
            {
                passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex);
        }

        // The timer is hidden on the login screen and shown again in from1to2.
        Timer.Hide();
        LinekJoyStickMap();
    }
    void from1to1()
    {
        // Unlike the other transitions into login, this one refills only the account and password.
        // It leaves the toggles and input type untouched and has no try/catch around the Edata
        // reads.
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;

        accountInput.text = Edata.GetData("Account", "");
        passwordInput.text = Edata.GetData("Password", "");

        Timer.Hide();
        LinekJoyStickMap();
    }
    void from2to1()
    {
        // Same restore sequence as from0to1.
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;

        try
        {
            accountInput.text = Edata.GetData("Account", "");
            passwordInput.text = Edata.GetData("Password", "");
            RememberPassword.isOn = bool.Parse(Edata.GetData("RememberPassword", "False"));
            ShowPassword.isOn = bool.Parse(Edata.GetData("ShowPassword", "False"));
            if (ShowPassword.isOn)
            {
                passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex);
        }

        Timer.Hide();
        LinekJoyStickMap();
    }
    void from3to1()
    {
        // Same restore sequence as from0to1.
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;
        
        try
        {
            accountInput.text = Edata.GetData("Account", "");
            passwordInput.text = Edata.GetData("Password", "");
            RememberPassword.isOn = bool.Parse(Edata.GetData("RememberPassword", "False"));
            ShowPassword.isOn = bool.Parse(Edata.GetData("ShowPassword", "False"));
            if (ShowPassword.isOn)
            {
                passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex);
        }

        Timer.Hide();
        LinekJoyStickMap();
    }
    void from4to1()
    {
        // Same restore sequence as from0to1, plus a cursor reset because a game may have hidden or
        // replaced it.
        loginState = 1;
        lobby1State = 0;
        lobby2State = 0;
        topState = 0;

        try
        {
            accountInput.text = Edata.GetData("Account", "");
            passwordInput.text = Edata.GetData("Password", "");
            RememberPassword.isOn = bool.Parse(Edata.GetData("RememberPassword", "False"));
            ShowPassword.isOn = bool.Parse(Edata.GetData("ShowPassword", "False"));
            if (ShowPassword.isOn)
            {
                passwordInput.inputType = InputField.InputType.Standard;
            }
            else
            {
                passwordInput.inputType = InputField.InputType.Password;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex);
        }

        Timer.Hide();
        // Makes the cursor visible and returns it to the default image when leaving a game.
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        LinekJoyStickMap();
    }

    //选择训练方案界面
    void from0to2()
    {
        // The panel flags for this transition are set inside the coroutine, before its first
        // yield.
        StartCoroutine(from0to2Ansyc());
    }
    void from1to2()
    {
        // Entry into plan selection right after a login. The top bar is forced to layout 1 instead
        // of going through setTopState.
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        topState = 1;

        // The stage is settled before the buttons are rebuilt, so the button refresh reads
        // TreatManager state after that call.
        TreatManager.SetCurrentStage();
        SetTrainTypeButton();
        ChangeTrainTypeButton();
        Timer.Show();

        UserName.text = AccountInfo.Name;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        // The server checks run after the panel is already shown, and LinekJoyStickMap below runs
        // before they finish.
        StartCoroutine(from1to2Ansyc());
        LinekJoyStickMap();

        UnityEngine.Debug.Log("END TIME : " + DateTime.Now.ToString("yyyyMMdd HH:mm:ss sss"));
    }
    void from2to2()
    {
        // Re-entry into plan selection: it refreshes the flags and stage but does not rebuild the
        // buttons or relink the joystick.
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;

        setTopState();

        TreatManager.SetCurrentStage();
    }
    void from3to2()
    {
        // Back from the level list: it refreshes the middle-tip text and stops any tip playback.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;

        setTopState();
        MiddleTip();
        TipsController.StopPlay();
        LinekJoyStickMap();
    }
    void from4to2()
    {
        // Back from a game: it exits the training video, closes the file panel, unloads the game
        // scene and restores the main-scene bookkeeping before the upload coroutine starts.
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;

        setTopState();
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        
        VideoScreen.ExitTrain();
        FilePath.ClosePanel();

        FenviRenV2.Engine.SceneManager.unload_current_scence();
        // lastSceneInfo must be captured before currentSceneInfo is overwritten, otherwise both
        // would hold the main scene.
        FenviRenV2.Engine.SceneManager.lastSceneInfo = FenviRenV2.Engine.SceneManager.currentSceneInfo;
        FenviRenV2.Engine.SceneManager.currentSceneInfo = FenviRenV2.Engine.SceneManager.mainSceneInfo;

        StartCoroutine(from4to2Ansyc());
    }

    //闯关界面
    void from0to3()
    {
        // Direct entry to the level list, used when softWareType is 3. It sets topState 3 itself
        // instead of calling setTopState.
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;
        topState = 3;

        StartCoroutine(from0to3Ansyc());
    }
    void from1to3()
    {
        LinekJoyStickMap();
    }
    /// <summary>
    /// From plan selection to the level list. What is shown next depends on softWareType.
    /// </summary>
    void from2to3()
    {
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;

        setTopState();

        //从头滚动
        Vector2 pos = ScrollRect.content.anchoredPosition;
        // Moves the scroll content back to x = 0, so the list starts from the first tile.
        pos.x = 0f;
        ScrollRect.content.anchoredPosition = pos;

        switch (Loading.softWareType)
        {
            case 1:
                // For softWareType 1, the treatment info is loaded for the current stage before
                // the eye-rule tip and the scene list are shown.
                TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
                GameParam.IsTipsEyeRule = true;
                lobby2.TipsEyeRule2();
                lobby2.ShowScences();
                EyeValue.SetActive(false);
                break;
            case 2:
                lobby2.ShowScences();
                //晶状体只做第2个，睫状体只做3和4
                if (TreatManager.currentStage == 1)
                {
                    BLValue.SetActive(true);
                }
                else
                {
                    BLValue.SetActive(false);
                }

                // The eye-value panel is shown only for stages 3 and 4, and the BL panel only for
                // stage 1.
                if (TreatManager.currentStage == 3 || TreatManager.currentStage == 4)
                {
                    EyeValue.SetActive(true);
                }
                else
                {
                    EyeValue.SetActive(false);
                }
                break;
            case 3:
                break;
            default:
                break;
        }

        LinekJoyStickMap();
    }
    void from3to3()
    {
        LinekJoyStickMap();
    }
    void from4to3()
    {
        // Back from a game to the level list. It follows the same cleanup as from4to2, except the
        // file panel is closed after the scene bookkeeping.
        loginState = 0;
        lobby1State = 0;
        lobby2State = 1;

        setTopState();
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        VideoScreen.ExitTrain();
        FenviRenV2.Engine.SceneManager.unload_current_scence();
        FenviRenV2.Engine.SceneManager.lastSceneInfo = FenviRenV2.Engine.SceneManager.currentSceneInfo;
        FenviRenV2.Engine.SceneManager.currentSceneInfo = FenviRenV2.Engine.SceneManager.mainSceneInfo;
        FilePath.ClosePanel();
        StartCoroutine(from4to3Ansyc());
    }

    //游戏界面
    void from0to4()
    {
    }
    void from1to4()
    {
    }
    void from2to4()
    {
    }
    void from3to4()
    {
    }
    void from4to4()
    {
        // Game-to-game only restores the cursor; no panel flags change.
        Cursor.visible = true;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    #endregion


    #region activeState
    public void activeState()
    {
        // None of these switches has a default branch, so a flag outside its listed values leaves
        // that panel as it was.
        switch (loginState)
        {
            case 0:
                login.SetActive(false);
                break;
            case 1:
                login.SetActive(true);
                break;
        }

        switch (lobby1State)
        {
            case 0:
                lobby1.SetActive(false);
                break;
            case 1:
                lobby1.SetActive(true);
                break;
        }

        switch (lobby2State)
        {
            case 0:
                lobby2.gameObject.SetActive(false);
                break;
            case 1:
                lobby2.gameObject.SetActive(true);
                break;
        }

        switch (topState)
        {
            // Values 1–4 all show the bar here; the distinction among them matters only to other
            // readers of topState.
            case 0:
                top.SetActive(false);
                break;
            case 1:
                top.SetActive(true);
                break;
            case 2:
                top.SetActive(true);
                break;
            case 3:
                top.SetActive(true);
                break;
            case 4:
                top.SetActive(true);
                break;
        }

        switch (middleTipState)
        {
            case 0:
                middleTip.SetActive(false);
                break;
            case 1:
                middleTip.SetActive(true);
                break;
        }
    }
    #endregion

    #region 软件流程
    //获取 全屏幕 或者小屏幕
    public void setTopState()
    {
        // Chooses the top-bar layout. For softWareType 2, a logoType other than 1 or 2 leaves
        // topState unchanged. Any softWareType not listed gets 0, which hides the bar.
        if (Loading.softWareType == 1 || Loading.softWareType == 4 || Loading.softWareType == 5 || Loading.softWareType == 6)
        {
            topState = 1;
        }
        else if (Loading.softWareType == 2)
        {
            if (Loading.logoType == 1)
            {
                topState = 2;
            }
            else if (Loading.logoType == 2)
            {
                topState = 4;
            }
        }
        else if (Loading.softWareType == 3)
        {
            topState = 3;
        }
        else
        {
            topState = 0;
        }

    }
    //处理登陆
    IEnumerator from0to2Ansyc()
    {
        loginState = 0;
        lobby1State = 1;
        lobby2State = 0;
        // Only softWareType 2 fetches a plan here. For other types this coroutine just switches
        // panels and leaves joystick links as they were.
        if (Loading.softWareType == 2)
        {
            // The plan is fetched before the buttons are built, because SetTrainTypeButton reads
            // TreatManager.treatPlanLists.
            yield return BLL.TreatPlanByUser();

            //SelectTreatment设置患者训练服务项目
            SetTrainTypeButton();
            ChangeTrainTypeButton();

            yield return BLL.BaseConfig();
            LinekJoyStickMap();
        }
    }
    //处理进入选择训练界面
    IEnumerator from1to2Ansyc()
    {
        // Fetched first, so the GameParam limits compared below are current.
        yield return BLL.BaseConfig();

        //超过了最大值 且不显示次数限制
        if (GameParam.loginCount > GameParam.loginNumber)
        {
            // A strict greater-than: with loginNumber 3, a loginCount of 4 is blocked and 3
            // passes. Quitting waits for the box callback, while yield break stops the rest of the
            // entry checks right away.
            MessageBox.ShowMessageBox("提示：您今日已经达到最大登录次数", delegate
            {
                Application.Quit();
                return;
            
            });
            yield break;
        }

        // When today's sessions already meet the limit, the buttons are hidden and a quit prompt
        // replaces the usual entry flow.
        if (IsAllOverOn1to2())
        {
            AllOverOn1to2();
            yield break;
        }

        // userCount holds the expirationDays value from the login response. The warning appears
        // only when that value is at or below residueDays and userLife is 0.
        if (GameParam.userCount <= GameParam.residueDays)
        {
            //余额不足
            if (GameParam.userLife == 0)
            {
                MessageBox.ShowMessageBox(TipsController.Text("当前剩余") + GameParam.userCount + TipsController.Text("次，请尽快去医院充值！"), null, null, MessageBox.Style.OKAndClose);
            }
        }
        MiddleTip();

        // The case info, client log and device info requests run one after another, after the tip
        // text is already refreshed.
        yield return BLL.CaseInfo();

        yield return BLL.postClientLog();
        yield return BLL.putDeviceInfo();
    }

    //处理退出选择训练界面
    IEnumerator from4to2Ansyc()
    {
        // A loading box covers the uploads and is closed only after the plan has been refetched.
        MessageBoxUnit message = MessageBox.ShowLoading();

        //处理上传记录
        yield return BLL.UpRecord();

        // Sampled after the record upload but before UpdateTreatPlan and the refetch replace
        // TreatManager's plan list.
        bool isAllOver = TreatManager.IsAllOverBeforeUpdate();

        //更新训练方案
        yield return BLL.UpdateTreatPlan();

        //重新获取训练方案
        yield return BLL.TreatPlanByUser();

        TreatManager.SetCurrentStage();

        MessageBox.Close(message);

        // The tip, buttons and highlight are rebuilt from the freshly fetched plan.
        MiddleTip();

        SetTrainTypeButton();

        ChangeTrainTypeButton();

        // AllOverOn4to2 then overwrites the progress text and hides the buttons shown just above,
        // before prompting the user to quit.
        if (isAllOver == true)
        {
            AllOverOn4to2();
        }
        LinekJoyStickMap();
    }

    //处理进入训练
    IEnumerator from0to3Ansyc()
    {
        // Config is loaded before the level list is checked; the arrow buttons are hidden in this
        // entry path.
        yield return BLL.BaseConfig();

        lobby2.ShowScencesCheck();
        btnLeft.gameObject.SetActive(false);
        btnRight.gameObject.SetActive(false);
        LinekJoyStickMap();
    }

    //处理退出训练
    IEnumerator from4to3Ansyc()
    {
        // Cleanup after a game depends on softWareType. Type 1 uploads the record and refetches
        // the plan, type 2 closes the video file and saves check results locally, and type 3
        // uploads the check record.
        switch (Loading.softWareType)
        {
            case 1:
                MessageBoxUnit message = MessageBox.ShowLoading();
                //处理上传记录
                yield return BLL.UpRecord();

                //更新训练方案
                yield return BLL.UpdateTreatPlan();

                //重新获取训练方案
                yield return BLL.TreatPlanByUser();

                TreatManager.SetCurrentStage();

                MessageBox.Close(message);



                lobby2.ShowScences();
                lobby2.TipsEyeRule2();
                break;
            case 2:
                GetVideoFile.getVideoFile.Close();

                TreatManager.SaveCheckResultLocal();

                lobby2.ShowScences();
                break;
            case 3:
                yield return BLL.UpCheckRecordAdmin(null);
                break;
            default:
                break;
        }
        LinekJoyStickMap();
    }

    public void SetTrainTypeButton()
    {
        // All buttons are hidden first, so only types with an unfinished plan entry end up
        // visible.
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }

        foreach (var item in TreatManager.treatPlanLists)
        {
            if (item.completed == false)
            {
                // Projectid is turned into a zero-based type before mapping it to a child index.
                // Two entries mapping to the same index show the same button, and an index beyond
                // childCount makes GetChild throw.
                int index = TreatManager.GetTrainIndexByTreatmentType(item.Projectid-1);
                trainTypeButton.GetChild(index).gameObject.SetActive(true);
            }
        }
    }

    public void ChangeTrainTypeButton()
    {
        // Example: with TrainIndex 2, child 2 shows its selected child (0) and every other child
        // shows its unselected child (1).
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            if (i == TreatManager.TrainIndex)
            {
                trainTypeButton.GetChild(i).GetChild(0).gameObject.SetActive(true);
                trainTypeButton.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                trainTypeButton.GetChild(i).GetChild(0).gameObject.SetActive(false);
                trainTypeButton.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void OnTrainTypeButtonClick(int TreatmentType)
    {
        // Does not check whether the button for this type is visible; the stage is set and
        // recomputed as given.
        TreatManager.currentStage = TreatmentType;
        TreatManager.SetCurrentStage();
        ChangeTrainTypeButton();
    }


    public void OnGoTrainClick()
    {
        // A finished plan makes the click do nothing; otherwise it moves from plan selection to
        // the level list.
        if (TreatManager.CurrentPlanIsFinish)
        {
            return;
        }
        fromState = 2;
        toState = 3;
        SetState();
    }
    #endregion


    #region 按钮单击处理
    //处理login界面
    public void OnLoginClick()
    {

        UnityEngine.Debug.Log("START TIME : " + DateTime.Now.ToString("yyyyMMdd HH:mm:ss sss"));
        // Validation: the account must be non-empty and at most 15 characters, and the password
        // must be 6–15 characters. For example, a 5-character password stops here with a message
        // box.
        if (this.logging) return;

        if (accountInput.text == "")
        {
            MessageBox.ShowMessageBox("请输入账号", null, null, MessageBox.Style.OKAndClose);
            return;
        }
        else if (accountInput.text.Length > 15)
        {
            MessageBox.ShowMessageBox("账号长度必须在15位以内", null, null, MessageBox.Style.OKAndClose);
            return;
        }

        if (passwordInput.text == "")
        {
            MessageBox.ShowMessageBox("请输入密码", null, null, MessageBox.Style.OKAndClose);
            return;
        }
        else if (passwordInput.text.Length < 6 || passwordInput.text.Length > 15)
        {
            MessageBox.ShowMessageBox("密码长度在6到15位", null, null, MessageBox.Style.OKAndClose);
            return;
        }

        // The request itself runs in a coroutine, so the UI stays responsive while waiting for the
        // server.
        StartCoroutine(LoginAnsyc());
    }
    IEnumerator LoginAnsyc()
    {
        // Waiting one frame and then rechecking logging means that when two clicks start
        // coroutines in the same frame, the later one finds the flag set and exits.
        yield return null;

        if (this.logging) yield break;

        this.logging = true;
        this.time = 5f;

        // The timer text is cleared and the button switches to its in-progress sprite until the
        // request completes.
        txtLoginTimer.text = string.Empty;

        signIn.GetComponent<Image>().sprite = SpriteLogging;


        email = accountInput.text;
        password = passwordInput.text;

        // The request body holds the account, the password as a 32-digit hex MD5, the device
        // model, and system info built for this account.
        Hashtable data = new Hashtable();
        data.Add("email", email);
        data.Add("password", MD5Encrypt32(password));
        data.Add("model", ApplicationManager.model);
        data.Add("sysInfo", ShowInfo.InitGetJson(email));

        yield return HTTPAPI.POST("login_20240220", JSON.jsonEncode(data));
        // ERROR_STATE 1 means the request itself failed. The button is restored without a message
        // box here.
        if (HTTPAPI.ERROR_STATE == 1)
        {
            this.logging = false;
            signIn.GetComponent<Image>().sprite = SpriteLogin;

            yield break;
        }

        Hashtable x_data = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
        string code = HashTool.RandHash(x_data, "code").ToString();
        string msg = HashTool.RandHash(x_data, "msg").ToString();

        // "10000" is the only code treated as success; any other code shows the server's msg text.
        if (code == "10000")
        {
            try
            {
                // With remember on, the account and password are saved; with it off, both are
                // blanked. Both toggle states are saved either way, so the next login screen
                // restores them.
                if (RememberPassword.isOn)
                {
                    Edata.SetData("Account", email);
                    Edata.SetData("Password", password);
                }
                else
                {
                    Edata.SetData("Account", "");
                    Edata.SetData("Password", "");
                }

                Edata.SetData("RememberPassword", RememberPassword.isOn.ToString());
                Edata.SetData("ShowPassword", ShowPassword.isOn.ToString());
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log(ex);
            }

            // Counters are stored in GameParam before the gating checks, so they are set even if
            // the login is then refused.
            Hashtable content = HashTool.ObjAsHashtable(HashTool.RandHash(x_data, "content"));

            int haveCaseInfo = Convert.ToInt32(HashTool.RandHash(content, "haveCaseInfo").ToString());
            int haveTreatPlan = Convert.ToInt32(HashTool.RandHash(content, "haveTreatPlan").ToString());
            string available = HashTool.RandHash(content, "available").ToString();
            GameParam.loginCount = Convert.ToInt32(HashTool.RandHash(content, "loginCount"));
            GameParam.userCount = Convert.ToInt32(HashTool.RandHash(content, "expirationDays"));
            GameParam.todayFinishCount = Convert.ToInt32(HashTool.RandHash(content, "todayFinishCount"));
            GameParam.maxPalyCount = Convert.ToInt32(HashTool.RandHash(content, "maxPalyCount"));

            // Checked in order: account disabled, no case record, no treatment plan. Each refusal
            // restores the button and stops before any account data is stored.
            if (available == "0")
            {
                MessageBox.ShowMessageBox("提示：账号已停用,无法训练,请联系训练师", null, null, MessageBox.Style.OKAndClose);
                this.logging = false;
                signIn.GetComponent<Image>().sprite = SpriteLogin;
                yield break;
            }
            if (haveCaseInfo == 0)
            {
                MessageBox.ShowMessageBox("提示：没有病例,无法训练,请联系训练师！", null, null, MessageBox.Style.OKAndClose);
                this.logging = false;
                signIn.GetComponent<Image>().sprite = SpriteLogin;
                yield break;
            }
            if (haveTreatPlan == 0)
            {
                MessageBox.ShowMessageBox("提示：没有训练方案,无法训练,请联系训练师！", null, null, MessageBox.Style.OKAndClose);
                this.logging = false;
                signIn.GetComponent<Image>().sprite = SpriteLogin;
                yield break;
            }

            // The token and user fields go into static AccountInfo for later requests and screens.
            // Optional fields fall back to empty strings through RandHashDefault.
            AccountInfo.LoginToken = HashTool.RandHash(content, "token").ToString();
            AccountInfo.id = Convert.ToInt32(HashTool.RandHash(content, "userId"));

            Hashtable user = HashTool.RandHash(content, "user") as Hashtable;
            AccountInfo.Account = HashTool.RandHash(user, "email").ToString();
            AccountInfo.Name = HashTool.RandHash(user, "userName").ToString();
            AccountInfo.sex = Convert.ToInt32(HashTool.RandHash(user, "sex"));
            AccountInfo.age = Convert.ToInt32(HashTool.RandHash(user, "age"));
            AccountInfo.id_number = HashTool.RandHashDefault(user, "idNumber", "").ToString();
            AccountInfo.address = HashTool.RandHashDefault(user, "address", "").ToString();
            AccountInfo.ImageUrl = HashTool.RandHash(user, "imgUrl").ToString();
            // BLL.UserFace runs on a separate thread while the login continues, so it proceeds
            // alongside the rest of this coroutine.
            new System.Threading.Thread(BLL.UserFace).Start();
            AccountInfo.userTypeContent = HashTool.RandHashDefault(user, "userTypeContent", "").ToString();

            GameParam.userLife = Convert.ToInt32(HashTool.RandHash(user, "applyLifelongUserStatus"));

            //处理方案
            ArrayList list = HashTool.RandHash(content, "treatPlanList") as ArrayList;
            // The plan list is handed over before IsLogin is set and before the transition that
            // reads it.
            BLL.updateTreatPlanList(list);

            TreatManager.IsLogin = true;

            this.logging = false;

            signIn.GetComponent<Image>().sprite = SpriteLogin;

            BLL.ResetParam();

            // Moves to plan selection through from1to2, which runs the daily and balance checks.
            fromState = 1;
            toState = 2;
            SetState();
            yield break;
        }
        else
        {
            MessageBox.ShowMessageBox(msg, null, null, MessageBox.Style.OKAndClose);
            this.logging = false;

            signIn.GetComponent<Image>().sprite = SpriteLogin;

            yield break;
        }
    }
    //md5
    public string MD5Encrypt32(string password)
    {
        // Hashes the UTF-8 bytes and writes each of the 16 hash bytes as two lowercase hex digits,
        // giving 32 characters. For example, a byte of 10 becomes "0a".
        string str = password;
        //要把MD5命名空间引入，处理类似：using System.Security.Cryptography;
        string pwd = "";
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
        for (int i = 0; i < s.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。
            pwd = pwd + s[i].ToString("x2");//小写
        }
        return pwd;
    }

    public void OnLogoutClick()
    {
        // The current screen becomes the source, so logging out from plan selection runs from2to1.
        // TreatManager.IsLogin is not cleared here.
        fromState = toState;
        toState = 1;
        SetState();
    }
    public void OnQuitClick()
    {
        Application.Quit();
    }

    public void OnToggleClickShowPassword()
    {
        // Switches masking to match the toggle, then re-selects the field so focus returns to it
        // after the toggle click.
        if (ShowPassword.isOn)
        {
            passwordInput.inputType = InputField.InputType.Standard;
        }
        else
        {
            passwordInput.inputType = InputField.InputType.Password;
        }
        passwordInput.Select();
    }

    //训练类型切换
    public void TrainTypeChange0()
    {
        // No-argument wrappers, so each type can be bound as a parameterless callback by UI events
        // and joystick nodes.
        OnTrainTypeButtonClick(0);
    }
    public void TrainTypeChange1()
    {
        OnTrainTypeButtonClick(1);
    }
    public void TrainTypeChange2()
    {
        OnTrainTypeButtonClick(2);
    }
    public void TrainTypeChange3()
    {
        OnTrainTypeButtonClick(3);
    }
    public void TrainTypeChange4()
    {
        OnTrainTypeButtonClick(4);
    }
    public void OnPointerDown_TrainTypeChange0()
    {
        // Pointer-down variants act only while eye tracking is in use, so that mode selects on
        // press instead of on click.
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(0);
        }
    }
    public void OnPointerDown_TrainTypeChange1()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(1);
        }
    }
    public void OnPointerDown_TrainTypeChange2()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(2);
        }
    }
    public void OnPointerDown_TrainTypeChange3()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(3);
        }
    }
    public void OnPointerDown_TrainTypeChange4()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            OnTrainTypeButtonClick(4);
        }
    }
    //开启训练
    public void OnPointEnterBtnStartTrain()
    {
        // The "cn" key picks the Chinese sprites; any other language key gets the English ones.
        if (TipsController.curr_words_key == "cn")
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrainEnter;
        }
        else
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrainEnter_En;
        }
    }
    public void OnPointExitBtnStartTrain()
    {
        if (TipsController.curr_words_key == "cn")
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrain;
        }
        else
        {
            btnGoTrain.GetComponent<Button>().image.sprite = SpriteGoTrain_En;
        }
    }


    #endregion

    public IEnumerator ShowActiveInfo()
    {
        // Waits for the device-bind check, then shows the activation box with Loading.ActiveInfo.
        yield return BLL.checkDeviceBind();
        MessageBox.ShowActiveInfo(new MessageBoxParam0()
         {
             boxUnit = 2,
             msg = "设备已激活",
             onOKClick = null,
             onCloseClick = null,
             style = MessageBox.Style.OK,
             lavel = MessageBox.MessageLavel.None,
         }, Loading.ActiveInfo);
    }

    #region 每日完成处理

    //检查进行全部完成检查
    private bool IsAllOverOn1to2()
    {
        // The daily limit is treatCount when maxPalyCount is 0, otherwise the smaller of the two;
        // the initial 100 is always overwritten. Example: maxPalyCount 2 and treatCount 3 give 2,
        // so todayFinishCount 2 returns true.
        int count = 100;
        if (GameParam.maxPalyCount == 0)
        {
            count = GameParam.treatCount;
        }
        else
        {
            if (GameParam.maxPalyCount < GameParam.treatCount)
            {
                count = GameParam.maxPalyCount;
            }
            else
            {
                count = GameParam.treatCount;
            }

        }


        if (GameParam.todayFinishCount >= count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //点确定后，关闭应用
    private void AllOverOn1to2()
    {
        // Hides every training button, then computes the daily limit the same way as
        // IsAllOverOn1to2.
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }
        int count = 100;
        if (GameParam.maxPalyCount == 0)
        {
            count = GameParam.treatCount;
        }
        else
        {
            if (GameParam.maxPalyCount < GameParam.treatCount)
            {
                count = GameParam.maxPalyCount;
            }
            else
            {
                count = GameParam.treatCount;
            }
        }
        // todayFinishCount is shown unchanged, since no session has run since login.
        toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount);

        toDayProgress.text = TipsController.Text("本次完成100%");

        totalCount.text = string.Format(TipsController.Text("（共{0}次）"), count);
        Timer.Hide();

        //此处弹窗，确保玩家理解到训练已完成
        MessageBox.ShowMessageBox("今日训练已经完成，请点击确定，关闭软件。", delegate
   {
       Application.Quit();
   }, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
    }

    /// <summary>
    /// Same limit rule as IsAllOverOn1to2, applied after a session has just ended.
    /// </summary>
    private void AllOverOn4to2()
    {
        int count = 100;
        if (GameParam.maxPalyCount == 0)
        {
            count = GameParam.treatCount;
        }
        else
        {
            if (GameParam.maxPalyCount < GameParam.treatCount)
            {
                count = GameParam.maxPalyCount;
            }
            else
            {
                count = GameParam.treatCount;
            }
        }
        for (int i = 0; i < trainTypeButton.childCount; i++)
        {
            trainTypeButton.GetChild(i).gameObject.SetActive(false);
        }

        // Adds one to todayFinishCount for the session just ended.
        toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount + 1);

        toDayProgress.text = TipsController.Text("本次完成100%");

        string msg = string.Empty;

        // Example: with a limit of 3, todayFinishCount 2 gives 3 and shows the day-complete
        // message, while 1 gives 2 and shows the rest message. OK quits in both cases.
        if (GameParam.todayFinishCount + 1 >= count)
        {
            msg = "今日训练已经完成，请点击确定，关闭软件。";
        }
        else
        {
            msg = "本次训练已经完成，请休息15分钟，点击确定，关闭软件。";
        }
        Timer.Hide();
        MessageBox.ShowMessageBox(msg, delegate
        {
            Application.Quit();
        }, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
    }

    #endregion
    //训练中 中间的提示文字

    public void MiddleTip()
    {

        // Both branches show the coming session number; counts above 3 use a format key, lower
        // counts look up the full sentence built with the number.
        if ((GameParam.todayFinishCount + 1) > 3)
        {
            toDayfinishCount.text = string.Format(TipsController.Text("今日第{0}次训练"), GameParam.todayFinishCount+1);
        }
        else
        {
            toDayfinishCount.text = TipsController.Text("今日第" +( GameParam.todayFinishCount + 1) + "次训练");
        }
        // A maxPalyCount of 0 means no cap, so the total text is left empty.
        if (GameParam.maxPalyCount == 0)
        {
            totalCount.text = "";
        }
        else
        {
            totalCount.text = string.Format(TipsController.Text("（共{0}次）"), GameParam.maxPalyCount);
        }

        SetTodayProgress();
        ReadDistance();
    }

    public void SetTodayProgress()
    {
        // totalTime adds each entry's DurationTime, counted twice for entries that train both
        // eyes.
        int totalTime = 0;
        int passTime = 0;
        foreach (var i in TreatManager.treatPlanLists)
        {
            totalTime += i.DurationTime;
            if (i.trainEyeType == "右眼+左眼")
            {
                totalTime += i.DurationTime;
            }
        }

        // treatTime is the remaining time of an entry, so time passed is DurationTime minus
        // treatTime. For two-eye entries, eyeCompletedStatus 0 counts the first eye's progress, 1
        // adds one full eye plus the second eye's progress, and any other value counts both eyes
        // in full.
        foreach (var i in TreatManager.treatPlanLists)
        {
            if (i.trainEyeType == "右眼+左眼")
            {
                if (i.eyeCompletedStatus == 0)
                {
                    // An entry with no remaining time that is not completed counts as not started;
                    // a completed entry counts DurationTime minus treatTime.
                    if (i.treatTime <= 0 && !i.completed)
                    {
                        passTime += 0;
                    }
                    else
                    {
                        passTime += i.DurationTime - i.treatTime;
                    }
                }
                else if (i.eyeCompletedStatus == 1)
                {
                    passTime += i.DurationTime;
                    if (i.treatTime > 0)
                    {
                        passTime += i.DurationTime - i.treatTime;
                    }
                }
                else
                {
                    passTime += i.DurationTime;
                    passTime += i.DurationTime;
                }
            }
            else
            {
                if (i.treatTime <= 0 && !i.completed)
                {
                    passTime += 0;
                }
                else
                {
                    passTime += i.DurationTime - i.treatTime;
                }
            }
        }
        // Example: a one-eye entry of 600 with 200 left gives 400, and a two-eye entry of 300 at
        // status 1 with 100 left gives 500. That is 900 out of 1200, shown as 75; the percentage
        // is truncated, not rounded.
        float Progress = (float)passTime / (float)totalTime;
        string temp = TipsController.Text("本次完成{0}%");
        toDayProgress.text = string.Format(temp, ((int)(Progress * 100)).ToString());
    }


    public void ReadDistance()
    {
        // The stored index maps 0→60, 1→50, 2→40 and 3→30 cm. A missing value defaults to "2", and
        // an unparsable or out-of-range value shows 40 cm.
        string Distance = Edata.GetData("CheckDistance", "2");
        int index = 0;
        if (int.TryParse(Distance, out index))
        {
            string msg = "";
            switch (index)
            {
                case 0:
                    msg = "60";
                    break;
                case 1:
                    msg = "50";
                    break;
                case 2:
                    msg = "40";
                    break;
                case 3:
                    msg = "30";
                    break;
                default:
                    msg = "40";
                    break;
            }
            text_distance.text = TipsController.Text("注：训练距离" + msg + "cm");
        }
        else
        {
            text_distance.text = TipsController.Text("注：训练距离40cm");
        }
    }

    private void InitJoyStickMap()
    {
        // Nodes 0–5 wrap the Top buttons, 6 the go-train button, and 12 login with no object.
        // Nodes 7–11 carry only a type-change callback, in the order type 3, 4, 0, 1, 2. Only 13
        // and 14 also get a release handler.
        Top top1 = top.GetComponent<Top>();
        joystickMapActions[12] = JoystickMapAction.Init(null, null, OnLoginClick, null);

        joystickMapActions[0] = JoystickMapAction.Init(null, null, OnLogoutClick, top1.btnLogout);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, top1.btnNoticClick, top1.btnNotice);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, top1.btnWebClick, top1.btnWeb);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, top1.btnHelpClick, top1.btnHelp);
        joystickMapActions[4] = JoystickMapAction.Init(null, null, top1.btnSetttingClick, top1.btnSetting);
        joystickMapActions[5] = JoystickMapAction.Init(null, null, top1.btnQuitClick, top1.btnClose);

        joystickMapActions[6] = JoystickMapAction.Init(null, null, OnGoTrainClick, btnGoTrain);

        joystickMapActions[7] = JoystickMapAction.Init(TrainTypeChange3, null, null, null);
        joystickMapActions[8] = JoystickMapAction.Init(TrainTypeChange4, null, null, null);
        joystickMapActions[9] = JoystickMapAction.Init(TrainTypeChange0, null, null, null);
        joystickMapActions[10] = JoystickMapAction.Init(TrainTypeChange1, null, null, null);
        joystickMapActions[11] = JoystickMapAction.Init(TrainTypeChange2, null, null, null);

        joystickMapActions[13] = JoystickMapAction.Init(null, null, lobby2.BtnLeftDown, lobby2.btnLeft.gameObject);
        joystickMapActions[14] = JoystickMapAction.Init(null, null, lobby2.BtnRightDown, lobby2.btnRight.gameObject);
        joystickMapActions[13].OnAUp = lobby2.BtnLeftUp;
        joystickMapActions[14].OnAUp = lobby2.BtnRightUp;
    }

    private void LinekJoyStickMap()
    {
        try
        {
            // The old focus loses its highlight before any relinking, so no stale highlight
            // remains on the previous screen.
            if (JoystickMapAction.currNode != null)
            {
                JoystickMapAction.currNode.OnLost();
            }

            // Only targets 1–3 are wired; other targets just drop the old focus.
            if (toState == 1)
            {
                LinekJoyStickMap_1();
            }

            if (toState == 2)
            {
                LinekJoyStickMap_2();
            }

            if (toState == 3)
            {
                LinekJoyStickMap_3();
            }
        }
        catch (Exception ex)
        {
            // Wiring errors are logged instead of rethrown, so the calling transition still
            // completes.
            UnityEngine.Debug.LogError(ex.Message);
            UnityEngine.Debug.LogError(ex.StackTrace);
        }
        UnityEngine.Debug.Log("LinekJoyStickMap_" + toState);
    }

    void LinekJoyStickMap_1()
    {
        // The login screen has a single node with no neighbours, and A triggers OnLoginClick.
        joystickMapActions[12].up = null;
        joystickMapActions[12].down = null;
        joystickMapActions[12].left = null;
        joystickMapActions[12].right = null;

        JoystickMapAction.currNode = joystickMapActions[12];
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    void LinekJoyStickMap_2()
    {
        // Up from every training button leads to go-train, and down from them leads nowhere.
        joystickMapActions[7].up = joystickMapActions[6];
        joystickMapActions[8].up = joystickMapActions[6];
        joystickMapActions[9].up = joystickMapActions[6];
        joystickMapActions[10].up = joystickMapActions[6];
        joystickMapActions[11].up = joystickMapActions[6];

        joystickMapActions[7].down = null;
        joystickMapActions[8].down = null;
        joystickMapActions[9].down = null;
        joystickMapActions[10].down = null;
        joystickMapActions[11].down = null;
        List<int> listTrainIndex = new List<int>();
        // Visible type objects are collected in on-screen order, each mapped to its node.
        if (trainType0.activeSelf)
        {
            listTrainIndex.Add(7);
        }
        if (trainType1.activeSelf)
        {
            listTrainIndex.Add(8);
        }
        if (trainType2.activeSelf)
        {
            listTrainIndex.Add(9);
        }
        if (trainType3.activeSelf)
        {
            listTrainIndex.Add(10);
        }
        if (trainType4.activeSelf)
        {
            listTrainIndex.Add(11);
        }

        // Chains the visible buttons left to right with null at both ends, so there is no wrap.
        // Example: with only trainType1 and trainType3 active the list is [8, 10], so 8.right is
        // 10, 10.left is 8, and go-train's down is 8.
        for (int i = 0; i < listTrainIndex.Count; i++)
        {
            if (i > 0)
            {
                joystickMapActions[listTrainIndex[i]].left = joystickMapActions[listTrainIndex[i - 1]];
            }
            else
            {
                joystickMapActions[listTrainIndex[i]].left = null;
            }

            if (i < listTrainIndex.Count - 1)
            {
                joystickMapActions[listTrainIndex[i]].right = joystickMapActions[listTrainIndex[i + 1]];
            }
            else
            {
                joystickMapActions[listTrainIndex[i]].right = null;
            }
        }

        if (listTrainIndex.Count > 0)
        {
            joystickMapActions[6].down = joystickMapActions[listTrainIndex[0]];
        }
        // Up from go-train defaults to node 0; softWareType 2 redirects it to node 2, because that
        // layout links only nodes 2–5.
        joystickMapActions[6].up = joystickMapActions[0];
        joystickMapActions[6].left = null;
        joystickMapActions[6].right = null;

        if (Loading.softWareType == 1)
        {
            joystickMapActions[6].up = joystickMapActions[0];
        }
        else if (Loading.softWareType == 2)
        {
            joystickMapActions[6].up = joystickMapActions[2];
        }

        // softWareType 1 has a linear top row 0–5 with open ends, and every top button leads down
        // to go-train.
        if (Loading.softWareType == 1)
        {
            joystickMapActions[0].right = joystickMapActions[1];
            joystickMapActions[1].right = joystickMapActions[2];
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = null;

            joystickMapActions[0].left = null;
            joystickMapActions[1].left = joystickMapActions[0];
            joystickMapActions[2].left = joystickMapActions[1];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[0].down = joystickMapActions[6];
            joystickMapActions[1].down = joystickMapActions[6];
            joystickMapActions[2].down = joystickMapActions[6];
            joystickMapActions[3].down = joystickMapActions[6];
            joystickMapActions[4].down = joystickMapActions[6];
            joystickMapActions[5].down = joystickMapActions[6];

            joystickMapActions[0].up = null;
            joystickMapActions[1].up = null;
            joystickMapActions[2].up = null;
            joystickMapActions[3].up = null;
            joystickMapActions[4].up = null;
            joystickMapActions[5].up = null;
        }
        else if (Loading.softWareType == 2)
        {
            // softWareType 2 has a four-button ring 2→3→4→5→2 on the top row.
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = joystickMapActions[2];

            joystickMapActions[2].left = joystickMapActions[5];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];


            joystickMapActions[2].down = joystickMapActions[6];
            joystickMapActions[3].down = joystickMapActions[6];
            joystickMapActions[4].down = joystickMapActions[6];
            joystickMapActions[5].down = joystickMapActions[6];
        }

        // Focus starts on the first visible training button, or otherwise on the first top-bar
        // node of the layout.
        if (listTrainIndex.Count > 0)
        {
            JoystickMapAction.currNode = joystickMapActions[listTrainIndex[0]];
        }
        else
        {
            if (Loading.softWareType == 1)
            {
                JoystickMapAction.currNode = joystickMapActions[0];
            }
            else if (Loading.softWareType == 2)
            {
                JoystickMapAction.currNode = joystickMapActions[2];
            }
        }
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
        // Clearing prevNode stops the previous screen's node from being treated as the last
        // selection.
        JoystickMapAction.prevNode = null;
    }

    /// <summary>
    ///  ==关闭==设置==公告==网址==退出==闯关板块==
    /// </summary>
    void LinekJoyStickMap_3()
    {

        // Nodes for the game tiles are rebuilt on every call from the active children of this
        // fixed hierarchy path. Each tile's SelectBox is resized to 450 by 450 and offset to (24,
        // -18) to frame it.
        Transform Content = this.transform.Find("Canvas/lobby2/游戏列表/Viewport/Content");
        List<JoystickMapAction> listGame = new List<JoystickMapAction>();
        for (int i = 0; i < Content.childCount; i++)
        {
            GameObject info = Content.GetChild(i).gameObject;
            if (info.activeSelf)
            {
                JoystickMapAction game = JoystickMapAction.Init(null, null, info.GetComponent<GameUnit>().btnEnterGameClick, info);
                listGame.Add(game);

                RectTransform SelectBox = game.obj.transform.Find("SelectBox").GetComponent<RectTransform>();
                SelectBox.sizeDelta = new Vector2(450, 450);
                SelectBox.anchoredPosition = new Vector2(24, -18);
            }
        }

        for (int i = 0; i < listGame.Count; i++)
        {
            JoystickMapAction game = listGame[i];
            JoystickMapAction action = null;
            // Up from a tile goes to the first top-bar node of the layout; any softWareType other
            // than 1–3 leaves it null.
            if (Loading.softWareType == 1)
            {
                action = joystickMapActions[0];
            }
            else if (Loading.softWareType == 2)
            {
                action = joystickMapActions[2];
            }
            else if (Loading.softWareType == 3)
            {
                action = joystickMapActions[4];
            }
            game.up = action;
            // Tiles form a ring. With three tiles, tile 0's left is tile 2 and tile 2's right is
            // tile 0. A single tile has itself as both left and right, through the modulo.
            if (i == 0)
            {
                game.left = listGame[listGame.Count - 1];
                game.right = listGame[(i + 1) % listGame.Count];
            }
            else if (i == listGame.Count - 1)
            {
                game.left = listGame[i - 1];
                game.right = listGame[0];
            }
            else
            {
                game.left = listGame[i - 1];
                game.right = listGame[i + 1];
            }

            // For types 1 and 2, down from a tile goes to the left arrow; type 3 has no arrow row.
            if (Loading.softWareType == 1)
            {
                game.down = joystickMapActions[13];
            }
            else if (Loading.softWareType == 2)
            {
                game.down = joystickMapActions[13];
            }
            else if (Loading.softWareType == 3)
            {
                game.down = null;
            }
        }

        if (Loading.softWareType == 1)
        {
            joystickMapActions[0].right = joystickMapActions[1];
            joystickMapActions[1].right = joystickMapActions[2];
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = null;

            joystickMapActions[0].left = null;
            joystickMapActions[1].left = joystickMapActions[0];
            joystickMapActions[2].left = joystickMapActions[1];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[0].up = null;
            joystickMapActions[1].up = null;
            joystickMapActions[2].up = null;
            joystickMapActions[3].up = null;
            joystickMapActions[4].up = null;
            joystickMapActions[5].up = null;

            // Every top-bar button leads down to the first tile; if no tile is active, listGame[0]
            // throws and the caller's catch logs it.
            joystickMapActions[0].down = listGame[0];
            joystickMapActions[1].down = listGame[0];
            joystickMapActions[2].down = listGame[0];
            joystickMapActions[3].down = listGame[0];
            joystickMapActions[4].down = listGame[0];
            joystickMapActions[5].down = listGame[0];
        }
        else if (Loading.softWareType == 2)
        {
            joystickMapActions[2].right = joystickMapActions[3];
            joystickMapActions[3].right = joystickMapActions[4];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[5].right = joystickMapActions[2];

            joystickMapActions[2].left = joystickMapActions[5];
            joystickMapActions[3].left = joystickMapActions[2];
            joystickMapActions[4].left = joystickMapActions[3];
            joystickMapActions[5].left = joystickMapActions[4];

            joystickMapActions[2].down = listGame[0];
            joystickMapActions[3].down = listGame[0];
            joystickMapActions[4].down = listGame[0];
            joystickMapActions[5].down = listGame[0];
        }
        else if (Loading.softWareType == 3)
        {
            // softWareType 3 links only top-bar nodes 4 and 5, which point at each other in both
            // directions.
            joystickMapActions[4].left = joystickMapActions[5];
            joystickMapActions[4].right = joystickMapActions[5];
            joystickMapActions[4].up = null;
            joystickMapActions[4].down = listGame[0];
            joystickMapActions[5].left = joystickMapActions[4];
            joystickMapActions[5].right = joystickMapActions[4];
            joystickMapActions[5].up = null;
            joystickMapActions[5].down = listGame[0];
        }

        // The two arrows swap with each other on left and right, and up from either returns to the
        // first tile.
        joystickMapActions[13].left = joystickMapActions[14];
        joystickMapActions[13].right = joystickMapActions[14];
        joystickMapActions[14].left = joystickMapActions[13];
        joystickMapActions[14].right = joystickMapActions[13];
        joystickMapActions[13].up = listGame[0];
        joystickMapActions[14].up = listGame[0];
        joystickMapActions[13].down = null;
        joystickMapActions[14].down = null;

        // prevNode's highlight is cleared here as well, in case navigation left one behind.
        JoystickMapAction.currNode = listGame[0];

        if (JoystickMapAction.prevNode != null)
        {
            JoystickMapAction.prevNode.OnLost();
            JoystickMapAction.prevNode = null;
        }

        // The focus is highlighted and A bound only while a joystick is in use; otherwise A keeps
        // whatever ResetStick left.
        if (JoystickWatcher.IsUseJoySticks)
        {
            JoystickMapAction.currNode.OnSelect();
            JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
        }
    }

    private void ResetStick()
    {
        //全部重置
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        // Decided by toState at call time, so callers set toState before resetting: X quits
        // directly on the login screen and goes through Top's quit handler elsewhere.
        if (toState == 1)
        {
            JoystickWatcher.OnXDown = OnQuitClick;
        }
        else
        {
            JoystickWatcher.OnXDown = top.GetComponent<Top>().btnQuitClick;
        }
    }
}
