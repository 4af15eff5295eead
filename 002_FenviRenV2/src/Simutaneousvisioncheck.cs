/*
 * Runs two binocular tests in one scene as a numbered state machine. Update dispatches per-frame
 * work on the state field. Start enters state 1 or state 4 depending on the loaded scene name. In
 * state 1 the player counts balls split across the shared, left and right canvases; the answer
 * leads to state 2, a whack-a-mole round whose targets fade in on one eye canvas, or straight to
 * the state 3 result panel. States 4 to 6 have the player drag a cross onto a centred circle and
 * turn the leftover offset into deviation text. Each StateN method sets up the screen and input
 * once, so state must be assigned before its StateN call; results go to
 * TreatManager.SetChackResult.
 */
using UnityEngine;
using System.Collections;
using FenviRenV2.Engine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class Simutaneousvisioncheck : MonoBehaviour
{

    public Canvas CanvasUI;
    public Canvas CanvasLeft;
    public Canvas CanvasRight;
    public CanvasScaler Scaler;
    public Text txtFinish;
    public Text txtRemain;
    public Text txtDialogTips;
    public Text txtDialogChange;
    public Button btnShuoMing;
    public Button btnSure;
    public GameObject boomObj;
    public int state;
    /// <summary>
    /// Pool of circle slots 0 to 3; State1 draws from it without replacement so each circle gets
    /// its own slot.
    /// </summary>
    private List<int> pos;
    /// <summary>
    /// Text result of the ball-count test; State6 reports it again beside the eye-position string,
    /// so it stays set across states 3 to 6.
    /// </summary>
    private string result;
    private string result_db;
    private string result_po;
    /// <summary>
    /// Hammer cursor on the canvas chosen by State1_2Click or State1_3Click; targets appear on
    /// step3Panel, which is on the other eye canvas.
    /// </summary>
    private RectTransform cursor;
    private RectTransform step3Panel;
    private GameObject mouseObj;
    private GameObject pigObj;
    /// <summary>
    /// Cooldown in seconds between accepted hits: 0.2 after a press, 2 for eye-tracer dwell.
    /// </summary>
    private float clickTime;
    /// <summary>
    /// Idle timeout of the round; hits reset it and reaching zero ends the round as suppressed.
    /// </summary>
    private float backTime;
    private Coroutine generate;
    /// <summary>
    /// Counter that tags each Generate loop so a loop from an earlier round stops once a newer one
    /// starts.
    /// </summary>
    private int generateRun;
    private AudioSource hit;
    private AudioSource loss;

    /// <summary>
    /// Decides whether the result-panel countdown leads to the eye-position check (true) or back to
    /// the main menu.
    /// </summary>
    private bool isGoToState4;

    /// <summary>
    /// Drag state of the cross: 0 idle, 1 following input in State5Update, 2 confirmed by
    /// OnSureClick.
    /// </summary>
    private int selectState;
    /// <summary>
    /// Viewing distance from the dropdown via FusionCheck; -1 selects the fixed conversion in
    /// State6.
    /// </summary>
    private float distance;
    public float timeRemain;

    public bool gameRuning;

    public string yiZhiEye;
    public string anotherEye;
    /// <summary>
    /// Opacity given to newly spawned targets; each hit raises it by GameParam.sameTimeVal.
    /// </summary>
    public float alpha;
    /// <summary>
    /// Opacity in use for new targets before the latest hit; this is the contrast reported in the
    /// result.
    /// </summary>
    public float alpha_last;
    public GameObject cursorLeft;
    public GameObject cursorRight;
    public Dropdown dropdown;
    public GameObject btnBack;
    public GameObject btnReturn;
    public GameObject btnChange;
    public GameObject btnTips;
    public GameObject btnCircle2;
    public GameObject btnCircle3;
    public GameObject btnCircle4;
    public GameObject btnCircle5;
    public GameObject circle;
    public GameObject cross;
    public GameObject eyePositionCheck;
    public GameObject dialogTips;
    public GameObject dialogChange;
    public GameObject FinishPanel;

    /// <summary>
    /// Navigation nodes: 0 to 3 are the answers two to five, 4 and 5 the back and return buttons, 6
    /// and 7 the change and tips dialogs.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[8];
    /// <summary>
    /// Multiplied by the stick value and frame time to move the hammer or the cross each frame.
    /// </summary>
    private float speed_hammer = 500f;
    private float speed_aim = 200f;


    /// <summary>
    /// Binds each navigation node to its handler and button, centres the hammer cursor on half the
    /// reference resolution, and reads the initial viewing distance.
    /// </summary>
    void Awake()
    {
        joystickMapActions[0] = JoystickMapAction.Init(null, null, State1_2Click, btnCircle2);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, State1_3Click, btnCircle3);
        joystickMapActions[2] = JoystickMapAction.Init(null, null, State1_4Click, btnCircle4);
        joystickMapActions[3] = JoystickMapAction.Init(null, null, State1_5Click, btnCircle5);
        joystickMapActions[4] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);
        joystickMapActions[5] = JoystickMapAction.Init(null, null, NowBackClick, btnReturn);
        joystickMapActions[6] = JoystickMapAction.Init(null, null, OnDialogChangeClick, btnChange);
        joystickMapActions[7] = JoystickMapAction.Init(null, null, OnDialogTipsClick, btnTips);

        //主界面上的两个光标的x,y坐标
        cursor_x = Scaler.referenceResolution.x / 2;
        cursor_y = Scaler.referenceResolution.y / 2;

        // Reads the dropdown's first choice so State6 has a distance even if the dropdown is never
        // changed.
        distance = FusionCheck.BuildDistanceOption (dropdown);

    }

    /// <summary>
    /// Resets timers and contrast, takes the hit and miss sounds from the two AudioSources on Step3
    /// in that order, applies saved volumes, and tints left-canvas items red and right-canvas items
    /// blue.
    /// </summary>
    void Start()
    {
        state = 0;
        gameRuning = false;
        timeRemain = 5;
        alpha = 0.2f;
        alpha_last = 0.2f;
        clickTime = 0.2f;
        backTime = 20f;
        AudioSource[] sources = transform.Find("Step3").GetComponents<AudioSource>();
        hit = sources[0];
        loss = sources[1];
        // Saved volumes come back as strings; a value that is not a number makes float.Parse
        // throw.
        GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        hit.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        loss.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        CanvasLeft.transform.Find("Cursor").GetComponent<Image>().color = Color.red;
        CanvasRight.transform.Find("Cursor").GetComponent<Image>().color = Color.blue;
        CanvasLeft.transform.Find("Step3/Mouse").GetComponent<Image>().color = Color.red;
        CanvasLeft.transform.Find("Step3/Pig").GetComponent<Image>().color = Color.red;
        CanvasRight.transform.Find("Step3/Mouse").GetComponent<Image>().color = Color.blue;
        CanvasRight.transform.Find("Step3/Pig").GetComponent<Image>().color = Color.blue;



        // Any other scene name leaves state at 0, which Update ignores.
        if (SceneManager.currentSceneInfo.sceneName == "simultaneousvisioncheck")
        {
            state = 1;
            State1();
        }

        if (SceneManager.currentSceneInfo.sceneName == "eyepositioncheck")
        {
            // The eye-position scene has no ball-count result, so State6 reports empty result
            // fields.
            result = "";
            result_db = "";
            state = 4;
            State4();
        }
    }

    /// <summary>
    /// States 1 and 4 wait for button or joystick events and need no per-frame work.
    /// </summary>
    void Update()
    {

        if (state == 2)
        {
            State2Update();
        }

        if (state == 3)
        {
            State3Update();
        }

        if (state == 5)
        {
            State5Update();
        }

        if (state == 6)
        {
            State6Update();
        }


    }

    #region state_control
    /// <summary>
    /// Shows the ball-count screen: one circle on the shared canvas, two on the left and one on the
    /// right, each on a distinct slot; the answer comes through State1_2Click to State1_5Click.
    /// </summary>
    public void State1()
    {
        CanvasLeft.gameObject.SetActive(true);
        CanvasRight.gameObject.SetActive(true);

        CanvasUI.transform.Find("Step2").gameObject.SetActive(true);
        CanvasLeft.transform.Find("Step2").gameObject.SetActive(true);
        CanvasRight.transform.Find("Step2").gameObject.SetActive(true);

        CanvasUI.transform.Find("Step3").gameObject.SetActive(false);
        CanvasLeft.transform.Find("Step3").gameObject.SetActive(false);
        CanvasRight.transform.Find("Step3").gameObject.SetActive(false);

        cursorLeft.SetActive(false);
        cursorRight.SetActive(false);

        pos = new List<int>() { 0, 1, 2, 3 };

        // Draws without replacement: e.g. index 2 takes slot 2 and leaves {0,1,3}; the next draw
        // picks from those three, and the last remaining slot goes to the fourth circle.
        int RandomIndex = UnityEngine.Random.Range(0, 4);
        Vector2 pos1 = getPostByIndex(pos[RandomIndex]);

        pos.RemoveAt(RandomIndex);

        RandomIndex = UnityEngine.Random.Range(0, 3);
        Vector2 pos2 = getPostByIndex(pos[RandomIndex]);

        pos.RemoveAt(RandomIndex);

        RandomIndex = UnityEngine.Random.Range(0, 2);
        Vector2 pos3 = getPostByIndex(pos[RandomIndex]);

        pos.RemoveAt(RandomIndex);

        Vector2 pos4 = getPostByIndex(pos[0]);

        CanvasUI.transform.Find("Step2/Circle").GetComponent<RectTransform>().anchoredPosition = pos1;
        CanvasLeft.transform.Find("Step2/Circle (1)").GetComponent<RectTransform>().anchoredPosition = pos2;
        CanvasLeft.transform.Find("Step2/Circle (2)").GetComponent<RectTransform>().anchoredPosition = pos3;
        CanvasRight.transform.Find("Step2/Circle (3)").GetComponent<RectTransform>().anchoredPosition = pos4;

        TipsController.Play("图中共有几个球");
        FinishPanel.SetActive(false);

        ActiveJoyStick_State1();
    }

    /// <summary>
    /// Swaps the ball screen for the whack-a-mole panels and starts the round; cursor and
    /// step3Panel must already be set by State1_2Click or State1_3Click.
    /// </summary>
    public void State2()
    {
        CanvasLeft.gameObject.SetActive(true);
        CanvasRight.gameObject.SetActive(true);

        CanvasUI.transform.Find("Step2").gameObject.SetActive(false);
        CanvasLeft.transform.Find("Step2").gameObject.SetActive(false);
        CanvasRight.transform.Find("Step2").gameObject.SetActive(false);

        CanvasUI.transform.Find("Step3").gameObject.SetActive(true);
        CanvasLeft.transform.Find("Step3").gameObject.SetActive(true);
        CanvasRight.transform.Find("Step3").gameObject.SetActive(true);

        cursor.gameObject.SetActive(true);
        step3Panel.gameObject.SetActive(true);

        mouseObj = step3Panel.Find("Mouse").gameObject;
        pigObj = step3Panel.Find("Pig").gameObject;

        TipsController.Play("请用锤子敲打从洞里弹出的小地鼠");

        // Clears joystick callbacks, so during the round the stick only steers the hammer through
        // State2Update.
        JoystickWatcher.RemovAllAction();

        StartGame();
    }

    /// <summary>
    /// Shows the result panel. A running round is stopped here, which also ends the Generate loop,
    /// and its contrast recorded; answers from State1_4Click and State1_5Click arrive with
    /// gameRuning false and skip that.
    /// </summary>
    public void State3()
    {
        Cursor.visible = true;
        if (gameRuning)
        {
            gameRuning = false;

            // alpha_last equals 1 only after HitYes clamps it.
            if (alpha_last == 1)
            {
                result = "正常";
                result_db = "对比度:1";
            }
            else
            {
                result = yiZhiEye + "被抑制";
                // Rounds to two decimals, e.g. 0.6000001 becomes 60 and then 0.6.
                result_db = "对比度:" + (Mathf.RoundToInt(alpha_last * 100f) / 100f);
            }

            TreatManager.SetChackResult(result, result_db, "");
        }

        CanvasLeft.gameObject.SetActive(false);
        CanvasRight.gameObject.SetActive(false);

        // Restarts the 5 second countdown run by State3Update.
        timeRemain = 5;
        FinishPanel.SetActive(true);
        ActiveJoyStick_State36();
        ActiveTracer_State3();
    }

    /// <summary>
    /// Shows the eye-position intro and locks the explain, confirm and dropdown controls until
    /// OnDialogChangeClick moves on to state 5.
    /// </summary>
    public void State4()
    {
        CanvasUI.transform.Find("Step2").gameObject.SetActive(false);
        CanvasLeft.transform.Find("Step2").gameObject.SetActive(false);
        CanvasRight.transform.Find("Step2").gameObject.SetActive(false);

        TipsController.Play("现在开始知觉眼位检测，请将十字拖动到圆圈中并对齐");

        dialogChange.SetActive(true);
        dialogTips.SetActive(false);
        FinishPanel.SetActive(false);

        // Separate wording for the eye tracer, since State5Update confirms automatically after a
        // timer in that mode.
        if(BVEyeTracer.IsUseEyeTracering)
        {
            txtDialogChange.text = TipsController.Text("现在开始知觉眼位检测，请在6秒钟内将十字拖动到圆圈中并对齐");
        }
        else
        {
            txtDialogChange.text = TipsController.Text("现在开始知觉眼位检测，请将十字拖动到圆圈中并对齐");
        }

        txtDialogTips.text = TipsController.Text("请将十字拖动到圆圈中并对齐");

        eyePositionCheck.SetActive(true);
        FinishPanel.SetActive(false);

        btnShuoMing.enabled = false;
        btnSure.enabled = false;
        dropdown.enabled = false;

        ActiveJoyStick_State4();

    }

    /// <summary>
    /// Unlocks the controls and puts the cross at a random spot in one of four quadrants away from
    /// the centred circle.
    /// </summary>
    public void State5()
    {
        dialogChange.SetActive(false);

        btnShuoMing.enabled = true;
        btnSure.enabled = true;
        dropdown.enabled = true;

        // Integer Random.Range excludes the upper bound, so each side is 0 or 1 and offsets run
        // 150 to 499 across and 150 to 299 up or down; e.g. xSide 1 with 320 gives cross_x -320.
        int xSide = UnityEngine.Random.Range(0, 2);
        int ySide = UnityEngine.Random.Range(0, 2);

        if (xSide == 0)
        {
            cross_x = UnityEngine.Random.Range(150, 500);
        }
        else
        {
            cross_x = UnityEngine.Random.Range(150, 500) * -1;
        }

        if (ySide == 0)
        {
            cross_y = UnityEngine.Random.Range(150, 300);
        }
        else
        {
            cross_y = UnityEngine.Random.Range(150, 300) * -1;
        }

        cross.GetComponent<RectTransform>().anchoredPosition = new Vector2(cross_x, cross_y);

        // Joystick and eye tracer have no press to grab the cross, so it follows input at once;
        // with a mouse the player grabs it through OnCrossPoinerDown or OnCrossClick.
        if (JoystickWatcher.IsUseJoySticks || BVEyeTracer.IsUseEyeTracering)
        {
            selectState = 1;
        }

        ActiveJoyStick_State5();
        ActiveTracer_State5();
    }

    /// <summary>
    /// Converts the cross offset from the centre into two angles with direction labels, records
    /// them with the ball-count result and shows the result panel.
    /// </summary>
    public void State6()
    {
        Cursor.visible = true;

        RectTransform canvasRect = CanvasUI.GetComponent<RectTransform>();

        Vector2 crossPos = cross.GetComponent<RectTransform>().anchoredPosition;
        // The circle is taken as sitting at the canvas origin.
        Vector2 circlePos = new Vector2(0, 0);

        float offset = 0;
        float result = 0;
        float result2 = 0;
        float dis = 0;
        float dis2 = 0;
        // Canvas units become screen pixels by the screen-to-canvas width ratio, then centimetres
        // by dividing by pixels per centimetre (dpi / 2.54).
        offset = Mathf.Abs(crossPos.x - circlePos.x) * (Screen.width / canvasRect.sizeDelta.x) / (Screen.dpi / 2.54f);

        // A distance of -1 scales the offset by a fixed factor and uses 600 as the distance;
        // otherwise the dropdown distance is used as is.
        if (distance == -1)
        {
            offset = offset * 27.4545f;
            dis = 600f;
        }
        else
        {
            dis = distance;
        }


        // Angle of the offset at that distance in degrees, times 1.75; e.g. offset 10 at distance
        // 600 gives about 0.955 degrees, so result is about 1.67.
        result = Mathf.Atan2(offset, dis) * Mathf.Rad2Deg * (1.35f + 0.4f);
        // Same conversion vertically, using screen and canvas heights.
        offset = Mathf.Abs(crossPos.y - circlePos.y) * (Screen.height / canvasRect.sizeDelta.y) / (Screen.dpi / 2.54f);
        if (distance == -1)
        {
            offset = offset * 27.4545f;
        }
        result2 = Mathf.Atan2(offset, dis) * Mathf.Rad2Deg * (1.35f + 0.4f);

        StringBuilder sb = new StringBuilder();

        {
            // A cross left of the circle yields Eso, otherwise Exo; a cross exactly at the centre
            // gets Exo with 0.00.
            if (crossPos.x < circlePos.x)
            {
                sb.Append("Eso ");
            }
            else
            {
                sb.Append("Exo ");
            }
        }
        // Builds text such as "Exo 1.67△,Hypo 0.50△".
        sb.AppendFormat("{0:F2}",result);
        sb.Append("△");
        sb.Append(",");

        {
            if (crossPos.y > circlePos.y)
            {
                sb.Append("Hyper ");
            }
            else
            {
                sb.Append("Hypo ");
            }
        }
        sb.AppendFormat("{0:F2}", result2);
        sb.Append("△");

        string all = sb.ToString();

        timeRemain = 5;

        // this.result is the ball-count field, because the local result here holds the horizontal
        // angle.
        TreatManager.SetChackResult(this.result, result_db, all);

        txtFinish.text = all;
        CanvasLeft.gameObject.SetActive(false);
        CanvasRight.gameObject.SetActive(false);
        FinishPanel.SetActive(true);
        TipsController.Play("检测完毕");
        ActiveJoyStick_State36();
        ActiveTracer_State6();
    }
    #endregion


    #region state_update
    /// <summary>
    /// Moves the hammer cursor from joystick, eye tracer or mouse in that priority, tries a hit,
    /// then counts down the idle timeout.
    /// </summary>
    public void State2Update()
    {
        if (gameRuning)
        {
            if (JoystickWatcher.IsUseJoySticks)
            {
                if (JoystickWatcher.IsHandingX)
                {
                    // Joystick input is added each frame; the Y stick is negated while VValue is
                    // added as is.
                    cursor_x += speed_hammer * Time.deltaTime * JoystickWatcher.XValue;
                }
                if (JoystickWatcher.IsHandingY)
                {
                    cursor_y += -speed_hammer * Time.deltaTime * JoystickWatcher.YValue;
                }

                if (JoystickWatcher.HValue != 0)
                {
                    cursor_x += speed_hammer * Time.deltaTime * JoystickWatcher.HValue;
                }

                if (JoystickWatcher.VValue != 0)
                {
                    cursor_y += speed_hammer * Time.deltaTime * JoystickWatcher.VValue;
                }
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                // Eye tracer and mouse give absolute screen positions that replace the cursor
                // position.
                cursor_x = BVEyeTracer.tracerX;
                cursor_y = BVEyeTracer.tracerY;
            }
            else
            {
                cursor_x = Input.mousePosition.x;
                cursor_y = Input.mousePosition.y;
            }

            // Divides by the canvas scale to get canvas units and shifts by (130, -70) to place
            // the drawn hammer relative to the pointer.
            cursor.anchoredPosition = new Vector2((this.cursor_x / CanvasUI.transform.lossyScale.x) + 130, (this.cursor_y / CanvasUI.transform.lossyScale.y) - 70);

            // A press counts only once the cooldown has run out; presses during it are ignored
            // while the else branch counts it down. With the tracer, HitByTracer runs each frame
            // and keeps its own cooldown.
            if ((Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0)) && clickTime <= 0)
            {
                HitByMouse();
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                HitByTracer();
            }
            else
            {
                clickTime -= Time.deltaTime;
            }
        }

        // Checked again because a hit or miss above may already have ended the round through
        // State3.
        if (gameRuning)
        {
            backTime -= Time.deltaTime;

            if (backTime <= 0)
            {
                // Running out of idle time builds the same suppression text as a miss.
                txtFinish.text = TipsController.Text(yiZhiEye + "被抑制,") + TipsController.Text(anotherEye) + TipsController.Text("对比度") + Mathf.RoundToInt(alpha_last * 100).ToString() + TipsController.Text("%可脱抑制");
                state = 3;
                State3();
            }
        }
    }

    /// <summary>
    /// Counts down on the result panel; with the all-check sequence on it moves to the next test,
    /// otherwise to the eye-position check or the main menu by isGoToState4.
    /// </summary>
    public void State3Update()
    {
        timeRemain -= Time.deltaTime;

        if (AllCheck.enableAllCheck)
        {
            txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后进行下一项检测...");

            // Below 1 rather than 0, so the last whole second shown is 1 before moving on.
            if (timeRemain < 1)
            {
                AllCheck._ins.SceneFinish();
            }
        }
        else
        {
            if (!isGoToState4)
            {
                txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");

                if (timeRemain < 1)
                {
                    SceneManager.BackToMain();
                }
            }
            else
            {
                txtRemain.text = string.Format(TipsController.Text("{0}秒后开始知觉眼位检测"), ((int)timeRemain).ToString());

                if (timeRemain < 1)
                {
                    // State changes before State4 so Update stops running this countdown.
                    state = 4;
                    State4();
                }
            }
        }
    }

    /// <summary>
    /// Moves the cross only while selectState is 1.
    /// </summary>
    public void State5Update()
    {
        if (selectState == 1)
        {
            CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
            RectTransform canvasRect = CanvasUI.GetComponent<RectTransform>();

            float x = 0;
            float y = 0;

            if (JoystickWatcher.IsUseJoySticks)
            {
                if (JoystickWatcher.IsHandingX)
                {
                    // Joystick moves the cross relative to where it already is.
                    x += speed_aim * Time.deltaTime * JoystickWatcher.XValue;
                }
                if (JoystickWatcher.IsHandingY)
                {
                    y += -speed_aim * Time.deltaTime * JoystickWatcher.YValue;
                }

                if (JoystickWatcher.HValue != 0)
                {
                    x += speed_aim * Time.deltaTime * JoystickWatcher.HValue;
                }

                if (JoystickWatcher.VValue != 0)
                {
                    y += speed_aim * Time.deltaTime * JoystickWatcher.VValue;
                }

                Vector2 crossPos = cross.GetComponent<RectTransform>().anchoredPosition;
                cross.GetComponent<RectTransform>().anchoredPosition = new Vector2(crossPos.x + x, crossPos.y + y);

            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                // Tracer and mouse positions map from screen pixels onto the canvas and shift so
                // the canvas centre is 0; a pointer at the screen centre puts the cross at (0, 0).
                x = (BVEyeTracer.tracerX / Screen.width) * canvasRect.sizeDelta.x;
                y = (BVEyeTracer.tracerY / Screen.height) * canvasRect.sizeDelta.y;
                cross.GetComponent<RectTransform>().anchoredPosition = new Vector2(x - canvasRect.sizeDelta.x / 2, y - canvasRect.sizeDelta.y / 2);
                // With the tracer the position is confirmed once t_eyepos seconds have passed
                // since State5; return skips the rest of the frame.
                if (t_eyepos_curr >= t_eyepos)
                {
                    OnSureClick();
                }else
                {
                    t_eyepos_curr += Time.deltaTime;
                }
                return;
            }
            else
            {
                x = (Input.mousePosition.x / Screen.width) * canvasRect.sizeDelta.x;
                y = (Input.mousePosition.y / Screen.height) * canvasRect.sizeDelta.y;
                cross.GetComponent<RectTransform>().anchoredPosition = new Vector2(x - canvasRect.sizeDelta.x / 2, y - canvasRect.sizeDelta.y / 2);
            }

            


        }
    }

    /// <summary>
    /// Same countdown as State3Update but never goes on to the eye-position check.
    /// </summary>
    public void State6Update()
    {
        timeRemain -= Time.deltaTime;

        if (AllCheck.enableAllCheck)
        {
            txtRemain.text = string.Format(TipsController.Text("{0}秒后进行下一项检测..."), ((int)timeRemain).ToString());

            if (timeRemain < 1)
            {
                AllCheck._ins.SceneFinish();
            }

            return;
        }

        txtRemain.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");

        if (timeRemain < 1)
        {
            SceneManager.BackToMain();
        }
    }
    #endregion


    #region controller
    /// <summary>
    /// The two-ball answer puts the hammer on the left canvas and targets on the right, records the
    /// right-eye label as yiZhiEye, and restarts contrast at 0.2.
    /// </summary>
    public void State1_2Click()
    {
        cursor = CanvasLeft.transform.Find("Cursor").GetComponent<RectTransform>();
        step3Panel = CanvasRight.transform.Find("Step3").GetComponent<RectTransform>();
        yiZhiEye = "右眼";
        anotherEye = "左眼";
        alpha = alpha_last = 0.2f;
        isGoToState4 = false;
        state = 2;
        State2();
    }

    /// <summary>
    /// Mirror of State1_2Click with canvases and eye labels swapped.
    /// </summary>
    public void State1_3Click()
    {
        cursor = CanvasRight.transform.Find("Cursor").GetComponent<RectTransform>();
        step3Panel = CanvasLeft.transform.Find("Step3").GetComponent<RectTransform>();
        yiZhiEye = "左眼";
        anotherEye = "右眼";
        alpha = alpha_last = 0.2f;
        isGoToState4 = false;
        state = 2;
        State2();
    }

    /// <summary>
    /// Records a normal result directly; for the Advanced software type isGoToState4 is false, so
    /// the countdown returns to the main menu instead of the eye-position check.
    /// </summary>
    public void State1_4Click()
    {
        result = "正常";
        result_db = "对比度:1";
        TreatManager.SetChackResult(result, result_db, "");
        txtFinish.text = TipsController.Text("正常");
        if (Loading.softWareType == SoftWareType.Advanced)
        {
            isGoToState4 = false;
        }
        else
        {
            isGoToState4 = true;
        }
        state = 3;
        State3();
    }

    /// <summary>
    /// Same as State1_4Click but records the other fixed result.
    /// </summary>
    public void State1_5Click()
    {
        result = "斜视";
        result_db = "对比度:1";
        TreatManager.SetChackResult(result, result_db, "");
        txtFinish.text = TipsController.Text("斜视");
        if (Loading.softWareType == SoftWareType.Advanced)
        {
            isGoToState4 = false;
        }
        else
        {
            isGoToState4 = true;
        }
        state = 3;
        State3();
    }

    /// <summary>
    /// Leaves at once, to the next all-check scene when that sequence is active, else to the main
    /// menu.
    /// </summary>
    public void NowBackClick()
    {
        TipsController.Play("检测完毕");
        if (AllCheck.enableAllCheck)
        {
            AllCheck._ins.SceneFinish();
            return;
        }

        SceneManager.BackToMain();
    }

    /// <summary>
    /// Click toggles grabbing the cross; releasing logs its position.
    /// </summary>
    public void OnCrossClick()
    {
        if (selectState == 0)
        {
            selectState = 1;
        }
        else if (selectState == 1)
        {
            selectState = 0;
            Debug.Log(cross.GetComponent<RectTransform>().anchoredPosition);
        }
    }

    /// <summary>
    /// Press-and-hold dragging: grab on pointer down, release on pointer up.
    /// </summary>
    public void OnCrossPoinerDown()
    {
        selectState = 1;
    }

    public void OnCrossPointerUp()
    {
        selectState = 0;
    }

    /// <summary>
    /// selectState 2 stops State5Update moving the cross before State6 reads its position.
    /// </summary>
    public void OnSureClick()
    {
        selectState = 2;
        state = 6;
        State6();
    }

    public void OnDropdownChange()
    {
        distance = FusionCheck.OnDistanceOptionChanged (dropdown);
    }

    /// <summary>
    /// Toggles the explanation dialog and plays the spoken hint only when opening it.
    /// </summary>
    public void OnShuoMingClick()
    {
        if (!dialogTips.activeSelf)
        {
            TipsController.Play("请将十字拖动到圆圈中并对齐");
        }
        dialogTips.SetActive(!dialogTips.activeSelf);
    }

    public void OnDialogTipsClick()
    {
        dialogTips.SetActive(false);
    }

    public void OnDialogChangeClick()
    {
        // Only acts in state 4, so the A binding from ActiveJoyStick_State4 cannot skip further
        // ahead.
        if (state == 4)
        {
            state = 5;
            State5();
        }
    }

    /// <summary>
    /// Retries the current test: from the first result panel back to the ball count, from the
    /// eye-position result back to its intro; other states ignore it.
    /// </summary>
    public void OnBackClick()
    {
        if (state == 3)
        {
            state = 1;
            State1();
        }

        if (state == 6)
        {
            state = 4;
            State4();
        }
    }
    #endregion


    #region help_function
    /// <summary>
    /// Slots 0 to 3 are top, right, bottom and left around (0, -100); any other value gives the
    /// origin.
    /// </summary>
    Vector2 getPostByIndex(int index)
    {
        switch (index)
        {
            case 0: return new Vector2(0, 100);
            case 1: return new Vector2(200, -100);
            case 2: return new Vector2(0, -300);
            case 3: return new Vector2(-200, -100);
            default: return new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Resets the idle timeout, starts the 0.2 s cooldown, swings the hammer 30 degrees and back
    /// after 0.1 s, and looks for a target collider within 120 of the cursor position; finding none
    /// is a miss that ends the round.
    /// </summary>
    void HitByMouse()
    {
        backTime = 20f;
        // State2Update calls this only with an expired cooldown, so the else branch is not reached
        // from there.
        if (clickTime <= 0)
        {
            clickTime = 0.2f;
        }
        else
        {
            clickTime -= Time.deltaTime;
            return;
        }
        cursor.DORotate(Vector3.forward * 30, 0.1f);
        cursor.DORotate(Vector3.zero, 0.1f).SetDelay(0.1f);
        Collider2D collider = Physics2D.OverlapCircle(new Vector2(cursor_x, cursor_y), 120f);
        if (collider != null)
        {
            HitYes(collider);
        }
        else
        {
            HitNo();
        }
    }

    /// <summary>
    /// Checks for a target once per 2 second cooldown; a hit restarts the cooldown and sets the
    /// idle timeout to 10 s. Finding no target is not a miss.
    /// </summary>
    void HitByTracer()
    {
        if (clickTime <= 0)
        {
            clickTime = 2f;
        }
        else
        {
            clickTime -= Time.deltaTime;
            return;
        }

        Collider2D collider = Physics2D.OverlapCircle(new Vector2(cursor_x, cursor_y), 120f);
        if (collider != null)
        {
            clickTime = 2f;
            backTime = 10f;
            cursor.DORotate(Vector3.forward * 30, 0.1f);
            cursor.DORotate(Vector3.zero, 0.1f).SetDelay(0.1f);
            HitYes(collider);
        }
    }

    /// <summary>
    /// Plays the hit sound, shows a burst in the matching hole of the shared Step3, removes the
    /// target and raises contrast.
    /// </summary>
    void HitYes(Collider2D collider)
    {
        hit.Play();
        int hole = collider.transform.parent.GetSiblingIndex();
        // Relies on the shared Step3 holding its holes in the same child order as step3Panel.
        GameObject boom = Instantiate(boomObj, CanvasUI.transform.Find("Step3").GetChild(hole));
        boom.transform.localScale = Vector3.one;
        boom.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
        boom.SetActive(true);
        Destroy(boom, 1);
        Destroy(collider.gameObject);
        // alpha_last lags one hit behind alpha; e.g. alpha 0.2 and a step s give alpha_last 0.2
        // and alpha 0.2 + s.
        alpha_last = alpha;
        alpha += GameParam.sameTimeVal;

        // Clamping to exactly 1 makes State3 take its normal branch.
        if (alpha_last >= 1)
        {
            alpha_last = 1;
            txtFinish.text = TipsController.Text("正常");
            state = 3;
            State3();
        }
    }

    /// <summary>
    /// A miss ends the round with the contrast as a percent, e.g. alpha_last 0.4 gives 40.
    /// </summary>
    void HitNo()
    {
        loss.Play();
        txtFinish.text = TipsController.Text(yiZhiEye + "被抑制,") + TipsController.Text(anotherEye) + TipsController.Text("对比度") + Mathf.RoundToInt(alpha_last * 100).ToString() + TipsController.Text("%可脱抑制");
        state = 3;
        State3();
    }

    /// <summary>
    /// A cooldown of 0 lets the first press count at once; the system cursor and tracer ring stay
    /// hidden during the round.
    /// </summary>
    void StartGame()
    {
        FilePath.IsPLAY = true;
        Cursor.visible = false;
        gameRuning = true;
        // A replay starts with the full idle time.
        backTime = 20f;
        clickTime = 0;
        BVEyeTracer.IsShowRing = false;
        generate = StartCoroutine(Generate());
    }

    /// <summary>
    /// Every 5 s clones template child 6 or 7 of step3Panel into a random hole 0 to 5, tints it
    /// with the current alpha, pops it up over 0.6 s and removes it after the wait if it was not
    /// hit.
    /// </summary>
    IEnumerator Generate()
    {
        // A replay started within the 5 s wait starts a new loop; the old one ends after its wait.
        int run = ++generateRun;
        while (gameRuning && run == generateRun)
        {
            int templateIndex = UnityEngine.Random.Range(6, 8);
            int holeIndex = UnityEngine.Random.Range(0, 6);

            Transform holeChild = step3Panel.GetChild(templateIndex);
            Transform parent = step3Panel.GetChild(holeIndex);

            GameObject newAnim = Instantiate(holeChild.gameObject, parent);
            newAnim.transform.localScale = Vector3.one * 1.6f;
            // First sibling so it draws behind the hole's other children.
            newAnim.transform.SetAsFirstSibling();
            newAnim.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
            newAnim.GetComponent<RectTransform>().DOAnchorPosY(0, 0.6f);

            // Right-eye suppression places targets on the right canvas, tinted blue like its other
            // items; left uses red.
            if (yiZhiEye == "右眼")
            {
                newAnim.GetComponent<Image>().color = new Color(0, 0, 1, alpha);
            }

            if (yiZhiEye == "左眼")
            {
                newAnim.GetComponent<Image>().color = new Color(1, 0, 0, alpha);
            }

            newAnim.SetActive(true);
            // Opacity is fixed at spawn; later hits do not change targets already showing.
            yield return new WaitForSeconds(5);
            // Unity's null check is true once HitYes has destroyed the target.
            if (newAnim != null)
            {
                Destroy(newAnim);
            }
        }
    }
    #endregion

    #region JoyStick
    /// <summary>
    /// Links the four answer nodes in a ring so left and right wrap, e.g. left from node 0 reaches
    /// node 3; highlights node 0 only when a joystick is in use and binds A to its press.
    /// </summary>
    void ActiveJoyStick_State1()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];

        joystickMapActions[0].left = joystickMapActions[3];
        joystickMapActions[0].right = joystickMapActions[1];

        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[2];

        joystickMapActions[2].left = joystickMapActions[1];
        joystickMapActions[2].right = joystickMapActions[3];

        joystickMapActions[3].left = joystickMapActions[2];
        joystickMapActions[3].right = joystickMapActions[0];

        if (JoystickWatcher.IsUseJoySticks)
        {
            JoystickMapAction.currNode.OnSelect();
        }

        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    /// <summary>
    /// Shared by both result panels: drops the previous highlight, then pairs the back and return
    /// nodes so left or right toggles between them, starting on back.
    /// </summary>
    void ActiveJoyStick_State36()
    {
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost();
        }

        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        JoystickMapAction.prevNode = null;
        joystickMapActions[4].left = joystickMapActions[5];
        joystickMapActions[4].right = joystickMapActions[5];
        joystickMapActions[5].left = joystickMapActions[4];
        joystickMapActions[5].right = joystickMapActions[4];

        JoystickMapAction.currNode = joystickMapActions[4];
        JoystickMapAction.currNode.OnSelect();
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    /// <summary>
    /// Intro dialog has no stick navigation; A only dismisses it.
    /// </summary>
    void ActiveJoyStick_State4()
    {
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost();
        }

        JoystickWatcher.RemovAllAction();
        JoystickMapAction.prevNode = null;

        JoystickMapAction.currNode = joystickMapActions[6];
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }

    /// <summary>
    /// While aiming, A confirms the cross position.
    /// </summary>
    void ActiveJoyStick_State5()
    {
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost();
        }
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnSureClick;
    }

    void ActiveTracer_State3()
    {
        if(BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = true;
        }
    }

    /// <summary>
    /// Hides the ring while aiming and restarts the auto-confirm timer read by State5Update.
    /// </summary>
    void ActiveTracer_State5()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = false;
            t_eyepos = 5f;
            t_eyepos_curr = 0;
        }
    }

    void ActiveTracer_State6()
    {
        if (BVEyeTracer.IsUseEyeTracering)
        {
            BVEyeTracer.IsShowRing = true;
        }
    }
    #endregion
    private float cursor_x; //主界面的光标初始化位置
    private float cursor_y; //主界面的光标初始化位置
    float cross_x;
    float cross_y;

    /// <summary>
    /// Auto-confirm dwell in seconds for the eye tracer, reset by ActiveTracer_State5.
    /// </summary>
    float t_eyepos = 5f;
    float t_eyepos_curr = 0f;
}
