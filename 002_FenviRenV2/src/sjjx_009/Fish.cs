/*
 * Moves a fish sideways every frame at moveSpeed units per second while isFishing is set. It moves
 * along its own right for moveType 0 and its own left otherwise, and it removes itself as soon as
 * Main reports the game is not running.
 */
using UnityEngine;

namespace sjjx_009
{
    public class Fish : MonoBehaviour
    {
        public int moveType = -1; // 鱼的移动类型  0:右移动，1：左移动
        public int score = -1; // 鱼的分数
        private int fishType = -1; // 鱼的类型  0：草鱼，1：鲤鱼   2：鲈鱼  3：大金鱼，4：海里鱼 
        public float moveSpeed = -1; // 鱼的移动速度

        public int FishType
        {
            get
            {
                return fishType;
            }

            set
            {
                // Values outside 0 to 4 are logged and ignored, so fishType keeps its previous
                // value, -1 if never set.
                if (value > -1 && value < 5)
                {
                    fishType = value;
                }
                else
                {
                    Debug.LogError("没有这条鱼");
                }
            }
        }

        public bool isFishing = false; // 鱼组是否可以移动

        private void Update()
        {
            if (isFishing)
            {
                if (moveType == 0) // 向右移动
                {
                    transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
                }
                else // 向左移动
                {
                    transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
                }
            }

            // This also removes caught fish hanging on the hook.
            if(Main.ins.isGameStart == false)
            {
                Destroy(gameObject);
            }
        }
    }
}
