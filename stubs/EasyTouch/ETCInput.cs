// Stand-in for EasyTouch Controls' ETCInput: the on-screen controls ("Up", "Down", "Left", "Right" …) are
// not drawn; a control named N is the Unity input button N, which the host presses and releases
// (UnityHost.ButtonDown / ButtonUp), with the same one-frame edges.
using UnityEngine;

public static class ETCInput
{
    public static bool GetButton(string buttonName) => Input.GetButton(buttonName);

    public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
}
