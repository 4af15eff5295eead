using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_003
{
    /// <summary>
    /// Shows one level panel at a time and runs a 180-second countdown. The game ends on timeout or
    /// at a score of 231 or more.
    /// </summary>
    public class NewLevelController_sjjx_003 : MonoBehaviour
    {
        /// <summary>
        /// 游戏界面列表
        /// </summary>
        public List<GameObject> levelList;

        /// <summary>
        /// 当前层数
        /// </summary>
        int level = 1;

        public static NewLevelController_sjjx_003 instance;

        /// <summary>
        /// 分数
        /// </summary>
        public int score;

        public Text userNameText;
        public Text userScoreText;

        public string userName;
        public int userScore;

        private int time = 180;
        private float timer;
        private bool isOver;
        public bool isWin;

        public AudioClip winClip;

        /// <summary>
        /// 是否新游戏
        /// </summary>
        bool isRegulation = true;

        /// <summary>
        /// 游戏说明
        /// </summary>
        public GameObject regulationText;


        /// <summary>
        /// 升级音效
        /// </summary>
        public AudioClip upClip;

        /// <summary>
        /// 失败音效
        /// </summary>
        public AudioClip overClip;

        public AudioClip buttonClip;
        public bool isGo;
        void Awake()
        {
            instance = this;

            isGo = false;

            isWin = false;
        }
        // Start is called before the first frame update
        void Start()
        {
            // level starts at 1, so the first panel shown is index 0.
            levelList[level - 1].SetActive(true);
            userName = "userName";
            score = 0;
            userScore = 0;

            // Background volume comes from the stored "Sound_BG" setting. float.Parse throws if
            // the stored text is not a number.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

            FenviRenV2.Engine.TreatManager.LastGameScore = 0;
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            if (isOver == true) { return; }


            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this adds one second per
            // second of game time.
            timer += Time.deltaTime;


            if (timer >= 1)
            {
                // Resetting to zero rather than subtracting drops any fraction past one second.
                timer = 0;
                time--;
                ui.SetTimeText(time.ToString());
                // At zero the game-over panel shows the score. isWin is also set, which locks
                // every puzzle piece.
                if (time == 0)
                {
                    isOver = true;
                    isWin = true;

                    userName = "UserName";
                    userScore = score;

                    userNameText.text = userName;
                    userScoreText.text = userScore.ToString();
                    ui.OpenGameoverPanel();
                    PlayAudio(overClip);
                }
            }
        }

        private void Update()
        {
            if (isOver == true) { return; }
            ui.SetScoreText(score.ToString());

            // Reaching 231 ends the game and sets timeScale to 0. That halts FixedUpdate
            // and every WaitForSeconds timer.
            if (score >= 231)
            {
                isWin = true;
                isOver = true;

                userName = "UserName";
                userScore = score;

                userNameText.text = userName;
                userScoreText.text = userScore.ToString();

                ui.OpenGameoverPanel();
                PlayAudio(winClip);
                Time.timeScale = 0;
            }

            // isGo is set by the level's Win. It is consumed here so the level count rises once.
            if (isGo == true)
            {
                level++;
                isGo = false;
            }
        }

        /// <summary>
        /// 关卡升级
        /// </summary>
        /// <param name="num"></param>
        public void LevelUp(int num)
        {
            PlayAudio(upClip);


            // num is a zero-based index into levelList. Every other panel is hidden.
            levelList[num].SetActive(true);

            for (int i = 0; i < levelList.Count; i++)
            {
                if (i != num)
                {
                    levelList[i].SetActive(false);
                }
            }
        }

        public UIFrameEventAction ui;

        /// <summary>
        /// 规则介绍界面
        /// </summary>
        public void RegulationTextCon()
        {
            PlayAudio(buttonClip);
            if (isRegulation == true)
            {
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }

        public void PlayAudio(AudioClip clip)
        {
            // Effect volume comes from the stored "Sound_Sound" setting.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
