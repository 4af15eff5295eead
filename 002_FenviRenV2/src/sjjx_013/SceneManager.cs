using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_013
{
    public class Scenemanager : MonoBehaviour
    {
        public void GoScene(string s)
        {
            // The name must match a scene included in the build. A timeout froze time, which the
            // next scene needs running.
            Time.timeScale = 1;
            SceneManager.LoadScene(s);
        }
        public void ExitGames()
        {
        }
    }
}
