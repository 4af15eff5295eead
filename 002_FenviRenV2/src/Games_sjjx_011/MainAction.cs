/*
 * Runs a counting round. NextGame spawns between 2 and 11 copies of one random animal sprite and
 * fills the answer labels from a shuffled run of five consecutive numbers centred on the true
 * count. CheckAnswer scores a picked label. The right one gives +10, lets that label's parent fall
 * under 2D physics and starts GotoNextGame; a wrong one gives −1. After four seconds behind a
 * black panel, the animals are destroyed, the labels return to their starting height and a new
 * round begins. A separate one-second coroutine counts 180 seconds down to the game-over panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using System;
namespace Games_sjjx_011
{

    public class MainAction : MonoBehaviour
    {
        public GameObject animal_prefab;//N个动物
        public GameObject animal_group;//N个动物组
        private ArrayList newlist = new ArrayList();
        public GameObject helpTips;//帮助界面
        public GameObject blackPanel;//黑色遮罩
        public GameObject timeSlider;
        public AudioSource GoodSound;//正解音效
        public Text[] answer_number;//4个答案
        public Text score_text;//动物正解数量
        public Text time_text;//计时器
        public int total_score;//总分
        public int total_time;//总时间
        public Sprite[] animal_sprites;//5种动物精灵
        public UIFrameEventAction ui;
        void Awake()
        {
            GoodSound.volume = Edata.VolSound ();
        }
        // Use this for initialization
        void Start()
        {

            total_score = 0;
            ui.SetScoreText(total_score.ToString());
            //倒计时设置成180秒
            total_time = 180;
            ui.SetTimeText(total_time.ToString());
            StartCoroutine(Daojishi());
            // The first label's parent height is stored once. RecoverPos moves every label back to
            // this shared starting y after it has fallen.
            pos_y = answer_number[0].transform.parent.GetComponent<RectTransform>().anchoredPosition.y;
            NextGame();
            //前期准备
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            FilePath.IsPLAY = true;

            TreatManager.LastGameScore = 0;
        }

        private int right_answer_number;//当前游戏的正解数量
        private float pos_y;
        // Update is called once per frame
        void Update()
        {

        }


        //倒计时开始
        public IEnumerator Daojishi()
        {
            yield return new WaitForSeconds(1);

            // The decrement comes after the zero check, so 180 reaches 0 after 180 ticks and the
            // game-over panel opens one tick later.
            if (total_time <= 0)
            {

                ui.OpenGameoverPanel();
                Cursor.visible = true;


            }
            else
            {
                total_time -= 1;

                ui.SetTimeText(total_time.ToString());
                StartCoroutine(Daojishi());
            }
        }
        //退出游戏
        public void QuitGame()
        {
            Application.Quit();
        }


        //开始游戏，随机生成正解数
        public void NextGame()
        {
            right_answer_number = UnityEngine.Random.Range(2, 12);
            Getlist(right_answer_number);

            //随机出来5种动物中的一种来作为这轮游戏的动物
            int whatAnimal = UnityEngine.Random.Range(0, animal_sprites.Length);
            //更新答案，正解的最小值为2个，最大11个
            for (int i = 0; i < answer_number.Length; i++)
            {
                // answer_number can hold at most five labels, the size of newlist.
                answer_number[i].text = newlist[i].ToString();
            }

            for (int j = 0; j < right_answer_number; j++)
            {
                //随机出N个动物
                GameObject animals = Instantiate(animal_prefab);
                // Passing false to SetParent keeps the prefab's local layout under animal_group.
                animals.transform.SetParent(animal_group.transform, false);
                //随机出来的动物精灵
                animals.GetComponent<Image>().sprite = animal_sprites[whatAnimal];
                animals.SetActive(true);
            }
        }


        //检查数字对不对
        public void CheckAnswer(Text text_number)
        {
            //根据答案的值进行判断，如果是正解则加10分，如果答错则减1分（不低于0分）
            if (text_number.text.Equals(right_answer_number.ToString()))
            {
                // Turning on simulation lets the chosen label's body fall; RecoverPos turns it off
                // again.
                text_number.transform.parent.GetComponent<Rigidbody2D>().simulated = true;
                total_score += 10;
                PlayGoodSound();

                //当前游戏成绩设定
                TreatManager.LastGameScore = total_score;
                ui.SetScoreText(total_score.ToString());
                StartCoroutine(GotoNextGame());
            }
            else
            {
                // A wrong pick only costs a point while the score is positive, so the score never
                // drops below zero here.
                if (total_score > 0)
                {
                    total_score -= 1;
                    TreatManager.LastGameScore = total_score;
                    ui.SetScoreText(total_score.ToString());
                }
            }
        }
        //播放正解的声音
        private void PlayGoodSound()
        {
            GoodSound.Play();
        }
        //下一轮游戏
        public IEnumerator GotoNextGame()
        {
            blackPanel.SetActive(true);
            yield return new WaitForSeconds(4);
            // Destroy is deferred to the end of the frame, so removing children inside this loop
            // does not disturb the iteration. The animals that NextGame creates below are not part
            // of it.
            foreach (Transform child in animal_group.transform)
            {
                //随机生成的动物消失
                Destroy(child.gameObject);
            }
            //4个答案重新回复负重状态
            RecoverPos();
            blackPanel.SetActive(false);
            NextGame();
        }
        //恢复负重并回到屏幕上方
        public void RecoverPos()
        {
            for (int i = 0; i < answer_number.Length; i++)
            {
                //文本对象的物理特效为不可启用
                answer_number[i].transform.parent.GetComponent<Rigidbody2D>().simulated = false;
                float x = answer_number[i].transform.parent.GetComponent<RectTransform>().anchoredPosition.x;//原始X
                // Only y is reset; each label keeps its current x.
                answer_number[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, pos_y);
            }
        }

        public void Getlist(int k)
        {
            newlist.Clear();
            // Example: k = 5 gives 3, 4, 5, 6, 7 before shuffling, and k = 2 gives 0 to 4.
            newlist.Add(k - 2);
            newlist.Add(k - 1);
            newlist.Add(k);
            newlist.Add(k + 1);
            newlist.Add(k + 2);
            newlist = Shuffle(newlist);
        }

        public ArrayList Shuffle(ArrayList arr)
        {
            // The shuffle works on a copy, so the caller's list is left unchanged.
            ArrayList newArr = new ArrayList(arr);
            // Two passes of Count random swaps each. first and second may be equal, which makes
            // that swap a no-op.
            for (int k = 0; k < 2; k++)
            {
                for (int i = 0; i < newArr.Count; i++)
                {
                    int first = UnityEngine.Random.Range(0, newArr.Count);
                    int second = UnityEngine.Random.Range(0, newArr.Count);
                    var temp = newArr[first];
                    newArr[first] = newArr[second];
                    newArr[second] = temp;
                    
                }
            }
            return new ArrayList(newArr);
        }
    }
}
