/*
 * Runs the addition and subtraction quiz. ChongZhi builds each question: Jiajian picks the sign,
 * SumOrSub shows one card from each of the Num1Img and Num2Img lists and computes result through
 * NumManager, RandomNumber adds three distinct other choices, ReSetList shuffles them and ChuanZhi
 * writes them into the labels under anList. Decides buttons call Reply or UnReply, which flash the
 * right or wrong image for 1.5 seconds; Reply also adds 10 points. FixedUpdate counts timeNums
 * down and opens the game-over panel at zero, while Update copies the score into the name and
 * score texts every frame.
 */
using FenviRenV2.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


namespace sjjx_004
{
    public class GameController : MonoBehaviour
    {
        public Text userNameText;
        public Text userScoreText;

        public string userName;
        public int userScore;

        //正确音效
        public AudioClip correcteClip;
        //错误音效
        public AudioClip wrongClip;
        //点击音效
        public AudioClip btnClip;
        //超出时间音效
        public AudioClip overClip;

        //重置按钮音效
        public AudioClip reStartClip;

        public static GameController instance;

        /// <summary>
        /// Set by Decides after a click and cleared 1.5 seconds later; while it is true, answer
        /// clicks are ignored.
        /// </summary>
        public bool isTime;

        /// <summary>
        /// Set by a ZhengqueCuowu on an object named tuichu and cleared by ResetBtn; while it is
        /// true, answers and wrong feedback are skipped.
        /// </summary>
        public bool isStart;

        //规则界面
        public GameObject regulationText;

        /// <summary>
        /// Grows by delt on each FixedUpdate, and one countdown second passes when it reaches 1,
        /// which takes 50 fixed steps with delt = 0.02.
        /// </summary>
        float timer = 0;
        //时间增量
        float delt = 0.02f;

        //规则是否开始
        bool isRegulation = true;

        //回答正确图片
        public GameObject right;

        //回答错误图片
        public GameObject wrong;

        //分数
        int score = 0;

        //时间
        public int timeNums = 180;

        //答案列表
        public List<GameObject> anList;

        //加法或减法判断
        Jiajian jiajian;

        #region 减法列表
        /// <summary>
        /// 加法初始数值列表
        /// </summary>
        public List<GameObject> num1GameList;

        public List<GameObject> num2GameList;
        #endregion

        #region 加法关数

        /// <summary>
        /// Indices of the cards shown from num1GameList and num2GameList; ChongZhi uses them to
        /// hide the previous question's cards.
        /// </summary>
        int numRandom1;

        int numRandom2;



        /// <summary>
        /// Operand values read from the shown cards' NumID components.
        /// </summary>
        int num1;
        int num2;




        #endregion

        /// <summary>
        /// The four choices for the current question: the right answer plus three distinct other
        /// values, in shuffled order.
        /// </summary>
        public List<int> resultList;

        /// <summary>
        /// num1的个数
        /// </summary>
        public GameObject num1GameObject;

        /// <summary>
        /// num2的个数
        /// </summary>
        public GameObject num2GameObject;

        /// <summary>
        /// Correct answer of the current question, which Decides compares with the clicked label.
        /// </summary>
        public int result;

        public UIFrameEventAction ui;
        void Awake()
        {
            instance = this;

            isTime = false;

            jiajian = GameObject.Find("sumOrSub").GetComponent<Jiajian>();
            num1GameList = new List<GameObject>();
            num2GameList = new List<GameObject>();
            resultList = new List<int>();
            anList = new List<GameObject>();

            // Labels are collected in child order, and that order decides which label receives
            // which choice in ChuanZhi.
            foreach (Transform answer in GameObject.Find("anList").transform)
            {
                anList.Add(answer.gameObject);
            }
        }

        // Use this for initialization
        void Start()
        {
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            ui.SetTimeText(timeNums.ToString());
            // Cards are collected in child order, and SumOrSub indexes them up to 9, so each
            // parent needs at least ten children.
            foreach (Transform card in GameObject.Find("Num1Img").transform)
            {
                num1GameList.Add(card.gameObject);
            }
            foreach (Transform card in GameObject.Find("Num2Img").transform)
            {
                num2GameList.Add(card.gameObject);
            }
            // On this first call numRandom1 and numRandom2 are still 0, so ChongZhi hides the
            // first card of each list before drawing.
            ChongZhi();

            FilePath.IsPLAY = true;

            TreatManager.LastGameScore = 0;
        }

        void FixedUpdate()
        {
            // timer grows by a fixed 0.02 per physics step instead of by elapsed time, so the
            // countdown rate follows the fixed timestep.
            timer += delt;
            if (timer >= 1)
            {
                timeNums--;
                ui.SetTimeText(timeNums.ToString());
                timer = 0;
            }

            // delt is 0 once the game is over, so the game-over block runs only once.
            if (timeNums <= 0 && delt > 0)
            {
                ui.OpenGameoverPanel();
                timeNums = 0;

                AudiManager.Instance.PlayAudio(overClip);
                delt = 0;
            }
        }
        void Update()
        {
            // Name and score texts are rewritten every frame, so score changes show up without a
            // separate refresh.
            userName = "昵称";
            userNameText.text = userName;

            userScore = score;
            userScoreText.text = userScore.ToString();
        }

        #region 加法算式

        /// <summary>
        /// 初始化符卡
        /// </summary>
        /// <param name="g1">G1.</param>
        /// <param name="g2">G2.</param>
        void InstanSum(List<GameObject> g1, List<GameObject> g2)
        {
            // Same drawing as the plus branch of SumOrSub, but without computing result.
            numRandom1 = Random.Range(0, 10);
            g1[numRandom1].gameObject.SetActive(true);

            numRandom2 = Random.Range(0, 10);
            g2[numRandom2].gameObject.SetActive(true);

            num1 = g1[numRandom1].GetComponent<NumID>().numID;
            num2 = g2[numRandom2].GetComponent<NumID>().numID;
        }

        /// <summary>
        /// 初始化符卡
        /// </summary>
        /// <param name="g1">G1.</param>
        /// <param name="g2">G2.</param>
        void InstanSub(List<GameObject> g1, List<GameObject> g2)
        {
            // Unlike SumOrSub, this variant neither reads NumID values nor sets num1 and num2.
            int randNum = Random.Range(5, 19);
            numRandom1 = Random.Range(randNum, 10);
            g1[numRandom1].gameObject.SetActive(true);

            numRandom2 = Random.Range(0, randNum);
            g2[numRandom2].gameObject.SetActive(true);
        }

        /// <summary>
        /// 初始化符卡
        /// </summary>
        /// <param name="g1">G1.</param>
        /// <param name="g2">G2.</param>
        /// <param name="s">S.</param>
        void SumOrSub(List<GameObject> g1, List<GameObject> g2, string s)
        {

            // Both branches use the int overload of Random.Range, whose upper bound is excluded,
            // so indices fall in 0..9.
            if (s == "+")
            {
                numRandom1 = Random.Range(0, 10);
                g1[numRandom1].gameObject.SetActive(true);

                numRandom2 = Random.Range(0, 10);
                g2[numRandom2].gameObject.SetActive(true);

                num1 = g1[numRandom1].GetComponent<NumID>().numID;
                num2 = g2[numRandom2].GetComponent<NumID>().numID;
            }
            else
            {
                // For subtraction, randNum in 3..7 splits the indices: the first card comes from
                // randNum..9 and the second from 0..randNum-1. For example, randNum 5 gives a
                // first index in 5..9 and a second in 0..4, so the first index is always the
                // larger one.
                int randNum = Random.Range(3, 8);
                numRandom1 = Random.Range(randNum, 10);
                g1[numRandom1].gameObject.SetActive(true);

                numRandom2 = Random.Range(0, randNum);
                g2[numRandom2].gameObject.SetActive(true);

                num1 = g1[numRandom1].GetComponent<NumID>().numID;
                num2 = g2[numRandom2].GetComponent<NumID>().numID;
            }
            // The sign is read from the Jiajian on sumOrSub, the same lookup as the jiajian field,
            // which ChongZhiJiaJian has just redrawn.
            result = NumManager.Instance.Operation(num1, num2, GameObject.Find("sumOrSub").GetComponent<Jiajian>().s);
        }

        #endregion

        /// <summary>
        /// 重置
        /// </summary>
        public void ChongZhi()
        {
            // Order matters: the sign is redrawn first, the old cards are hidden next, then new
            // cards and result are drawn, and only then are the choices built from result.
            jiajian.ChongZhiJiaJian();

            num1GameList[numRandom1].SetActive(false);
            num2GameList[numRandom2].SetActive(false);

            SumOrSub(num1GameList, num2GameList, GameObject.Find("sumOrSub").GetComponent<Jiajian>().s);
            resultList = ReSetList(RandomNumber(result));

            ChuanZhi(resultList);
        }



        /// <summary>
        /// 随机数字
        /// </summary>
        /// <returns>The number.</returns>
        List<int> RandomNumber(int a)
        {
            // Starts with the right answer, then keeps drawing from 1..a+4 until three values not
            // yet in the list are added; a duplicate draw repeats the step through i--. For
            // example, a = 7 draws from 1..11.
            List<int> tempList = new List<int>();
            tempList.Add(a);
            for (int i = 0; i < 3; i++)
            {
                int t = Random.Range(1, a + 5);
                if (tempList.Contains(t) == false)
                {

                    tempList.Add(t);
                }
                else
                {
                    i--;
                }
            }

            return tempList;
        }

        List<int> ReSetList(List<int> myList)
        {
            System.Random ran = new System.Random();
            List<int> resortList = new List<int>();
            int index = 0;
            int temp = 0;
            for (int i = 0; i < myList.Count; i++)
            {
                // ran.Next excludes its upper bound, so index falls in 0..Count-2. Each position i
                // is swapped with that index in place, and the same list is returned.
                index = ran.Next(0, myList.Count - 1);
                if (index != i)
                {
                    temp = myList[i];
                    myList[i] = myList[index];
                    myList[index] = temp;
                }
            }
            return myList;
        }

        /// <summary>
        /// 数值传送到UI上
        /// </summary>
        /// <param name="resultList"></param>
        void ChuanZhi(List<int> resultList)
        {
            // Writes choice i into anList[i], so anList needs at least as many entries as
            // resultList, which is four.
            for (int i = 0; i < resultList.Count; i++)
            {
                anList[i].GetComponent<Text>().text = resultList[i].ToString();
            }
        }


        /// <summary>
        /// 对了激活图片1.5s后消失
        /// </summary>
        public void Reply()
        {
            AudiManager.Instance.PlayAudio(correcteClip);
            right.SetActive(true);


            // Each correct answer is worth 10 points, and the total is mirrored into
            // TreatManager.LastGameScore.
            score += 10;

            ui.SetScoreText(score.ToString());

            TreatManager.LastGameScore = score;

            // TurnOffUI waits 1.5 seconds of scaled time and then hides the image.
            StartCoroutine(TurnOffUI(right));
        }
        /// <summary>
        /// 错了激活图片1.5s后消失
        /// </summary>
        public void UnReply()
        {
            if (isStart == true)
            {
                return;
            }
            else
            {
                AudiManager.Instance.PlayAudio(wrongClip);
                wrong.SetActive(true);

                StartCoroutine(TurnOffUI(wrong));
            }
        }

        /// <summary>
        /// 规则介绍界面
        /// </summary>
        public void ReguLationTextCon()
        {
            // Both branches play the button clip; isRegulation being true means the rules panel is
            // currently hidden.
            if (isRegulation == true)
            {
                AudioSource.PlayClipAtPoint(btnClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                AudioSource.PlayClipAtPoint(btnClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }

        /// <summary>
        /// 重开游戏
        /// </summary>
        public void ResetBtn()
        {
            AudiManager.Instance.PlayAudio(btnClip);
            // Clearing isStart re-enables answers and wrong feedback; the current question is not
            // redrawn here.
            isStart = false;
        }
        /// <summary>
        /// 1.5s关闭UI图片
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator TurnOffUI(GameObject gameObject)
        {
            yield return new WaitForSeconds(1.5f);
            gameObject.SetActive(false);
        }
    }
}
