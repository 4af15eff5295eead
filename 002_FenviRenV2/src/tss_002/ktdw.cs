/*
 * Runs a timed matching round. An animal and its slot are spawned, the player presses a stop
 * input, and TriggerDecide's overlap flag decides the result. A hit shows the win image and, 1.5 s
 * later, Win adds 2 points and spawns a new random pair. A miss shows the lose image and, 1.5 s
 * later, Loser takes a point, clamps at 0 and moves the pair back to its start positions.
 * FixedUpdate counts down the round and raises speed at each 10-point step. Ten hits in a row
 * raise checkData.Alpha, any miss lowers it, and SetCol then recolors the animal or the slot.
 */
using UnityEngine;
using FenviRenV2.Engine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace tss_002
{
    public class ktdw : MonoBehaviour
    {
        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore;
        bool isImg = false; //显示胜利或失败图片只执行一次
        bool isOver;
        public AudioClip endClip;   //游戏结束的音频
        public AudioClip buttonClip;//按钮的音频
        float timer;    //定时器
        public float speed;  //槽的运动速度
        public int addScore;
        int score = 0;  //预估目标分数小于0就重置为0
        public AudioClip clip;    //得分或扣分的音频
        public AudioClip winClip;    //正确匹配的音频
        public AudioClip loseClip;   //错误匹配的音频
        public GameObject winImg;   //胜利的图片
        public GameObject loseImg;   //失败的图片
        /// <summary>
        /// Set in Awake, before Start spawns the animal whose AinmalControlelr reads checkData and
        /// speed through it.
        /// </summary>
        public static ktdw Instance;
        public List<GameObject> animalList; //表示所有动物的集合
        public List<GameObject> coopList; //表示所有动物槽的集合
        int index = 0;
        public bool isTrigger = false; //动物与其槽触发与未触发，false表示未触发，true表示触发
        GameObject animalGameObject;  //动物的预设体
        GameObject coopGameObject;    //槽的预设体
        bool isRegulation = true;
        /// <summary>
        /// Drops by one per second of fixed time; the round ends when it reaches exactly 0.
        /// </summary>
        int timeNum = 180;   //游戏时长
        /// <summary>
        /// Score threshold for the next speed increase. It grows by 10 each time score passes it.
        /// </summary>
        int level = 10; //难度的等级步长
        public TreatManager.AdjuectData checkData;
        public Text alText;
        public UIFrameEventAction ui;
        public Text textAlpha;
        /// <summary>
        /// Consecutive-hit counter for the contrast step; any miss resets it.
        /// </summary>
        int index_ColorCtrl;
        /// <summary>
        /// DifficultyUp scales this by 7% per call: down on every second hit, up on each miss.
        /// </summary>
        public float colorA = 1.0f;
        private void Awake()
        {
            FilePath.IsPLAY = true;
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
            Instance = this;
            addScore = 0;
            colorA = 1.0f;
            index_ColorCtrl = 0;
            // Alpha is shown as a rounded percent, e.g. 0.356 becomes 36%.
            textAlpha.text = TipsController.Text("对比度") + "：" + (Mathf.RoundToInt(checkData.Alpha * 100)).ToString() + "%";

            ui = UIFrameEventAction.Load(transform.parent);

            ui.SetAllEnables(true);
            ui.SetScoreText(score.ToString());

            ui.EnableGuanKaText = false;
            ui.EnableArrowPad = false;
            ui.EnableFusionPad = false;
        }

        private void Start()
        {
            // A time scale of 1 makes Time.deltaTime advance, which the countdown and the animal's
            // movement rely on.
            Time.timeScale = 1;

            // The random index is 0 to animalList.Count − 1 and is used for both lists, so
            // coopList must be at least as long.
            InstantiateAnimalAndCoop(UnityEngine.Random.Range(0, animalList.Count));   //生成动物与其随机色块

            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            TreatManager.LastGameScore = 0;
        }
        void Update()
        {
            // Refreshed every frame because ColorCtrl can change Alpha after any press.
            alText.text = "透明度是:" + checkData.Alpha.ToString();
            //检测是否停止的时机
            if (ETCInput.GetButtonDown("Down") || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Joystick1Button0) && ui.IsActiveJoyStick == false)
            {
                // While either result image is shown, presses are ignored until Win or Loser
                // clears isImg.
                if (isImg == true) //如果值为true，表示正在显示胜利或失败的图片，则不能进行交互
                {
                    return;
                }
                if (isTrigger == true) //如果触发到了
                {
                    isImg = true;
                    winImg.SetActive(true);
                    AudioManager.Instance.PlayAudioClip(winClip); //播放对了之后的提示音
                    // addScore goes 5, then 10, then resets, so every second hit calls
                    // DifficultyUp(true). A miss leaves it unchanged.
                    addScore += 5;
                    if (addScore == 10)
                    {
                        addScore = 0;
                        DifficultyUp(true);

                        if (colorA >= 1)
                        {
                            colorA = 1;
                        }
                    }

                    // Win runs after 1.5 s; until then isImg keeps further presses out.
                    Invoke("Win", 1.5f);   //一段时间之后去调用
                    Good_Index_ColorCtrl();
                }
                else
                {
                    DifficultyUp(false);
                    isImg = true;
                    loseImg.SetActive(true);
                    // Clears the flag so a stale overlap cannot count on the next press.
                    isTrigger = false;
                    Invoke("Loser", 1.5f);
                    AudioManager.Instance.PlayAudioClip(loseClip);  //播放错了之后的提示音

                    Bad_Index_ColorCtrl();
                }
            }
        }

        private void FixedUpdate()
        {
            if (isOver == true)  //把结束之后的定时器的步骤跳过
            {
                return;
            }
            // Resetting to 0 instead of subtracting 1 drops the leftover fraction, so each tick
            // takes at least one second.
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                timer = 0;
                //倒计时
                timeNum--;
            }
            // Runs only once: isOver set here makes later FixedUpdate calls return before the
            // countdown.
            if (timeNum == 0)
            {
                ui.OpenGameoverPanel();
                AudioSource.PlayClipAtPoint(endClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                isOver = true;
                userName = FenviRenV2.Data.AccountInfo.Account;
                userNameText.text = userName;
                //Save Game Score
                userScore = score;
                userScoreText.text = userScore.ToString();
            }
            ui.SetTimeText(timeNum.ToString());
            ui.SetScoreText(score.ToString());
            // E.g. with level 10, a score of 11 sets level to 20 and adds 0.5 to speed; there is
            // at most one step per FixedUpdate.
            if (score > level)
            {
                level += 10;
                speed += 0.5f;
            }
        }
        private void InstantiateAnimalAndCoop(int index)
        {

            //加载当前索引下的动物对于某一个区域的色块对
            animalGameObject = Instantiate(animalList[index], transform.position, Quaternion.identity);
            // A GameObject named "main" must exist in the scene, or Find returns null and
            // SetParent throws.
            animalGameObject.transform.SetParent(GameObject.Find("main").transform);
            float screenAspect = (float)Screen.width / (float)Screen.height;
            // The slot is placed left of the spawn by 5 × aspect, e.g. 16:9 gives about 8.9 units;
            // Loser resets it to a fixed 9.
            float slotOffset = 5 * screenAspect;
            coopGameObject = Instantiate(coopList[index], new Vector3(transform.position.x - slotOffset, transform.position.y), Quaternion.identity);
            coopGameObject.transform.SetParent(GameObject.Find("main").transform);
        }

        private void Loser()
        {
            // With score at 0, this goes to −1 and is clamped back to 0 before being stored.
            score--;
            AudioManager.Instance.PlayAudioClip(clip);
            loseImg.SetActive(false); //失败的图片失活
            // A miss keeps the same pair and only moves it back to the spawn positions.
            animalGameObject.transform.position = transform.position;
            coopGameObject.transform.position = new Vector3(transform.position.x - 9, transform.position.y);
            isImg = false; //将判断胜利或失败的布尔值改为false
            // Score is clamped to 0 after the decrement, before it is kept as the game's score.
            if (score <= 0)
            {
                score = 0;
            }
            TreatManager.LastGameScore = score;
        }

        private void Win()
        {
            // The stored score is updated at once so it holds the latest value whenever the round
            // ends.
            score += 2;
            TreatManager.LastGameScore = score;
            AudioManager.Instance.PlayAudioClip(clip);
            // The old pair is destroyed before a new random pair is made, so the animal and slot
            // references always point to the current pair.
            Destroy(animalGameObject);
            Destroy(coopGameObject);
            isTrigger = false;
            winImg.SetActive(false);
            InstantiateAnimalAndCoop(UnityEngine.Random.Range(0, coopList.Count));
            isImg = false;
        }

        void Good_Index_ColorCtrl()
        {
            index_ColorCtrl++;
            // Every tenth consecutive hit raises Alpha once, and the counter starts over.
            if (index_ColorCtrl == 10)
            {
                index_ColorCtrl = 0;
                ColorCtrl(true);
            }
        }

        void ColorCtrl(bool isgood = true)
        {
            // When mainEye is the normal value, Alpha is never changed, and neither is the label
            // or the colors.
            if (checkData.mainEye == "正常")
            {
                return;
            }

            if (isgood)
            {
                // Each step moves Alpha by GameParam.sameTimeVal.
                checkData.Alpha += GameParam.sameTimeVal;
            }
            else
            {
                checkData.Alpha -= GameParam.sameTimeVal;
            }


            // Alpha is kept within [0.2, 1]; a step that would reach 0.15 stops at 0.2.
            if (checkData.Alpha > 1)
            {
                checkData.Alpha = 1;
            }

            if (checkData.Alpha < 0.2f)
            {
                checkData.Alpha = 0.2f;
            }

            textAlpha.text = TipsController.Text("对比度") + "：" + (Mathf.RoundToInt(checkData.Alpha * 100)).ToString() + "%";

            SetCol(checkData);
        }

        void SetCol(TreatManager.AdjuectData data)
        {
            // For the left-eye cases, the animal is tinted red at the current Alpha;
            // AinmalControlelr applies the tint two seconds later.
            if (data.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
            {
                data.colorL = new Color(1, 0, 0, data.Alpha);
                animalGameObject.transform.GetComponent<AinmalControlelr>().SetColor(data.colorL);
            }
            if (data.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                data.colorR = new Color(0, 0, 1, data.Alpha);
                // For the right-eye cases, a new Material is built from the slot's current one and
                // tinted blue, then assigned back to the slot.
                Material mt = new Material(coopGameObject.transform.GetComponent<SpriteRenderer>().material);
                mt.SetColor("_Color", data.colorR);
                coopGameObject.transform.GetComponent<SpriteRenderer>().material = mt;
            }
        }

        void Bad_Index_ColorCtrl()
        {
            // A miss clears the hit streak and lowers Alpha by one step at once.
            index_ColorCtrl = 0;
            ColorCtrl(false);
        }

        /// <summary>
        /// Plays the click sound and flips isRegulation on every call.
        /// </summary>
        public void RegulationCon() //调节按钮对应的方法
        {
            AudioSource.PlayClipAtPoint(buttonClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
            if (isRegulation)
            {
                isRegulation = false;

            }
            else
            {
                isRegulation = true;
            }
        }
        public void PlayClip(AudioClip clip)
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }


        /// <summary>
        /// Multiplicative 7% step: a colorA of 1 becomes 0.93 on a hit, and 0.93 becomes about
        /// 0.995 on a miss.
        /// </summary>
        public void DifficultyUp(bool b)
        {
            if (b)
            {
                colorA -= colorA * 0.07f;
            }
            else
            {
                colorA += colorA * 0.07f;
            }
        }
    }
}
