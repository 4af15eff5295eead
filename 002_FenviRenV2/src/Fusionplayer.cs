/*
 * On Awake, loads the frame UI with only its close button and stop tips enabled at sort order 600,
 * and sets the shared scale to 0.8. Each frame then copies that scale into the display material's
 * _VideoBackSize, while the handlers show or hide the rotate tip and open help.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using FenviRenV2.Data;
using FenviRenV2.Engine;
using RenderHeads.Media.AVProVideo;

public class Fusionplayer : MonoBehaviour
{
  public GameObject rotateTip;
  public UIFrameEventAction ui;
  public MaterialSetter setter;
  public DisplayUGUI displayUGUI;

  private void Awake()
  {
    ui = UIFrameEventAction.Load(this.transform);
    ui.SetAllEnables(false);
    ui.EnableCloseBtn = true;
    ui.EnableStopTips = true;
    ui.GetComponent<Canvas>().sortingOrder = 600;
    setter.scaler = 0.8f;
  }

  private void Start()
  {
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
