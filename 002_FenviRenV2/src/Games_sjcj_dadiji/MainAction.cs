/*
 * Runs a 2D click-to-pop round. A UI crosshair follows the mouse each frame. A left click over a
 * collider whose object name contains "BallSprite" swaps that object for a short-lived explosion
 * and adds two points. A self-restarting one-second coroutine counts time_number down. Once it has
 * hit zero, the coroutine opens the game-over panel and clears isGameOver, and clicks stop scoring
 * after that. The score goes both to the UI and to TreatManager.LastGameScore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using DG.Tweening;

namespace Games_sjcj_dadiji
{
    public class MainAction : MonoBehaviour
    {

        //倒计时时间
        public int time_number = 120;
        public GameObject exploder_prefab;
        //分数
        int score;

        private void Start()
        { 
            TreatManager.LastGameScore = 0;
            score = 0;
            ui.SetScoreText("0" );
            ui.SetTimeText(time_number .ToString ());
            isGameOver = true;
            StartCoroutine(Timer());
            Cursor.visible = false;
            Camera.main.GetComponent<AudioSource>().volume = float.Parse (Edata.GetData("Sound_BG", "0")) ;
            FilePath.IsPLAY = true;

        }
        private void Update()
        {
            FollowMouseMove();
            if (Input.GetMouseButtonDown(0))
            {
                if (isGameOver)
                {
                    // A ray with zero direction returns the collider lying under the clicked world
                    // point, if there is one.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit)
                    {
                        if (hit.collider.gameObject.name.Contains("BallSprite"))
                        {
                            GameObject new_exploder = Instantiate(exploder_prefab);
                            // The explosion is parented to the ball's parent, not the ball,
                            // because the ball is destroyed a few lines below and would take its
                            // children with it.
                            new_exploder.transform.parent = hit.collider.gameObject.transform.parent;
                            new_exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, .5f, 0);
                            new_exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                            Destroy(new_exploder, 1f);
                            Destroy(hit.collider.gameObject);


                            AddScore();
                        }
                    }
                }
            }
        }

        public Canvas canvas;
        public RectTransform miaozhunjing_obj;

        public void FollowMouseMove()
        {
            Vector2 localPos = Vector2.one;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPos);
            miaozhunjing_obj.anchoredPosition = localPos;
        }


        //游戏是否结束
        public bool isGameOver = true;


        public void AddScore()
        {
            score += 2;
            ui.SetScoreText (score .ToString ());
            TreatManager.LastGameScore = score;
            
        }

        
        //倒计时
        public IEnumerator Timer()
        {
            yield return new WaitForSeconds(1);
            // The zero check comes before the decrement. Starting from 120, the display reaches 0
            // after 120 ticks and game over follows one tick later, about 121 seconds in.
            if (time_number <= 0)
            {
                print("game over");
                ui.OpenGameoverPanel();
                isGameOver = false;
            }
            else
            {
                time_number -= 1;
                ui.SetTimeText(time_number.ToString());
                StartCoroutine(Timer());
            }
        }


        public GameObject helpTips;
        public void OpenHelpTips()
        {
            helpTips.SetActive(true);
            // WaitForSeconds runs on scaled time, so freezing timeScale here also pauses the
            // countdown until CloseHelpTips sets it back to 1.
            Time.timeScale = 0;
        }
        public void CloseHelpTips()
        {
            helpTips.SetActive(false);
            Time.timeScale = 1;
        }

        public UIFrameEventAction ui;
    }
}
