/*
 * Runs a round of the game: a 300-second countdown, the score and timer text, sound effects and
 * the game-over panel. A round is a win when the map parent has no fruit children left and a loss
 * when time runs out. The isOver flag gates Update and both end events, so an end is handled once,
 * until Xiayiguan rebuilds the board and clears the flag. A separate counter adjusts a pixel
 * offset from runs of right and wrong answers and shows it as a stereopsis value in the distance
 * text.
 */
using DG.Tweening;
using FenviRenV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static FenviRenV2.Engine.TreatManager;

namespace lts_001
{
    public class NewController_lts_001 : MonoBehaviour
    {
        public static NewController_lts_001 Instance;

        float timer;

        private bool isRegulation = true;

        public bool isGoOn;

        public bool isOver;

        public AudioClip btnClip;//按钮音效
        public AudioClip correctClip;//正确音效
        public AudioClip clickClip;//点击音效
        public AudioClip loseClip;//失败音效
        public AudioClip winClip;//胜利音效

        int timeNums = 300;

        private GameObject maps;//地图

        int scoreNums;//分数

        string userName = "UserName";

        int userScore;

        bool isLevel;//是否进入下一关

        public Text distance;//显示图片距离的文本

        public UIFrameEventAction ui;
        public int rightCount;
        public int wrongCount;
        public int maxRightCount;
        public float offset;
        public TreatManager.AdjuectData checkData;
        void Awake()
        {
            Instance = this;
            isGoOn = true;
            // Restores normal time so that deltaTime and WaitForSeconds advance. Both the
            // countdown and the wait coroutine rely on them.
            Time.timeScale = 1;
            isOver = false;

            ui = UIFrameEventAction.Load(transform.parent);
            ui.EnableTipsPanel = true;
            ui.EnableTimeText = true;
            ui.EnableRankPanel = true;
            ui.EnableScoreText = true;
            ui.EnableGuanKaText = false;
            ui.EnableCloseBtn = true;
            ui.EnableStopTips = true;
            checkData = TreatManager.AdjustSetting("stereopsischeck");
        }
        void Start()
        {
            maps = MapManager.Instance.Maps;
            isLevel = false;

            timeNums = 300;//设置时间

            scoreNums = 0;
            ui.SetScoreText(scoreNums.ToString());
            ui.SetTimeText(timeNums.ToString());

            // Background volume is read from stored settings as text, falling back to "0".
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            FilePath.IsPLAY = true;
            TreatManager.LastGameScore = 0;
            StartCoroutine(wait());

            rightCount = 0;
            wrongCount = 0;
            maxRightCount = 3;
            // The starting offset comes from the settings loaded in Awake. The displayed value is
            // computed from twice the offset.
            offset = checkData.disPix;
            float stereopsis = PixToDegInStero(offset * 2.0f, 16f);
            distance.text = DegToStringInStero(stereopsis);
        }

        void Update()
        {
            if (isOver)
            {
                return;
            }
            timer += Time.deltaTime;
            // Whole seconds are counted by adding up frame time. Resetting the timer to zero drops
            // the remainder, so each tick can run slightly longer than a second.
            if (timer>=1)
            {
                timer = 0;
                timeNums--;
                ui.SetTimeText(timeNums.ToString());
                if (timeNums<=0)
                {
                    isOver = true;
                    LoseEvent();
                }
            }
            // An empty map parent means every fruit was removed, which ends the round as a win.
            if (maps.transform.childCount == 0)
            {
                isOver = true;
                WinEvent();
            }
        }

        /// <summary>
        /// 开始等待0.5秒后重置游戏状态
        /// </summary>
        /// <returns></returns>
        IEnumerator wait()
        {
            // Waits half a second, then turns the play flags back on.
            yield return new WaitForSeconds(0.5f);
            isLevel = false;
            isGoOn = true;
            FilePath.IsPLAY = true;
        }

        /// <summary>
        /// 消除加5分
        /// </summary>
        public void ScoreAdd()
        {
            this.scoreNums += 5;
            TreatManager.LastGameScore = this.scoreNums;

            ui.SetScoreText(scoreNums.ToString());
        }

        /// <summary>
        /// 切换规则标记
        /// </summary>
        public void RegulationCon()
        {
            PlayAudio(btnClip);
            if (isRegulation)
            {
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="ac"></param>
        public void PlayAudio(AudioClip ac)
        {
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }

        /// <summary>
        /// 失败控制
        /// </summary>
        public void LoseEvent()
        {
            if (isOver)
            {
                userScore = scoreNums;
                ui.OpenGameoverPanel();
                PlayAudio(loseClip);
            }
        }

        /// <summary>
        /// 水果地图切换
        /// </summary>
        public void Xiayiguan()
        {
            ShuiguoShaderController_lts_001.Instance.WinCallback();
            // Rebuilds the board through MapManager. Clearing isOver afterwards lets Update resume
            // the countdown and the win check.
            MapManager.Instance.InitAllMap();

            isOver = false;
            maps = MapManager.Instance.Maps;
            isLevel = false;
            isGoOn = true;
        }

        /// <summary>
        /// 胜利控制
        /// </summary>
        public void WinEvent()
        {
            if (isOver)
            {
                // Remaining seconds count as a bonus: 40 points with 120 seconds left gives 160.
                userScore = scoreNums + timeNums;
                ui.OpenGameoverPanel();
                PlayAudio(winClip);

            }
        }

        /// <summary>
        /// Records the current score and opens the panel. The following LoseEvent only opens the
        /// panel again and plays the lose sound if isOver is already set.
        /// </summary>
        public void Siju()
        {
            userScore = scoreNums;
            ui.OpenGameoverPanel();
            LoseEvent();

        }

        public void RightCounting() {
            rightCount++;
            // Three right answers in a row (maxRightCount) make the task harder by one
            // GameParam.stereopsis step, but only while the result stays above 8.5. With a step of
            // 5, an offset of 20 becomes 15, while 12 stays 12 because 7 is too small.
            if (rightCount == maxRightCount)
            {
                rightCount = 0;
                wrongCount = 0;
                if (offset - GameParam.stereopsis > 8.5f)
                {
                    offset = offset - GameParam.stereopsis;
                }
                float stereopsis = PixToDegInStero(offset * 2.0f, 16f);
                distance.text = DegToStringInStero(stereopsis);
            }
        } 
        
        public void WrongCounting() {
            // Any wrong answer ends the run of right answers and eases the task by one step, with
            // no upper limit.
            rightCount = 0;
            wrongCount = 0;
            offset = offset + GameParam.stereopsis;
            float stereopsis = PixToDegInStero(offset * 2.0f, 16f);
            distance.text = DegToStringInStero(stereopsis);
        }

    }
}
