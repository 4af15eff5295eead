/*
 * Loads the named scene through Unity's SceneManager, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_001 {
    public class SceneManagers_sjjx_001 : MonoBehaviour {
        public void GoScene(string sceneName) {
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameOver() {
        }

    }
}
