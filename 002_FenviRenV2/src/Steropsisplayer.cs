/*
 * Plays a chosen video for a stereopsis exercise, shifting the two eye images apart by the saved
 * pixel disparity. Awake sets up the UI frame and reads the offset. Start writes the offsets into
 * the display material, shows the matching angle, subscribes to Get_Vidoe_Url and requests a
 * video, which StartPlayVideo then opens. Update keeps _VideoBackSize equal to the shared scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using FenviRenV2;
using FenviRenV2.Data;
using FenviRenV2.Engine;
using UnityEngine.Events;
using ErrorCode = FenviRenV2.Data.ErrorCode;

public class Steropsisplayer : MonoBehaviour
{
  public GameObject rotateTip;
  public UIFrameEventAction ui;
  public MaterialSetter setter;
  public DisplayUGUI displayUGUI;
  public Text distance;
  private TreatManager.AdjuectData adjustData;
  private float offset;

  private void Awake()
  {
    ui = UIFrameEventAction.Load(this.transform);
    ui.SetAllEnables(false);
    ui.EnableCloseBtn = true;
    ui.EnableStopTips = true;
    ui.GetComponent<Canvas>().sortingOrder = 600;
    setter.scaler = 0.8f;
    adjustData = TreatManager.AdjustSetting("stereopsischeck");
    offset = adjustData.disPix;
  }

  private void Start()
  {
    displayUGUI.material.SetFloat("_VideoBackSize", 0.8f);
    // The eyes are shifted by offset in opposite directions, with a fixed 8 and -8 in the first
    // component. For offset 10, the left gets (8,0,10,0) and the right gets (-8,0,-10,0).
    displayUGUI.material.SetVector("_OffsetL", new Vector4(8f, 0f, offset, 0f));
    displayUGUI.material.SetVector("_OffsetR", new Vector4(-8f, 0f, -offset, 0f));

    // The two opposite shifts add up, so twice the offset is converted to an angle, with 16 as the
    // second argument.
    float degrees = TreatManager.PixToDegInStero(offset * 2f, 16f);
    distance.text = TreatManager.DegToStringInStero(degrees);

    // The picked path comes back through Get_Vidoe_Url to StartPlayVideo.
    MonoSingleton<EventCenter>.Instance.AddListener(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new Action<ErrorCode>(this.StartPlayVideo));
    GetVideoFile.getVideoFile.GetVideoUrl(0);
  }

  private void OnDestroy()
  {
    MonoSingleton<EventCenter>.Instance.RemoveListener(FenviRenV2.Engine.EventType.Get_Vidoe_Url, new Action<ErrorCode>(this.StartPlayVideo));
  }

  public void StartPlayVideo(ErrorCode code)
  {
    displayUGUI.CurrentMediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, code.msg, true);
  }

  private void Update()
  {
    displayUGUI.material.SetFloat("_VideoBackSize", setter.scaler);
  }

  public void OnRotateTipEnter()
  {
    rotateTip.SetActive(true);
  }

  public void OnRotateTipLeave()
  {
    rotateTip.SetActive(false);
  }

  public void OnBtnHelpClick()
  {
    ui.OpenHelpTips();
  }
}
