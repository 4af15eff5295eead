/*
 * Plays a chosen video with separate left and right eye colours. Awake loads the saved settings
 * for this exercise, applies their contrast and colours to the material, subscribes to the path
 * and play-success events, and opens the file chooser. The chosen path arrives through
 * Get_Vidoe_Url in StartPlayVideo, which opens the file, broadcasts Vedio_Play_Success so that
 * SetV enables the play toggle, and starts playback after a short pause. Update refreshes the time
 * label, hides the bottom menu after five seconds without input, and copies the shared scale into
 * the material. The contrast buttons move alpha in 0.02 steps between 0.2 and 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using NativeGalleryNamespace;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

using FenviRenV2;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using static FenviRenV2.Engine.TreatManager;
using ErrorCode = FenviRenV2.Data.ErrorCode;

public class Simultaneousplayer : MonoBehaviour
{
  public Text textAlpha;
  public Text textPlayTime;
  public Toggle togglePlay;
  public Button btnAddAlpha;
  public Button btnMinusAlpha;
  public Button btnStop;
  public Button btnOpenFile;
  public Button btnShrink;
  public Button btnMagnify;
  public Slider sliderProgress;
  public GameObject menu;
  public MediaPlayer player;
  public ApplyToMaterial content;
  public MaterialSetter setter;
  public GameObject rotateTip;
  public UIFrameEventAction ui;

  private TreatManager.AdjuectData adjuectData;
  /// <summary>
  /// Seconds without input before the menu slides away. idleTimeRemain counts down from this value
  /// and is reset by any input or by a newly opened video.
  /// </summary>
  private float idleTime = 5f;
  private float idleTimeRemain = 5f;
  private float alpha = 1f;
  private float videoBackSize = 0.9f;
  private string videoPath;
  private float currentTime;
  private float allTime;
  private bool isIdle;

  private void Awake()
  {
    ui = UIFrameEventAction.Load(this.transform);
    ui.SetAllEnables(false);
    ui.EnableCloseBtn = true;
    ui.EnableStopTips = true;
    ui.GetComponent<Canvas>().sortingOrder = 600;
    // Its Alpha, colorL, colorR and mainEye drive the rest of Awake and the contrast buttons.
    adjuectData = TreatManager.AdjustSetting("simultaneousvisioncheck");
    alpha = this.adjuectData.Alpha;
    textAlpha.text = TipsController.Text("对比度") + "：" + (Mathf.RoundToInt(alpha * 100f)).ToString() + "%";
    // For either of these mainEye values, the contrast cannot be changed, so both contrast buttons
    // are hidden.
    if (adjuectData.mainEye == "正常" || adjuectData.mainEye == "斜视")
    {
      btnAddAlpha.gameObject.SetActive(false);
      btnMinusAlpha.gameObject.SetActive(false);
    }
    this.content._material.SetColor("_ColorL", this.adjuectData.colorL);
    this.content._material.SetColor("_ColorR", this.adjuectData.colorR);
    this.content._material.SetFloat("_VideoBackSize", 0.9f);
    // The toggle stays disabled until SetV runs on Vedio_Play_Success, which happens only after a
    // video has been opened.
    this.togglePlay.interactable = false;
    // OnDestroy removes these handlers with new but equal delegates, which match because they have
    // the same target and method.
    MonoSingleton<EventCenter>.Instance.AddListener(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new Action<ErrorCode>(this.StartPlayVideo));
    MonoSingleton<EventCenter>.Instance.AddListener(FenviRenV2.Engine.EventType.Vedio_Play_Success, new Action<ErrorCode>(this.SetV));
    if (TreatManager.GetPlatform() == "ANDROID")
      this.content.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    this.isIdle = false;
    // Requests a video at once. The path comes back later through Get_Vidoe_Url.
    ChooseFile();
    setter.scaler = 0.8f;
  }

  private void Update()
  {
    // The label is updated only while playing, and not on the frame a mouse press begins. For
    // example, 75000 ms of 3725000 ms reads 00:01:15/01:02:05.
    if (player != null && player.Control.IsPlaying() && !Input.GetMouseButtonDown(0))
    {
      currentTime = player.Control.GetCurrentTimeMs();
      allTime = player.Info.GetDurationMs();
      TimeSpan playedSpan = TimeSpan.FromMilliseconds(currentTime);
      TimeSpan durationSpan = TimeSpan.FromMilliseconds(allTime);
      textPlayTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}/{3:D2}:{4:D2}:{5:D2}", playedSpan.Hours, playedSpan.Minutes, playedSpan.Seconds, durationSpan.Hours, durationSpan.Minutes, durationSpan.Seconds);
    }

    // Any key, a held mouse button, or mouse movement above 0.05 on either axis counts as
    // activity. It resets the countdown and slides a hidden menu back up over one second.
    if (Input.anyKey || Input.GetMouseButton(0) || Mathf.Abs(Input.GetAxis("Mouse X")) > 0.05 || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.05)
    {
      this.idleTimeRemain = this.idleTime;
      if (this.isIdle)
      {
        this.menu.GetComponent<RectTransform>().DOAnchorPosY(0f, 1f);
        this.isIdle = false;
      }
    }
    else
    {
      // Counts down with the frame time, so the menu hides after 5 s whatever the frame rate.
      this.idleTimeRemain -= Time.deltaTime;
      if (this.idleTimeRemain < 0f && !this.isIdle)
      {
        // Slides the menu 100 units down over one second. isIdle keeps the tween from being
        // restarted on every later idle frame.
        this.menu.GetComponent<RectTransform>().DOAnchorPosY(-100f, 1f);
        this.isIdle = true;
      }
    }

    this.content._material.SetFloat("_VideoBackSize", setter.scaler);
  }

  private void OnDestroy()
  {
    MonoSingleton<EventCenter>.Instance.RemoveListener(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new Action<ErrorCode>(this.StartPlayVideo));
    MonoSingleton<EventCenter>.Instance.RemoveListener(FenviRenV2.Engine.EventType.Vedio_Play_Success, new Action<ErrorCode>(this.SetV));
  }

  public void OnBtnAddClick()
  {
    // Raises the contrast by 2 percent, capped at 1. For example, 0.99 becomes 1.01, is clamped to
    // 1 and shows 100%. SetColor receives adjuectData by reference, and its colorL and colorR are
    // then written to the material.
    this.alpha += 0.02f;
    if (this.alpha > 1f)
      this.alpha = 1f;
    this.adjuectData.Alpha = this.alpha;
    TreatManager.SetColor(ref this.adjuectData);
    this.content._material.SetColor("_ColorL", this.adjuectData.colorL);
    this.content._material.SetColor("_ColorR", this.adjuectData.colorR);
    this.textAlpha.text = TipsController.Text("对比度") + "：" + (Mathf.RoundToInt(this.alpha * 100f)).ToString() + "%";
  }

  public void OnBtnMinusClick()
  {
    // Lowers the contrast by 2 percent, with a floor of 0.2. For example, 0.21 becomes 0.19, is
    // clamped to 0.2 and shows 20%.
    this.alpha -= 0.02f;
    if (this.alpha < 0.2f)
      this.alpha = 0.2f;
    this.adjuectData.Alpha = this.alpha;
    TreatManager.SetColor(ref this.adjuectData);
    this.content._material.SetColor("_ColorL", this.adjuectData.colorL);
    this.content._material.SetColor("_ColorR", this.adjuectData.colorR);
    this.textAlpha.text = TipsController.Text("对比度") + "：" + (Mathf.RoundToInt(this.alpha * 100f)).ToString() + "%";
  }

  public void OnSliderProgressValueChanged(float progress)
  {
    // Only a change on the frame a mouse press begins seeks. Progress is a 0 to 1 fraction of the
    // duration in ms.
    if (!Input.GetMouseButtonDown(0))
      return;
    // progress is a 0 to 1 fraction. For example 0.5 of a 120000 ms video seeks to 60000 ms.
    this.player.Control.Seek(progress * this.player.Info.GetDurationMs());
  }

  public void OnTogglePlayChanged()
  {
    if (this.togglePlay.isOn)
    {
      this.player.Play();
    }
    else
    {
      this.player.Pause();
    }
  }

  public void OnBtnHelpClick()
  {
    ui.OpenHelpTips();
  }

  /// <summary>
  /// Play(true) needs a path and restarts playback through PlayVideo, and Play(false) pauses. Both
  /// set the toggle, and FilePath.IsPLAY records the state. With an empty path, Play(true) returns
  /// early and IsPLAY is not changed.
  /// </summary>
  public void Play(bool isPlay)
  {
    if (isPlay)
    {
      if (string.IsNullOrEmpty(this.videoPath))
        return;
      this.togglePlay.isOn = isPlay;
      this.StartCoroutine(this.PlayVideo());
    }
    else
    {
      this.togglePlay.isOn = isPlay;
      this.player.Pause();
    }
    FilePath.IsPLAY = isPlay;
  }

  /// <summary>
  /// WaitForSeconds counts scaled time, so the delayed Play waits for as long as Time.timeScale is
  /// 0.
  /// </summary>
  private IEnumerator PlayVideo()
  {
    player.Pause();
    yield return new WaitForSeconds(0.5f);
    player.Play();
  }

  public void Stop()
  {
    Play(false);
  }

  /// <summary>
  /// Pauses first, then asks GetVideoFile for a video with index 0. The path returns through
  /// Get_Vidoe_Url.
  /// </summary>
  public void ChooseFile()
  {
    this.Play(false);
    GetVideoFile.getVideoFile.GetVideoUrl(0);
  }

  public void SetV(ErrorCode code)
  {
    this.togglePlay.interactable = true;
  }

  /// <summary>
  /// Handler for Get_Vidoe_Url. The event's msg carries the video path.
  /// </summary>
  public void StartPlayVideo(ErrorCode code)
  {
    this.videoPath = code.msg;
    this.PlayAAA();
  }

  /// <summary>
  /// Pauses, opens the file, broadcasts Vedio_Play_Success so that SetV enables the toggle, then
  /// plays. The idle timer is reset so the menu stays up for a new video, even when the path is
  /// empty.
  /// </summary>
  public void PlayAAA()
  {
    this.Play(false);
    if (!string.IsNullOrEmpty(this.videoPath))
    {
      Debug.LogError("VideoPath : " + this.videoPath);
      // AbsolutePathOrURL uses the path as given, and the final true asks the player to start once
      // the file has loaded.
      this.player.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, this.videoPath, true);
      MonoSingleton<EventCenter>.Instance.Broadcast(FenviRenV2.Engine.EventType.Vedio_Play_Success, new ErrorCode { msg = this.videoPath });
      this.Play(true);
    }
    this.idleTimeRemain = this.idleTime;
  }

  public void OnRotateTipEnter()
  {
    rotateTip.SetActive(true);
  }

  public void OnRotateTipLeave()
  {
    rotateTip.SetActive(false);
  }

}
