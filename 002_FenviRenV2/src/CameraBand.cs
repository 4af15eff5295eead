/*
 * Post-processes the camera image through one of eight shared materials and switches to the next
 * one every 15 seconds. Awake fills the static material list once per run and builds three band
 * colors. Start picks a viewing distance from the CheckDistance setting and chooses which eye's
 * vision index to match. It then sizes the band unit E from that eye's width in millimetres and
 * the screen DPI, and starts ChangeMat. ChangeMat writes color, type, E and alpha into the current
 * material, and OnRenderImage draws every frame through that material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraBand : MonoBehaviour
{
    /// <summary>
    /// Static, so every CameraBand shares these same material objects, and property changes made by
    /// one instance are seen by all.
    /// </summary>
    public static List<Material> materials;
    int materialIndex = 0;
    float E = 50;
    bool isChange = true;
    FenviRenV2.Engine.TreatManager.AdjuectData checkData;

    public List<Color> colors;
    public VisualCheck visualCheck;
    void Awake()
    {
        // Loads only when the list is empty. The Add order below fixes the cycle order.
        if (materials == null || materials.Count == 0)
        {
            materials = new List<Material>();
            Material circleBand = Resources.Load<Material>("Material/camera/Camera_CircleBand");
            Material colBand = Resources.Load<Material>("Material/camera/Camera_ColBand");
            Material diamond = Resources.Load<Material>("Material/camera/Camera_Diamond");
            Material fullScreenFlash = Resources.Load<Material>("Material/camera/Camera_FullScreenFlash");
            Material grid = Resources.Load<Material>("Material/camera/Camera_Grid");
            Material rotateBand = Resources.Load<Material>("Material/camera/Camera_RotateBand");
            Material rowBand = Resources.Load<Material>("Material/camera/Camera_RowBand");
            Material square = Resources.Load<Material>("Material/camera/Camera_Square");
            materials.Add(fullScreenFlash);
            materials.Add(grid);
            materials.Add(colBand);
            materials.Add(rowBand);
            materials.Add(rotateBand);
            materials.Add(circleBand);
            materials.Add(diamond);
            materials.Add(square);
            // Only these two materials get a _Delta value here, set once when the list is built.
            circleBand.SetFloat("_Delta", 0.03f);
            rotateBand.SetFloat("_Delta", 0.02f);
        }
        // Rebuilt for each instance; ChangeMat picks one of these at random on every pass.
        colors = new List<Color>();
        colors.Add(new Color(1, 0.3411f, 0.3411f));
        colors.Add(new Color(0, 1, 0));
        colors.Add(new Color(1, 0, 1));
        visualCheck = GetComponent<VisualCheck>();

        checkData = FenviRenV2.Engine.TreatManager.AdjustSetting("visualchack");

        
    }
    // Start is called before the first frame update
    void Start()
    {
        //远近训练
        
        var disStr = Edata.GetData("CheckDistance", "2");
        // An unreadable setting counts as "2", so it gives 0.4.
        int disInt = 2;
        if (!int.TryParse(disStr, out disInt))
            disInt = 2;
        // Settings 0 to 3 map to distances 0.6 down to 0.3, each step 0.1 shorter; any other
        // number also falls back to 0.4.
        switch (disInt)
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

        //根据视力转换为EEE
        string currentEyeIndex = string.Empty;
        FenviRenV2.Engine.TreatManager.TreatPlan treatPlan = FenviRenV2.Engine.TreatManager.GetTreatInfoByStage(FenviRenV2.Engine.TreatManager.currentStage);
        // Both-eyes, left-eye and unmatched plans all use checkData.el, and only the right-eye
        // plan uses checkData.er. For the right-then-left plan, eyeCompletedStatus 0 selects er
        // and any other value selects el.
        if (treatPlan.trainEyeType == "双眼")
        {
            currentEyeIndex = checkData.el;
        }
        else if (treatPlan.trainEyeType == "右眼")
        {
            currentEyeIndex = checkData.er;
        }
        else if (treatPlan.trainEyeType == "左眼")
        {
            currentEyeIndex = checkData.el;
        }
        else if((treatPlan.trainEyeType == "右眼+左眼"))
        {
            if (treatPlan.eyeCompletedStatus == 0)
            {
                currentEyeIndex = checkData.er;
            }
            else if (treatPlan.eyeCompletedStatus == 1)
            {
                currentEyeIndex = checkData.el;
            }
            else
            {
                currentEyeIndex = checkData.el;
            }
        }
        else
        {
            currentEyeIndex = checkData.el;
        }


        // The list is refreshed before the lookup so the search sees current entries; the first
        // entry whose value2 equals the chosen index wins.
        visualCheck.RefreshList();

        VisualCheck.EyeValue eyeValue = null;
        foreach (var item in visualCheck.eyeValues)
        {
            if (item.value2 == currentEyeIndex)
            {
                eyeValue = item;
                break;
            }
        }

        // 处理找不到对应 eyeValue 的情况
        if (eyeValue == null)
        {
            // When nothing matches, E keeps its field default of 50 and the material rotation
            // still starts.
            MessageBox.ShowMessageBox("初始化检测数据失败");
        }
        else
        {
            // 计算相关数值
            float cm = eyeValue.w_mm / 10f;
            float inch = cm * 0.3937f;
            float pixel = inch * Screen.dpi;
            E = pixel / 5 * GameParam.visionValue;
        }



        isChange = true;
        StartCoroutine(ChangeMat());

        //设置主摄像机的背景音量
        AudioSource audio= Camera.main.GetComponent<AudioSource>();
        if(audio!=null)
        {
            // Background volume is read from the Sound_BG setting, or "0" when the setting is
            // absent.
            audio.volume = float.Parse(Edata.GetData("Sound_BG","0"));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        isChange = false;
    }

    /// <summary>
    /// materialIndex stays within 0..materials.Count-1 because ChangeMat wraps it.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Unity calls this after the camera renders when the component sits on a camera, so every
        // frame is drawn through the current material.
        Graphics.Blit(source, destination, materials[materialIndex]);
    }
   /// <summary>
   /// Each pass sets the current material's properties, then shows it for 15 seconds. After the
   /// wait, materialIndex moves on and the next material gets its values in the same resume.
   /// </summary>
   public IEnumerator ChangeMat()
    {
        while (true)
        {
            Debug.Log("k:" + materialIndex);
            
            // Integer Random.Range excludes the upper bound, so _Type is always 0 or 1.
            int bandType = Random.Range(0, 2);
            materials[materialIndex].SetColor("_Color1", colors[Random.Range(0, colors.Count)]);
            materials[materialIndex].SetFloat("_Type", bandType);


            //根据视力修改
            
            materials[materialIndex].SetFloat("_E", E);

            //图像深度
            materials[materialIndex].SetFloat("_BandAlpha", GameParam.colorIntensity);

            // With eight materials at 15 seconds each, a full cycle takes 120 seconds before index
            // 0 comes back.
            yield return new WaitForSeconds(15);

            if (materialIndex + 1 == materials.Count)
            {
                materialIndex = 0;
            }
            else
            {
                materialIndex++;
            }
        }
    }
}
