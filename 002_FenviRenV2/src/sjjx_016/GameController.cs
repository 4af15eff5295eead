/*
 * Runs a staged direction-answer game on a 180-second clock. Image_Int and Image_FalseInt move one
 * stage up or down. Each rescales every item in gameObjects, re-adds Game_Manager so each item
 * shows a new random child, and hands the single Input_manager to the first item. NextAddClick and
 * LastAddClick set YesAdd first, so the Input_manager being removed does not pass input on by
 * itself. Update counts time with deltaTime and opens the game-over panel once at zero. It also
 * clamps the score at 0 and rewrites the time, score and stage labels every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
namespace sjjx_016
{
    public class GameController : MonoBehaviour
    {
        public AudioClip[] audio;
        private float timer = 180f;
        [HideInInspector]
        public bool is_kai = true;

        public static GameController instans;
        public List<GameObject> gameObjects;
        public Sprite image1;
        public Sprite image2;
        [HideInInspector]
        public int score = 0;
        public int steps;


        public Text Text_time;
        public Text Score_text;
        public Text Score_text1;

        [HideInInspector]
        public bool is_ins = false;

        public Text Jieduan_Text;
        private int Jieduan_Score;

        public GameObject FanYe;

        public AudioSource AudioPlayer;


        public GameObject btnNextPage;
        public GameObject btnPrevPage;

        //UI管理
        public GameObject uiFrame;
        public UIFrameEventAction ui;

        public bool YesAdd;
        private void Start()
        {
            AudioPlayer.volume = float.Parse (Edata.GetData("Sound_Sound", "0"));
            instans = this;
            is_ins = true;
            // This call moves Jieduan_Score from 0 to stage 1 and already applies the first 0.8
            // scaling.
            Image_Int();
            //背景音乐的声音大小设定
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            //音效大小设置
            AudioPlayer.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            FilePath.IsPLAY = true;

            //游戏开始、清空局部当前成绩、以进行新的计算
            TreatManager.LastGameScore = 0;

            //初始化赋值
            ui = uiFrame.GetComponent<UIFrameEventAction>();

            //步数
            steps = 0;
        }

        

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;

                // Once time is up this runs every frame; the game-over panel opens on the first.
                if (is_kai)
                {
                    ui.OpenGameoverPanel();
                }
                is_kai = false;



            }
            // A wrong answer in Input_manager can push score to −1; this clamp restores 0 before
            // the labels are written.
            if (score < 0)
            {
                score = 0;
            }

            //更新UI
            ui.SetTimeText(((int)timer).ToString());
            ui.SetScoreText(score.ToString());
            ui.SetTitleAndValue3(TipsController.Text("关卡"), Jieduan_Score.ToString(),2);
        }


        //图片的初始化
        public void Image_Int()
        {
            Jieduan_Score += 1;
            // Past stage 15 the next-page Button is disabled, so that button by itself can reach
            // stage 16 at most.
            if (Jieduan_Score > 15)
            {
                btnNextPage.GetComponent<Button>().enabled = false;
            }

            for (int i = 0; i < gameObjects.Count; i++)
            {
                // Scale shrinks by 0.8 per stage. After three stages an item is 0.8³ = 0.512 of
                // its size before Start.
                gameObjects[i].transform.localScale *= 0.8f;
            }
            foreach (var item in gameObjects)
            {
                if (item.GetComponent<Game_Manager>() == null)
                {
                    item.AddComponent<Game_Manager>();
                }
                else
                {
                    // The old Game_Manager is replaced rather than kept, so that the new one's
                    // Start runs and picks a fresh random child.
                    Destroy(item.GetComponent<Game_Manager>());
                    item.AddComponent<Game_Manager>();
                }
                if (item.GetComponent<Input_manager>() != null)
                {
                    Destroy(item.GetComponent<Input_manager>());
                }
            }
            // Only the first item gets input. After each answer, Input_manager.OnDisable passes it
            // on to the next sibling.
            gameObjects[0].AddComponent<Input_manager>();
            is_ins = false;
        }

        public void Image_FalseInt()
        {
            // Stage 1 is the floor; below it nothing changes.
            if (Jieduan_Score > 1)
            {
                Jieduan_Score -= 1;
                if(Jieduan_Score <= 15)
                {
                    btnNextPage.GetComponent<Button>().enabled = true;
                }
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    // Dividing by 0.8 undoes one Image_Int scaling.
                    gameObjects[i].transform.localScale /= 0.8f;
                }
                foreach (var item in gameObjects)
                {
                    if (item.GetComponent<Game_Manager>() == null)
                    {
                        item.AddComponent<Game_Manager>();
                    }
                    else
                    {
                        Destroy(item.GetComponent<Game_Manager>());
                        item.AddComponent<Game_Manager>();
                    }
                    if (item.GetComponent<Input_manager>() != null)
                    {
                        Destroy(item.GetComponent<Input_manager>());
                    }
                }
                gameObjects[0].AddComponent<Input_manager>();
                is_ins = false;
            }
        }
        public void NextAddClick()
        {
            YesAdd = true;
            is_ins = true;
            Image_Int();
        }
        public void LastAddClick()
        {
            YesAdd = true;
            is_ins = true;
            Image_FalseInt();
        }
    }

}
