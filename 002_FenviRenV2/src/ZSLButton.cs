/*
 * Pointer down starts calling OnPress every 0.1 s, beginning at once, and each call sends
 * OnBtnPress with this object's name to go_Obj. Only pointer up cancels the repeat, so moving off
 * the button while still pressed keeps it running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ZSLButton : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler,
                         IPointerUpHandler, IPointerExitHandler
{
    public bool isPress;
    public GameObject go_Obj;

    public void OnPointerDown(PointerEventData eventData)
    {
        isPress = true;
        InvokeRepeating("OnPress", 0f, 0.1f);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPress = false;
        CancelInvoke("OnPress");
    }

    private void OnPress()
    {
        if (!isPress || !(go_Obj != null))
            return;
        // SendMessage calls OnBtnPress on every component of go_Obj. With the default options,
        // Unity logs an error if no component has that method.
        go_Obj.SendMessage("OnBtnPress", transform.name);
    }
}
