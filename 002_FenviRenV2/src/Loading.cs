/*
 * Starts the application and shows progress until the main scene is ready. Awake reads the launch
 * arguments, registers the deep-link and low-memory callbacks, fills the static platform fields,
 * writes a default config file when none exists, and initializes the bundle system. Start then
 * shows the init canvas or calls InitScenec. InitScenec reads the server URL, language and atlas
 * quality from stored data, then starts one of two coroutines. Both coroutines wrap their work in
 * BeginLoading and EndLoading, which drive the slider that Update fills. The static fields hold
 * platform and mode state that other classes read.
 */
using System;
using System.IO;
using System.Collections;
using FenviRenV2.Engine;


using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
	public static int version;
	public static string version_str;
	public static string version_app;
	public static string name_md5;
	public static string name_download;
	public static string name_plateform;
	public static string name_os;
	public static string name_version;
	public static bool IsActiveEquip = false;
	public static bool IsLoadActiveInfo = false;
	public static string ActiveInfo = string.Empty;

	public static Loading _Instance;

	public GameObject canvasLoading;
	public GameObject canvasInit;
	public Slider slider;
	public Text text;
	public float loading_speed;
	public bool isLoading;

	public static int softWareType = 1;
	public static int globalType = 0;
	
	public static int logoType = 2;

	void Awake()
	{
		_Instance = this;

		// 解析命令行参数
		string[] sysArgs = Environment.GetCommandLineArgs();
		// ResolveArgs runs before Start, so a check link given at launch has already set
		// softWareType to 3 when InitScenec picks its coroutine.
		ResolveArgs(sysArgs);

		// 注册deeplink回调
		Application.deepLinkActivated += OnDeepLinkActivated;
		// 注册低内存回调
		Application.lowMemory += OnLowMemory;

		Settings();

		ApiDefaultJson.Load();

		// The default config is written only when the file is missing, so an existing file on disk
		// is kept.
		if (File.Exists(Application.persistentDataPath + "/ConfigData.e") == false)
		{
			File.WriteAllText(Application.persistentDataPath + "/ConfigData.e", ApiDefaultJson.configE);
		}

		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on for the whole session.
		Screen.sleepTimeout = -1;

		// This test reads name_os as Settings assigned it a few lines above.
		if(softWareType == 2 && name_os == "android")
        {
			AndroidJavaObject BrightObj = new AndroidJavaObject("com.garmevia.a03.T");
			BrightObj.Call("SetLightMax");
			BrightObj.Call("SetSoundMax");
        }

		BundleUnit.Init();

		Application.targetFrameRate = 60;
	}

	void Start()
	{
		// With globalType 1, a stored "init" value of "no" (also the default when the key is
		// absent) shows the init canvas instead of loading; every other case loads at once.
		if(globalType == 1)
        {
			if(Edata.GetData("init", "no") == "no")
            {
				InitConfig();
			}
			else
            {
				InitScenec();
			}
		}
		else
        {
			InitScenec();
		}
	}

	void OnEnable()
	{
		Debug.Log("Loading OnEnable");
	}

	void Update()
	{
		if (!this.isLoading) return;

		// The slider does not track real progress. At 0.35 per second it goes from 0 to 1 in about
		// 2.9 s, then holds at 1 until EndLoading hides it.
		if (slider.value > 1f)
		{
			slider.value = 1f;
			return;
		}

		slider.value += (Time.deltaTime * loading_speed);
	}

	void Settings()
	{
		version = 110;
		version_str = "version_pc";
		version_app = ".exe";
		name_md5 = "md5_x86";
		name_download = "win_download";
		name_plateform = "pc";
		name_os = "pc";
	}

	public void InitConfig()
    {
		canvasInit.SetActive(true);
	}

	public void InitScenec()
    {
		canvasInit.SetActive(false);

		if (globalType == 1)
		{
			// Only globalType 1 lets a stored server URL override the fixed one.
			Setting.CurrentServerURL = Edata.GetData("CurrentServerURL", Setting.URLServerChina);
		}
		else
		{
			Setting.CurrentServerURL = Setting.URLServerChina;
		}

		Setting.CurrentLang = Edata.GetData("lang", Setting.LangCN);
		// The enum is parsed from stored text with "High" as the default. If the text does not
		// parse, TryParse leaves currentAtlas at the enum's default value.
		System.Enum.TryParse(Edata.GetData("AtlaType", "High"), out TreatManager.currentAtlas);

		if(Loading.softWareType == 3)
        {
			StartCoroutine(InitSceneAsyncCheck());
		}
		else
        {
			// The full path checks the version, loads atlases and then the main scene; the
			// softWareType 3 path loads only the main scene.
			StartCoroutine(InitSceneAsync());
		}
	}

	//异步加载场景
	public IEnumerator InitSceneAsync()
	{
		BeginLoading();

		//---------------------版本信息初始化---------------------//
		SceneManager.mainSceneInfo = new SceneInfo();
		SceneManager.mainSceneInfo.sceneName = "mainscene";
		SceneManager.mainSceneInfo.sceneType = SceneType.Main;
		SceneManager.mainSceneInfo.treatmentType = TreatmentType.Main;

		TipsController.Load();

		text.text = "正在加载版本信息...";
		// Each yield waits for that step's enumerator to finish, so atlases load only after the
		// version check, and the main scene only after the atlases.
		yield return BLL.CheckVersion();

		text.text = "正在加载图集...";
		yield return BundleUnit.LoadAtlasAnsync();

		text.text = "正在加载主场景...";
		yield return SceneManager.load_main_async();

		EndLoading();
	}

	//校验->加载主场景
	public IEnumerator InitSceneAsyncCheck()
    {
		BeginLoading();

		TipsController.Load();

		SceneManager.mainSceneInfo = new SceneInfo();
		SceneManager.mainSceneInfo.sceneName = "mainscene";
		SceneManager.mainSceneInfo.sceneType = SceneType.Main;
		SceneManager.mainSceneInfo.treatmentType = TreatmentType.Main;

		text.text = "正在加载主场景...";
		yield return SceneManager.load_main_async();

		EndLoading();
	}

	public void ResolveArgs(string[] args)
    {
        try
        {
			Debug.Log("args length :" + args.Length);

			foreach (string item in args)
			{
				// For a check link, only the fixed prefix is logged, so its query values stay out
				// of the log.
				Debug.Log("args : " + (item.Contains("jalnotia://Check") ? "jalnotia://Check" : item));
				//含有jalnotia://
				if (item.Contains("jalnotia://Check"))
				{
					var scheme = item;

					Uri myUri = new Uri(item);
					// The query is split on '&' and then '=': the first pair's value is read as
					// the token and the second as the user name. If there are fewer than two pairs
					// or a pair lacks '=', the index throws before softWareType is set, and the
					// catch only logs it.
					string[] querys = myUri.Query.Split('&');
					string tokenStr = querys[0].Split('=')[1];
					string userNameStr = querys[1].Split('=')[1];

					Debug.Log("user_account : " + userNameStr);
					TreatManager.admin_acc = userNameStr;

                    if (scheme.Contains("jalnotia://Check"))
					{
						softWareType = 3;
					}
				}
			}
		}
        catch (Exception ex)
        {
			Debug.Log(ex.Message);
        }
	}

    void OnDeepLinkActivated(string url)
    {
		Debug.Log("OnDeepLinkActivated!!");

		if (url.Contains("jalnotia://Check"))
        {
			Uri myUri = new Uri(url);

			string[] querys = myUri.Query.Split('&');
			string tokenStr = querys[0].Split('=')[1];
			string userNameStr = querys[1].Split('=')[1];

			Debug.Log("user_account : " + userNameStr);
			TreatManager.admin_acc = userNameStr;
			softWareType = 3;
			// The main scene is reloaded so the new softWareType and account take effect while the
			// app is running.
			SceneManager.reload_main();
		}
	}

    void OnLowMemory()
    {
		// 在此处理低内存通知
		MessageBox.ShowMessageBox("设备内存不足,点击进行清理", CleanMemory, () => { }, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
	}

    /// <summary>
    /// Sets the slider speed to 0.35 per second, resets the value to 0 and turns on isLoading so
    /// Update starts filling the slider.
    /// </summary>
    public void BeginLoading()
	{
		canvasLoading.SetActive(true);
		this.loading_speed = 0.35f;
		this.slider.value = 0f;
		this.isLoading = true;
	}

	public void EndLoading()
	{
		canvasLoading.SetActive(false);
		this.loading_speed = 0.35f;
		this.slider.value = 0f;
		this.isLoading = false;
	}

    public static bool  Is64BitOperatingSystem()
    {
        // This tests the pointer size of the running process, which is 8 bytes only in a 64-bit
        // process.
        return IntPtr.Size == 8;
    }

    public static void CleanMemory()
    {
		// Passing false unloads the bundles but keeps assets already loaded from them. Unused
		// assets are released next, and then BundleUnit's cache is cleared so it no longer refers
		// to the unloaded bundles.
		AssetBundle.UnloadAllAssetBundles(false);
		Resources.UnloadUnusedAssets();
		// 清理脚本纸质那些 BundleUnit.loadedBundles

		BundleUnit.loadedBundles.Clear();
		MessageBox.ShowMessageBox("已清理", () => { }, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
	}

	 
}
