using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The ShowMessageBox form that takes MessageBox.CB callbacks. It sits in MessageBox's base class
/// so that calls passing plain nulls keep choosing MessageBox's own UnityAction form.
/// </summary>
public class MessageBoxBase : MonoBehaviour
{
    public delegate void CB();

    public static MessageBoxUnit ShowMessageBox(string msg, CB onOKClick, CB onCloseClick, MessageBox.Style style = MessageBox.Style.OKAndClose, MessageBox.MessageLavel lavel = MessageBox.MessageLavel.None)
    {
        return MessageBox.ShowMessageBox(msg, onOKClick == null ? null : new UnityAction(onOKClick), onCloseClick == null ? null : new UnityAction(onCloseClick), style, lavel);
    }
}
