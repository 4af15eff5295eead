/*
 * Button handlers that forward back, replay and rank requests to the GlobleEvent component on the
 * object named GlobleEventSystem, doing nothing when that object is absent.
 */
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace lts_001
{
    public class NewEventAction_lts_001 : MonoBehaviour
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
            // The game record is sent and the last score cleared even when no GlobleEventSystem
            // object exists.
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
