/*
 * Runs a timed mouse-driven hit game on a UI canvas, where the hammer image cuizi_obj follows the
 * pointer every frame and shows cuizi_hit while the left button is held. CatchCount_Up records
 * each hit by raising Bed_Count or Good_Count and nudging the shared TreatManager.LastGameScore up
 * or down. It plays GoSound for a Bed hit, or a red flash with badSound otherwise. The countdown
 * and live score only advance once Play is set, which GO does on every Bed hit. When limitTime
 * runs out, Game_End freezes time and fills the final result texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FenviRenV2.Engine;

/// <summary>
/// 游戏结束,时间与分数
/// </summary>
namespace Games_sjjx_007
{
    public class Mole_Manager : MonoBehaviour
    {
        public Canvas canvas;
        public RectTransform cuizi_obj;
        public Sprite cuizi_up;
        public Sprite cuizi_hit;
        public GameObject helpTips;
        [HideInInspector]
        public int Bed_Count = 0;
        [HideInInspector]
        public int Good_Count = 0;
        //总时间
        public float limitTime = 300f;
        
        public Text Final_BedCount;
        public Text Final_GoodCount;
        public Text Final_Score;
        public GameObject Red_Screen;

        public AudioClip GoSound;
        public AudioClip badSound;
        AudioSource as_Bad;
        
        public AudioSource ready;
        [HideInInspector]
        public bool Play = false;
        /// <summary>
        /// Set by Game_End, so Update calls it only once.
        /// </summary>
        bool End = false;
        public UIFrameEventAction ui;
        // Use this for initialization
        void Awake()
        {
            ready.volume = Edata.VolSound();
        }
        /// <summary>
        /// limitTime is forced back to 300 seconds here, overriding any Inspector value.
        /// float.Parse throws if a stored volume string is not a number.
        /// </summary>
        void Start()
        {
            cuizi_obj.gameObject.SetActive(true);
            Cursor.visible = true;
            limitTime = 300f;
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            ui.SetTimeText(limitTime.ToString());
            TreatManager.LastGameScore = 0;
            as_Bad = gameObject.AddComponent<AudioSource>();
            as_Bad.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            as_Bad.clip = badSound;
        }
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                cuizi_obj.GetComponent<Image>().sprite = cuizi_hit;
            }
            if (Input.GetMouseButtonUp(0))
            {
                cuizi_obj.GetComponent<Image>().sprite = cuizi_up;
            }
            FollowMouseMove();
            // Before Play is set the clock holds at its start value. The live score is Bed_Count
            // minus Good_Count, floored at zero: 3 and 5 shows 0, and 6 and 2 shows 4.
            if (limitTime >= 0 && End == false && Play)
            {
                int number = Bed_Count - Good_Count;
                
                ui.SetScoreText(string.Format("{0}", (number > 0 ? number : 0)));
                limitTime -= Time.deltaTime;
                // The cast truncates, so 12.7 seconds shows as 12.
                int timer = (int)limitTime;
                ui.SetTimeText(timer.ToString());
                
                
            }
            // This check ignores Play, but limitTime only falls while Play is true, so it fires in
            // the frame the countdown crosses zero.
            if (limitTime <= 0 && End == false)
            {
                
                ui.SetTimeText("00:00");
                Game_End();
            }
        }

		/// <summary>
		/// Formats a duration in seconds as text. Convert.ToInt32 first rounds to the nearest whole
		/// second, with ties to even. With hours present the three parts get unit labels; otherwise
		/// minutes and seconds are zero-padded, so 75 gives "01: 15" and 9 gives "00: 09".
		/// </summary>
		public string TrasnforTime(float duration)
		{
			System.TimeSpan t=new System.TimeSpan(0,0,System.Convert.ToInt32(duration));
			string time="";
			if (t.Hours > 0)
			{
				time = t.Hours.ToString() + "小时 " + t.Minutes.ToString() + "分钟 " + t.Seconds.ToString() + "秒";
			}
			if (t.Hours == 0 && t.Minutes > 0)
			{
                if(t.Minutes >=10)
                {
                    if (t.Seconds >= 10)
                        time = t.Minutes.ToString() + ": " + t.Seconds.ToString();
                    else
                        time = t.Minutes.ToString() + ": 0" + t.Seconds.ToString();

                }
                else
                {
                    if (t.Seconds >= 10)
                        time = "0" + t.Minutes.ToString() + ": " + t.Seconds.ToString();
                    else
                        time = "0" + t.Minutes.ToString() + ": 0" + t.Seconds.ToString();

                }

            }
            if(t.Hours==0&&t.Minutes==0)
            {
                if (t.Seconds >= 10)
                    time = "00: " + t.Seconds.ToString();
                else
                    time = "00: 0" + t.Seconds.ToString();

            }
			return time;
		}

		/// <summary>
		/// Uses the AudioSource already on this GameObject, not as_Bad, and re-reads the stored
		/// sound volume on every call.
		/// </summary>
		public void GO()
        {
            Play = true;
            GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            GetComponent<AudioSource>().clip = GoSound;
            GetComponent<AudioSource>().Play();
        }
        /// <summary>
        /// LastGameScore never drops below zero here, while both counts only grow.
        /// </summary>
        public void CatchCount_Up(bool Bed)
        {
            if (Bed)
            {
                Bed_Count++;
                TreatManager.LastGameScore++;
                GO();

            }
            if (!Bed)
            {
                Good_Count++;
                Red_Screen.SetActive(false);
				// Red_Screen is switched off and back on with FadeIn_ing set in between, so it is
				// re-enabled even when it is already showing.
				Red_Screen.GetComponent<Fade>().FadeIn_ing = true;
				Red_Screen.SetActive(true);
                if (TreatManager.LastGameScore > 0)
                    TreatManager.LastGameScore--;
                as_Bad.Stop();
                as_Bad.Play();

			}
        }
        public void Game_End()
        {
            // With timeScale at 0, Time.deltaTime and WaitForSeconds stall, but Update still runs,
            // so the hammer keeps following the mouse. Final_Score is 100 per Bed minus 100 per
            // Good: 7 and 2 give 500, and unlike the live score it can go negative.
            Time.timeScale = 0;

            End = true;
            Final_BedCount.text = string.Format("{0}", Bed_Count);
            Final_GoodCount.text = string.Format("{0}", Good_Count);
            Final_Score.text = string.Format("{0}", (Bed_Count * 100) + (Good_Count * -100));
            ui.OpenGameoverPanel();
        }
        public void QuitGame()
        {
            //游戏结束
            Application.Quit();
        }
        /// <summary>
        /// Pauses the game and hides the hammer. CloseHelpTips only resumes time; the hammer comes
        /// back through DisplayMouse.
        /// </summary>
        public void OpenHelpTips()
        {
            Cursor.visible = true;
            helpTips.SetActive(true);
            cuizi_obj.gameObject.SetActive(false);
            Time.timeScale = 0;
        }
        public void CloseHelpTips()
        {
            helpTips.SetActive(false);
            Time.timeScale = 1;
        }
        public void FollowMouseMove()
        {
            Vector2 movepos = Vector2.one;

            // Maps the screen mouse position into the canvas's local space using
            // canvas.worldCamera, then moves the hammer's parent, so cuizi_obj must sit under a
            // RectTransform parent.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out movepos);

            cuizi_obj.transform.parent.GetComponent<RectTransform>().anchoredPosition = movepos;
        }

        public IEnumerator CuiZiAction()
        {
            cuizi_obj.GetComponent<Image>().sprite = cuizi_hit;
            yield return new WaitForSeconds(0.3f);
            cuizi_obj.GetComponent<Image>().sprite = cuizi_up;
        }
        public void DisplayMouse()
        {
            Cursor.visible = true;
            cuizi_obj.gameObject.SetActive(true);
        }
        public void HideMouse()
        {
			Cursor.visible = true;
			cuizi_obj.gameObject.SetActive(false);
		}
    }
}
