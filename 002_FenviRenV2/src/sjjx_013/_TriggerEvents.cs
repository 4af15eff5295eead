/*
 * A wall trigger that sends enterText on entry and exitText on exit, both up the hierarchy and
 * straight to the player. Setting a step is repeatable, so a receiver reached both ways ends in
 * the same state.
 */
using UnityEngine;

namespace sjjx_013
{
    public class _TriggerEvents : MonoBehaviour
    {
        public string enterText;
        public string exitText;

        void OnTriggerEnter(Collider other)
        {
            SendMessageUpwards("GetMessage", enterText,SendMessageOptions.DontRequireReceiver);
            PlayerController.instance.GetMessage(enterText);
        }
        void OnTriggerExit(Collider other)
        {
            SendMessageUpwards("GetMessage", exitText, SendMessageOptions.DontRequireReceiver);
            PlayerController.instance.GetMessage(exitText);
        }
    }
}
