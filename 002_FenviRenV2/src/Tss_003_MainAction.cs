/*
 * Runs a timed bubble-clicking game with a crosshair image that follows the mouse. A click on a
 * "BallSprite" pops it, adds 5 points and plays the good sound, while any other click plays the
 * bad sound. Every 10 hits in a row raise checkData.Alpha by GameParam.sameTimeVal, and any miss
 * lowers it, with the value kept between 0.2 and 1. The colour is then applied according to
 * mainEye. A coroutine that restarts itself counts time_number down once a second and opens the
 * game-over panel at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static FenviRenV2.Engine.TreatManager;


public class Tss_003_MainAction : MonoBehaviour
{
    public GameObject exploder_prefab;

    private int score = 0;
    public Text timeText;

    /// <summary>
    /// This is the countdown in seconds, so 600 gives ten minutes.
    /// </summary>
    public int time_number = 600;

    public Canvas canvas;
    public RectTransform miaozhunjing_obj;

    public GameObject helpTips;
    public AdjuectData checkData;

    //遮罩层透明度
    //打印AlphaColor数值的Text
    public Text alText;
    private Image render;
    public static Tss_003_MainAction Instance;

    /// <summary>
    /// Clicks are handled only while this is true, and Timer sets it to false when time runs out.
    /// </summary>
    public bool isGameOver = true;
    public UIFrameEventAction ui;
    AudioSource as_Good;
    public AudioClip ac_Sound, ac_Bad;

    void InitSound()
    {
        // One AudioSource plays both the good and bad clips, with its volume read from the
        // "Sound_Sound" setting.
        as_Good = this.gameObject.AddComponent<AudioSource>();
        as_Good.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        as_Good.clip = ac_Sound;
    }
    public int index_ColorCtrl = 0;
    public Text textAlpha;
    /// <summary>
    /// Counts hits in a row. On hit 10 the count goes back to 0 and the contrast is raised once, so
    /// a raise comes every tenth hit.
    /// </summary>
    void Good_Index_ColorCtrl()
    {
        index_ColorCtrl += 1;
        if (index_ColorCtrl == 10)
        {
            index_ColorCtrl = 0;
            ColorCtrl(true);
        }
    }

    void ColorCtrl(bool isgood = true)
    {
        // When mainEye is "正常", hits and misses never change the contrast.
        if (checkData.mainEye == "正常") return;
        if (isgood)
        {
            checkData.Alpha += GameParam.sameTimeVal;
        }
        else
        {
            checkData.Alpha -= GameParam.sameTimeVal;
        }
        // The value is clamped. For example, 0.95 plus a step of 0.1 would be 1.05, which is set
        // to 1.
        if (checkData.Alpha > 1)
        {
            checkData.Alpha = 1;
        }
        if (checkData.Alpha < 0.2f)
        {
            checkData.Alpha = 0.2f;
        }
        // Shown as a rounded percentage, so an Alpha of 0.2 reads as 20%.
        textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100f).ToString() + "%";
        SetCol(checkData);
    }

    /// <summary>
    /// For the left-eye cases, the red colorL is stored and applied to the crosshair image. For the
    /// right-eye cases, only colorR is stored and the crosshair is left unchanged.
    /// </summary>
    void SetCol(AdjuectData data)
    {
        if (data.mainEye == "左眼为主导眼" || checkData.mainEye == "左眼被抑制")
        {
            data.colorL = new Color(1, 0, 0, data.Alpha);
            render.color = data.colorL;
        }
        if (data.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
        {
            data.colorR = new Color(0, 1, 1, data.Alpha);
        }
    }
    void Bad_Index_ColorCtrl()
    {
        // A miss breaks the run of hits, so the count to 10 starts over.
        index_ColorCtrl = 0;
        ColorCtrl(false);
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
        // Stopping first makes a clip that is still playing start again from its beginning.
        as_Good.Stop();
        as_Good.Play();
    }

    void Awake()
    {
        InitSound();
        Instance = this;
        // checkData must be set here, before SetCol and before any ball's Start reads
        // Instance.checkData.
        checkData = AdjustSetting("simultaneousvisioncheck");
        // SetCol writes to render, so render must be fetched before SetCol is called.
        render = miaozhunjing_obj.GetComponent<Image>();
        ColorBlueAndRed.checkData = checkData;



        textAlpha.text = TipsController.Text("对比度") + "：" + Mathf.RoundToInt(checkData.Alpha * 100f).ToString() + "%";
        SetCol(checkData);
        ui = UIFrameEventAction.Load(transform.parent);
        ui.SetAllEnables(true);
        ui.SetScoreText(score.ToString());
        ui.EnableGuanKaText = false;
        ui.EnableArrowPad = false;
        ui.EnableFusionPad = false;
    }

    // Use this for initialization
    void Start()
    {
        ui.SetScoreText(score.ToString());
        ui.SetTimeText(time_number.ToString());
        isGameOver = true;
        // Starts the once-a-second countdown.
        StartCoroutine(Timer());
        Cursor.visible = false;
        FilePath.IsPLAY = true;
        Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        // Resets the shared last score, which AddScore then updates on every hit.
        LastGameScore = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //检测鼠标点击泡泡事件

        alText.text = "透明度是:" + checkData.Alpha.ToString();

        //Exoder的跟随
        FollowMouseMove();

        // Clicks over UI elements are ignored. A zero-direction 2D raycast returns the collider
        // found under the mouse point.
        if (EventSystem.current.IsPointerOverGameObject() == false)
            if (Input.GetMouseButtonDown(0) && isGameOver)
            {

                //定义一条射线，从主角相机射出来，经过鼠标点击的屏幕位置
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                //如果射线检测到气泡
                if (hit && hit.collider.gameObject.name.Contains("BallSprite"))
                {

                    GameObject exploder = Instantiate(exploder_prefab);
                    // The explosion effect is placed 0.5 units above the bubble, under the same
                    // parent, and is removed after 1 second.
                    exploder.transform.parent = hit.collider.gameObject.transform.parent;
                    exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);
                    exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                    Destroy(exploder, 1f);
                    Destroy(hit.collider.gameObject);
                    AddScore();
                }
                else
                {
                    PlaySound(false);
                }
            }

    }

    public void FollowMouseMove()
    {
        Vector2 localPoint = Vector2.one;
        // The mouse position is turned into canvas-local coordinates so that the crosshair's
        // anchored position follows the cursor.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
        miaozhunjing_obj.anchoredPosition = localPoint;
    }


    public void AddScore()
    {
        // Every hit is worth 5 points.
        score += 5;
        PlaySound(true);
        LastGameScore = score;
        ui.SetScoreText(score.ToString());
    }


    public IEnumerator Timer()
    {
        // WaitForSeconds runs on scaled time, so the countdown stops while timeScale is 0.
        yield return new WaitForSeconds(1);
        if (time_number <= 0)
        {
            print("game over");
            ui.OpenGameoverPanel();
            isGameOver = false;
            Cursor.visible = true;
        }
        else
        {
            time_number--;
            timeText.text = time_number.ToString();
            ui.SetTimeText(time_number.ToString());
            StartCoroutine(Timer());
        }
    }


    public void OpenHelpTips()
    {
        helpTips.SetActive(true);
        // Setting timeScale to 0 also freezes the countdown and the bubble physics until
        // CloseHelpTips sets it back to 1.
        Time.timeScale = 0;
    }
    public void CloseHelpTips()
    {
        helpTips.SetActive(false);
        Time.timeScale = 1;
    }

}
