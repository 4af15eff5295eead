/*
 * Polls one joystick every frame and turns its axes and buttons into calls on static callbacks
 * that any class can assign. Update reads ten named input axes and shows them on debug text
 * fields, then WatchPC maps them to directions and buttons. WatchPC runs a per-direction repeat
 * timer, so a held stick fires OnLeft, OnRight, OnUp or OnDown at a fixed interval. IsUseJoySticks
 * is set by any stick or button input and cleared by a mouse click; JoystickMapAction reads it to
 * decide whether to draw its selection box. RemovAllAction detaches every handler at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JoystickWatcher : MonoBehaviour
{
    /// <summary>
    /// Raw axis readings from the current frame, refreshed at the top of every Update before
    /// WatchPC reads them.
    /// </summary>
    public float x;
    public float y;
    public float th3;
    public float th4;
    public float th5;
    public float th6;
    public float th7;
    public float th8;
    public float th9;
    public float th10;

    /// <summary>
    /// Static copies of the axes that the directional logic works on, so other classes can read
    /// stick state without a reference to this component.
    /// </summary>
    public static float XValue;
    public static float YValue;
    public static float HValue;
    public static float VValue;
    /// <summary>
    /// True while the matching raw axis is off its rest value for this frame; the timer reset near
    /// the end of WatchPC uses it.
    /// </summary>
    public static bool IsHandingX;
    public static bool IsHandingY;
    public static string Name;

    public Text TextName;
    public Text TextX;
    public Text TextY;
    public Text Text3th;
    public Text Text4th;
    public Text Text5th;
    public Text Text6th;
    public Text Text7th;
    public Text Text8th;
    public Text Text9th;
    public Text Text10th;
    public Text TextXValue;
    public Text TextVValue;

    public Text TextBtn0;
    public Text TextBtn1;
    public Text TextBtn2;
    public Text TextBtn3;
    public Text TextBtn4;
    public Text TextBtn5;
    public Text TextBtn6;
    public Text TextBtn7;
    public Text TextBtn8;
    public Text TextBtn9;

    /// <summary>
    /// Per-button and per-direction hooks. Awake sets them to empty delegates, but RemovAllAction
    /// sets them to null, so every call site checks for null first. JoystickMapAction rewrites
    /// OnADown on each focus move and writes OnAUp on select and lost.
    /// </summary>
    public static UnityEngine.Events.UnityAction OnADown;
    public static UnityEngine.Events.UnityAction OnBDown;
    public static UnityEngine.Events.UnityAction OnXDown;
    public static UnityEngine.Events.UnityAction OnYDown;
    public static UnityEngine.Events.UnityAction On6Down;
    public static UnityEngine.Events.UnityAction On7Down;

    public static UnityEngine.Events.UnityAction OnAUp;
    public static UnityEngine.Events.UnityAction OnBUp;

    public static UnityEngine.Events.UnityAction OnLeft;
    public static UnityEngine.Events.UnityAction OnRight;
    public static UnityEngine.Events.UnityAction OnUp;
    public static UnityEngine.Events.UnityAction OnDown;

    /// <summary>
    /// Shared mode flag: true after any joystick input, false after any mouse button press.
    /// </summary>
    public static bool IsUseJoySticks;

    /// <summary>
    /// Repeat interval in seconds between directional events while a stick is held.
    /// </summary>
    public float SticksDelta;
    /// <summary>
    /// Seconds accumulated toward the next event in each direction; each is reset to 0 when it
    /// fires.
    /// </summary>
    public float SticksDeltaCurrent_Left;
    public float SticksDeltaCurrent_Right;
    public float SticksDeltaCurrent_Up;
    public float SticksDeltaCurrent_Down;


    // OnLeft, OnRight, OnUp, OnDown 是由JoyStick操作所觸發的

    public static Queue<UnityEngine.Events.UnityAction> OnBDownQueue = new Queue<UnityEngine.Events.UnityAction>();
    /// <summary>
    /// One-shot actions for the A and B buttons: a press that finds a queue non-empty runs and
    /// removes all of them instead of calling OnADown or OnBDown.
    /// </summary>
    public static Queue<UnityEngine.Events.UnityAction> OnADownQueue = new Queue<UnityEngine.Events.UnityAction>();

    private void Awake()
    {
        string[] names = Input.GetJoystickNames();

        if (names.Length != 0)
        {
            // Each pass overwrites TextName, so the field ends up showing the last name while Name
            // keeps the first.
            foreach (string name in names)
            {
                Debug.Log(name);
                TextName.text = name;
            }

            Name = names[0];
        }
        else
        {
            TextName.text = "Joystick : none";
            Name = string.Empty;
        }
        Debug.Log(TextName.text);

        // Starts in mouse mode, so no selection box is drawn until the first joystick input.
        IsUseJoySticks = false;

        SticksDelta = 0.2F;
        SticksDeltaCurrent_Left = 0f;
        SticksDeltaCurrent_Right = 0f;
        SticksDeltaCurrent_Up = 0f;
        SticksDeltaCurrent_Down = 0f;



        // Empty delegates let a press do nothing harmlessly before any screen assigns a handler.
        OnADown = () => { };
        OnBDown = () => { };
        OnXDown = () => { };
        OnYDown = () => { };
        On6Down = () => { };
        On7Down = () => { };
        OnLeft = () => { };
        OnRight = () => { };
        OnUp = () => { };
        OnDown = () => { };
    }

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // A mouse click in any of the three buttons drops back to mouse mode. This runs before the
        // joystick is polled, so stick input in the same frame sets the flag back to true.
        if (IsUseJoySticks == true)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                IsUseJoySticks = false;
            }
        }

        //採集連續數據
        x = Input.GetAxis("X");
        // Each name must be an axis defined in the project's Input Manager; Input.GetAxis throws
        // for an undefined axis name.
        y = Input.GetAxis("Y");
        th3 = Input.GetAxis("3th");
        th4 = Input.GetAxis("4th");
        th5 = Input.GetAxis("5th");
        th6 = Input.GetAxis("6th");
        th7 = Input.GetAxis("7th");
        th8 = Input.GetAxis("8th");
        th9 = Input.GetAxis("9th");
        th10 = Input.GetAxis("10th");

        // Debug readout, rewritten every frame.
        TextX.text = string.Format("x   :{0}", x);
        TextY.text = string.Format("y   :{0}", y);
        Text3th.text = string.Format("3th :{0}", th3);
        Text4th.text = string.Format("4th :{0}", th4);
        Text5th.text = string.Format("5th :{0}", th5);
        Text6th.text = string.Format("6th :{0}", th6);
        Text7th.text = string.Format("7th :{0}", th7);
        Text8th.text = string.Format("8th :{0}", th8);
        Text9th.text = string.Format("9th :{0}", th9);
        Text10th.text = string.Format("10th:{0}", th10);

        WatchPC();
    }

    /// <summary>
    /// PC mapping: X and Y come from axes "X" and "Y", while horizontal and vertical come from the
    /// sixth and seventh axes. The call order is stick timers, then the idle reset, then buttons in
    /// index order.
    /// </summary>
    void WatchPC()
    {
        XValue = x;
        YValue = y;
        HValue = th6;
        VValue = th7;

        // Any non-zero reading counts as handled; there is no dead zone on this path.
        if (x != 0f)
        {
            IsHandingX = true;
        }
        else
        {
            IsHandingX = false;
        }

        if (y != 0f)
        {
            IsHandingY = true;
        }
        else
        {
            IsHandingY = false;
        }

        // The X/Y branch advances and resets the same counters as the H/V branch below but only
        // logs, so directional callbacks are invoked only from HValue and VValue.
        if (IsHandingX)
        {
            if (XValue < 0f)
            {
                SticksDeltaCurrent_Left += Time.deltaTime;
                if (SticksDeltaCurrent_Left >= SticksDelta)
                {
                    SticksDeltaCurrent_Left = 0f;
                    if (OnLeft != null)
                    {
                        Debug.Log("OnLeft");
                    }
                }
            }

            if (XValue > 0f)
            {
                SticksDeltaCurrent_Right += Time.deltaTime;
                if (SticksDeltaCurrent_Right >= SticksDelta)
                {
                    SticksDeltaCurrent_Right = 0f;

                    if (OnRight != null)
                    {
                        Debug.Log("OnRight");
                    }
                }
            }

            // Touching the X or Y stick at all switches to joystick mode, even before a timer
            // fires.
            IsUseJoySticks = true;
        }

        if (IsHandingY)
        {
            if (YValue < 0f)
            {
                SticksDeltaCurrent_Up += Time.deltaTime;
                if (SticksDeltaCurrent_Up >= SticksDelta)
                {
                    SticksDeltaCurrent_Up = 0f;

                    if (OnUp != null)
                    {
                        Debug.Log("OnUp");
                    }
                }
            }

            if (YValue > 0f)
            {
                SticksDeltaCurrent_Down += Time.deltaTime; 
                if (SticksDeltaCurrent_Down >= SticksDelta)
                {
                    SticksDeltaCurrent_Down = 0f;
                    if (OnDown != null)
                    {
                        Debug.Log("OnDown");
                    }
                }
            }

            IsUseJoySticks = true;
        }

        ///////////////////////////
        if (HValue != 0f)
        {
            // Only the dominant axis fires. With H = -0.5 and V = 0.8 only the vertical block
            // runs, giving up. On an exact tie such as 0.6 and 0.6 both blocks run.
            if (Mathf.Abs(HValue) >= Mathf.Abs(VValue))
            {
                if (HValue < 0f)
                {
                    // If X is also pushed left, both branches add deltaTime here, so the counter
                    // fills twice as fast.
                    SticksDeltaCurrent_Left += Time.deltaTime;
                    if (SticksDeltaCurrent_Left >= SticksDelta)
                    {
                        SticksDeltaCurrent_Left = 0f;
                        if (OnLeft != null)
                        {
                            OnLeft();
                            Debug.Log("OnLeft");
                        }
                    }
                }

                if (HValue > 0f)
                {
                    SticksDeltaCurrent_Right += Time.deltaTime;
                    if (SticksDeltaCurrent_Right >= SticksDelta)
                    {
                        SticksDeltaCurrent_Right = 0f;
                        if (OnRight != null)
                        {
                            OnRight();
                            Debug.Log("OnRight");
                        }
                    }
                }

                IsUseJoySticks = true;
            }
        }

        if (VValue != 0f)
        {
            if (Mathf.Abs(VValue) >= Mathf.Abs(HValue))
            {
                // On this path a positive VValue means up. The X/Y branch above treats a negative
                // Y as up.
                if (VValue > 0f)
                {
                    SticksDeltaCurrent_Up += Time.deltaTime;
                    if (SticksDeltaCurrent_Up >= SticksDelta)
                    {
                        SticksDeltaCurrent_Up = 0f;
                        if (OnUp != null)
                        {
                            OnUp();
                            Debug.Log("OnUp");
                        }
                    }
                }

                if (VValue < 0f)
                {
                    SticksDeltaCurrent_Down += Time.deltaTime;
                    if (SticksDeltaCurrent_Down >= SticksDelta)
                    {
                        SticksDeltaCurrent_Down = 0f;
                        if (OnDown != null)
                        {
                            OnDown();
                            Debug.Log("OnDown");
                        }
                    }
                }

                IsUseJoySticks = true;
            }
        }


        // When both horizontal inputs rest, the left and right counters are parked at SticksDelta
        // − 0.01 = 0.19. At 60 fps the next push adds about 0.0167, giving 0.2067 ≥ 0.2. It fires
        // on its first frame, then the counter restarts from 0 and repeats every 0.2 s, about 12
        // frames.
        if (IsHandingX == false && HValue == 0f)
        {
            SticksDeltaCurrent_Left = SticksDelta - 0.01f;
            SticksDeltaCurrent_Right = SticksDelta - 0.01f;
        }

        if (IsHandingY == false && VValue == 0f)
        {
            SticksDeltaCurrent_Up = SticksDelta - 0.01f;
            SticksDeltaCurrent_Down = SticksDelta - 0.01f;
        }


        ///////////////////////
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {

            Debug.Log("button 0");
            TextBtn0.text = "0 true";

            // A queued action takes priority and suppresses OnADown for this press. After the
            // queue empties, later presses go back to OnADown.
            if (OnADownQueue.Count > 0)
            {
                while (OnADownQueue.Count > 0)
                {
                    // The loop rechecks Count each pass, so an action that enqueues another also
                    // sees it run in this same press.
                    OnADownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnADown != null)
                {
                    OnADown();
                    Debug.Log("OnADown");
                }
            }

            IsUseJoySticks = true;
        }
        else
        {
            // "true" is shown only on the single frame of the press, because GetKeyDown is true
            // for one frame only.
            TextBtn0.text = "0 false";

        }

        // Checked independently of the press block, so OnAUp fires on release with whatever
        // handler the focused node set when it was selected.
        if (Input.GetKeyUp(KeyCode.Joystick1Button0))
        {

            Debug.Log("OnAUp");

            if (OnAUp != null)
                OnAUp();
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            Debug.Log("button 1");
            TextBtn1.text = "1 true";

            if (OnBDownQueue.Count > 0)
            {
                while (OnBDownQueue.Count > 0)
                {
                    OnBDownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnBDown != null)
                {
                    OnBDown();
                    Debug.Log("OnBDown");
                }
            }

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn1.text = "1 false";

        }

        if (Input.GetKeyUp(KeyCode.Joystick1Button1))
        {

            Debug.Log("OnBUp");

            if (OnBUp != null)
                OnBUp();
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button2))
        {
            Debug.Log("button 2");
            TextBtn2.text = "2 true";

            if (OnXDown != null)
            {
                OnXDown();
                Debug.Log("OnXDown");
            }

            IsUseJoySticks = true;
        }
        else
        {
            TextBtn2.text = "2 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button3))
        {
            Debug.Log("button 3");
            TextBtn3.text = "3 true";

            if (OnYDown != null)
            {
                OnYDown();
                Debug.Log("OnYDown");
            }

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn3.text = "3 false";

        }

        // Buttons 4, 5, 8 and 9 have no callbacks; they only update the readout and switch to
        // joystick mode.
        if (Input.GetKeyDown(KeyCode.Joystick1Button4))
        {
            Debug.Log("button 4");
            TextBtn4.text = "4 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn4.text = "4 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button5))
        {
            Debug.Log("button 5");
            TextBtn5.text = "5 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn5.text = "5 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button6))
        {
            Debug.Log("button 6");
            TextBtn6.text = "6 true";

            // Buttons 6 and 7 have hooks but no queue.
            if (On6Down != null)
                On6Down();

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn6.text = "6 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button7))
        {
            Debug.Log("button 7");
            TextBtn7.text = "7 true";

            if (On7Down != null)
                On7Down();

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn7.text = "7 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button8))
        {
            Debug.Log("button 8");
            TextBtn8.text = "8 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn8.text = "8 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button9))
        {
            Debug.Log("button 9");
            TextBtn9.text = "9 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn9.text = "9 false";

        }

    }

    /// <summary>
    /// Alternate mapping: horizontal and vertical come from the fifth and sixth axes, and vertical
    /// is sign-flipped. It also differs in how it detects the X/Y sticks at rest.
    /// </summary>
    void WatchAndroid()
    {
        XValue = x;
        YValue = y;
        HValue = th5;
        VValue = th6;

        // After the flip, a positive raw sixth-axis reading counts as down for the H/V logic
        // below.
        VValue = -VValue;



        // X counts as at rest when its magnitude is within 0.00005 of 0.0108, rather than exactly
        // zero. For example, x = 0.01083 gives |0.0108 − 0.01083| = 0.00003, which is at rest,
        // while x = 0.02 counts as pushed.
        if (Mathf.Abs(0.0108f - Mathf.Abs(x)) > 0.00005f)
        {
            IsHandingX = true;
        }
        else
        {
            IsHandingX = false;
        }

        if (Mathf.Abs(0.0108f - Mathf.Abs(y)) > 0.00005f)
        {
            IsHandingY = true;
        }
        else
        {
            IsHandingY = false;
        }


        // Zeroing the resting values stops a small steady reading from leaking into the sign tests
        // below.
        if (IsHandingX == false)
        {
            XValue = 0;
        }

        if (IsHandingY == false)
        {
            YValue = 0;
        }

        // Unlike WatchPC, none of the stick branches here set IsUseJoySticks; only buttons do.
        if (IsHandingX)
        {
            if (XValue < 0f)
            {
                SticksDeltaCurrent_Left += Time.deltaTime;
                if (SticksDeltaCurrent_Left >= SticksDelta)
                {
                    SticksDeltaCurrent_Left = 0f;
                    if (OnLeft != null)
                    {
                        Debug.Log("OnLeft");
                    }
                }
            }

            if (XValue > 0f)
            {
                SticksDeltaCurrent_Right += Time.deltaTime;
                if (SticksDeltaCurrent_Right >= SticksDelta)
                {
                    SticksDeltaCurrent_Right = 0f;

                    if (OnRight != null)
                    {
                        Debug.Log("OnRight");
                    }
                }
            }
        }

        if (IsHandingY)
        {
            if (YValue < 0f)
            {
                SticksDeltaCurrent_Up += Time.deltaTime;
                if (SticksDeltaCurrent_Up >= SticksDelta)
                {
                    SticksDeltaCurrent_Up = 0f;

                    if (OnUp != null)
                    {
                        Debug.Log("OnUp");
                    }
                }
            }

            if (YValue > 0f)
            {
                SticksDeltaCurrent_Down += Time.deltaTime;
                if (SticksDeltaCurrent_Down >= SticksDelta)
                {
                    SticksDeltaCurrent_Down = 0f;
                    if (OnDown != null)
                    {
                        Debug.Log("OnDown");
                    }
                }
            }
        }

        /////////////////

        if (HValue != 0f)
        {
            if (Mathf.Abs(HValue) >= Mathf.Abs(VValue))
            {
                if (HValue < 0f)
                {
                    SticksDeltaCurrent_Left += Time.deltaTime;
                    if (SticksDeltaCurrent_Left >= SticksDelta)
                    {
                        SticksDeltaCurrent_Left = 0f;
                        if (OnLeft != null)
                        {
                            OnLeft();
                            Debug.Log("OnLeft");
                        }
                    }
                }

                if (HValue > 0f)
                {
                    SticksDeltaCurrent_Right += Time.deltaTime;
                    if (SticksDeltaCurrent_Right >= SticksDelta)
                    {
                        SticksDeltaCurrent_Right = 0f;
                        if (OnRight != null)
                        {
                            OnRight();
                            Debug.Log("OnRight");
                        }
                    }
                }
            }
        }

        if (VValue != 0f)
        {
            if (Mathf.Abs(VValue) >= Mathf.Abs(HValue))
            {
                if (VValue > 0f)
                {
                    SticksDeltaCurrent_Up += Time.deltaTime;
                    if (SticksDeltaCurrent_Up >= SticksDelta)
                    {
                        SticksDeltaCurrent_Up = 0f;
                        if (OnUp != null)
                        {
                            OnUp();
                            Debug.Log("OnUp");
                        }
                    }
                }

                if (VValue < 0f)
                {
                    SticksDeltaCurrent_Down += Time.deltaTime;
                    if (SticksDeltaCurrent_Down >= SticksDelta)
                    {
                        SticksDeltaCurrent_Down = 0f;
                        if (OnDown != null)
                        {
                            OnDown();
                            Debug.Log("OnDown");
                        }
                    }
                }
            }
        }

        // Same parking of timers at 0.19 as in WatchPC, so a fresh push fires on its first frame.
        if (IsHandingX == false && HValue == 0f)
        {
            SticksDeltaCurrent_Left = SticksDelta - 0.01f;
            SticksDeltaCurrent_Right = SticksDelta - 0.01f;
        }

        if (IsHandingY == false && VValue == 0f)
        {
            SticksDeltaCurrent_Up = SticksDelta - 0.01f;
            SticksDeltaCurrent_Down = SticksDelta - 0.01f;
        }

        ///////////////
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {

            Debug.Log("button 0");
            TextBtn0.text = "0 true";

            if (OnADownQueue.Count > 0)
            {
                while (OnADownQueue.Count > 0)
                {
                    OnADownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnADown != null)
                {
                    OnADown();
                    Debug.Log("OnADown");
                }
            }

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn0.text = "0 false";

        }

        if (Input.GetKeyUp(KeyCode.Joystick1Button0))
        {

            Debug.Log("OnAUp");

            if (OnAUp != null)
                OnAUp();
        }


        if (Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            Debug.Log("button 1");
            TextBtn1.text = "1 true";

            if (OnBDownQueue.Count > 0)
            {
                while (OnBDownQueue.Count > 0)
                {
                    OnBDownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnBDown != null)
                {
                    OnBDown();
                    Debug.Log("OnBDown");
                }
            }

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn1.text = "1 false";

        }

        if (Input.GetKeyUp(KeyCode.Joystick1Button1))
        {

            Debug.Log("OnBUp");

            if (OnBUp != null)
                OnBUp();
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button2))
        {
            Debug.Log("button 2");
            TextBtn2.text = "2 true";

            if (OnXDown != null)
            {
                OnXDown();
                Debug.Log("OnXDown");
            }

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn2.text = "2 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button3))
        {
            Debug.Log("button 3");
            TextBtn3.text = "3 true";

            if (OnYDown != null)
            {
                OnYDown();
                Debug.Log("OnYDown");
            }

            // On this mapping, button 3 also invokes On7Down after OnYDown.
            if (On7Down != null)
                On7Down();

            IsUseJoySticks = true; ;

        }
        else
        {
            TextBtn3.text = "3 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button4))
        {
            Debug.Log("button 4");
            TextBtn4.text = "4 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn4.text = "4 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button5))
        {
            Debug.Log("button 5");
            TextBtn5.text = "5 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn5.text = "5 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button6))
        {
            Debug.Log("button 6");
            TextBtn6.text = "6 true";

            if (On6Down != null)
                On6Down();

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn6.text = "6 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button7))
        {
            Debug.Log("button 7");
            TextBtn7.text = "7 true";

            if (On7Down != null)
                On7Down();

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn7.text = "7 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button8))
        {
            Debug.Log("button 8");
            TextBtn8.text = "8 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn8.text = "8 false";

        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button9))
        {
            Debug.Log("button 9");
            TextBtn9.text = "9 true";

            IsUseJoySticks = true;

        }
        else
        {
            TextBtn9.text = "9 false";

        }
    }

    /// <summary>
    /// Detaches every hook and drops pending queued actions, so later presses and stick moves call
    /// nothing until new handlers are assigned. JoystickMapAction's next focus move sets OnADown
    /// again.
    /// </summary>
    public static void RemovAllAction()
    {
        OnADown = null;
        OnBDown = null;
        OnXDown = null;
        OnYDown = null;
        On6Down = null;
        On7Down = null;

        OnLeft = null;
        OnRight = null;
        OnUp = null;
        OnDown = null;

        OnAUp = null;
        OnBUp = null;

        OnBDownQueue.Clear();
        OnADownQueue.Clear();
    }
}
