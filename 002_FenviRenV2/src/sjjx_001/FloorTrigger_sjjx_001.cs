/*
 * Sits on the floor: losing the main ball asks the controller for a respawn, extra balls are
 * simply removed, and on start the orthographic camera size is set for a few screen resolutions.
 */
using UnityEngine;

namespace sjjx_001 {
    public class FloorTrigger_sjjx_001 : MonoBehaviour {
        NewController_sjjx_001 gc;
        private void Start() {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
            // The aspect ratio is compared against 16:9 (1.78) and 4:3 (1.33). The camera size is
            // only changed for the listed 4:3 and portrait resolutions.
            float r = (float)Screen.width / Screen.height;
            float hengban = 1.78f - r;
            float shuban = r - 1.33f;
            // 1920x1080 gives r 1.78, nearer 16:9; 2048x1536 gives 1.33 and falls to the else
            // branch.
            if (hengban < shuban) {
                Debug.Log("16/9");
            }
            else {
                if (Screen.width == 2048 && Screen.height == 1536 || Screen.width == 2160 && Screen.height == 1620) {
                    Camera.main.orthographicSize = 28.5f;
                }
                else if (Screen.height == 3840 && Screen.width == 2160) {
                    Camera.main.orthographicSize = 32;
                }
            }
        }
        void OnCollisionEnter(Collision collision) {
            // Balls are told apart by tag here, while bricks check names.
            if (collision.gameObject.tag == "boll") {
                gc.ReCoverBoll();
                Destroy(collision.gameObject);
            }
            if (collision.gameObject.tag == "boll2") {
                Destroy(collision.gameObject);
            }
        }
    }
}
