/*
 * Runs the moving-E round. Start readies the E3_017 child named "E", starts the game, applies
 * stored volumes and clears the last recorded score. Each frame it shows the score, counts down
 * gameTimer and, while the game runs, checks one direction press against the E's facing. A match
 * calls ESucce; a miss calls JianScore and flashes Notext, and both update the shared
 * LastGameScore and the E's size cycle. GameOver stops input, hides the E and its background and
 * opens the game-over panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace sjjx_017
{
    public class GameRoot_017 : MonoBehaviour
    {
        public AudioClip[] audio;
        public E_017 e;
        E3_017 e3;
        /// <summary>
        /// 游戏是否开始的标志
        /// </summary>
        public bool isGameStart;

        public Text scoreText;

        public AudioSource audionizhenbang;
        /// <summary>
        /// 游戏是否暂停
        /// </summary>
        public bool isGamePause;
        public UIFrameEventAction ui;
        /// <summary>
        /// 游戏的计时器
        /// </summary>
        float gameTimer = 180;
        private int score = 0;
        public GameObject Notext;
        /// <summary>
        /// Negative values become 0, so a miss at score 0 stays at 0 instead of reaching -1.
        /// </summary>
        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                if (value >= 0)
                {
                    score = value;
                }
                else
                {
                    score = 0;
                }
            }
        }
        float x;
        float y;
        private void Start()
        {
            // Transform.Find searches direct children only, so the E must sit right under this
            // object. Init runs before anything colors or scales it.
            e3 = transform.Find("E").GetComponent<E3_017>();
            e3.Init();
            OnClickBtnStart();
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            audionizhenbang.volume= float.Parse(Edata.GetData("Sound_Sound", "0"));

            FilePath.IsPLAY = true;

            FenviRenV2.Engine.TreatManager.LastGameScore = 0;
        }

        private void Update()
        {
            scoreText.text = score.ToString();
            ui.SetScoreText(score.ToString());
            if (isGameStart)
            {
                // The first frame the timer goes below 0, it is clamped to 0 and the game ends.
                // GameOver clears isGameStart, so this branch runs once. "f0" rounds the seconds
                // shown, so 4.6 shows as 5.
                if (gameTimer >= 0)
                {
                    gameTimer -= Time.deltaTime;
                    ui.SetTimeText(gameTimer.ToString("f0"));
                }
                else
                {
                    gameTimer = 0;
                    GameOver();
                }
            }
            if (isGameStart)
            {
                GetArrowE3();
            }

        }
        /// <summary>
        /// Checks answers against a stationary E_017. A match scores, then moves and turns it; a
        /// miss moves it and costs a point, and only the Right miss also turns it. The else-if
        /// chain takes one press per frame, tried in the order Up, Down, Left, Right.
        /// </summary>
        private void GetArrow()
        {
            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            {
                if (e.arrow == Arrow.Up)
                {
                    ESucce();
                    e.RDLocalPos();
                    e.RotateE();

                }
                else
                {
                    e.RDLocalPos();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Down") || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            {
                if (e.arrow == Arrow.Down)
                {
                    ESucce();
                    e.RDLocalPos();
                    e.RotateE();
                }
                else
                {
                    e.RDLocalPos();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Left") || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                if (e.arrow == Arrow.Left)
                {
                    ESucce();
                    e.RDLocalPos();
                    e.RotateE();
                }
                else
                {
                    e.RDLocalPos();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Right") || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                if (e.arrow == Arrow.Right)
                {
                    ESucce();
                    e.RDLocalPos();
                    e.RotateE();
                }
                else
                {
                    e.RDLocalPos();
                    e.RotateE();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }

        }
        /// <summary>
        /// Same order and one-press limit for the moving E. A miss gives it a new color and facing
        /// but keeps its current path.
        /// </summary>
        private void GetArrowE3()
        {
            if (ETCInput.GetButtonDown("Up") || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            {
                if (e3.arrow == Arrow.Up)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Down") || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            {
                if (e3.arrow == Arrow.Down)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Left") || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                if (e3.arrow == Arrow.Left)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
            else if (ETCInput.GetButtonDown("Right") || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                if (e3.arrow == Arrow.Right)
                {
                    ESucce();
                }
                else
                {
                    e3.RDColor();
                    JianScore();
                    StartCoroutine(CloseText());
                }
            }
        }

        /// <summary>
        /// Adds 5 and records it, and restarts the success clip from its start with Stop then Play.
        /// It then makes the E pick a new target on its next move, changes its look and advances
        /// its size cycle. The panel opens once Level has reached 15, which OnClickBtnNext raises.
        /// </summary>
        public void ESucce()
        {
            Score += 5;
            FenviRenV2.Engine.TreatManager.LastGameScore = Score;
            audionizhenbang.clip = audio[0];
            audionizhenbang.Stop();
            audionizhenbang.Play();
            e3.surenum--;
            e3.isMoveOK = true;
            e3.RDColor();
            e3.Three++;
            if (e3.Level>=15)
            {
                ui.OpenGameoverPanel();
            }
        }
        /// <summary>
        /// Takes 1 point, clamped at 0 by Score. Setting Three to 1 restarts the E's size cycle
        /// with a 1.2 enlargement, then the miss clip plays.
        /// </summary>
        public void JianScore()
        {
            Score -= 1;
            FenviRenV2.Engine.TreatManager.LastGameScore = Score;
            e3.Three = 1;
            audionizhenbang.clip = audio[1];
            audionizhenbang.Stop();
            audionizhenbang.Play();

        }
        /// <summary>
        /// Starts a 120-second round at the next level; going past 15 makes the Level setter call
        /// GameOver instead.
        /// </summary>
        void OnClickBtnNext()
        {
            isGameStart = true;
            gameTimer = 120;
            e3.gameObject.SetActive(true);
            e3.Level++;
            // GameOver deactivated the background, which Find cannot see; the E holds it.
            e3.bgTrans.gameObject.SetActive(true);
        }
        void OnClickBtnStart()
        {
            isGameStart = true;
            e3.gameObject.SetActive(true);
            // GameObject.Find returns only active objects, so Ebg must already be active here.
            GameObject.Find("Ebg").SetActive(true);
        }
        /// <summary>
        /// Sets gameTimer back to 120 for a later round. Ebg is found with Find, so it must be
        /// active when this runs.
        /// </summary>
        public void GameOver()
        {
            gameTimer = 120;
            isGameStart = false;
            e3.gameObject.SetActive(false);
            GameObject.Find("Ebg").SetActive(false);
            ui.OpenGameoverPanel();

            FilePath.IsPLAY = false;
        }
        /// <summary>
        /// Waits f seconds of scaled time, so it can't finish while timeScale is 0, then quits the
        /// application.
        /// </summary>
        IEnumerator ExitGame(float f)
        {
            yield return new WaitForSeconds(f);
            Application.Quit();
        }

        void OnClickBtnExit()
        {
        }
        void OncClickBtnReset()
        {
            // Loads the scene at build index 0.
            SceneManager.LoadScene(0);
        }
        /// <summary>
        /// Shows Notext for half a second of scaled time after a miss.
        /// </summary>
        IEnumerator CloseText()
        {
            Notext.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            Notext.SetActive(false);
        }
    }
}
