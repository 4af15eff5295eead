/*
 * Holds the target fish type and the count of correct catches left in a round. Setting Fishanswer
 * shows sprites[value] on the first child Image, so the value must index into sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_009
{
    public class Answer : MonoBehaviour
    {
        private int fishanswer;
        public int Fishanswer
        {
            get
            {
                return fishanswer;
            }

            set
            {
                fishanswer = value;
                transform.GetChild(0).GetComponent<Image>().sprite = sprites[fishanswer].GetComponent<Image>().sprite;
                transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            }
        }

        /// <summary>
        /// 问题一共多少个
        /// </summary>
        public int sum = 3;
        public GameObject[] sprites;
        private int level;

        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
                if (value < 15)
                {
                    // sum is added to, not replaced: after a round ends at 0, Level 1 gives 4 and
                    // Level 2 gives 5, capped at 10, and from 15 up sum is left as it is.
                    sum += 3 + level;
                    if (sum > 10)
                    {
                        sum = 10;
                    }
                }
            }
        }
    }
}
