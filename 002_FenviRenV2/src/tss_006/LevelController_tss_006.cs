/*
 * Keeps the level's score, countdown and sounds. Awake sets the static instance, starts a
 * 180-second clock with the score at zero, and configures the shared UI frame. Update then lowers
 * the clock once per second of accumulated frame time. When the clock reaches zero, Update marks
 * the level over, plays the game-over clip, opens the game-over panel, and shows the account name
 * with the final score. Each point added also goes into TreatManager.LastGameScore.
 */
using FenviRenV2.Data;
using FenviRenV2.Engine;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace tss_006
{
    public class LevelController_tss_006 : MonoBehaviour
    {
        public static LevelController_tss_006 instance;

        public AudioClip correctClip;
        public AudioClip clickClip;
        public AudioClip winClip;
        public AudioClip overClip;

        public GameObject winImg;

        public Text userNameText;
        public Text userScoreText;
        public int userScore;
        public string userName;

        public AudioClip btnClip;

        int score;
        /// <summary>
        /// Once set, this stops the countdown and makes pieces ignore clicks.
        /// </summary>
        public bool isOver;
        //剩余时间
        public int time;
        float timer;

        public UIFrameEventAction ui;

        bool isRegulation = true;

        private void Awake()
        {
            print("LevelController_Awake");
            isOver = false;
            instance = this;
            score = 0;
            time = 180;
            ui = UIFrameEventAction.Load(transform.parent);
            ui.SetAllEnables(true);
            ui.SetScoreText(score.ToString());
            ui.EnableGuanKaText = false;
            ui.EnableArrowPad = false;
            ui.EnableFusionPad = false;
        }

        void Update()
        {
            if (!isOver)
            {
                // The timer goes back to 0 instead of having 1 subtracted, so each tick can last a
                // little longer than one second.
                timer += Time.deltaTime;
                if (timer >= 1)
                {
                    timer = 0;
                    time--;
                    ui.SetTimeText(time.ToString());
                    // The time is checked right after it is lowered, so the game-over steps run
                    // once, and isOver then stops any further ticks.
                    if (time == 0)
                    {
                        isOver = true;
                        PlayAudio(overClip);
                        ui.OpenGameoverPanel();
                        userScore = score;
                        userName = AccountInfo.Account;
                        userNameText.text = userName;
                        userScoreText.text = userScore.ToString();
                    }
                }
            }
        }

        IEnumerator WinImgFalse()
        {
            yield return new WaitForSeconds(2);
            winImg.SetActive(false);
        }

        public void AddScore()
        {
            PlayAudio(correctClip);
            ScoreAdd(1);
        }

        public void WrongCallBack()
        {
            PlayAudio(clickClip);
        }

        public void ScoreAdd(int a = 1)
        {
            score += a;
            TreatManager.LastGameScore = score;
            ui.SetScoreText(score.ToString());
        }

        public void WinCallBack()
        {
            Color_zpp.Instance.ColorChange();
            PlayAudio(winClip);
            winImg.SetActive(true);
            // The win image hides itself two seconds later through WinImgFalse.
            StartCoroutine(WinImgFalse());
        }

        /// <summary>
        /// Plays the button sound and flips isRegulation, which starts as true.
        /// </summary>
        public void RegulationCan()
        {
            PlayAudio(btnClip);
            if (isRegulation)
            {
                isRegulation = false;
                return;
            }
            isRegulation = true;
        }

        public void PlayAudio(AudioClip ac)
        {
            // The volume comes from the saved Sound_Sound setting, with "0" as the default.
            // PlayClipAtPoint plays the clip from a temporary source at the camera position.
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
