/*
 * Forwards this game's back, replay and rank buttons to the GlobleEvent component on the scene
 * object named "GlobleEventSystem". When no such object is found, each call does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_013
{
    public class NewEventAction_sjjx_013 : MonoBehaviour
    {
        public void BackMainGame()
        {
            // GameObject.Find sees only active objects, so an inactive system counts as absent.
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
