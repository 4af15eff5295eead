/*
 * Game controller reached through the static ins. Start records the player's rest position and
 * opens the first round through Btn. Update counts the round timer down while isGameStart is set.
 * StartGame switches the scene between playing and stopped, resetting the player, hook, timer and
 * target fish each time, and GameOver stops the round and the spawner.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace sjjx_009
{
    public class Main : MonoBehaviour
    {
        #region 

        private float gameTimer = Constans.GameTimerStart;
        private Vector3 defultPos;

        #endregion
        public static Main ins;

        public AudioSvc audioSvc;

        public GameObject goStart;
        public GameObject goPlayer;
        public GameObject goTimer;
        public GameObject goScore;
        public GameObject goanswerParent;
        public GameObject goBtnNext;

        public BornPrefab bornPrefab;
        public bool isGameStart = false;
        public Answer answer;
        public UIFrameEventAction ui;

        public void Awake()
        {
            ins = this;

        }

        public float GameTimer
        {
            get
            {
                return gameTimer;
            }
            set
            {
                // A non-positive value is not stored. GameOver runs instead, and its
                // StartGame(false) sets the timer back to 180 through this setter.
                if (value <= 0)
                {
                    GameOver();
                }
                else
                {
                    gameTimer = value;
                }
            }
        }

        private void Start()
        {
            // Must come before OnClickBtnStart, which calls StartGame and moves the player back to
            // this position.
            defultPos = goPlayer.transform.localPosition;
            transform.GetComponent<Btn>().OnClickBtnStart();
            // float.Parse throws if the stored Sound_BG value is not a number.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            FilePath.IsPLAY = true;
        }

        private void Update()
        {
            if (isGameStart)
            {
                UpdateTimers();
            }
        }

        /// <summary>
        /// 实时更新计时器
        /// </summary>
        private void UpdateTimers()
        {
            GameTimer -= Time.deltaTime;
            // If the subtraction just ended the round, this reads the reset value and shows 180 on
            // the now-hidden time label.
            ui.SetTimeText(((int)GameTimer).ToString());

        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        /// <param name="isActive"></param>
        public void StartGame(bool isActive = true)
        {
            // Find with a plain name searches direct children, so this parent is goStart itself,
            // hidden in both modes.
            goStart.transform.Find("btnStart").parent.gameObject.SetActive(false);
            goPlayer.GetComponent<Player>().Init();
            // Replaces the (0, 640, 0) position that Player.Init has just set.
            goPlayer.transform.localPosition = defultPos;
            foreach (Fish item in goPlayer.GetComponent<Player>().fishgord.GetComponentsInChildren<Fish>())
            {
                // Removes a caught fish still hanging on the hook.
                Destroy(item.gameObject);
            }
            goPlayer.SetActive(isActive);

            ui.TimeText.SetActive(isActive);
            ui.ScoreText.SetActive(isActive);
            if (isActive)
            {
                ui.CloseGameoverPanel();
                FilePath.IsPLAY = true;
            }
            else
            {
                ui.OpenGameoverPanel();
            }
            goanswerParent.SetActive(isActive);

            GameTimer = Constans.GameTimerStart;
            // With false, every Fish destroys itself on its next Update.
            isGameStart = isActive;
            answer.Fishanswer = UnityEngine.Random.Range(0, 5); // 初始化问题鱼
            goBtnNext.SetActive(!isActive);
        }

        public void GameOver()
        {
            StartGame(false);
            // The fish spawner runs on Btn.
            transform.GetComponent<Btn>().CancelInvoke();
        }


    }
}
