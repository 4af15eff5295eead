/*
 * Settings dialog for language and drawing quality. Start reads the stored lang and AtlaType
 * values through Edata and mirrors them in the dropdowns. A language change is only recorded in
 * targ_lang, while a quality change is also pushed to TreatManager at once. OnSureClick saves each
 * target that differs from its current value. A new language is applied by reloading tips, plan
 * names and the main scene, while a new quality only prompts for a restart. OnResetClick rewrites
 * ConfigData.e from the built-in defaults and reloads.
 */
using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public Dropdown dropdown_lang;
    public Dropdown dropdown_DrawLevel;

    public Button btnEyeTracer;
    public Button btnEyeSwitcher;

    public bool isNeedClose;

    // 当前服务器 点击最后确认才切换
    public static List<string> Servers = new List<string>();
    public static string CurrentServerURL = "";
    public static string CurrentServerURLAdmin = "https://adminapi.vendor.example/";
    public static string CurrentLang = "";
    public static string LangCN = "cn";
    public static string LangEN = "en";

    public static string URLServerChina = "https://clientapi.vendor.example/api/";
    public static string URLServerAfrica = "https://afclientapi.vendor.example/api/";
    public static string URLServerAsia = "";


    public string curr_lang;   // 作用于整个系统
    public string targ_lang;

    public string curr_atlas;   // 作用于整个系统
    public string targ_atlas;


    public bool need_reload_tips = false;
    public bool need_reload_main = false;
    public bool need_reload_atlas = false;


    public void Start()
    {
        Debug.Log("Setting Start");

        this.curr_lang = Edata.GetData("lang", "0");
        this.targ_lang = string.Empty;

        this.curr_atlas = Edata.GetData("AtlaType", "0");
        this.targ_atlas = string.Empty;

        // An empty stored language returns early, so the quality dropdown and eye-tracker buttons
        // are left untouched.
        if (string.IsNullOrEmpty(this.curr_lang))
        {
            dropdown_lang.value = 0;
            return;
        }
        else if (this.curr_lang == "cn")
        {
            dropdown_lang.value = 0;
        }
        else if (this.curr_lang == "en")
        {
            dropdown_lang.value = 1;
        }
        else
        {
            dropdown_lang.value = 0;
        }


        // Stored High, Middle and Low map to indices 0, 1 and 2. Other values leave the dropdown
        // as it is.
        if (this.curr_atlas == "High")
        {
            dropdown_DrawLevel.value = 0;
        }
        else if (this.curr_atlas == "Middle")
        {
            dropdown_DrawLevel.value = 1;
        }
        else if (this.curr_atlas == "Low")
        {
            dropdown_DrawLevel.value = 2;
        }



        // Both branches hide the eye-tracker buttons, so every version hides them.
        if (Loading.name_version == "BV-1" || Loading.name_version == "BV-2" || Loading.name_version == "BV-3")
        {
            this.btnEyeTracer.gameObject.SetActive(false);
            this.btnEyeSwitcher.gameObject.SetActive(false);
        }
        else
        {
            this.btnEyeTracer.gameObject.SetActive(false);
            this.btnEyeSwitcher.gameObject.SetActive(false);
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// 点击语言切换，确定保存的动作
    /// </summary>
    public void Lang_OnValueChange()
    {
        // Only records the choice, and nothing is saved or applied until OnSureClick. Index 0 is
        // cn, 1 is en, and any other index falls back to cn.
        Debug.Log("Lang_OnValueChange : " + this.dropdown_lang.value);

        // 将请求 缓存好
        if (dropdown_lang.value == 0)
        {
            this.targ_lang = "cn";
        }
        else if (dropdown_lang.value == 1)
        {
            this.targ_lang = "en";
        }
        else
        {
            this.targ_lang = "cn";
        }
    }


    public void Atlas_OnValueChange()
    {
        // Index 0 selects High and index 1 selects Low, and each is applied to TreatManager at
        // once. Any other index records High but leaves TreatManager unchanged.
        Debug.Log("Atlas_OnValueChange : " + this.dropdown_DrawLevel.value);

        // 将请求 缓存好
        if (dropdown_DrawLevel.value == 0)
        {
            this.targ_atlas = "High";
            TreatManager.currentAtlas = AtlasType.High;

        }
        else if (dropdown_DrawLevel.value == 1)
        {
            this.targ_atlas = "Low";
            TreatManager.currentAtlas = AtlasType.Low;
        }
        else
        {
            this.targ_atlas = "High";
            // 这种情况，是暂时没有开放 中画质！已取消，不会改变传参
        }
    }



    /// <summary>
    /// 监听到按钮OK，才进一步执行 变量设置动作
    /// </summary>
    public void OnSureClick()
    {
        // Saving and the curr_words_key change happen before the reload below.
        if (!string.IsNullOrEmpty(this.targ_lang) &&
           this.targ_lang != this.curr_lang)
        {
            Edata.SetData("lang", this.targ_lang); // 更新到E文件表中
            TipsController.curr_words_key = this.targ_lang;
        }

        if (!string.IsNullOrEmpty(this.targ_atlas) &&
           this.targ_atlas != this.curr_atlas)
        {
            Edata.SetData("AtlaType", this.targ_atlas); // 更新到E文件表中
            // Enum.Parse turns the stored High or Low name into the matching AtlasType value.
            TreatManager.currentAtlas = (AtlasType)System.Enum.Parse(typeof(AtlasType), targ_atlas);
        }

        if (!string.IsNullOrWhiteSpace(this.targ_atlas) &&
            this.targ_atlas != this.curr_atlas)
        {

            MessageBox.ShowMessageBox("需要重启才能生效");
        }

        // curr_lang and curr_atlas are not updated, so pressing OK again with the same targets
        // repeats the save and the reload.
        if (!string.IsNullOrWhiteSpace(this.targ_lang) &&
            this.targ_lang != this.curr_lang)
        {
            TipsController.Load();
            BLL.updateTreatPlanListLang();
            SceneManager.reload_main();
        }
    }

    public void OnResetClick()
    {
        // The defaults are reloaded, written over ConfigData.e and parsed into Edata.MainHash, so
        // the file and the in-memory table match.
        ApiDefaultJson.IsLoaded = false;
        ApiDefaultJson.Load();

        File.WriteAllText(Application.persistentDataPath + "/ConfigData.e", ApiDefaultJson.configE);

        Edata.MainHash = JSON.jsonDecode(ApiDefaultJson.configE) as Hashtable;

        this.gameObject.SetActive(false);

        // Global type 1 unloads the main scene and reruns Loading's config setup. Other types
        // reload tips and the main scene.
        if (Loading.globalType == 1)
        {
            SceneManager.UnloadMainScene();
            Loading._Instance.InitConfig();
        }
        else
        {
            TipsController.Load();
            SceneManager.reload_main();
        }

    }

    public void OnCheckColorClick()
    {
        MessageBox.ShowMessageBox("功能正在开发中", null, null, MessageBox.Style.OK);
    }

    public void OnEyeTracerClick()
    {
        Debug.Log("OnEyeTracerClick");
        BVEyeTracer.OpenSettingPanel();
        this.gameObject.SetActive(false);
    }

    public void OnEyeSwitcherClick()
    {
        MessageBox.ShowMessageBox("功能正在开发中", null, null, MessageBox.Style.OK);
    }
}
