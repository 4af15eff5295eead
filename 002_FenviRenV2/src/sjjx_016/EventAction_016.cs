/*
 * Button handlers forward back, replay and rank requests to the GlobleEvent component on the
 * GlobleEventSystem object, and forward nothing when that object is absent.
 */
using UnityEngine;
using FenviRenV2.Engine;
namespace sjjx_016
{
    public class EventAction_016 : MonoBehaviour
    {
        public void BackMainGame()
        {
            if (GameObject.Find("GlobleEventSystem") != null)
            {
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().BackMainGame();
            }
        }
        public void ReplayGame()
        {
            if (GameObject.Find("GlobleEventSystem") != null)
            {
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().ReplayGame();
            }
            // These two steps run even when no GlobleEventSystem is found, and the score is zeroed
            // after the record call.
            TreatManager.UpgameRecordLogInGame();
            TreatManager.LastGameScore = 0;
        }
        public void OpenRankPanel()
        {
            if (GameObject.Find("GlobleEventSystem") != null)
            {
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().OpenRankPanel();
            }

        }
    }
}
