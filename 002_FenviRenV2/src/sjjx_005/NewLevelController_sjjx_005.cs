/*
 * Runs the round for the stick-and-ring game: a 300-second countdown, scoring and end-of-game
 * handling. It is reached through the static instance. CorrectEvent and WrongEvent report each
 * answer; after a 2-second pause only a correct one makes the game controller build a new puzzle.
 * The round ends either when the countdown hits 0 or when the score reaches exactly 100. Both end
 * states set isOver, which stops the per-frame work.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using FenviRenV2.Engine;
namespace sjjx_005
{
    public class NewLevelController_sjjx_005 : MonoBehaviour
    {
        public static NewLevelController_sjjx_005 instance;
        /// <summary>
        /// Seconds left in the round, counted down in FixedUpdate.
        /// </summary>
        int time = 300;
        NewGameController_sjjx_005 controller;

        bool isRegulation = true;
        public int levelNum;
        /// <summary>
        /// Set true by both answer events and cleared 2 seconds later, so it marks the pause after
        /// an answer, not its correctness.
        /// </summary>
        public bool isCorrect;
        int level = 1;
        public int score = 0;
        public Text userNameText;
        public Text userScoreText;
        public string userName;
        public int userScore = 0;
        public AudioClip correctClip;
        public AudioClip wrongClip;
        float timer;
        public bool isOver;
        public bool isWin;
        public AudioClip winClip;
        public AudioClip upClip;
        public AudioClip overClip;
        public AudioClip buttonClip;

        public GameObject regulationText;
        public bool isGo = false;
        public UIFrameEventAction ui;
        void Awake()
        {

            instance = this;
            isGo = false;
            isOver = false;
            isWin = false;
            levelNum = 0;
        }
        // Use this for initialization
        void Start()
        {
            controller = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();
            userName = "userName";

            score = 0; userScore = score;
            FilePath.IsPLAY = true;
            TreatManager.LastGameScore = 0;
        }


        void FixedUpdate()
        {
            if (isOver == true) { return; }
            // Inside FixedUpdate this adds the fixed step, so one second passes after about 1 /
            // fixedDeltaTime calls.
            timer += Time.deltaTime;
            if (timer >= 1.0)
            {
                // The remainder past one second is discarded rather than carried over.
                timer = 0;
                time--;
                ui.SetTimeText(time.ToString());
                // Running out of time also counts as a win.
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

        // Update is called once per frame
        void Update()
        {
            if (isOver == true) {return;}
            ui.SetScoreText(score.ToString());
            // At +10 per correct answer, 10 correct answers land exactly on 100.
            if ((score == 100))
            {
                isWin = true;
                isOver = true;
                userName = "UserName";
                userScore = score;
                userNameText.text = userName;
                userScoreText.text = userScore.ToString();
                ui.OpenGameoverPanel();
                PlayAudio(winClip);

                // Freezing time also stops FixedUpdate, so the countdown halts too.
                Time.timeScale = 0;
            }

            if (isGo)
            {
                // Advances this controller's own level counter once per isGo signal.
                level++; isGo = false;
            }
        }

        public void RegulationTextCon()
        {
            PlayAudio(buttonClip);
            // Each call flips the rules text between shown and hidden.
            if (isRegulation)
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
            // Plays at the camera with the saved sound volume; a missing setting parses as 0.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        public void CorrectEvent()
        {
            isCorrect = true;
            // Every tenth correct answer raises the controller's number range by 10.
            levelNum++;
            if (levelNum == 10)
            {
                levelNum = 0;
                controller.level += 10;
            }
            score += 10;
            ui.SetScoreText(score.ToString());
            TreatManager.LastGameScore = score;
            PlayAudio(correctClip);
            // The new puzzle comes after the 2-second pause; the ring is spawned at once.
            StartCoroutine(TimeFunc(true));
            controller.InstanYuanhuan();

        }
        public void WrongEvent()
        {
            isCorrect = true;
            PlayAudio(wrongClip);
            StartCoroutine(TimeFunc(false));
        }
        IEnumerator TimeFunc(bool b)
        {
            yield return new WaitForSeconds(2f);
            isCorrect = false;
            // Only correct answers replace the puzzle; after a wrong one, the same sums stay up.
            if (b)
            {

                controller.RefreshGame(controller.level);

            }

        }
    }
}
