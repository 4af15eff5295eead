/*
 * Cycles full-screen stimulation patterns sized to the measured vision of the trained eye. Awake
 * fills the static material list once, sets three colours and loads the check data. Start chooses
 * the eye for the current stage, finds the matching vision row, converts its size in millimetres
 * into the pixel parameter E, and starts ChangeMat. ChangeMat swaps in the next material every 15
 * seconds with a random colour and type until OnDestroy clears isChange, while Update sets the
 * view size from the shared scale.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

using FenviRenV2.Data;
using FenviRenV2.Engine;
using RenderHeads.Media.AVProVideo;
using UnityEngine.Events;

public class Stimulationplayer : MonoBehaviour
{
  public GameObject rotateTip;
  public VisualCheck visualCheck;
  public List<Color> colors;
  private int materialIndex;
  /// <summary>
  /// Shared by every instance. It is filled only while null or empty, so later instances reuse the
  /// loaded materials.
  /// </summary>
  public static List<Material> materials;
  public DisplayUGUI displayUGUI;
  public float E = 50f;
  public UIFrameEventAction ui;
  public MaterialSetter setter;
  private TreatManager.AdjuectData checkData;
  private bool isChange = true;

  private void Awake()
  {
    if (materials == null || materials.Count == 0)
    {
      materials = new List<Material>();
      Material circleBand = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_CircleBand");
      Material colBand = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_ColBand");
      Material diamond = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_Diamond");
      Material fullScreenFlash = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_FullScreenFlash");
      Material grid = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_Grid");
      Material rotateBand = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_RotateBand");
      Material rowBand = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_RowBand");
      Material square = Resources.Load<Material>("Shader/gridstimulationplayer/FenviRen_Square");
      // List order sets the cycle order: grid, column band, row band, circle band, diamond,
      // square.
      materials.Add(grid);
      materials.Add(colBand);
      materials.Add(rowBand);
      materials.Add(circleBand);
      materials.Add(diamond);
      materials.Add(square);
    }
    this.colors = new List<Color>();
    this.colors.Add(new Color(1f, 0.3411f, 0.3411f));
    this.colors.Add(new Color(0f, 1f, 0f));
    this.colors.Add(new Color(1f, 0f, 1f));
    this.visualCheck = GetComponent<VisualCheck>();
    this.checkData = TreatManager.AdjustSetting("visualchack");
    ui = UIFrameEventAction.Load(this.transform);
    ui.SetAllEnables(false);
    ui.EnableCloseBtn = true;
    ui.EnableStopTips = true;
    ui.GetComponent<Canvas>().sortingOrder = 600;
    setter.scaler = 0.8f;
  }

  private void Start()
  {
    // The saved index 0 to 3 maps to 0.6, 0.5, 0.4 and 0.3. A missing or unparsable value, or any
    // other number, gives 0.4.
    string distance = Edata.GetData("CheckDistance", "2");
    int distanceIndex = 2;
    if (!int.TryParse(distance, out distanceIndex))
      distanceIndex = 2;
    switch (distanceIndex)
    {
      case 0:
        visualCheck.distance = 0.6f;
        break;
      case 1:
        visualCheck.distance = 0.5f;
        break;
      case 2:
        visualCheck.distance = 0.4f;
        break;
      case 3:
        visualCheck.distance = 0.3f;
        break;
      default:
        visualCheck.distance = 0.4f;
        break;
    }
    string vision = "";
    // Right eye uses er, while both eyes, left eye and unknown values use el. For right then left,
    // er is used until eyeCompletedStatus is nonzero, after which el is used.
    TreatManager.TreatPlan treatInfoByStage = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
    if (treatInfoByStage.trainEyeType == "双眼")
      vision = this.checkData.el;
    else if (treatInfoByStage.trainEyeType == "右眼")
      vision = this.checkData.er;
    else if (treatInfoByStage.trainEyeType == "左眼")
      vision = this.checkData.el;
    else if (treatInfoByStage.trainEyeType == "右眼+左眼")
      vision = treatInfoByStage.eyeCompletedStatus != 0 ? this.checkData.el : this.checkData.er;
    else
      vision = this.checkData.el;
    visualCheck.RefreshList();
    VisualCheck.EyeValue eyeValue = null;
    // Takes the first row whose value2 equals the vision text. If no row matches, a message box
    // appears and E keeps its default of 50.
    foreach (VisualCheck.EyeValue row in visualCheck.eyeValues)
    {
      if (row.value2 == vision)
      {
        eyeValue = row;
        break;
      }
    }
    if (eyeValue == null)
    {
      MessageBox.ShowMessageBox("初始化检测数据失败", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
    }
    else
    {
      // w_mm / 10 gives centimetres, and multiplying by 0.3937 gives inches, then by Screen.dpi
      // gives pixels. For example, 7.27 mm at 320 dpi is about 91.6 px, so E is about 18.3 times
      // visionValue. If Screen.dpi reports 0, E becomes 0.
      float pixels = eyeValue.w_mm / 10f * 0.3937f * Screen.dpi;
      E = pixels / 5f * GameParam.visionValue;
    }
    this.isChange = true;
    this.StartCoroutine(this.ChangeMat());
  }

  private void Update()
  {
    // Replaces the 1 that ChangeMat writes, so the pattern area follows the shared scale.
    displayUGUI.material.SetFloat("_viewwidth", setter.scaler);
    displayUGUI.material.SetFloat("_viewheight", setter.scaler);
  }

  private void OnDestroy()
  {
    // Ends the ChangeMat loop at its next check.
    this.isChange = false;
  }

  public void OnRotateTipEnter()
  {
    rotateTip.SetActive(true);
  }

  public void OnRotateTipLeave()
  {
    rotateTip.SetActive(false);
  }

  public IEnumerator ChangeMat()
  {
    while (this.isChange)
    {
      Debug.Log("k:" + this.materialIndex.ToString());
      // type is 0 or 1, since the int Range excludes the upper bound. The colour index 0 to 2
      // picks one of the three colours.
      int type = UnityEngine.Random.Range(0, 2);
      this.displayUGUI.material = materials[this.materialIndex];
      this.displayUGUI.material.SetColor("_Color1", this.colors[UnityEngine.Random.Range(0, 3)]);
      this.displayUGUI.material.SetFloat("_Type", type);
      this.displayUGUI.material.SetFloat("_E", this.E);
      this.displayUGUI.material.SetFloat("_scale", 0.6f);
      this.displayUGUI.material.SetFloat("_viewwidth", 1f);
      this.displayUGUI.material.SetFloat("_viewheight", 1f);
      this.displayUGUI.material.SetVector("_rect", new Vector4(0f, 0f, Screen.width, Screen.height));
      // Each pattern stays for 15 seconds of scaled time.
      yield return new WaitForSeconds(15f);
      // Wraps to 0 after the last entry, so with six materials the index runs 0 to 5 and then
      // starts again.
      this.materialIndex = this.materialIndex + 1 != materials.Count ? this.materialIndex + 1 : 0;
    }
  }

  public void OnBtnHelpClick()
  {
    ui.OpenHelpTips();
  }
}
