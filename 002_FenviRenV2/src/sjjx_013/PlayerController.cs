/*
 * Drives a step-movement round. Each frame it counts down the time limit, checks for a win near
 * endPoint, and moves the player 16 units per key or touch press. Wall triggers report through
 * GetMessage, which sets a direction's step to 0 while the player is inside one; that press then
 * plays a blocked sound and isn't counted. A timeout scores a flat 10 and freezes time, and a win
 * scores by time left and steps taken. ChoseNext or GoBack must run before another round, as they
 * clear isOver and restore time, position and counters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace sjjx_013
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Make the win and lose sounds play only on the first frame that reaches each ending.
        /// </summary>
        bool isPlayWin = true;
        bool isPlayLose = true;

        public Text userNameTextWin;
        public Text userScoreTextWin;
        public Text userNameTextLose;
        public Text userScoreTextLose;

        [SerializeField]
        public string userName;
        [SerializeField]
        public int userScore;


        bool isOver = false;
        public AudioClip btnClip;
        public AudioClip winClip;
        public AudioClip loseClip;
        public AudioClip moveClip;
        public AudioClip notMoceClip;
        public AudioClip UIClip;
        bool isRegulation = true;
        /// <summary>
        /// Step length in units for up, down, left and right: 16 moves the player, and 0 means a
        /// wall trigger holds that side closed.
        /// </summary>
        int w = 16;
        int s = 16;
        int a = 16;
        int d = 16;

        public static PlayerController instance;
        /// <summary>
        /// Moves counted this round; blocked presses don't add to it.
        /// </summary>
        private int times = 0;

        public GameObject endPoint;

        public int remainingTime = 240; // 4 minutes in seconds
        /// <summary>
        /// Seconds gathered toward the next one-second tick of remainingTime.
        /// </summary>
        private float timer; // To track time

        public UIFrameEventAction ui;

        private void Awake()
        {
            instance = this;
        }
        void Start()
        {
            // Finds the UIFrame child of this object's parent and hides it until something shows
            // it again.
            ui = transform.parent.Find("UIFrame").GetComponent<UIFrameEventAction>();
            ui.gameObject.SetActive(false);
        }

        void Update()
        {
            if (isOver)//游戏结束
            {
                return;
            }

            ui.SetGuanKaText(times.ToString(), TipsController.Text("步数")+"：");

            if (remainingTime  > 0)
            {
                timer += Time.deltaTime; // Accumulate time
                // On each tick the timer restarts from 0, so any fraction past one second is
                // dropped. Time.deltaTime stops while timeScale is 0, so the countdown freezes
                // then.
                if (timer >= 1f) // Check if 1 second has passed
                {
                    remainingTime--; // Decrement the countdown
                    timer = 0; // Reset the timer
                    ui.SetTimeText(remainingTime.ToString());
                }
            }
            else
            {
                if (isPlayLose)
                {
                    isPlayLose = false;
                    AudioManager.Instance.PlayAudioEffect(loseClip);
                }
                userNameTextLose.text = userName;
                // A timeout always scores 10, however many steps were taken.
                userScore = 10;
                userScoreTextLose.text = userScore.ToString();
                FenviRenV2.Engine.TreatManager.LastGameScore = userScore;
                ui.OpenGameoverPanel();
                isOver = true;
                Time.timeScale = 0;
            }

            // Coming within 7 units of the goal counts as a win.
            if (Vector3.Distance(transform.position, endPoint.transform.position) <= 7)
            {
                if (isPlayWin)
                {
                    AudioManager.Instance.PlayAudioEffect(winClip);
                    isPlayWin = false;
                }
                userNameTextWin.text = userName;
                // Both parts use integer division. With 200 seconds left and 40 steps, 200/5 +
                // 460/5 = 40 + 92 = 132. With 30 seconds and 450 steps it gives 6 + 10 = 16, which
                // is raised to the floor of 20.
                userScore = remainingTime / 5 + (500 - times) / 5;
                if (userScore <= 20)
                {
                    userScore = 20;
                }
                userScoreTextWin.text = userScore.ToString();
                FenviRenV2.Engine.TreatManager.LastGameScore = userScore;
                ui.OpenGameoverPanel();
                isOver = true;
            }

            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Translate moves along the object's own axes. When w is 0 the call moves nothing
                // and only the blocked sound plays.
                transform.Translate(0, 0, w);

                if (w > 0)
                {
                    AudioManager.Instance.PlayAudioEffect(moveClip);
                    times++;
                }
                else
                {
                    AudioManager.Instance.PlayAudioEffect(notMoceClip);
                }


            }
            if (ETCInput.GetButtonDown("Down") || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                transform.Translate(0, 0, -s);
                if (s > 0)
                {
                    AudioManager.Instance.PlayAudioEffect(moveClip);
                    times++;
                }
                else
                {
                    AudioManager.Instance.PlayAudioEffect(notMoceClip);
                }

            }
            if (ETCInput.GetButtonDown("Left") || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                transform.Translate(-a, 0, 0);
                if (a > 0)
                {
                    AudioManager.Instance.PlayAudioEffect(moveClip);
                    times++;
                }
                else
                {
                    AudioManager.Instance.PlayAudioEffect(notMoceClip);
                }

            }
            if (ETCInput.GetButtonDown("Right") || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                transform.Translate(d, 0, 0);
                if (d > 0)
                {
                    AudioManager.Instance.PlayAudioEffect(moveClip);
                    times++;
                }
                else
                {
                    AudioManager.Instance.PlayAudioEffect(notMoceClip);
                }

            }
        }
        /// <summary>
        /// Takes the enter and exit texts sent by wall triggers: entering closes that direction,
        /// and leaving reopens it at 16. Any other text is ignored.
        /// </summary>
        public void GetMessage(string messageStr)
        {
            switch (messageStr)
            {
                case "upEnter":
                    w = 0;
                    break;
                case "upExit":
                    w = 16;
                    break;
                case "downEnter":
                    s = 0;
                    break;
                case "downExit":
                    s = 16;
                    break;
                case "leftEnter":
                    a = 0;
                    break;
                case "leftExit":
                    a = 16;
                    break;
                case "rightEnter":
                    d = 0;
                    break;
                case "rightExit":
                    d = 16;
                    break;
                default:
                    break;
            }
        }
        public void UIAudioPlay()
        {
            AudioManager.Instance.PlayAudioEffect(UIClip);
        }
        public void GoBack()
        {
            // A timeout froze time; the round run again needs it.
            Time.timeScale = 1;
            // Puts the player back at the origin with a full 240 seconds and clears steps and
            // score for a replay.
            isOver = false;
            AudioManager.Instance.PlayAudioEffect(UIClip);
            transform.position = new Vector3(0, 0, 0);
            remainingTime = 240;
            times = 0;
            userScore = 0;
        }
        public void ChoseNext()
        {
            // A timeout froze time; the new round runs again.
            Time.timeScale = 1;
            isOver = false;
            // Same reset as GoBack but without the click sound; LevelChose calls it when a level
            // is picked.
            transform.position = new Vector3(0, 0, 0);
            remainingTime = 240;
            times = 0;
            userScore = 0;
        }
        public void ExitGame()
        {
            AudioManager.Instance.PlayAudioEffect(UIClip);
        }
        public void RegulationCon()
        {
            // Flips isRegulation and plays the button sound in either state.
            if (isRegulation)
            {
                AudioManager.Instance.PlayAudioEffect(btnClip);
                isRegulation = false;
            }
            else
            {
                isRegulation = true;
                AudioManager.Instance.PlayAudioEffect(btnClip);
            }
        }
    }
}
