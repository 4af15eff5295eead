/*
 * A directional focus graph for joystick UI navigation. Each node wraps a UI object, its four
 * neighbour links and its select, lost and A-press callbacks, and the static currNode marks the
 * focused node. The OnJoyStick* methods move focus one step. They fire lost on the old node and
 * select on the new one, then point JoystickWatcher.OnADown at the new node's handler. The default
 * callbacks show or hide a generated "SelectBox" child and pass OnAUp to the watcher.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


// 轉換實際要執行哪一個Action 的Mapping Class

public class JoystickMapAction
{
    /// <summary>
    /// The focused node, which every OnJoyStick* method moves from; it must be assigned before the
    /// first call, or reading currNode.left and the other links throws NullReferenceException.
    /// </summary>
    static public JoystickMapAction currNode;
    static public JoystickMapAction prevNode;

    /// <summary>
    /// Neighbour links; a null link means a push in that direction leaves focus where it is.
    /// </summary>
    public JoystickMapAction left;
    public JoystickMapAction right;
    public JoystickMapAction up;
    public JoystickMapAction down;

    public UnityAction OnSelect;
    public UnityAction OnLost;
    public UnityAction OnADown;
    public UnityAction OnAUp;


    public GameObject obj;

    /// <summary>
    /// obj must carry a RectTransform, and MainScene._Instance must exist when a new box is built.
    /// The box is 1.3 times the button's size, so a 200×60 button gets a 260×78 frame centred on
    /// it.
    /// </summary>
    static public JoystickMapAction Init(UnityEngine.Events.UnityAction OnSelect, UnityEngine.Events.UnityAction OnLost, UnityEngine.Events.UnityAction OnADown, GameObject obj)
    {
        JoystickMapAction NewBtn = new JoystickMapAction();

        if (obj != null)
        {
            NewBtn.obj = obj;

            // The lookup keeps several nodes built on the same object from stacking duplicate
            // boxes.
            if (obj.transform.Find("SelectBox") == null)
            {
                GameObject EmptyObj = new GameObject();
                EmptyObj.name = "SelectBox";
                EmptyObj.transform.parent = obj.transform;
                EmptyObj.transform.SetAsLastSibling();   // 讓SelectBox 在階層中最底下,才不會檔到Btn Text,,,

                Vector2 btnSizeDelta = obj.gameObject.GetComponent<RectTransform>().sizeDelta;
                EmptyObj.AddComponent<RectTransform>();
                EmptyObj.GetComponent<RectTransform>().sizeDelta = new Vector2(btnSizeDelta.x * 1.3f, btnSizeDelta.y * 1.3f);
                EmptyObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

                EmptyObj.AddComponent<Image>();

                // 九宮格圖片很方便,四個角落不會因為圖片尺寸的放到縮小而變形
                EmptyObj.GetComponent<Image>().sprite = MainScene._Instance.SelectBox;

                EmptyObj.transform.localScale = new Vector3(1, 1, 1);

                // The box starts hidden and is shown only by the default select handler.
                EmptyObj.SetActive(false);
            }
        }


        // A null callback is replaced by the node's own default, so OnSelect, OnLost and OnADown
        // are never null after Init; OnAUp is left unset here.
        if (OnSelect == null) NewBtn.OnSelect = NewBtn.OnJoySticksSelect;
        else NewBtn.OnSelect = OnSelect;

        if (OnLost == null) NewBtn.OnLost = NewBtn.OnJoySticksLost;
        else NewBtn.OnLost = OnLost;

        if (OnADown == null) NewBtn.OnADown = NewBtn.OnJoySticksADown;
        else NewBtn.OnADown = OnADown;


        return NewBtn;

    }

    /// <summary>
    /// Shows the box only while the watcher is in joystick mode, so a mouse user never sees it.
    /// </summary>
    private void OnJoySticksSelect()
    {
        if (JoystickWatcher.IsUseJoySticks == false)
        {
            return;
        }

        Transform SelectBox = obj.transform.Find("SelectBox");

        if (SelectBox!=null)
        {
            SelectBox.gameObject.SetActive(true);
        }

        if (OnAUp != null)
            JoystickWatcher.OnAUp = OnAUp;
    }

    /// <summary>
    /// Hides the box and clears the watcher's A-release hook whatever the mode.
    /// </summary>
    private void OnJoySticksLost()
    {
        if (obj == null)
        {
            return;
        }
        Transform SelectBox = obj.transform.Find("SelectBox");

        if (SelectBox != null)
        { 
            SelectBox.gameObject.SetActive(false);
        }

        JoystickWatcher.OnAUp = null;

    }

    private void OnJoySticksADown()
    {


    }

    static public void OnJoyStickLeft()
    {
        if (currNode.left != null)
        {
            // Lost runs before select because lost clears JoystickWatcher.OnAUp, and the new
            // node's select then installs its own; swapping the two calls would leave OnAUp null.
            prevNode = currNode;
            currNode = currNode.left;
            prevNode.OnLost();
            currNode.OnSelect();

            JoystickWatcher.OnADown = currNode.OnADown;
        }

    }

    static public void OnJoyStickRight()
    {
        if (currNode.right != null)
        {
            prevNode = currNode;
            currNode = currNode.right;
            prevNode.OnLost();
            currNode.OnSelect();

            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    static public void OnJoyStickUp()
    {
        if (currNode.up != null)
        {
            prevNode = currNode;
            currNode = currNode.up;
            prevNode.OnLost();
            currNode.OnSelect();

            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    static public void OnJoyStickDown()
    {
        if (currNode.down != null)
        {
            prevNode = currNode;
            currNode = currNode.down;
            prevNode.OnLost();
            currNode.OnSelect();

            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }
}
