/*
 * Builds modal message boxes from prefab templates under one shared root, and that root is active
 * only while a box is open. Every public Show variant goes through Show. Show clones a template
 * and sets its level icon, buttons and localized text. It then binds one close callback to the UI
 * buttons, to the joystick queues and, when eye tracing is on, to pointer events. Show reads the
 * static _instance, so Awake must have run first. Each box stays in BoxUnitList until its close
 * callback or Close removes and destroys it, and the last removal hides the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using FenviRenV2.Bahaviour;

public class MessageBox : MessageBoxBase
{
    /// <summary>
    /// Set in Awake. Every static method reads it, so they fail if no MessageBox has awoken.
    /// </summary>
    public static MessageBox _instance;

    /// <summary>
    /// Prefab templates indexed by MessageBoxParam0.boxUnit. Show needs at least one, because an
    /// out-of-range index falls back to 0.
    /// </summary>
    public GameObject[] BoxUnits;

    public static List<GameObject> BoxUnitList = new List<GameObject>();


    public enum MessageLavel:int
    {
        Info,
        Sure,
        Warn,
        None
    }
    // buttons for user to choose
    public enum Style : int
    {
        /// <summary>
        /// Shows only the OK button and binds only joystick A.
        /// </summary>
        OK,
        OKAndClose,
        /// <summary>
        /// Hides both buttons and binds no joystick input, so the box stays open until Close is
        /// called.
        /// </summary>
        None
    }

    void Awake()
    {
        _instance = this;
        // The root stays hidden until Show opens the first box.
        this.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// Uses template 0. By default it shows both buttons and no level icon, and either callback may
    /// be null.
    /// </summary>
    public static MessageBoxUnit ShowMessageBox(string msg, UnityAction onOKClick = null, UnityAction onCloseClick = null, Style style = Style.OKAndClose,MessageLavel lavel= MessageLavel.None)
    {
        MessageBoxParam0 param0 = new MessageBoxParam0();
        param0.boxUnit = 0;
        param0.msg = msg;
        param0.onOKClick = onOKClick;
        param0.onCloseClick = onCloseClick;
        param0.style = style;
        param0.lavel = lavel;

        return Show(param0);
    }

    public static MessageBoxUnit Show0(MessageBoxParam0 param0)
    {
        return Show(param0);
    }

    /// <summary>
    /// The chosen template must have TextActiveInfo and TextUUID children. The device identifier is
    /// shown after a translated label.
    /// </summary>
    public static MessageBoxUnit ShowActiveInfo(MessageBoxParam0 param0, string msg)
    {
        var unit = Show(param0);
        unit.transform.Find("TextActiveInfo").GetComponent<Text>().text = TipsController.Text(msg);
        unit.transform.Find("TextUUID").GetComponent<Text>().text = TipsController.Text("机器码") + ":" + SystemInfo.deviceUniqueIdentifier;
        return unit;
    }

    /// <summary>
    /// Uses Style.None, so the caller must keep the returned unit and pass it to Close.
    /// </summary>
    public static MessageBoxUnit ShowLoading()
    {
        return ShowMessageBox("正在同步数据...", null, null, Style.None, MessageLavel.Info);
    }

    /// <summary>
    /// Bundles one box's buttons and callbacks so the three binders share them.
    /// </summary>
    class BindCtx
    {
        public Button ok;
        public Button close;
        public UnityAction onBtnClick;
        public UnityAction onOKClick;
        public UnityAction onCloseClick;
        public Style style;
    }


    /// <summary>
    /// User callbacks are added before onBtnClick. UnityEvent listeners fire in the order they were
    /// added, so the user callbacks run before the box is destroyed.
    /// </summary>
    static void BindToButton(BindCtx ctx)
    {
        if (ctx.onOKClick != null)
        {
            ctx.ok.onClick.AddListener(ctx.onOKClick);
        }

        if (ctx.onCloseClick != null)
        {
            ctx.close.onClick.AddListener(ctx.onCloseClick);
        }

        ctx.ok.onClick.AddListener(ctx.onBtnClick); // 默认点击后关闭button
        ctx.close.onClick.AddListener(ctx.onBtnClick); // 默认点击后关闭button
    }

    /// <summary>
    /// Enqueues the OK or close callback first and the closing callback after it, on the A and B
    /// queues. Style.None enqueues nothing.
    /// </summary>
    static void BindToJoySticks(BindCtx ctx)
    {
        if (ctx.style == Style.OK)
        {
            if (ctx.onOKClick != null)
            {
                JoystickWatcher.OnADownQueue.Enqueue(ctx.onOKClick);
            }

            JoystickWatcher.OnADownQueue.Enqueue(ctx.onBtnClick); // 默认点击后关闭button
        }
        else if (ctx.style == Style.OKAndClose)
        {
            if (ctx.onOKClick != null)
            {
                JoystickWatcher.OnADownQueue.Enqueue(ctx.onOKClick);
            }

            JoystickWatcher.OnADownQueue.Enqueue(ctx.onBtnClick); // 默认点击后关闭button

            if (ctx.onCloseClick != null)
            {
                JoystickWatcher.OnBDownQueue.Enqueue(ctx.onCloseClick);
            }

            JoystickWatcher.OnBDownQueue.Enqueue(ctx.onBtnClick); // 默认点击后关闭button
        }
    }

    /// <summary>
    /// Does nothing unless eye tracing is on. Both buttons must already carry an EventTrigger, and
    /// a PointerDown entry is added whatever the style.
    /// </summary>
    static void BindToEyeTracer(BindCtx ctx)
    {
        if (!BVEyeTracer.IsUseEyeTracering)
        {
            return;
        }

        EventTrigger okEventTrigger = ctx.ok.gameObject.GetComponent<EventTrigger>();
        EventTrigger closeEventTrigger = ctx.close.gameObject.GetComponent<EventTrigger>();

        var okEt = new EventTrigger.Entry() { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };
        var closeEt = new EventTrigger.Entry() { eventID = EventTriggerType.PointerDown, callback = new EventTrigger.TriggerEvent() };

        // These wrappers adapt the parameterless actions to the BaseEventData signature that
        // EventTrigger expects. Null user callbacks are skipped by ?.Invoke.
        UnityAction<BaseEventData> onBtnClick = delegate (BaseEventData d)
        {
            ctx.onBtnClick();
        };

        UnityAction<BaseEventData> onOKClick = delegate (BaseEventData d)
        {
            ctx.onOKClick?.Invoke();
        };

        UnityAction<BaseEventData> onCloseClick = delegate (BaseEventData d)
        {
            ctx.onCloseClick?.Invoke();
        };

        okEt.callback.AddListener(onOKClick);
        okEt.callback.AddListener(onBtnClick);

        closeEt.callback.AddListener(onCloseClick);
        closeEt.callback.AddListener(onBtnClick);

        okEventTrigger.triggers.Add(okEt);
        closeEventTrigger.triggers.Add(closeEt);
    }



    /// <summary>
    /// Example: boxUnit 5 with three templates fails this range check, so template 0 is used
    /// instead.
    /// </summary>
    static MessageBoxUnit Show(MessageBoxParam0 param0)
    {
        if (param0.boxUnit < 0 || param0.boxUnit >= _instance.BoxUnits.Length)
        {
            param0.boxUnit = 0;
        }

        GameObject tmpl = _instance.BoxUnits[param0.boxUnit];
        GameObject inst = Instantiate(tmpl, _instance.gameObject.transform);


        // 我们将 onClose 的默认操作定义为 关闭消息框
        UnityAction onBtnClick = delegate () {

            // Captures inst, so each box closes only itself. The root is hidden once the list is
            // empty.
            BoxUnitList.Remove(inst);
            inst.SetActive(false);

            Destroy(inst);

            if (BoxUnitList.Count <= 0)
            {
                _instance.gameObject.SetActive(false);
            }

        };

        GameObject imgInfo = inst.transform.Find("Level/Info").gameObject;
        GameObject imgSure = inst.transform.Find("Level/Sure").gameObject;
        GameObject imgWarn = inst.transform.Find("Level/Warn").gameObject;

        // Only the matching icon is activated, and the others keep the template's state.
        switch (param0.lavel)
        {
            case MessageLavel.Info:
                imgInfo.SetActive(true);
                break;
            case MessageLavel.Sure:
                imgSure.SetActive(true);
                break;
            case MessageLavel.Warn:
                imgWarn.SetActive(true);
                break;
            case MessageLavel.None:
                break;
        }


        Button ok = inst.transform.Find("OK").GetComponent<Button>();
        Button close = inst.transform.Find("Close").GetComponent<Button>();

        var ctx = new BindCtx() {

            ok = ok,
            close = close,
            style = param0.style,
            onBtnClick = onBtnClick,
            onOKClick = param0.onOKClick,
            onCloseClick = param0.onCloseClick,
        };

        if (param0.style == Style.OKAndClose)
        {
            ok.gameObject.SetActive(true);
            close.gameObject.SetActive(true);
        }
        else if (param0.style == Style.OK)
        {
            ok.gameObject.SetActive(true);
            close.gameObject.SetActive(false);
        }
        else if (param0.style == Style.None)
        {
            ok.gameObject.SetActive(false);
            close.gameObject.SetActive(false);
        }


        Text cn = inst.transform.Find("Content/TextCN").GetComponent<Text>();
        Text en = inst.transform.Find("Content/TextEN").GetComponent<Text>();

        // Any language key other than cn uses the English text field.
        if (TipsController.curr_words_key == "cn")
        {
            cn.text = TipsController.Text(param0.msg);
            cn.gameObject.SetActive(true);
            en.gameObject.SetActive(false);
        }
        else
        {
            en.text = TipsController.Text(param0.msg);
            // Short English text is centred and longer text starts at the left. For example, a
            // 40-character message is centred and a 60-character one is left-aligned.
            if (en.text.Length < 55)
            {
                en.alignment = TextAnchor.MiddleCenter;
            }
            else
            {
                en.alignment = TextAnchor.MiddleLeft;
            }

            en.gameObject.SetActive(true);
            cn.gameObject.SetActive(false);
        }

        BindToButton(ctx);
        BindToJoySticks(ctx);
        BindToEyeTracer(ctx);

        // Making it the last sibling draws the new box above earlier ones.
        inst.transform.SetAsLastSibling();
        inst.SetActive(true);

        BoxUnitList.Add(inst);

        // The count is at least one after Add, so the root is always activated here.
        if (BoxUnitList.Count > 0)
        {
            
            _instance.gameObject.SetActive(true);
        }

        return inst.GetComponent<MessageBoxUnit>();
    }

    // 关闭一个消息框
    public static void Close(MessageBoxUnit messageBox)
    {
        // Does the same teardown as the close callback in Show. Use it for boxes without buttons,
        // such as the one from ShowLoading.
        BoxUnitList.Remove(messageBox.gameObject);
        messageBox.gameObject.SetActive(false);

        Destroy(messageBox.gameObject);

        if (BoxUnitList.Count <= 0)
        {
            _instance.gameObject.SetActive(false);
        }

    }



}



public class MessageBoxParam0
{
    /// <summary>
    /// Index into MessageBox.BoxUnits. Show resets out-of-range values to 0.
    /// </summary>
    public int boxUnit;
    public string msg;
    public UnityAction onOKClick;
    public UnityAction onCloseClick;
    public MessageBox.Style style;
    public MessageBox.MessageLavel lavel;
}
