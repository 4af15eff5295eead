/*
 * Copies whether a collider is inside this trigger into ktdw.Instance.isTrigger, which ktdw reads
 * when the stop input is pressed.
 */
using UnityEngine;

namespace tss_002
{
    public class TriggerDecide : MonoBehaviour
    {
        private void OnTriggerStay(Collider collider)
        {
            ktdw.Instance.isTrigger = true;
            Debug.Log("OnTriggerStay ...");
        }

        private void OnTriggerExit(Collider other)
        {
            ktdw.Instance.isTrigger = false;
            Debug.Log("OnTriggerExit !!!");
        }
    }
}
