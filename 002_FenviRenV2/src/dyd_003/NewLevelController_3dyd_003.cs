/*
 * Runs one timed round. Awake registers the static instance and sets up the bar to show score and
 * time. Update counts the time down in whole seconds and ends the game at zero. CorrectEvent and
 * WrongEvent are called from outside to play feedback and add score. Once isOver is set, none of
 * them change state, so answers that come after the time-out are ignored.
 */
using FenviRenV2.Engine;
using UnityEngine;

namespace dyd_003
{
    /// <summary>
    /// Level controller of the fusion depth games: the in-game bar, the score the answers give and
    /// the 180-second round that ends the game.
    /// </summary>
    public class NewLevelController_3dyd_003 : MonoBehaviour
    {
        public static NewLevelController_3dyd_003 instance;

        public AudioClip correctClip;
        public AudioClip wrongClip;
        public AudioClip overClip;

        public bool isOver;
        public int score;
        public int time = 180;
        /// <summary>
        /// Seconds gathered since the last one-second tick.
        /// </summary>
        float timer;

        public UIFrameEventAction ui;

        void Awake()
        {
            instance = this;
            isOver = false;
            score = 0;
            ui = UIFrameEventAction.Load(transform.parent);
            ui.SetAllEnables(true);
            ui.EnableGuanKaText = false;
            ui.EnableArrowPad = false;
            ui.EnableFusionPad = false;
            ui.SetScoreText(score.ToString());
            ui.SetTimeText(time.ToString());
        }

        void Update()
        {
            if (isOver)
                return;
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                // The timer is reset to zero, not lowered by one, so each tick drops the frame's
                // overshoot and the round lasts slightly longer than time seconds.
                timer = 0;
                time--;
                ui.SetTimeText(time.ToString());
                if (time <= 0)
                {
                    isOver = true;
                    PlayAudio(overClip);
                    ui.OpenGameoverPanel();
                }
            }
        }

        public void CorrectEvent()
        {
            if (isOver)
                return;
            PlayAudio(correctClip);
            score += 5;
            // This is written after every correct answer, so LastGameScore holds the latest score
            // even before the round ends.
            TreatManager.LastGameScore = score;
            ui.SetScoreText(score.ToString());
        }

        public void WrongEvent()
        {
            if (isOver)
                return;
            PlayAudio(wrongClip);
        }

        void PlayAudio(AudioClip ac)
        {
            // The volume is read from the saved sound setting on each play; it is 0, which is
            // silent, when no value was saved.
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
