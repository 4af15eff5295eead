/*
 * Runs a two-phase fusion test, divergence then convergence, as a state machine held in the state
 * field. State 1 shows the explanation, 2 and 4 show a dialog before each phase, 3 and 5 run a
 * phase, and 6 shows the result and counts down to leave. Each StateN method sets the dialogs,
 * buttons and joystick bindings for its step, and the handlers set state before calling the
 * matching StateN. In a running phase, RandArrow widens the shader offsets by 20% after every
 * correct direction answer, and the first wrong answer or a skip ends that phase. The last values
 * answered before the phase ended are reported.
 */
using DG.Tweening;
using FenviRenV2.Engine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FusionCheck : MonoBehaviour
{
    public GameObject dialogTips;
    public GameObject dialogChange;
    public GameObject dialogFinish;

    public GameObject mask;
    public AudioSource right;
    public AudioSource error;
    public AudioSource audioBG;

    public Text textVal;
    public Text textChangeType;
    public Text textRemian;
    public Text textResult;
    public Text textTips;

    public Button btnSkip;
    public Button btnUp;
    public Button btnDown;
    public Button btnLeft;
    public Button BtnRight;

    public GameObject btnBack;
    public GameObject btnReturn;
    public GameObject btnChange;
    public GameObject btnTips;

    public Image ImgMain;
    public Dropdown dropdown;

    /// <summary>
    /// Step of the test, 1 to 6; every handler checks it to decide what a click or key does, so it
    /// must be set before the matching StateN call.
    /// </summary>
    public int state = 0;
    /// <summary>
    /// Direction of the arrow now shown (0 up, 1 left, 2 down, 3 right), as the button and key
    /// handlers compare it; also sent to the shader as _Angle, and -1 until the first RandArrow.
    /// </summary>
    public int tempAnswer = -1;
    public int countArrow_SanKai = 0;
    public int countArrow_JiHe = 0;
    /// <summary>
    /// Offsets sent to the shader for the arrow now shown; the Last fields hold the previous
    /// arrow's values, which is the last one answered correctly when a phase ends on a miss.
    /// </summary>
    public float offsetSanKai = 4;
    public float offsetSanKaiLast = 4;
    public float offsetJiHe = 4;
    public float offsetJiHeLast = 4;
    /// <summary>
    /// Angles come from TreatManager.PixToDegInFusion of offset plus 8 and are displayed negated.
    /// </summary>
    public float degSanKai = 0;
    public float degSanKaiLast = 0;
    public float degJiHe = 0;
    public float degJiHeLast = 0;
    /// <summary>
    /// Seconds left in the finished state's countdown, set to 5 by State2, State4 and State6.
    /// </summary>
    public float timeRemain = 5;

    /// <summary>
    /// Two navigation nodes for the finish dialog, restart and leave now, linked to each other in
    /// ActiveJoyStick_State6.
    /// </summary>
    JoystickMapAction[] joystickMapActions = new JoystickMapAction[2];

    private void Awake()
    {
        joystickMapActions[0] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);

        joystickMapActions[1] = JoystickMapAction.Init(null, null, OnBackNowClick, btnReturn);

        // Volumes are read only here, when the scene wakes.
        audioBG.volume = Edata.VolBGM();
        right.volume = Edata.VolSound();
        error.volume = Edata.VolSound();

        // Fills the distance choices and applies the saved distance before any state runs.
        BuildDistanceOption(dropdown);

    }



    private void Start()
    {
        state = 1;
        State1();
    }

    private void Update()
    {

        // The text shows whole seconds, so from 5 it reads 4, 3, 2, 1; once under 1 the scene
        // hands over to the next check in a full run or returns to the main menu.
        if (state == 6)
        {
            timeRemain -= Time.deltaTime;
            if (AllCheck.enableAllCheck)
            {
                textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后进行下一项检测...");
                if (timeRemain < 1)
                {
                    AllCheck._ins.SceneFinish();
                }
            }
            else
            {
                textRemian.text = ((int)timeRemain).ToString() + TipsController.Text("秒后返回游戏大厅...");
                if (timeRemain < 1)
                {
                    TreatManager.BackToMain();
                }
            }
        }
        // Arrow keys mirror the on-screen buttons, count only while a phase runs, and register on
        // key release.
        if (state == 3 || state == 5)
        {
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                GetAnswer(tempAnswer == 0);
            }

            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                GetAnswer(tempAnswer == 2);
            }

            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                GetAnswer(tempAnswer == 1);
            }

            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                GetAnswer(tempAnswer == 3);
            }

        }


    }
    public void State1()
    {
        TipsController.Play("散开度检测");

        btnDisable();
        dialogTips.SetActive(true);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);
        dropdown.enabled = true;
        mask.SetActive(false);
        // The start screen draws both offsets from the convergence value at its default 4, giving
        // (-4, 50, 4, 50) and (4, 50, -4, 50), and shows a fixed convergence text.
        ImgMain.material.SetVector("_OffsetL", new Vector4(offsetJiHe - 8, 50, offsetJiHe, 50));
        ImgMain.material.SetVector("_OffsetR", new Vector4(-offsetJiHe + 8, 50, -offsetJiHe, 50));
        textVal.text = TipsController.Text("集合度") + "：0.97°";
        textTips.text = TipsController.Text("散开度检测");

        ActiveJoyStick_State1();
    }
    /// <summary>
    /// Shown before the divergence phase; binds A to OnChangeTypeClick, which moves on to state 3.
    /// </summary>
    public void State2()
    {
        TipsController.StopPlay();


        timeRemain = 5;
        btnDisable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        textChangeType.text = TipsController.Text("开始散开度测试");

        ActiveJoyStick_State2();
    }

    public void State3()
    {
        TipsController.StopPlay();

        audioBG.Play();

        // Both phases are reset here to offset 4 and angle 0, so convergence values are also reset
        // before divergence starts; State5 does not reset them.
        offsetSanKai = 4;
        offsetSanKaiLast = 4;

        offsetJiHe = 4;
        offsetJiHeLast = 4;

        degSanKai = 0;
        degSanKaiLast = 0;

        degJiHe = 0;
        degJiHeLast = 0;

        btnEnable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);

        // The first RandArrow in state 3 moves the offset from 4 to 4.8 and saves 4 as the last
        // value, so a wrong first answer reports offset 4 and angle 0.
        RandArrow();

        ActiveJoyStick_State3();
    }

    /// <summary>
    /// Entered from state 3 after a miss or skip; like State2 but announces convergence and plays
    /// its tip.
    /// </summary>
    public void State4()
    {
        timeRemain = 5;
        TipsController.StopPlay();

        audioBG.Play();

        btnDisable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(true);
        dialogFinish.SetActive(false);
        textChangeType.text = TipsController.Text("开始集合度测试");

        TipsController.Play("集合度检测");



        ActiveJoyStick_State4();

    }

    public void State5()
    {
        btnEnable();
        dialogTips.SetActive(false);
        dialogChange.SetActive(false);
        dialogFinish.SetActive(false);

        RandArrow();

        ActiveJoyStick_State5();
    }

    public void State6()
    {
        timeRemain = 5;
        // Results are shown negated, so the angles from PixToDegInFusion are displayed with the
        // opposite sign; 0 - x rather than -x, so that a zero result prints 0.00, not -0.00.
        string divergenceText = string.Format("{0}：{1:F2}°", TipsController.Text("散开度"), 0 - degSanKaiLast);
        string convergenceText = string.Format("{0}：{1:F2}°", TipsController.Text("集合度"), 0 - degJiHeLast);

        textResult.text = divergenceText + "\n" + convergenceText;

        // The record holds both raw last offsets and both negated angles, joined by semicolons,
        // and is passed to TreatManager.SetChackResult.
        System.Text.StringBuilder content = new System.Text.StringBuilder();
        content.Append(string.Format("集合距离:{0}", offsetJiHeLast));
        content.Append(";");
        content.Append(string.Format("散开距离:{0}", offsetSanKaiLast));
        content.Append(";");
        content.Append(string.Format("{0}:{1:F2}°", TipsController.Text("集合度"), 0 - degJiHeLast));
        content.Append(";");
        content.Append(string.Format("{0}:{1:F2}°", TipsController.Text("散开度"), 0 - degSanKaiLast));

        TreatManager.SetChackResult("正常", content.ToString(), "");
        dialogFinish.SetActive(true);

        TipsController.Play("检测完毕");

        ActiveJoyStick_State6();
    }


    /// <summary>
    /// On the start screen this closes the explanation and opens the divergence dialog; later it
    /// only hides the explanation reopened by OnBarExplanClick.
    /// </summary>
    public void OnCloseExplanlClick()
    {
        if (state == 1)
        {
            state = 2;
            State2();
        }
        else
        {
            dialogTips.SetActive(false);
        }
    }

    public void OnBackNowClick()
    {
        if (AllCheck.enableAllCheck)
        {
            AllCheck._ins.SceneFinish();
        }
        else
        {
            TreatManager.BackToMain();
        }
    }
    /// <summary>
    /// Starts whichever phase its dialog announced; in any other state it does nothing.
    /// </summary>
    public void OnChangeTypeClick()
    {
        if (state == 2)
        {
            state = 3;
            State3();
        }
        else if (state == 4)
        {
            state = 5;
            State5();
        }
    }

    public void OnBarExplanClick()
    {
        dialogTips.SetActive(true);
    }

    /// <summary>
    /// Ends the running phase like a wrong answer but without the error sound; the state-3 branch
    /// sets state 4, so the second check cannot also fire in the same call.
    /// </summary>
    public void OnBarSkipClick()
    {
        if (state == 3)
        {
            state = 4;
            State4();
        }
        if (state == 5)
        {
            state = 6;
            State6();
        }
    }

    /// <summary>
    /// The new distance is stored first, then the reading for the current phase is recomputed from
    /// the same pixel offset; states below 4 show divergence, the rest convergence.
    /// </summary>
    public void OnDropdownChanged()
    {
        OnDistanceOptionChanged(dropdown);

        if (state < 4)
        {
            degSanKai = TreatManager.PixToDegInFusion(offsetSanKai + 8);
            textVal.text = string.Format("{0}：{1:F2}°", TipsController.Text("散开度"), -degSanKai);
        }
        else
        {
            degJiHe = TreatManager.PixToDegInFusion(offsetJiHe + 8);
            textVal.text = string.Format("{0}：{1:F2}°", TipsController.Text("集合度"), -degJiHe);
        }

    }

    public void OnButtonUpClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 0);
        }
    }
    public void OnButtonDownClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 2);
        }
    }
    public void OnButtonLeftClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 1);
        }
    }
    public void OnButtonRightClick()
    {
        if (state == 3 || state == 5)
        {
            GetAnswer(tempAnswer == 3);
        }
    }
    /// <summary>
    /// Goes back to the explanation; offsets are reset again when state 3 is entered.
    /// </summary>
    public void OnBackClick()
    {
        state = 1;
        State1();
    }

    /// <summary>
    /// A correct answer plays the right sound, flashes the mask for 0.15 s and draws the next,
    /// wider arrow; a wrong one plays the error sound and moves to the next step, so each phase
    /// ends at its first miss.
    /// </summary>
    public void GetAnswer(bool isRight)
    {
        if (isRight)
        {
            StartCoroutine(ShowRight());
            StartCoroutine(ShowMask());
            RandArrow();
        }
        else
        {
            StartCoroutine(ShowError());

            if (state == 3)
            {
                state = 4;
                State4();
            }

            if (state == 5)
            {
                state = 6;
                State6();
            }



        }






    }

    /// <summary>
    /// The current offset and angle are first copied to the Last fields, then the offset grows by
    /// 1.2 (4, 4.8, 5.76, 6.912) and the angle is recomputed from offset plus 8. State 3 gives the
    /// left vector negative x and the right positive, and state 5 swaps these signs; in other
    /// states only the direction changes.
    /// </summary>
    public void RandArrow()
    {
        if (state == 3)
        {
            countArrow_SanKai++;
            offsetSanKaiLast = offsetSanKai;
            degSanKaiLast = degSanKai;

            offsetSanKai *= 1.2f;
            degSanKai = TreatManager.PixToDegInFusion(offsetSanKai + 8);
            ImgMain.material.SetVector("_OffsetL", new Vector4(-offsetSanKai - 8, 50, -offsetSanKai, 50));
            ImgMain.material.SetVector("_OffsetR", new Vector4(offsetSanKai + 8, 50, offsetSanKai, 50));
            textVal.text = string.Format("{0}：{1:F2}°", TipsController.Text("散开度"), -degSanKai);
        }


        if (state == 5)
        {
            countArrow_JiHe++;
            offsetJiHeLast = offsetJiHe;
            degJiHeLast = degJiHe;
            offsetJiHe *= 1.2f;
            degJiHe = TreatManager.PixToDegInFusion(offsetJiHe + 8);
            ImgMain.material.SetVector("_OffsetL", new Vector4(offsetJiHe, 50, offsetJiHe + 8, 50));
            ImgMain.material.SetVector("_OffsetR", new Vector4(-offsetJiHe, 50, -offsetJiHe - 8, 50));
            textVal.text = string.Format("{0}：{1:F2}°", TipsController.Text("集合度"), -degJiHe);
        }



        // The integer Random.Range excludes its upper bound, so the direction is 0 to 3.
        tempAnswer = Random.Range(0, 4);
        ImgMain.material.SetFloat("_Angle", tempAnswer);

    }

    /// <summary>
    /// Toggles the Button components themselves; the click handlers also check state.
    /// </summary>
    public void btnEnable()
    {
        btnSkip.enabled = true;
        btnUp.enabled = true;
        btnDown.enabled = true;
        btnLeft.enabled = true;
        BtnRight.enabled = true;
    }

    public void btnDisable()
    {
        btnSkip.enabled = false;
        btnUp.enabled = false;
        btnDown.enabled = false;
        btnLeft.enabled = false;
        BtnRight.enabled = false;
    }

    /// <summary>
    /// Runs alongside ShowRight and hides the mask after 0.15 s.
    /// </summary>
    public IEnumerator ShowMask()
    {
        mask.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        mask.SetActive(false);
    }

    /// <summary>
    /// The source's object is active only for the 0.6 s the sound is given.
    /// </summary>
    public IEnumerator ShowRight()
    {
        right.gameObject.SetActive(true);
        right.Play();
        yield return new WaitForSeconds(0.6f);
        right.gameObject.SetActive(false);
    }
    public IEnumerator ShowError()
    {
        error.gameObject.SetActive(true);
        error.Play();
        yield return new WaitForSeconds(0.6f);
        error.gameObject.SetActive(false);
    }



    /// <summary>
    /// Each binding method clears all joystick actions first, so no handler from the previous step
    /// stays bound.
    /// </summary>
    public void ActiveJoyStick_State1()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnCloseExplanlClick;
    }

    public void ActiveJoyStick_State2()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnChangeTypeClick;
    }

    public void ActiveJoyStick_State3()
    {
        JoystickWatcher.RemovAllAction();


        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }

    public void ActiveJoyStick_State4()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnChangeTypeClick;
    }

    public void ActiveJoyStick_State5()
    {
        JoystickWatcher.RemovAllAction();


        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }



    /// <summary>
    /// The node selected before is told it lost focus, both nodes become each other's left and
    /// right so either direction toggles between them, and selection starts on the restart node
    /// with A bound to its action.
    /// </summary>
    public void ActiveJoyStick_State6()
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
        //左右设定
        joystickMapActions[0].left = joystickMapActions[1];
        joystickMapActions[0].right = joystickMapActions[1];
        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[0];
        //移动选中项
        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];
        JoystickMapAction.currNode.OnSelect();
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }


    /// <summary>
    /// Four distances are always offered, plus a fifth, mapped to -1, only when
    /// Loading.name_version matches the string checked here. The saved index defaults to "2" and
    /// must parse as an integer or int.Parse throws. An index past the last option puts the
    /// dropdown on 40 cm while the distance still comes from the stored index; indexes outside 0 to
    /// 4 give 40.
    /// </summary>
    static public float BuildDistanceOption(Dropdown dropdown)
    {
        dropdown.ClearOptions();
        dropdown.options.Add(new Dropdown.OptionData() { text = "检测距离60CM" });
        dropdown.options.Add(new Dropdown.OptionData() { text = "检测距离50CM" });
        dropdown.options.Add(new Dropdown.OptionData() { text = "检测距离40CM" });
        dropdown.options.Add(new Dropdown.OptionData() { text = "检测距离30CM" });
        if (Loading.name_version == "BV-2A")
        {
            dropdown.options.Add(new Dropdown.OptionData() { text = "远像屏" });
        }


        float checkDistance;

        int value = int.Parse(Edata.GetData("CheckDistance", 2.ToString()));
        if (value > dropdown.options.Count - 1)
        {
            dropdown.value = 2;
        }
        else
        {
            dropdown.value = value;
        }

        switch (value)
        {
            case 0: checkDistance = 60; break;
            case 1: checkDistance = 50; break;
            case 2: checkDistance = 40; break;
            case 3: checkDistance = 30; break;
            case 4: checkDistance = -1; break;
            default: checkDistance = 40; break;
        }

        Edata.checkDistance_cm = checkDistance;

        return checkDistance;
    }

    /// <summary>
    /// Maps the chosen index to centimetres the same way as BuildDistanceOption and saves the index
    /// under the key that BuildDistanceOption reads.
    /// </summary>
    static public float OnDistanceOptionChanged(Dropdown dropdown)
    {
        float checkDistance;

        switch (dropdown.value)
        {
            case 0: checkDistance = 60; break;
            case 1: checkDistance = 50; break;
            case 2: checkDistance = 40; break;
            case 3: checkDistance = 30; break;
            case 4: checkDistance = -1; break;
            default: checkDistance = 40; break;
        }

        Edata.checkDistance_cm = checkDistance;

        Edata.SetData("CheckDistance", dropdown.value.ToString());

        return checkDistance;
    }
}
