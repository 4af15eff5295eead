/*
 * Runs the brick game: it tracks remaining balls, bricks and score, shows them on the UI every
 * frame, and detects a cleared level when the brick count reaches zero. A clear adds balls and
 * points, resets the paddle, and after two seconds activates the next level and rebuilds the brick
 * list while spawning a new ball; the fifth clear ends the game with a bonus. The floor calls
 * ReCoverBoll on each lost main ball, which respawns it or ends the game once no balls remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_001 {
    //游戏管理类  //小球管理
    public class NewController_sjjx_001 : MonoBehaviour {
        public static NewController_sjjx_001 instance;
        BoradController_sjjx_001 bc;
        int levelNum;
        public AudioClip winClip;
        public AudioClip loseClip;
        public Text bloodText;//小球个数文本
        public GameObject instanBrick;//生成小球
        public Transform insPoint;//生成的位置
        public List<GameObject> brickList;
        public int brickNum;//砖块数
        public Text brickText;//砖块文本
        public GameObject winObject;//获胜文本
        public int score;
        public AudioClip winOverClip;
        public Text userScoreWinText;
        public Text userNameWinText;
        public Text userScoreLoseText;
        public Text userNameLoseText;
        public int userScore;   //记录分数
        public string userName; //记录用户名
        /// <summary>
        /// Guards the level-clear block so it runs once per clear; GetBrickList sets it back to
        /// true once a new brick count is in place.
        /// </summary>
        private bool isPlayClip = true;
        /// <summary>
        /// Where paddle rewards spawn extra balls.
        /// </summary>
        public Transform v;
        public GameObject g;
        bool followBall;
        public bool isOver;
        public UIFrameEventAction ui;
        private void Awake() {
            instance = this;
            // Time.timeScale is global and survives scene loads, so a previous pause or game over
            // would otherwise leave this scene frozen.
            Time.timeScale = 1;
            v = GameObject.Find("boll").transform;
            followBall = false;
            userScore = score;
            userName = "userName";
            isOver = false;
            score = 0;
            FenviRenV2.Engine.TreatManager.LastGameScore = 0;
            bricksLeftLabel = TipsController.Text("剩余砖块");
        }
        // Use this for initialization
        void Start() {
            GetBrickList();
            g = GameObject.Find("boll");
            bc = GameObject.Find("borad").GetComponent<BoradController_sjjx_001>();
        }
        /// <summary>
        /// Starting from 10, the first ball plus ten respawns give eleven balls before game over,
        /// not counting level-clear bonuses.
        /// </summary>
        private int bollNum = 10;
        // Update is called once per frame
        private string bricksLeftLabel;
        void Update() {
            bloodText.text = "X " + bollNum.ToString();
            brickText.text = bricksLeftLabel + ":" + brickNum.ToString();
            ui.SetScoreText(score.ToString());
            // followBall is set once a respawn has happened. From then on v follows the current ball for
            // power-up spawns.
            if (followBall && g != null)
                v = g.transform;

            if (brickNum == 0 && isPlayClip) {
                bollNum += 5;
                bc.RefreshBorad();
                AudioSource.PlayClipAtPoint(winClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                levelNum++;
                score += 20;
                FenviRenV2.Engine.TreatManager.LastGameScore = score;

                StartCoroutine(LevelUp());

                // The final bonus counts balls after the +5 above: 3 balls left becomes 8, adding
                // 160. WaitForSeconds uses scaled time, so the LevelUp started above does not
                // complete once timeScale is 0.
                if (levelNum == 5) {
                    isPlayClip = false;
                    Time.timeScale = 0;
                    score += bollNum * 20;
                    FenviRenV2.Engine.TreatManager.LastGameScore = score;
                    userScore = score;
                    userScoreWinText.text = userScore.ToString();
                    userNameWinText.text = userName;
                    ui.OpenGameoverPanel();
                    levelNum = 5;
                    return;
                }
                Destroy(g.gameObject);
                StartCoroutine(InsBoll());
                winObject.SetActive(true);
                StartCoroutine(DesObj(winObject));
                // This must follow the StartCoroutine calls, because LevelUp and InsBoll each set
                // isPlayClip to true before their first yield.
                isPlayClip = false;

            }
        }
        /// <summary>
        /// Each lost main ball while balls remain costs one ball but adds one point; the respawn is
        /// renamed to the prefab name so the bricks' name check still matches, and followBall makes
        /// Update track it.
        /// </summary>
        public void ReCoverBoll() {
            if (bollNum >= 1) {
                bollNum--;
                score++;
                FenviRenV2.Engine.TreatManager.LastGameScore = score;
                print("1");
                insPoint = GameObject.Find("insPoint").transform;
                if (insPoint != null) {
                    print("2");
                    g = Instantiate(instanBrick, insPoint.position, Quaternion.identity);
                    g.transform.SetParent(GameObject.Find("main").transform);
                    v = g.transform;
                    g.transform.name = instanBrick.transform.name;
                    followBall = true;
                }
            }
            else {
                // isOver keeps the lose sound and panel from repeating.
                if (isOver) {
                    return;
                }
                followBall = false;
                AudioSource.PlayClipAtPoint(loseClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                ui.OpenGameoverPanel();

                userScore = score;
                userScoreLoseText.text = userScore.ToString();
                userNameLoseText.text = userName;
                isOver = true;
                if (BVEyeTracer.IsUseEyeTracering) {
                    BVEyeTracer.IsShowRing = true;
                }
            }

        }
        /// <summary>
        /// Bricks are the children of the current level object, so levelNum must index an existing
        /// entry of levelList.
        /// </summary>
        void GetBrickList() {
            brickList.Clear();
            foreach (Transform child in NewLevelController_sjjx_001.instance.levelList[levelNum].transform) {
                brickList.Add(child.gameObject);
            }
            brickNum = brickList.Count;
            isPlayClip = true;
        }
        IEnumerator DesObj(GameObject g) {
            yield return new WaitForSeconds(2f);
            g.SetActive(false);
        }
        /// <summary>
        /// Unlike ReCoverBoll, this spawn is not parented under main and uses insPoint as last set.
        /// </summary>
        IEnumerator InsBoll() {
            isPlayClip = true;
            yield return new WaitForSeconds(2);
            GetBrickList();
            g = Instantiate(instanBrick, insPoint.position, Quaternion.identity);
            g.transform.name = instanBrick.transform.name;
            v = g.transform;

        }
        IEnumerator LevelUp() {
            isPlayClip = true;
            yield return new WaitForSeconds(2f);
            NewLevelController_sjjx_001.instance.LevelUp();
        }
        /// <summary>
        /// Restores balls and counters but leaves levelNum and score as they are.
        /// </summary>
        public void ReplayGame() {
            GetBrickList();
            bollNum = 10;
            followBall = true;
            isPlayClip = true;
            isOver = false;
        }
    }
}
