/*
 * Picks the sign of each question. ChongZhiJiaJian draws 0 or 1, shows the plus or minus image and
 * stores "+" or "-" in s, which GameController passes to NumManager.Operation. Awake draws an
 * initial sign.
 */
using UnityEngine;

namespace sjjx_004
{
    public class Jiajian : MonoBehaviour
    {

        public string s;

        public string id;

        public GameObject sumImg;

        public GameObject subImg;

        void Awake()
        {

            ChongZhiJiaJian();
        }

        /// <summary>
        /// 每次随机加减进行图片随机显示
        /// </summary>
        public void ChongZhiJiaJian()
        {
            int sign = Random.Range(0, 2);

            if (sign == 0)
            {

                sumImg.SetActive(true);

                subImg.SetActive(false);

                s = "+";
            }
            else if (sign == 1)
            {

                subImg.SetActive(true);
                sumImg.SetActive(false);

                s = "-";
            }
        }
    }
}
