/*
 * Runs a stereopsis test as a three-step screen. State 1 shows the instructions. State 2 shows an
 * arrow layer whose offset differs from a random-point background, and the player names the
 * arrow's direction. State 3 shows the result and counts down to the lobby, or to the all-check
 * sequence. Each correct answer stores the current offset as the last passed value and shrinks the
 * offset, so the disparity gets smaller. A wrong answer, a skip or reaching the display limit ends
 * the test. The state field gates all input, and every state change rebinds the JoystickWatcher
 * handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using FenviRenV2.Bahaviour;

public class StereopsisCheck : MonoBehaviour
{
    public GameObject dialogTips, dialogFinish, mask;
    public AudioSource right, error, audioBG;
    public Text textRemian, textVal, textResult;
    public Button btnSkip, btnUp, btnDown, btnLeft, BtnRight;
    public GameObject btnBack, btnReturn, btnChange, btnTips;
    public Dropdown dropdown;
    public RandomPoint randomPoint;
    public CanvasScaler canvasScaler;
    /// <summary>
    /// The two joystick nodes for the result dialog; ActiveJoyStick_State3 links them to each
    /// other.
    /// </summary>
    private JoystickMapAction[] joystickMapActions = new JoystickMapAction[2];
    /// <summary>
    /// 1 = instructions, 2 = answering, 3 = finished with countdown; every handler checks this
    /// before acting.
    /// </summary>
    public int state;
    /// <summary>
    /// Direction of the arrow in quarter turns, used as rotation tempAnswer * 90: 0 up, 1 left, 2
    /// down, 3 right, matching the key and button mapping.
    /// </summary>
    public int tempAnswer;
    public float timeRemain;
    /// <summary>
    /// Arrow layer offset in canvas units; it starts at -24 and moves toward zero with each correct
    /// answer.
    /// </summary>
    public float offset;
    /// <summary>
    /// Offset of the last correctly answered arrow; 0 until the first correct answer.
    /// </summary>
    public float offsetLast;
    public float bgOffset;
    /// <summary>
    /// humiao is the current offset converted by TreatManager.UnitToDegInStero; humiaoLast is that
    /// value for the last passed arrow and is the reported result.
    /// </summary>
    public float humiao;
    public float humiaoLast;
    /// <summary>
    /// Shrink factor for offset after a correct answer; it starts at 0.85, rises by 0.01 per
    /// correct answer and is capped at 0.99.
    /// </summary>
    public float offset_v;
    /// <summary>
    /// Sets the same starting values as State1 so that Start can compute the displayed value before
    /// State1 runs; node 0 retests and node 1 quits.
    /// </summary>
    private void Awake()
    {
        FusionCheck.BuildDistanceOption(dropdown);
        TreatManager.arrow_MiaoInfo.PD = 5f;
        TreatManager.bg_MiaoInfo.PD = 5f;
        timeRemain = 5;
        offset = -24f;
        offsetLast = 0f;
        bgOffset = -8f;
        offset_v = 0.85f;
        joystickMapActions[0] = JoystickMapAction.Init(null, null, OnBackClick, btnBack);
        joystickMapActions[1] = JoystickMapAction.Init(null, null, OnBackNowClick, btnReturn);
        audioBG.volume = Edata.VolBGM();
        error.volume = Edata.VolSound();
        right.volume = Edata.VolSound();
    }

    private void Start()
    {
        // Shows the value for the starting offset and places the background layer (index 0) at
        // bgOffset before randomPoint is initialised.
        humiao = TreatManager.UnitToDegInStero(offset, bgOffset, canvasScaler);
        textVal.text = TreatManager.DegToStringInStero(humiao);
        randomPoint.SetOffset(0, bgOffset);
        randomPoint.Init();
        state = 1;
        State1();
    }

    private void Update()
    {
        // Keyboard arrows mirror the on-screen buttons; each key must test the same tempAnswer
        // value as the matching OnButton handler.
        if (state == 2)
        {
            if (UnityEngine.Input.GetKeyUp(KeyCode.UpArrow))
            {
                GetAnswer(tempAnswer == 0);
            }
            if (UnityEngine.Input.GetKeyUp(KeyCode.DownArrow))
            {
                GetAnswer(tempAnswer == 2);
            }
            if (UnityEngine.Input.GetKeyUp(KeyCode.LeftArrow))
            {
                GetAnswer(tempAnswer == 1);
            }
            if (UnityEngine.Input.GetKeyUp(KeyCode.RightArrow))
            {
                GetAnswer(tempAnswer == 3);
            }
        }
        // Countdown from 5 seconds; the text shows the truncated whole seconds and the scene is
        // left once fewer than 1 remains. In all-check mode SceneFinish replaces BackToMain and
        // the return skips the normal branch.
        if (state == 3)
        {
            timeRemain -= Time.deltaTime;
            if (AllCheck.enableAllCheck)
            {
                textRemian.text = $"{(int)timeRemain}{TipsController.Text("秒后返回游戏大厅...")}";
                if (timeRemain < 1f)
                {
                    AllCheck._ins.SceneFinish();
                }
                return;
            }
            textRemian.text = $"{(int)timeRemain}{TipsController.Text("秒后返回游戏大厅...")}";
            if (timeRemain < 1f)
            {
                TreatManager.BackToMain();
            }
        }
    }

    /// <summary>
    /// Resets every test value to its start, so OnBackClick begins a fresh test; answer buttons
    /// stay disabled until the tips dialog is closed.
    /// </summary>
    public void State1()
    {
        TreatManager.arrow_MiaoInfo.PD = 5f;
        TreatManager.bg_MiaoInfo.PD = 5f;
        timeRemain = 5;
        offset = -24f;
        offsetLast = 0f;
        bgOffset = -8f;
        offset_v = 0.85f;
        humiaoLast = 0f;
        randomPoint.SetOffset(0, bgOffset);
        humiao = TreatManager.UnitToDegInStero(offset, bgOffset, canvasScaler);
        textVal.text = TreatManager.DegToStringInStero(humiao);
        btnDisable();
        TipsController.Play("立体视检测");
        dialogTips.SetActive(true);
        dialogFinish.SetActive(false);

        ActiveJoyStick_State1();
    }

    /// <summary>
    /// Starts background audio, enables answering and draws the first arrow at the starting offset.
    /// </summary>
    public void State2()
    {
        dialogTips.SetActive(false);
        dialogFinish.SetActive(false);
        audioBG.Play();
        btnEnable();
        RandArrow();
        ActiveJoyStick_State2();
    }

    public void State3()
    {
        btnDisable();
        // An offset still at its starting -24 means no answer was ever correct, so stereopsis is
        // reported absent. Otherwise -offsetLast (positive, since offsets are negative) and
        // humiaoLast are recorded.
        if (offset == -24f)
        {
            textResult.text = $"{TipsController.Text("立体视")}：{TipsController.Text("不存在")}";
            TreatManager.SetChackResult("正常", "视差:0;视差:0", "");
        }
        else
        {
            textResult.text = $"{TipsController.Text("视差")}：{humiaoLast:F2}″";
            TreatManager.SetChackResult("正常", $"视差:{-offsetLast:F2};视差:{humiaoLast:F2}″", "");
        }
        dialogFinish.SetActive(true);
        TipsController.Play("检测完毕");

        ActiveJoyStick_State3();
    }

    /// <summary>
    /// 关闭提示
    /// </summary>
    public void OnCloseExplanlClick()
    {
        // In state 1 closing the tips starts the test; in other states it only hides the dialog
        // reopened by OnBarExplanClick.
        if (state == 1)
        {
            state = 2;
            State2();
            return;
        }
        dialogTips.SetActive(false);
    }

    /// <summary>
    /// 放弃本次检测
    /// </summary>
    public void OnBackNowClick()
    {
        if (AllCheck.enableAllCheck)
        {
            AllCheck._ins.SceneFinish();
            return;
        }
        TreatManager.BackToMain();
    }

    /// <summary>
    /// 查看提示
    /// </summary>
    public void OnBarExplanClick()
    {
        dialogTips.SetActive(true);
    }

    /// <summary>
    /// 跳过
    /// </summary>
    public void OnBarSkipClick()
    {
        if (state == 2)
        {
            state = 3;
            State3();
        }
    }

    /// <summary>
    /// 检测距离枚举修改
    /// </summary>
    public void OnDropdownChanged()
    {
        // A new distance changes the conversion, so the same offset is converted again for
        // display.
        FusionCheck.OnDistanceOptionChanged(dropdown);
        humiao = TreatManager.UnitToDegInStero(offset, bgOffset, canvasScaler);
        textVal.text = TreatManager.DegToStringInStero(humiao);
    }

    /// <summary>
    /// 按钮上，按下时
    /// </summary>
    public void OnButtonUpClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 0);
        }
    }

    /// <summary>
    /// 按钮下，按下时
    /// </summary>
    public void OnButtonDownClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 2);
        }
    }

    /// <summary>
    /// 按钮左，按下时
    /// </summary>
    public void OnButtonLeftClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 1);
        }
    }

    /// <summary>
    /// 按钮右，按下时
    /// </summary>
    public void OnButtonRightClick()
    {
        if (state == 2)
        {
            GetAnswer(tempAnswer == 3);
        }
    }

    /// <summary>
    /// 重新检测
    /// </summary>
    public void OnBackClick()
    {
        state = 1;
        State1();
    }

    /// <summary>
    /// 处理作答结果
    /// </summary>
    /// <param name="isRight"></param>
    public void GetAnswer(bool isRight)
    {
        // Example: offset -24 with offset_v 0.85 becomes 0.86 and offset -20.64; the next correct
        // answer gives 0.87 and about -17.96. RandArrow uses the new offset before humiao is
        // recomputed.
        if (isRight)
        {
            humiaoLast = humiao;
            offsetLast = offset;
            offset_v += 0.01f;
            if (offset_v >= 1f)
            {
                offset_v = 0.99f;
            }
            offset *= offset_v;
            RandArrow();
            humiao = TreatManager.UnitToDegInStero(offset, bgOffset, canvasScaler);
            textVal.text = TreatManager.DegToStringInStero(humiao);
            StartCoroutine(ShowRight());
        }
        else
        {
            // Only the first wrong answer moves to state 3; the error sound plays either way.
            if (state == 2)
            {
                state = 3;
                State3();
            }
            StartCoroutine(ShowError());
        }
    }

    /// <summary>
    /// 随机箭头的方向
    /// </summary>
    public void RandArrow()
    {
        // Flashes the mask, moves the arrow layer (index 1) to the current offset and picks a new
        // direction.
        StartCoroutine(ShowMask());
        randomPoint.SetOffset(1, offset);
        int direction = Random.Range(0, 4);
        // A roll equal to the previous direction steps back a quarter turn, with 0 wrapping to 3
        // (previous 2, roll 2 gives 1), so the direction never repeats twice in a row.
        if (direction == tempAnswer)
        {
            if (direction == 0)
            {
                tempAnswer = 3;
            }
            else
            {
                tempAnswer = direction - 1;
            }
        }
        else
        {
            tempAnswer = direction;
        }
        randomPoint.SetLocalEuler(1, tempAnswer * 90);
        // Once twice the offset gap to the background is under one pixel, the arrow cannot be
        // shown apart from it; confirming the message calls OnBarSkipClick, which ends the test.
        if (TreatManager.UnitToPix(Mathf.Abs(offset) * 2 - Mathf.Abs(bgOffset) * 2, canvasScaler) < 1)
        {
            MessageBox.ShowMessageBox("已超出当前显示器的显示范围，检测自动结束", OnBarSkipClick, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
        }
    }

    /// <summary>
    /// 激活按钮
    /// </summary>
    public void btnEnable()
    {
        // Toggles the Button components, so clicks are ignored while state 1 or 3 is shown.
        btnSkip.enabled = true;
        btnUp.enabled = true;
        btnDown.enabled = true;
        btnLeft.enabled = true;
        BtnRight.enabled = true;
    }

    /// <summary>
    /// 禁用按钮
    /// </summary>
    public void btnDisable()
    {
        btnSkip.enabled = false;
        btnUp.enabled = false;
        btnDown.enabled = false;
        btnLeft.enabled = false;
        BtnRight.enabled = false;
    }

    /// <summary>
    /// 制作运动感
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowMask()
    {
        // Hides the arrow for 0.15 s while its direction and offset change.
        mask.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        mask.SetActive(false);
    }

    public IEnumerator ShowRight()
    {
        // The feedback sound's object is active only for the 0.6 s of playback.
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
    /// Every ActiveJoyStick method clears all watcher actions first, so no binding from the
    /// previous state stays active.
    /// </summary>
    public void ActiveJoyStick_State1()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnADown = OnCloseExplanlClick;
    }

    public void ActiveJoyStick_State2()
    {
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = OnButtonLeftClick;
        JoystickWatcher.OnRight = OnButtonRightClick;
        JoystickWatcher.OnUp = OnButtonUpClick;
        JoystickWatcher.OnDown = OnButtonDownClick;
        JoystickWatcher.OnXDown = OnBarSkipClick;
    }

    public void ActiveJoyStick_State3()
    {
        // Deselects any node left from an earlier screen, then maps joystick directions to node
        // navigation.
        if (JoystickMapAction.currNode != null)
        {
            JoystickMapAction.currNode.OnLost.Invoke();
        }
        JoystickWatcher.RemovAllAction();
        JoystickWatcher.OnLeft = JoystickMapAction.OnJoyStickLeft;
        JoystickWatcher.OnRight = JoystickMapAction.OnJoyStickRight;
        JoystickWatcher.OnUp = JoystickMapAction.OnJoyStickUp;
        JoystickWatcher.OnDown = JoystickMapAction.OnJoyStickDown;

        // Each node is both the left and right neighbour of the other, so any horizontal input
        // toggles between retest and quit.
        joystickMapActions[0].left = joystickMapActions[1];
        joystickMapActions[0].right = joystickMapActions[1];
        joystickMapActions[1].left = joystickMapActions[0];
        joystickMapActions[1].right = joystickMapActions[0];
        JoystickMapAction.prevNode = null;
        JoystickMapAction.currNode = joystickMapActions[0];
        JoystickMapAction.currNode.OnSelect.Invoke();
        // A is bound to the handler of the node selected now, node 0.
        JoystickWatcher.OnADown = JoystickMapAction.currNode.OnADown;
    }
}
