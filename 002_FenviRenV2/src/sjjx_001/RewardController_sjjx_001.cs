/*
 * Removes a falling reward once every brick is cleared or once it drops to y = -40.
 */
using UnityEngine;

namespace sjjx_001 {
    //Reward管理类
    public class RewardController_sjjx_001 : MonoBehaviour {
        // Update is called once per frame
        void Update() {
            if (NewController_sjjx_001.instance.brickNum == 0) {
                Destroy(gameObject);
            }
            if (transform.position.y <= -40f) {
                Destroy(gameObject);
            }
        }
    }
}
