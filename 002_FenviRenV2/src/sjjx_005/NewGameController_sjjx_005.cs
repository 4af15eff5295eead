/*
 * Builds each arithmetic round of a stick-and-ring game. It asks NumManager_sjjx_005 for a set of
 * distinct numbers up to the current level and writes them onto the stick labels. It then chooses
 * an addition or subtraction whose answer is one of those numbers. RefreshGame must run before
 * InitializeGame, which reads sticksNumArray. InstanYuanhuan drops a new ring at the moveRing
 * object's position.
 */
using UnityEngine;
namespace sjjx_005
{
    public class NewGameController_sjjx_005 : MonoBehaviour
    {
        /// <summary>
        /// Labels for the sticks; at most the 11 values CreateList returns can be shown.
        /// </summary>
        public TextMesh[] numTextArray;
    
        public GameObject stick;
        public int[] sticksNumArray;

        /// <summary>
        /// Upper bound for generated numbers; raised by the level controller every ten correct
        /// answers.
        /// </summary>
        public int level;
        public int result;
        int num1;
        int num2;

        public TextMesh num1Text;
        public TextMesh num2Text;
        public GameObject operateSum;
        public GameObject operateSub;

        GameObject moveRing;
        public GameObject ring;
        public Transform armPoint;
        // Use this for initialization
        void Start()
        {

            // Looked up by name, so a scene object named "moveRing" must exist before rings are
            // spawned.
            moveRing = GameObject.Find("moveRing");
            RefreshGame(level);

            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }



        public void RefreshGame(int level)
        {
            sticksNumArray = NumManager_sjjx_005.Instance.CreateList(level).ToArray();
            for (int i = 0; i < numTextArray.Length; i++)
            {
                // Only the first numTextArray.Length values are shown; the rest of the list stays
                // unused.
                numTextArray[i].text = sticksNumArray[i].ToString();
            }
            InitializeGame(level);
        }


        //生成数据和运算符号
        public void InitializeGame(int num)
        {
            int type = Random.Range(0, 2);

            if (type == 0)
            {

                operateSum.SetActive(true);
                operateSub.SetActive(false);

                // The exclusive upper bound means the list's last entry is never the answer.
                result = sticksNumArray[Random.Range(0, sticksNumArray.Length - 1)];
                // num1 in [0, result), num2 makes up the rest: result 7 with num1 3 shows 3 + 4.
                num1 = Random.Range(0, result);
                num2 = result - num1;

                num1Text.text = num1.ToString();
                num2Text.text = num2.ToString();

            }
            else
            {
                operateSum.SetActive(false);
                operateSub.SetActive(true);

                // Reads the field level, which equals num for the callers shown; level 10 gives
                // num1 between 5 and 9.
                num1 = Random.Range(num / 2, level);
                // j and i rise together, so this loop only ends at the break: it redraws until the
                // answer is no larger than num1.
                for (int i = 1, j = 0; j < i; i++, j++)
                {
                    result = sticksNumArray[Random.Range(0, sticksNumArray.Length - 1)];

                    if (result <= num1)
                    {
                        break;
                    }

                }

                // Keeps num2 non-negative: num1 8 and result 3 display 8 and 5, and 3 is the stick
                // to pick.
                num2 = num1 - result;
                num1Text.text = num1.ToString();
                num2Text.text = num2.ToString();

            }
        }


        public void InstanYuanhuan()
        {
            GameObject ringGb = Instantiate(ring, moveRing.transform.position, Quaternion.identity);
            // The ring is placed under the object named "main" in the scene.
            ringGb.transform.SetParent(GameObject.Find("main").transform);
        }
    }
}
