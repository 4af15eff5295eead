/*
 * Runs one round of a timed shooting game, scored by clicking. A reticle object (MiaoZhunQi)
 * follows a joystick, an eye tracker or the mouse. Any collider named with "ObjMove" under the
 * reticle is exploded and scores. Awake loads the shared check data, exposes this component as
 * Instance, tints the reticle and configures the UI canvas. Start launches a 2-second delay,
 * followed by a countdown and a loop that flashes random Bazi objects. Every tenth hit raises the
 * contrast alpha one step within 0.2 to 1. SetCol pushes that alpha into the left/right colours
 * and the reticle's colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
using System;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
namespace Games_tss_005
{
    public class MainAction : MonoBehaviour
    {
        /// <summary>
        /// Remaining seconds; Timer decrements it once per second until it reaches 0.
        /// </summary>
        public int time_number = 180;
        /// <summary>
        /// True while play is running: the hit checks require it, and Timer sets it false when time
        /// runs out.
        /// </summary>
        public bool isGameOver = true;
        public GameObject exploder_prefab;
        private int score;
        public Text timeText;
        public Canvas canvas;
        public GameObject MiaoZhunQi;
        public GameObject helpTips;

        /// <summary>
        /// Objects shown one at a time for one second by CreatorBazi.
        /// </summary>
        public GameObject[] Bazi_objs;
        /// <summary>
        /// Shared with BallAction, which reads it through Instance when its balls are enabled.
        /// </summary>
        public TreatManager.AdjuectData checkData;
        public Text alText;

        private SpriteRenderer render;

        /// <summary>
        /// Set in Awake; the last MainAction to wake wins.
        /// </summary>
        public static MainAction Instance;
        public UIFrameEventAction ui;

        private AudioSource as_Good;
        public AudioClip ac_Sound, ac_Bad;

        /// <summary>
        /// Counts successful hits toward the next contrast step; wraps to 0 every ten.
        /// </summary>
        private int index_ColorCtrl;

        public Text textAlpha;



        void Awake()
        {
            index_ColorCtrl = 0;
            InitSound();

            Instance = this;
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
            // render must be assigned before SetCol, which writes the reticle colour through it.
            render = MiaoZhunQi.GetComponent<SpriteRenderer>();
            SetCol(checkData);

            // Shows alpha as a rounded percentage, e.g. Alpha 0.65 reads as 65%.
            textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100).ToString()+ "%";
            ui = UIFrameEventAction.Load(transform.parent);
            ui.SetAllEnables(true);

            ui.SetScoreText(score.ToString());
            ui.EnableGuanKaText = false;
            ui.EnableArrowPad = false;
            ui.EnableFusionPad = false;

            Canvas uiCanvas = ui.GetComponent<Canvas>();
            // Puts the UI canvas in front of the main camera at distance 3 with sorting order 8.
            uiCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            uiCanvas.worldCamera = Camera.main;
            uiCanvas.planeDistance = 3;

            uiCanvas.sortingOrder = 8;
        }

        private float speed_MiaoZhunQi;

        private bool isActiveJoyStick = false;
        void Start()
        {
            speed_MiaoZhunQi = 4;
            timeText.text = time_number.ToString();
            isGameOver = true;
            StartGame();
            // The hardware cursor is hidden because the reticle replaces it; Timer shows it again
            // at game end.
            Cursor.visible = false;

            FilePath.IsPLAY = true;
            
            // Saved volumes are stored as strings; a missing key falls back to "0", i.e. silent.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            TreatManager.LastGameScore = 0;
        }

        void Update()
        {
            // Input priority is joystick, then eye tracker, then mouse. Joystick input is ignored
            // while the UI reports it owns the joystick.
            if (JoystickWatcher.IsUseJoySticks)
            {
                if (ui.IsActiveJoyStick == false)
                {
                    FollowByJoyStick();
                    HitByJoySticks();
                }
            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {
                BVEyeTracer.IsShowRing = false;
                FollowByEyeTracer();
                HitByEyeTracer();
            }
            else
            {
                FollowByMouse();
                HitByMouse();
            }

            alText.text = "透明度是:" + checkData.Alpha.ToString();
            // Only for the two right-eye values of mainEye does the reticle fade with Alpha. Every
            // other case forces it fully opaque each frame.
            if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                render.color = new Color(render.color.r, render.color.g, render.color.b, checkData.Alpha);
            }
            else
            {
                render.color = new Color(render.color.r, render.color.g, render.color.b, 1);
            }

        }

        private RaycastHit2D hit;

        void HitByMouse()
        {
            if (Input.GetMouseButtonDown(0) && isGameOver)
            {
                // A zero-direction ray is a point query: it returns the collider under the clicked
                // world point, if any.
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                HitBy();
            }
        }

        void HitByJoySticks()
        {
            if( !isGameOver)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                // Joystick fire tests the reticle's position, not the mouse.
                hit = Physics2D.Raycast(MiaoZhunQi.transform.position, Vector2.zero);
                HitBy();
            }
        }

        void HitByEyeTracer()
        {
            if (!isGameOver)
            {
                return;
            }

            // No button is involved: each frame, whatever lies under the gazed-at reticle is hit
            // immediately.
            hit = Physics2D.Raycast(MiaoZhunQi.transform.position, Vector2.zero);
            HitBy();
        }

        private void HitBy()
        {
            if (hit)
            {
                // Only objects whose name contains "ObjMove" count; any other collider is ignored.
                if (hit.collider.gameObject.name.Contains("ObjMove") == true)
                {
                    GameObject exploder = Instantiate(exploder_prefab);
                    // The explosion takes the target's parent and sits 0.5 units above it, so it
                    // survives the target's destruction and lives for one second.
                    exploder.transform.parent = hit.collider.gameObject.transform.parent;
                    exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);

                    AudioSource audioSoucre = exploder.GetComponent<AudioSource>();
                    audioSoucre.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));

                    Destroy(exploder, 1f);
                    Destroy(hit.collider.gameObject);
                    AddScore();
                }
            }
        }

        void FollowByMouse()
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            MiaoZhunQi.transform.position = new Vector3(pos.x, pos.y, 0);
        }
        void FollowByJoyStick()
        {
            Vector3 curenPos = MiaoZhunQi.transform.position;

            float x = 0;
            float y = 0;
            if (JoystickWatcher.IsHandingX)
            {
                // Offset per frame is axis × speed × deltaTime; with speed 4 and deltaTime 0.02, a
                // full deflection moves 0.08 units.
                x = JoystickWatcher.XValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            if (JoystickWatcher.IsHandingY)
            {
                // The Y axis is inverted here, while VValue below is used as is.
                y = -JoystickWatcher.YValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            // Non-zero H/V values override the X/Y offsets computed above.
            if (JoystickWatcher.HValue != 0)
            {
                x = JoystickWatcher.HValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            if (JoystickWatcher.VValue != 0)
            {
                y = JoystickWatcher.VValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            MiaoZhunQi.transform.position = new Vector3(curenPos.x + x, curenPos.y + y, 0);

        }

        void FollowByEyeTracer()
        {

            // The tracer coordinates are treated as screen pixels and converted to world space
            // like the mouse position.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(BVEyeTracer.tracerX, BVEyeTracer.tracerY, 0) );
            MiaoZhunQi.transform.position = new Vector3(pos.x, pos.y, 0);
        }

        /// <summary>
        /// 对比度调整的规则
        /// </summary>
        private void Good_Index_ColorCtrl()
        {
            // On the tenth call the counter wraps to 0 and contrast steps up once, so contrast
            // rises once per ten hits.
            index_ColorCtrl++;
            if( index_ColorCtrl == 10)
            {
                index_ColorCtrl = 0;
                ColorCtrl();
            }
        }

        private void ColorCtrl(bool isgood = true)
        {
            // With a normal mainEye value, contrast is never adjusted.
            if( checkData.mainEye == "正常")
            {
                return;
            }


            if (isgood)
            {
                checkData.Alpha += GameParam.sameTimeVal;
            }
            else
            {
                checkData.Alpha -= GameParam.sameTimeVal;
            }

            // Clamped to [0.2, 1]; e.g. 0.95 plus a step of 0.1 becomes 1.
            if (checkData.Alpha>1)
            {
                checkData.Alpha = 1;
            }
            if(checkData.Alpha < 0.2f)
            {
                checkData.Alpha = 0.2f;
            }
            textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100).ToString() + "%";
            SetCol(checkData);
        }

        

        private void SetCol(TreatManager.AdjuectData data)
        {
            // For left-eye cases the red left colour carries the alpha. For right-eye cases the
            // blue right colour does, and it is also copied onto the reticle.
            if (data.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
            {
                data.colorL = new Color(1, 0, 0, data.Alpha);
                data.colorR = new Color(0, 0, 1, 1);
            }

            if (data.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                data.colorL = new Color(1, 0, 0, 1);
                data.colorR = new Color(0, 0, 1, data.Alpha);

                render.color = data.colorR;
            }
        }


        #region 声音

        /// <summary>
        /// A miss clears the hit streak and lowers contrast one step.
        /// </summary>
        private void Bad_Index_ColorCtrl()
        {
            index_ColorCtrl = 0;
            ColorCtrl(false);
        }


        void InitSound()
        {
            // The source is added at runtime, so its volume is read once from the saved sound
            // setting.
            as_Good = gameObject.AddComponent<AudioSource>();
            as_Good.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            as_Good.clip = ac_Sound;
        }
        void PlaySound(bool isGood)
        {

            if (isGood)
            {
                as_Good.clip = ac_Sound;
                Good_Index_ColorCtrl();
            }
            else
            {
                as_Good.clip = ac_Bad;
                Bad_Index_ColorCtrl();
            }
            // Stop before Play restarts the clip even if the previous one is still sounding.
            as_Good.Stop();
            as_Good.Play();
        }

        #endregion

        public void StartGame()
        {
            StartCoroutine(startGameNow());
        }
        public IEnumerator startGameNow()
        {
            // Gives two seconds before the countdown and the Bazi cycle begin.
            yield return new WaitForSeconds(2);
            StartCoroutine(Timer());
            StartCoroutine(CreatorBazi());
        }


        public void AddScore()
        {
            // Each hit is worth 5 and is mirrored into TreatManager.LastGameScore.
            score += 5;
            PlaySound(true);
            TreatManager.LastGameScore = score;
            ui.SetScoreText(score.ToString());
        }

        public IEnumerator Timer()
        {
            // Each tick restarts this coroutine after one second; with 180 the round ends about
            // 180 s after the initial delay.
            yield return new WaitForSeconds(1);
            time_number--;
            timeText.text = time_number.ToString();
            if (time_number <= 0)
            {
                print("game over");
                ui.OpenGameoverPanel();
                isGameOver = false;
                Cursor.visible = true;
            }
            else
            {
                ui.SetTimeText(time_number.ToString());
                StartCoroutine(Timer());
            }

        }

        /// <summary>
        /// Shows one random Bazi object for 1 s, hides it, pauses 0–1.5 s and starts again. Nothing
        /// in it checks whether the round is over. The same index can repeat, and Bazi_objs must
        /// not be empty.
        /// </summary>
        public IEnumerator CreatorBazi()
        {
            int index = UnityEngine.Random.Range(0, Bazi_objs.Length);
            Bazi_objs[index].SetActive(true);

            yield return new WaitForSeconds(1f);
            Bazi_objs[index].SetActive(false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1.5f));
            StartCoroutine(CreatorBazi());// 递归调用
        }
        private void InitJoySticks()
        {

        }
    }

}
