/*
 * Forwards the back, replay and rank-panel button actions to the GlobleEvent component on the
 * object named GlobleEventSystem, and does nothing when that object is not in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_001 {
    public class NewEventAction_sjjx_001 : MonoBehaviour {
        public void BackMainGame() {
            if (GameObject.Find("GlobleEventSystem") != null)
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().BackMainGame();
        }
        public void ReplayGame() {
            if (GameObject.Find("GlobleEventSystem") != null)
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().ReplayGame();
        }
        public void OpenRankPanel() {
            if (GameObject.Find("GlobleEventSystem") != null)
                GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().OpenRankPanel();
        }
    }
}
