using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_002 {
    /// <summary>
    /// Compares the two cards turned (golist): a pair (cards of the same name) scores and leaves the
    /// board, other cards turn back. The next level's board comes once the score has reached it.
    /// </summary>
    public class GameController : MonoBehaviour {
        public List<GameObject> golist = new List<GameObject>();
        public const float SHOW_SECONDS = 1f;
        bool comparing;

        void Update() {
            if (golist.Count >= 2 && !comparing) {
                StartCoroutine(Compare());
            }
        }

        IEnumerator Compare() {
            comparing = true;
            yield return new WaitForSeconds(SHOW_SECONDS);
            GameObject a = golist[0], c = golist[1];
            if (a.name == c.name) {
                Destroy(a);
                Destroy(c);
                UIController.instance.ScoreAdd();
                yield return null;
                if (UIController.instance.isLv) {
                    UIController.instance.GoLv();
                }
            }
            else {
                a.GetComponent<TurnAnim>().isBack = true;
                c.GetComponent<TurnAnim>().isBack = true;
            }
            golist.RemoveRange(0, 2);
            NumManager.Instance.turnTimers = 0;
            comparing = false;
        }
    }
}
