/*
 * Runs the fishing hook. FishGordMove moves it down while MoveSpeed is positive and up while
 * negative, and LockFishgrodPos resets it once it rises past its rest height. A wall flips
 * MoveSpeed. A fish sends the hook up with the fish attached, checks its type against Main's
 * answer, updates the score and per-type tallies, and ends the round when the count runs out. Btn
 * reaches this component through the static ins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FenviRenV2.Engine;

namespace sjjx_009
{
    public class FishgordTrigger : MonoBehaviour
    {
        private float temp;
        /// <summary>
        /// Catch count per fish type, indexed 0 to 4 like txtFishScore.
        /// </summary>
        private int[] catchCounts = new int[5];
        public UnityEngine.UI.Text[] txtFishScore;
        private Player player;
        public UnityEngine.UI.Text ScoreText;
        public UnityEngine.UI.Text GoalText;
        public int score = 0;
        public int goal = 3;
        GameObject goFish = null;
        public static FishgordTrigger ins;
        public Vector3 defultFishgroPos = Vector3.zero;
        /// <summary>
        /// Positive moves the hook down in FishGordMove, negative moves it up.
        /// </summary>
        public float MoveSpeed { get; set; } = Constans.FishGordMoveSpeed;

        public void Awake()
        {
            ins = this;
            GoalText.text = "3";

        }


        public void Init()
        {
            player = transform.parent.parent.GetComponent<Player>();
            // Only the first Init records the rest position, so later rounds reuse it even if the
            // hook was left elsewhere.
            if (defultFishgroPos == Vector3.zero)
            {
                defultFishgroPos = transform.localPosition;
            }


            for (int i = 0; i < 5; i++)
            {
                // Needs a ScoreBg child under Main with at least five children, each holding a
                // Text.
                txtFishScore[i] = Main.ins.transform.Find("ScoreBg").GetChild(i).GetComponentInChildren<Text>();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            Debug.Log("FishgordTrigger !!! ");

            if (other.tag == "gofishing_fish")
            {
                Debug.Log("FishgordTrigger !!! gofishing_fish ");
                // Reversing sends the hook back up, and both colliders go off so nothing else is
                // hooked or re-triggered on the way.
                MoveSpeed = -Constans.FishGordMoveSpeed;
                Fish fish = other.GetComponent<Fish>();
                gameObject.GetComponent<BoxCollider>().enabled = false;
                other.GetComponent<BoxCollider>().enabled = false;
                // Tilts the fish a quarter turn, the opposite way for each swim direction, so it
                // hangs from the hook.
                if (fish.moveType == 0)
                {
                    other.transform.Rotate(new Vector3(0, 0, 90));
                }
                else
                {
                    other.transform.Rotate(new Vector3(0, 0, -90));
                }
                if (fish.FishType == Main.ins.answer.Fishanswer)
                {
                    score++;
                    ScoreText.text = score.ToString();
                    TreatManager.LastGameScore += 1;
                    /*播播在线语音*/

                    Main.ins.audioSvc.PlayAudio(2);
                    // The new target is drawn from all five types and can repeat the one just
                    // caught.
                    Main.ins.answer.Fishanswer = Random.Range(0, 5);
                    Main.ins.answer.sum -= 1;
                    if (Main.ins.answer.sum <= 0)
                    {
                        goal += score;
                        ScoreText.text = score.ToString();
                        // StartGame(false) opens the game-over panel, so it is closed right after.
                        // It reopens only past level 15.
                        Main.ins.StartGame(false);
                        Main.ins.goStart.SetActive(true);
                        Main.ins.goBtnNext.SetActive(true);
                        Main.ins.ui.CloseGameoverPanel();
                        transform.localPosition = defultFishgroPos;
                        MoveSpeed = Constans.FishGordMoveSpeed;
                        player.isPlayerMove = false;
                        transform.GetComponent<BoxCollider>().enabled = true;
                        // Destroy takes effect at the end of the frame, so the lines after this
                        // block can still reparent and stop the fish.
                        Destroy(other.gameObject);

                        if (Main.ins.answer.Level > 15)
                        {
                            Main.ins.ui.OpenGameoverPanel();
                        }
                    }
                }
                else
                {
                    ///钩错鱼播播提示
                    Main.ins.audioSvc.PlayAudio(3);
                }
                // Only types 0 to 4 are tallied, so a fish whose type stayed -1 skips the arrays.
                switch (fish.FishType)
                {
                    case 0:
                        AddFishNum(fish.FishType, fish.score);
                        break;
                    case 1:
                        AddFishNum(fish.FishType, fish.score);
                        break;
                    case 2:
                        AddFishNum(fish.FishType, fish.score);
                        break;
                    case 3:
                        AddFishNum(fish.FishType, fish.score);
                        break;
                    case 4:
                        AddFishNum(fish.FishType, fish.score);
                        break;
                }

                other.GetComponent<Fish>().isFishing = false;
                other.transform.SetParent(transform);
                // The fish sits at the hook's origin and moves with it until LockFishgrodPos or
                // StartGame removes it.
                other.transform.localPosition = Vector2.zero;
                goFish = other.gameObject;

            }
            else if (other.tag == "gofishing_wall")//撞到墙   速度取反
            {

                Debug.Log("FishgordTrigger !!! gofishing_wall ");
                // For example, 300 becomes -300 and the hook starts rising.
                MoveSpeed = -MoveSpeed;
            }
        }



        /// <summary>
        /// 鱼钩移动
        /// </summary>
        public void FishGordMove()
        {
            transform.Translate(Vector3.down * MoveSpeed * Time.deltaTime);
            LockFishgrodPos();
        }

        /// <summary>
        /// 鱼钩 判断是否回到原来位置
        /// </summary>
        public void LockFishgrodPos()
        {
            // Passing above the rest height ends a cast. The player can move again, the hook is
            // back at rest with normal speed and no collider until the next cast, and any carried
            // fish is removed.
            if (transform.localPosition.y > defultFishgroPos.y)
            {
                player.isPlayerMove = true;
                transform.localPosition = defultFishgroPos;
                MoveSpeed = Constans.FishGordMoveSpeed;
                transform.GetComponent<BoxCollider>().enabled = false;
                if (goFish != null)
                {
                    Destroy(goFish);
                }
                goFish = null;
            }
        }


        IEnumerator Des(GameObject go)
        {
            yield return new WaitForSeconds(0.3f);
            Destroy(go);


        }

        /// <summary>
        /// id has to be 0 to 4 to stay inside catchCounts and txtFishScore.
        /// </summary>
        private void AddFishNum(int id, int score)
        {
            catchCounts[id]++;
            // For example, a second catch of a 20-point fish shows "= 20 X 2".
            txtFishScore[id].text = "= " + score + " X " + catchCounts[id];
        }
    }
}
