/*
 * Runs one of four external-screen training modes through the static VideoScreen API, picked by
 * curr_model, with unknown values wired as mode 1. Start attaches the matching Screen* method to
 * the shared video-screen button and replays the saved screen angle; a click registers the mode's
 * parameter and exit callbacks on VideoScreen and starts training. Each frame, Update shuts
 * playback down once TreatManager.UseTime is used up. While training runs, it feeds MoveManager
 * offsets and keys in mode 2 and switches the band sequence every 15 seconds in mode 4. Screen
 * angle steps are saved through Edata under one key per mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenviRenV2.Engine;
using RenderHeads.Media.AVProVideo;
using DG.Tweening;

public class VideoPlayer : MonoBehaviour
{
    public MoveManager move;
    public Stimulationplayer stimulationplayer;
    public AudioClip btnClip;
    public UnityEngine.UI.Toggle toggleStart;

    public RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;
    public DisplayUGUI displayUGUI;
    public GameObject blackMask;

    private void Start()
    {
        // Keyboard speed control is off by default; mode 2 turns it back on when wiring the button
        // below.
        if (move != null)
            move.enableKeyBoard = false;//注视点刷新模式下 速度控制为手动 无法键盘调节
        Application.targetFrameRate = 60;
        if(GetVideoFile.getVideoFile.btnVideoScreen != null)
        {
            UnityEngine.UI.Button btn = GetVideoFile.getVideoFile.btnVideoScreen;
            // Clears earlier listeners on the shared button, so a click starts only the mode
            // chosen here.
            btn.onClick.RemoveAllListeners();

            switch (this.curr_model)
            {
                case 1:
                    btn.onClick.AddListener(ScreenSimultaneous);
                    break;
                case 2:
                    btn.onClick.AddListener(ScreenFusion);
                    // Mode 2 starts in automatic stepping with a 5-second stop time, zeroed
                    // offsets and the SanKai/JiHe switches copied from GameParam.
                    move.enableKeyBoard = true;
                    move.stopTime = 5.0f;
                    move.state = 0;
                    move.offset = 0;
                    move.offsetBG = 0;
                    move.isAuto = true;
                    move.bl_SanKai = GameParam.bl_SanKai;
                    move.bl_JiHe = GameParam.bl_JiHe;
                    break;
                case 3:
                    btn.onClick.AddListener(ScreenStereopsis);
                    break;
                case 4:
                    btn.onClick.AddListener(ScreenStimulation);
                    break;
                default:
                    btn.onClick.AddListener(ScreenSimultaneous);
                    break;
            }
        }
        else
        {
            Debug.Log("GetVideoFile.getVideoFile.btnVideoScreen == NULL !!!");
        }

        //恢复屏幕视角
        string keyName = "";
        switch (curr_model)
        {
            case 1:
                keyName = "ScreenAngleState1";
                break;
            case 2:
                keyName = "ScreenAngleState2";
                break;
            case 3:
                keyName = "ScreenAngleState3";
                break;
            case 4:
                keyName = "ScreenAngleState4";
                break;
        }
        string stateVal = Edata.GetData(keyName, "-1");
        if (stateVal != "-1")
        {
            int count = 0;
            if (int.TryParse(stateVal, out count))
            {
                // AdaptScreenAngle saves the state it had before stepping, so a saved count needs
                // count + 1 calls from 0: a saved "2" runs three calls, 0→1→2→3, and leaves "2"
                // saved again.
                for (int i = 0; i <= count; i++)
                {
                    AdaptScreenAngle();
                }
            }
        }
    }

    /// <summary>
    /// Training mode 1–4; it picks the button handler, the angle key, the parameter callback and
    /// the Update branches.
    /// </summary>
    public int curr_model;//当前模式

    /// <summary>
    /// Band sequence number in mode 4, cycling 1 to 8.
    /// </summary>
    public int curr_band;//当前序列

    /// <summary>
    /// Band colour index in mode 4, cycling 0 to 2.
    /// </summary>
    public int curr_band_color = 0;//当前序列颜色

    /// <summary>
    /// Seconds accumulated towards the next 15-second band switch.
    /// </summary>
    public float time_band = 0.0f;//序列播放时间

    public float time_band_color = 0.0f;//序列播放颜色时间

    /// <summary>
    /// Volume passed to PlayAudio for the button clip.
    /// </summary>
    public float volume_sound;

    private void Update()
    {
        if (TreatManager.UseTime <= 0.0f)
        {
            // ExitTrain and StopCounting run only while isStarted is true; closing the video and
            // showing the mask run on every frame once time is used up.
            if (VideoScreen.isStarted)
            {
                VideoScreen.ExitTrain();

                StartCoroutine(StopCounting());
                
            }

            try
            {
                // A missing or failing player is logged rather than stopping the frame.
                mediaPlayer.CloseVideo();
                if (blackMask != null)
                {
                    blackMask.SetActive(true);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex);
            }

            return;
        }
        else
        {
            //检查是否处于游戏训练状态
            if (!VideoScreen.isStarted)
            {
                return;
            }
        }

        if (curr_model == 2)
        {
            // Sends the current MoveManager offsets every frame, then maps key presses to
            // MoveManager buttons; in automatic mode no key release is sent, so only presses reach
            // it.
            if (move != null)
            {
                //传递镜片分离角度参数
                VideoScreen.SetParam(VideoScreen.C02_BR02_OFFSET, move.offset);
                VideoScreen.SetParam(VideoScreen.C02_BR02_OFFSET_BG, move.offsetBG);

                //合视训练三开合键盘输入控制
                if (VideoScreen.GetKeUpPress() == 1)
                {
                    move.BtnSanKaiDown();
                }
                else if (!move.isAuto)
                {
                    move.BtnSanKaiUp();
                }

                //合视训练聚合键盘输入控制
                if (VideoScreen.GetKeDownPress() == 1)
                {
                    move.BtnJiHeDown();
                }
                else if (!move.isAuto)
                {
                    move.BtnJiHeUp();
                }
            }
        }

        if (curr_model == 4)
        {
            time_band += Time.deltaTime;
            // Subtracting 15 instead of zeroing keeps the leftover time so switches stay 15
            // seconds apart: 15.02 s leaves 0.02 s.
            if (time_band >= 15)
            {
                time_band -= 15;

                //切换序列
                curr_band += 1;
                // Band 8 wraps to 1 and colour 2 wraps to 0, and both move on together at every
                // switch.
                if (curr_band > 8)
                {
                    curr_band = 1;
                }
                VideoScreen.SetModel(VideoScreen.C02_BAND, curr_band);


                //切换颜色
                curr_band_color += 1;
                if (curr_band_color > 2)
                {
                    curr_band_color = 0;
                }
                VideoScreen.SetModel(VideoScreen.C02_BAND_COL_NUM, curr_band_color);

                // Random.Range with int bounds excludes the upper one, so the band type is 0 or 1.
                int rand = Random.Range(0, 2);
                Debug.Log("C02_BAND_TYPE: " + rand);
                VideoScreen.SetModel(VideoScreen.C02_BAND_TYPE, rand);
            }
        }
    }

    public void ScreenSimultaneous()
    {
        // Each Screen* method overwrites the static VideoScreen callbacks, so the last mode
        // started owns the parameter and exit callbacks.
        VideoScreen.CbSetParam = SetParamSimultaneous;
        VideoScreen.CbExit = CallBackExit;

        VideoScreen.StartTrain();
    }

    public void ScreenFusion()
    {
        VideoScreen.CbSetParam = SetParamFusion;
        VideoScreen.CbExit = CallBackExit;
        // Only this mode sets the Enter and A release callbacks here; the other modes leave any
        // earlier values in place.
        VideoScreen.CbEnter_Release = Enter_Release;
        VideoScreen.CbA_Release = BtnA_Release;

        // Resets MoveManager to the start of its automatic sequence before training begins.
        BtnSanKaiJiHeClick();
        TipsController.StopPlay();
        VideoScreen.StartTrain();
    }

    public void ScreenStereopsis()
    {
        VideoScreen.CbSetParam = SetParamStereopsis;
        VideoScreen.CbExit = CallBackExit;

        VideoScreen.StartTrain();
    }

    public void ScreenStimulation()
    {
        VideoScreen.CbSetParam = SetParamStimulation;
        VideoScreen.CbExit = CallBackExit;

        // Restarts the band cycle, so SetParamStimulation sends band 1, colour 0.
        curr_band = 1;
        curr_band_color = 0;

        VideoScreen.StartTrain();
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string SetParamSimultaneous(string s)
    {
        // Invoked through VideoScreen.CbSetParam after ScreenSimultaneous registers it; alpha and
        // brightness come from the simultaneous-vision adjustment.
        TreatManager.AdjuectData checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
        VideoScreen.SetParam(VideoScreen.C02_MODEL, 1);//设备串口定义的训练模式
        VideoScreen.SetParam(VideoScreen.C02_BR01_ALPHA, checkData.Alpha);//屏幕透明度
        VideoScreen.SetParam(VideoScreen.C02_SCALE, 0.65f);//像素/厘米系数
        VideoScreen.SetParam(VideoScreen.C02_BAND_E, checkData.E);//RGB亮度调节
        SetParamLang();

        return "0";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string SetParamFusion(string s)
    {
        // Drops any OnState7 handler left on MoveManager.
        move.OnState7 = null;

        TreatManager.AdjuectData checkData = TreatManager.AdjustSetting("fusioncheck");
        VideoScreen.SetParam(VideoScreen.C02_MODEL, 2);//设备串口定义的训练模式
        VideoScreen.SetParam(VideoScreen.C02_SCALE, 0.65f);//像素/厘米系数
        SetParamLang();

        return "0";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string SetParamStereopsis(string s)
    {
        // The disparity pixels are sent negated as the offset, with a fixed background offset of
        // 20: disPix 12 sends -12.
        TreatManager.AdjuectData checkData = TreatManager.AdjustSetting("stereopsischeck");
        VideoScreen.SetParam(VideoScreen.C02_MODEL, 3);//设备串口定义的训练模式
        VideoScreen.SetParam(VideoScreen.C02_SCALE, 0.65f);//像素/厘米系数

        //设置视差参数
        VideoScreen.SetParam(VideoScreen.C02_BR02_OFFSET, -checkData.disPix);
        VideoScreen.SetParam(VideoScreen.C02_BR02_OFFSET_BG, 20);

        SetParamLang();

        return "0";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string SetParamStimulation(string s)
    {
        // Brightness falls back to 45 when no Stimulationplayer is assigned.
        float E = 45;
        if (stimulationplayer != null)
        {
            E = stimulationplayer.E;
        }

        TreatManager.AdjuectData checkData = TreatManager.AdjustSetting("visualchack");
        VideoScreen.SetParam(VideoScreen.C02_MODEL, 4);//设备串口定义的训练模式
        VideoScreen.SetParam(VideoScreen.C02_BAND_E, E);//RGB亮度调节
        // SetModel sends the band and colour set by ScreenStimulation or by the latest Update
        // switch.
        VideoScreen.SetModel(VideoScreen.C02_BAND, curr_band);
        VideoScreen.SetModel(VideoScreen.C02_BAND_COL_NUM, curr_band_color);
        SetParamLang();

        return "0";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string CallBackExit(string s)
    {
        Debug.Log("CallBackExit");

        // Marks playback stopped and restores the window titled BeiShiYou to maximised.
        FilePath.IsPLAY = false;

        VideoScreen.ShowWindow(VideoScreen.FindWindow(null, "BeiShiYou"), VideoScreen.SW_SHOWMAXIMIZED);

        return "1";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string Enter_Release(string s)
    {
        Debug.Log("Enter_Release");
        // The Enter release restarts the MoveManager sequence and plays the prompt to tap the
        // smiley when the picture splits in two.
        SmalieClick();

        return "1";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string Btn1_Release(string s)
    {
        Debug.Log("1_Release");

        return "1";
    }
    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string Btn2_Release(string s)
    {
        Debug.Log("2_Release");

        return "1";
    }
    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string Btn3_Release(string s)
    {
        Debug.Log("3_Release");

        return "1";
    }

    [AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
    public string BtnA_Release(string s)
    {
        Debug.Log("A_Release");

        // The A release restarts fusion from the beginning of the automatic sequence.
        BtnSanKaiJiHeClick();

        return "1";
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    /// <returns></returns>
    public IEnumerator StopCounting()
    {
        // Waits one second after exit before clearing IsPLAY.
        yield return new WaitForSeconds(1);
        FilePath.IsPLAY = false;
    }

    public void BtnSanKaiJiHeClick()
    {
        // Puts MoveManager back to its starting point: automatic, scale 1, zero offsets, model 3
        // and no stop time.
        FilePath.IsPLAY = true;

        move.scale = 1.0f;
        move.isAuto = true;

        move.offset = 0.0f;
        move.offsetBG = 0.0f;

        move.model = 3;

        move.isContinue = true;

        move.stopTime = 0.0f;
        // The queue is rebuilt before Dequeue so the first state comes from the fresh sequence,
        // and InitMaxValue runs after the state is set.
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        move.InitMaxValue();
    }

    public void OnState7()
    {
    }

    public void SmalieClick()
    {
        move.ButtonReset();
        move.InitQueue();
        move.state = move.stateQueue.Dequeue();
        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
    }

    public void PlayAudio()
    {
        // Plays at the main camera's position, so Camera.main must exist.
        AudioSource.PlayClipAtPoint(btnClip, Camera.main.transform.position, volume_sound);
    }

    public void ToogleStartValueChanged()
    {
        PlayAudio();


        // Turning on re-enables the display and resumes the player and MoveManager; turning off
        // pauses both but leaves the display enabled.
        if (toggleStart.isOn)
        {
            displayUGUI.enabled = true;
            FilePath.IsPLAY = true;
            move.pause = false;
            mediaPlayer.Play();
            
        }
        else
        {
            FilePath.IsPLAY = false;
            move.pause = true;
            mediaPlayer.Pause();
        }
    }

    public RectTransform rect;

    /// <summary>
    /// Step counter for the angle cycle: modes 1 and 4 go 0–4 and back to 0, and modes 2 and 3 go
    /// 0–3.
    /// </summary>
    int ScreenAngleState = 0;

    /// <summary>
    /// 调整屏幕角度
    /// </summary>
    public void AdaptScreenAngle()
    {
        // Other model values change nothing.
        if (this.curr_model == 1)
        {
            AdaptScreenAngleModel1();
        }
        else if (this.curr_model == 2)
        {
            AdaptScreenAngleModel2();
        }
        else if (this.curr_model == 3)
        {
            AdaptScreenAngleModel3();
        }
        else if (this.curr_model == 4)
        {
            AdaptScreenAngleModel4();
        }
    }

    private void AdaptScreenAngleModel1()
    {
        Material _avp = rect.gameObject.GetComponent<ApplyToMaterial>()._material;

        // The value saved is the state before this step, which is why Start replays one extra
        // call.
        Edata.SetData("ScreenAngleState1", ScreenAngleState.ToString());

        if (ScreenAngleState == 0)
        {
            // Each step tweens the rect over one second; steps into 3 and 4 use a Z rotation of
            // 180 and swap the red and cyan channels, and the step back to 0 restores red left,
            // cyan right.
            rect.DORotate(new Vector3(0, 0, 0), 1f);
            ScreenAngleState = 1;

            _avp.SetColor("_ColorL", Color.red);
            _avp.SetColor("_ColorR", Color.cyan);
        }
        else if (ScreenAngleState == 1)
        {
            rect.DORotate(new Vector3(180, 0, 0), 1f);
            ScreenAngleState = 2;

            _avp.SetColor("_ColorL", Color.red);
            _avp.SetColor("_ColorR", Color.cyan);
        }
        else if (ScreenAngleState == 2)
        {
            rect.DORotate(new Vector3(0, 0, 180), 1f);
            ScreenAngleState = 3;

            _avp.SetColor("_ColorL", Color.cyan);
            _avp.SetColor("_ColorR", Color.red);
        }
        else if (ScreenAngleState == 3)
        {
            rect.DORotate(new Vector3(180, 0, 180), 1f);
            ScreenAngleState = 4;

            _avp.SetColor("_ColorL", Color.cyan);
            _avp.SetColor("_ColorR", Color.red);
        }
        else if (ScreenAngleState == 4)
        {
            rect.DORotate(new Vector3(0, 0, 0), 1f);
            ScreenAngleState = 0;

            _avp.SetColor("_ColorL", Color.red);
            _avp.SetColor("_ColorR", Color.cyan);
        }
    }

    private void AdaptScreenAngleModel2()
    {
        Material _avp = rect.gameObject.GetComponent<DisplayUGUI>().material;

        // The X rotation alternates with every step, while _Angle is 0 for steps into 1 and 0 and
        // 2 for steps into 2 and 3.
        Edata.SetData("ScreenAngleState2", ScreenAngleState.ToString());

        if (ScreenAngleState == 0)
        {
            ScreenAngleState = 1;
            _avp.SetFloat("_Angle", 0);
            rect.DORotate(new Vector3(180, 0, 0), 1f);
        }
        else if (ScreenAngleState == 1)
        {
            ScreenAngleState = 2;
            _avp.SetFloat("_Angle", 2);
            rect.DORotate(new Vector3(0, 0, 0), 1f);
        }
        else if (ScreenAngleState == 2)
        {
            ScreenAngleState = 3;
            _avp.SetFloat("_Angle", 2);
            rect.DORotate(new Vector3(180, 0, 0), 1f);
        }
        else if (ScreenAngleState == 3)
        {
            ScreenAngleState = 0;
            _avp.SetFloat("_Angle", 0);
            rect.DORotate(new Vector3(0, 0, 0), 1f);
        }
    }

    private void AdaptScreenAngleModel3()
    {
        Material _avp = rect.gameObject.GetComponent<DisplayUGUI>().material;

        // Same cycle and shader values as mode 2.
        Edata.SetData("ScreenAngleState3", ScreenAngleState.ToString());

        if (ScreenAngleState == 0)
        {
            ScreenAngleState = 1;
            _avp.SetFloat("_Angle", 0);
            rect.DORotate(new Vector3(180, 0, 0), 1f);
        }
        else if (ScreenAngleState == 1)
        {
            ScreenAngleState = 2;
            _avp.SetFloat("_Angle", 2);
            rect.DORotate(new Vector3(0, 0, 0), 1f);
        }
        else if (ScreenAngleState == 2)
        {
            ScreenAngleState = 3;
            _avp.SetFloat("_Angle", 2);
            rect.DORotate(new Vector3(180, 0, 0), 1f);
        }
        else if (ScreenAngleState == 3)
        {
            ScreenAngleState = 0;
            _avp.SetFloat("_Angle", 0);
            rect.DORotate(new Vector3(0, 0, 0), 1f);
        }
    }

    private void AdaptScreenAngleModel4()
    {
        // Same five rotations as mode 1, without touching the material colours.
        Edata.SetData("ScreenAngleState4", ScreenAngleState.ToString());

        if (ScreenAngleState == 0)
        {
            rect.DORotate(new Vector3(0, 0, 0), 1f);
            ScreenAngleState = 1;
        }
        else if (ScreenAngleState == 1)
        {
            rect.DORotate(new Vector3(180, 0, 0), 1f);
            ScreenAngleState = 2;
        }
        else if (ScreenAngleState == 2)
        {
            rect.DORotate(new Vector3(0, 0, 180), 1f);
            ScreenAngleState = 3;
        }
        else if (ScreenAngleState == 3)
        {
            rect.DORotate(new Vector3(180, 0, 180), 1f);
            ScreenAngleState = 4;
        }
        else if (ScreenAngleState == 4)
        {
            rect.DORotate(new Vector3(0, 0, 0), 1f);
            ScreenAngleState = 0;
        }
    }

    void SetParamLang()
    {
        // Only "en" selects English (2); "cn" and any other key send 1.
        switch (TipsController.curr_words_key)
        {
            case "cn":
                VideoScreen.SetParam(VideoScreen.C02_LANG, 1);//1-中文ChineseSimplified 2-英文English
                break;
            case "en":
                VideoScreen.SetParam(VideoScreen.C02_LANG, 2);//1-中文ChineseSimplified 2-英文English
                break;
            default:
                VideoScreen.SetParam(VideoScreen.C02_LANG, 1);//1-中文ChineseSimplified 2-英文English
                break;
        }
    }
}
