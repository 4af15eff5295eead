/*
 * Runs the gold-digging hook as a three-state machine held in state. Rock swings both ropes, and a
 * click or S starts Stretch, which lengthens them. Shorten is entered at full length or when
 * CheckObjects catches an item; it reels the ropes in and scores whatever hangs from ropeCord.
 * Each level has its own timer and a target that grows by 20. Meeting the target adds the level's
 * grade to Gross_Score, copies the total into TreatManager.LastGameScore and shows the next-level
 * panel, up to level 10.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using UnityEngine.SceneManagement;

namespace GoldMiner
{
    public class GameManage : MonoBehaviour
    {
        //本次游戏得分
        [HideInInspector]
        public int Gross_Score = 0;

        private State state;
        private Vector3 dir;

        private Transform rope, rope1;
        private Transform ropeCord, ropeCord1;
        public Transform icons;
        /// <summary>
        /// Y scale of both ropes, running from 1 up to just past 17.
        /// </summary>
        private float length;
        private int grade;//计算相应金块、游戏得分
        private float times;//游戏局时

        /// <summary>
        /// Cleared once a level's target is met, freezing swing and stretch until BtnNext sets it
        /// again.
        /// </summary>
        public bool IsMove = true;
        private int level = 1;//沉沙取金累计关数
        /// <summary>
        /// Target for the current level: 120 at level 1, plus 20 per BtnNext, so level 3 needs 160.
        /// </summary>
        private int levelScore = 120;//当前关卡目标得分值
        private int boomNum = 1;//爆炸物个数

        public UnityEngine.UI.Text timeText;
        public UnityEngine.UI.Text txtNextLevel;
        public UnityEngine.UI.Text gradeText;//每关得分值
        public UnityEngine.UI.Text gradeText2;
        public UnityEngine.UI.Text txtBoomNum;
        public GameObject nextbg;
        public GameObject btnNext;
        public GameObject btnReset;

        public State GetState
        {
            get { return state; }
            set { state = value; }
        }
        public UIFrameEventAction ui;

        public AudioClip clickObj;
        AudioSource asObj;
        public void PlayAudioClip()
        {
            asObj.Stop();
            asObj.Play();

        }

        // Use this for initialization
        private void Start()
        {
            asObj = gameObject.AddComponent<AudioSource>();
            asObj.clip = clickObj;
            asObj.volume=float.Parse( Edata.GetData("Sound_Sound", "0"));
            IsMove = true;
			state = State.Rock;
            dir = Vector3.back;
            // The ropes must be children 1 and 2, each with its cord as child 0; every state
            // depends on this child order.
            rope = transform.GetChild(1);
            rope1 = transform.GetChild(2);
            if (rope == null)
            {
                Debug.LogError("");
            }
            ropeCord = rope.GetChild(0);
            ropeCord1 = rope1.GetChild(0);
            length = 1f;
            times = 180f;
            grade = 0;
            FilePath.IsPLAY = true;

            TreatManager.LastGameScore = 0;
            txtNextLevel.text = levelScore.ToString();
            ui.SetGuanKaText(levelScore.ToString(), TipsController.Text("目标") + ":");
        }

        private void Update()
        {
            // Once time is out, Update stops here every frame, calling OpenGameoverPanel again and
            // leaving the rope where it is.
            if (times <= 0)
            {
                times = 0;
                ui.OpenGameoverPanel();
                return;
            }
            else
            {
                if (state == State.Rock)
                {
                    Rock();
                    // Checked after Rock so that a click cannot start Stretch while the
                    // level-complete panel is up.
                    if (IsMove == false) { return; }
                    if (Input.GetKeyDown(KeyCode.S) || Input.GetMouseButtonDown(0))
                    {
                        state = State.Stretch;
                    }
                }
                else if (state == State.Stretch)
                {
                    Stretch();
                }
                else if (state == State.Shorten)
                {
                    Shorten();
                }
            }

            times -= Time.deltaTime;
            timeText.text = ((int)times).ToString();
            gradeText.text = grade.ToString();
            gradeText2.text = grade.ToString();

            // grade is banked and reset, so this runs once per level: 130 against a target of 120
            // adds 130. At level 10 the game-over panel opens instead of nextbg.
            if (grade >= levelScore)
            {
                IsMove = false;
                Gross_Score += grade;
                grade = 0;
                TreatManager.LastGameScore = Gross_Score;
                if (level == 10)
                {
                    ui.OpenGameoverPanel();
                    return;
                }
                nextbg.SetActive(true);
            }
        }

        private void Rock()
        {
            if (IsMove == false) { return; }
            // localRotation.z is a quaternion component, not degrees. A value of ±0.5 means
            // sin(θ/2) = 0.5, a swing of about ±60 degrees about Z, turned at 60 degrees per
            // second.
            if (rope.localRotation.z <= -0.5f)
            {
                dir = Vector3.forward;
            }
            else if (rope.localRotation.z >= 0.5f)
            {
                dir = Vector3.back;
            }
            rope.Rotate(dir * 60f * Time.deltaTime);
            rope1.Rotate(dir * 60f * Time.deltaTime);
        }
        private void Stretch()
        {

            // At 2 units per second, stretching from 1 to 17 takes 8 seconds before the rope reels
            // back empty.
            if (length >= 17)
            {
                state = State.Shorten;
                return;
            }
            if (IsMove == false) { return; }
            length += Time.deltaTime * 2f;

            rope.localScale = new Vector3(rope.localScale.x, length, rope.localScale.z);
            rope1.localScale = new Vector3(rope1.localScale.x, length, rope1.localScale.z);

            // The cord's 1/length Y scale cancels the rope's stretch, so the hook keeps its size:
            // at length 4 the cord scale is 0.25.
            ropeCord.localScale = new Vector3(ropeCord.localScale.x, 1 / length, ropeCord.localScale.z);
            ropeCord1.localScale = new Vector3(ropeCord1.localScale.x, 1 / length, ropeCord1.localScale.z);
        }
        private void Shorten()
        {
            // Back at length 1, the first child of ropeCord, if any, is scored by name and
            // destroyed. ropeCord's collider is then switched on again.
            if (length <= 1)
            {
                length = 1f;
                state = State.Rock;
                if (ropeCord.childCount != 0)
                {
                    grade += GetGrade(ropeCord.GetChild(0).name);
                    Destroy(ropeCord.GetChild(0).gameObject);
                }
                ropeCord.GetComponent<Collider2D>().enabled = true;
                return;
            }
            length -= Time.deltaTime * 3f;

            // W or Up spends one boom to destroy the caught item, so nothing is scored on return.
            // This needs boomNum above 0 and an item on ropeCord.
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (boomNum > 0 && ropeCord.childCount != 0)
                {
                    boomNum--;
                    txtBoomNum.text = boomNum.ToString();
                    Destroy(ropeCord.GetChild(0).gameObject);
                }

            }

            rope.localScale = new Vector3(rope.localScale.x, length, rope.localScale.z);
            rope1.localScale = new Vector3(rope1.localScale.x, length, rope1.localScale.z);

            ropeCord.localScale = new Vector3(ropeCord.localScale.x, 1 / length, ropeCord.localScale.z);
            ropeCord1.localScale = new Vector3(ropeCord1.localScale.x, 1 / length, ropeCord1.localScale.z);
        }

        /// <summary>
        /// Returns points for the first substring found in the item name, so order matters:
        /// SmallGold and BigGold are tested before Gold, and BigGold_1 gives 80, not 40. Matching
        /// is case-sensitive. A name containing boom adds a boom for 0 points, Mouse can drive
        /// grade negative, and anything unmatched scores 0.
        /// </summary>
        int GetGrade(string itemName)
        {
            int points = 0;
            if (itemName.Contains("Rock"))
            {
                points = 5;
            }
            else if (itemName.Contains("SmallGold"))
            {
                points = 20;
            }
            else if (itemName.Contains("BigGold"))
            {
                points = 80;
            }
            else if (itemName.Contains("Gold"))
            {
                points = 40;
            }
            else if (itemName.Contains("Mouse"))
            {
                points = -1000;
            }
            else if (itemName.Contains("Diamond"))
            {
                points = 200;
            }
            else if (itemName.Contains("boom"))
            {
                points = 0;
                boomNum++;
                txtBoomNum.text = boomNum.ToString();

            }
            return points;
        }

        /// <summary>
        /// icons needs a child for each level index reached. The next level gets 60 seconds rather
        /// than the first level's 180.
        /// </summary>
        public void BtnNext()
        {
            

            icons.GetChild(level - 1).gameObject.SetActive(false);
            level++;
            icons.GetChild(level - 1).gameObject.SetActive(true);
			nextbg.SetActive(false);
			times = 60f;
            levelScore += 20;
            ui.SetGuanKaText(levelScore.ToString(), TipsController.Text("目标") + ":");
            IsMove = true;
        }
        public void BtnReset()
        {
            Gross_Score = 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);

        }
    }

}
