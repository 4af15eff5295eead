/*
 * Runs the clock, score and level flow of a three-level game. Update ticks a 180-second countdown
 * that ends the game at zero, raises lv at set score thresholds and marks the change with isLv,
 * and starts the win sequence at 260. GoLevel carries out a marked change by removing the old
 * level instance and spawning the next level prefab under its holder, while ScoreAdd is the
 * scoring entry point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_002 {
    public class UIController : MonoBehaviour {
        public GameObject game1, game2, game3;
        public GameObject card1, card2, card3;

        public AudioClip uiClip;
        public AudioClip loseClip;

        public static UIController instance;
        public int score;
        public GameObject regulationText;
        public int times;
        float timer;
        public Text userScoreText;
        public Text userNameText;
        public string userName;
        public int userScore;
        public Text userWinNameText;
        public Text userWinScoreText;
        public int lv;
        GameObject game;
        public bool isLv;
        public GameObject img1, img2, img3;
        private bool isRegulation = true;
        //game time limit
        public const int TIME_SECONDS = 180;
        public UIFrameEventAction ui;
        private void Awake() {
            instance = this;
            lv = 1;
            isLv = false;
            isOver = false;
            // Time.timeScale is global and persists across scenes, and game over and win both
            // leave it at 0.
            Time.timeScale = 1;
        }
        // Use this for initialization
        public void Start() {
            times = TIME_SECONDS;
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            Golevels();
            FilePath.IsPLAY = true;
            FenviRenV2.Engine.TreatManager.LastGameScore = 0;
            ui.SetGuanKaText(lv.ToString(), TipsController.Text("关卡") + "：");
        }
        private bool isOver;
        // Update is called once per frame 游戏难度的改变
        void Update() {
            // Once lost or won, the clock and level checks stop.
            if (isOver) {
                return;
            }
            timer += Time.deltaTime;
            // Whole seconds are counted by accumulating deltaTime and resetting it to 0, so 180
            // reaches 0 after about 180 seconds of unpaused play.
            if (timer >= 1) {
                times--;
                ui.SetTimeText(times.ToString());
                timer = 0;
                if (times == 0) {
                    userScore = score;
                    userScoreText.text = userScore.ToString();
                    userName = score.ToString() + " 分";
                    userNameText.text = userName;
                    PlayAudio(loseClip);
                    ui.OpenGameoverPanel();
                    Time.timeScale = 0;
                    isOver = true;
                }
            }
            // ScoreAdd gives 10 points, so level 2 comes after 6 additions, level 3 after 14 and
            // the win after 26; isLv marks the switch that GoLevel has yet to carry out.
            if (score >= 60 && lv == 1) {
                lv = 2;
                isLv = true;
            }
            if (score >= 140 && lv == 2) {
                lv = 3;
                isLv = true;
            }
            if (score >= 260) {
                // Remaining seconds add a bonus with integer division: 100 seconds left adds 33.
                userScore = score + (times / 3);
                FenviRenV2.Engine.TreatManager.LastGameScore = userScore;
                userWinScoreText.text = userScore.ToString();
                userName = "userName";
                userWinNameText.text = userName;
                StartCoroutine(WinCallBack());
                //游戏通关
            }
        }
        public void PlayAudio(AudioClip ac) {
            AudioSource.PlayClipAtPoint(ac, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        public void GoLv() {
            StartCoroutine(GoLevel());
        }
        /// <summary>
        /// Acts only while isLv is set: the old level's first child under its holder is destroyed
        /// and game1 or game2 is deactivated, then after 0.2 seconds the next prefab is spawned
        /// under its holder with a fresh 180-second clock. The holder must have a child, or
        /// GetChild throws.
        /// </summary>
        public IEnumerator GoLevel() {
            ui.SetGuanKaText(lv.ToString(), TipsController.Text("关卡") + "：");
            if (lv == 2) {
                if (isLv) {
                    card1.SetActive(false);
                    img1.SetActive(false);
                    img2.SetActive(true);
                    Destroy(GameObject.Find("game1").transform.GetChild(0).gameObject);
                    game1.SetActive(false);
                    yield return new WaitForSeconds(.2f);
                    GameObject go = Instantiate(game2);
                    go.transform.SetParent(GameObject.Find("game2").transform);
                    go.SetActive(true);

                    isLv = false;
                    times = TIME_SECONDS;
                }
            }
            if (lv == 3) {
                if (isLv) {
                    card2.SetActive(false);
                    img2.SetActive(false);
                    img3.SetActive(true);

                    Destroy(GameObject.Find("game2").transform.GetChild(0).gameObject);
                    game2.SetActive(false);
                    yield return new WaitForSeconds(.2f);
                    GameObject go = Instantiate(game3);
                    go.transform.SetParent(GameObject.Find("game3").transform);

                    go.SetActive(true);
                    isLv = false;
                    times = TIME_SECONDS;
                }
            }

        }
        /// <summary>
        /// Builds level 1 and clears leftover instances from the game2 and game3 holders; the
        /// childCount checks keep GetChild from failing on an empty holder.
        /// </summary>
        public void Golevels() {
            GameObject go = Instantiate(game1);
            go.transform.SetParent(GameObject.Find("game1").transform);
            go.SetActive(true);
            times = TIME_SECONDS;

            img1.SetActive(true);
            img2.SetActive(false);
            img3.SetActive(false);

            if (GameObject.Find("game2").transform.childCount != 0)
                Destroy(GameObject.Find("game2").transform.GetChild(0).gameObject);
            if (GameObject.Find("game3").transform.childCount != 0)
                Destroy(GameObject.Find("game3").transform.GetChild(0).gameObject);

        }


        /// <summary>
        /// Unlike the paddle's Regulation, this toggles the rules text without pausing time.
        /// </summary>
        public void RegulationCom() {
            PlayAudio(uiClip);
            if (isRegulation) {

                regulationText.SetActive(true);
                isRegulation = false;
            }
            else {
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }
        public void PlayClip(AudioClip clip) {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
        /// <summary>
        /// WaitForSeconds runs on scaled time, so the 1.5-second delay passes before timeScale
        /// drops to 0 here.
        /// </summary>
        IEnumerator WinCallBack() {
            yield return new WaitForSeconds(1.5f);
            isLv = true;
            ui.OpenGameoverPanel();
            isOver = true;
            Time.timeScale = 0;
        }
        /// <summary>
        /// Each call adds 10 and publishes the total to TreatManager.LastGameScore and the score
        /// text.
        /// </summary>
        public void ScoreAdd() {
            score += 10;
            FenviRenV2.Engine.TreatManager.LastGameScore = score;
            ui.SetScoreText(score.ToString());
            print("UIController:Score:" + score.ToString());
        }
    }
}
