/*
 * Switches between the persistent main scene and one game scene at a time, each built by
 * instantiating a prefab loaded through BundleUnit under a fresh root object. The static fields
 * are the shared state. The main scene is loaded once and afterwards only hidden and shown, while
 * each game scene is torn down by unload_current_scence before the next scene is shown. sceneInfos
 * supplies the SceneInfo for each game scene name, and get_scene_path maps names to prefab paths,
 * picking an aspect-ratio folder for some scenes.
 */
using FenviRenV2.Bahaviour;
using FenviRenV2.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace FenviRenV2.Engine
{
    /// <summary>
    /// Describes one game scene. load_other uses prefabName for the prefab path and root name, and
    /// LoadSceneAssets uses sceneName for its asset folder.
    /// </summary>
    public class SceneInfo
    {
        public bool IsEnable = true;
        public int Rank = 1000;
        public string sceneName;
        public string sceneSCName;
        public string sceneEnName;
        public SceneType sceneType;
        public TreatmentType treatmentType;

        public string prefabName;
        public string serverName;
        public string iconName;
        public bool IsSupportJoySticks;
    }
    public class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// Looked up by LoadScene. Names missing here, other than "mainscene", are ignored.
        /// </summary>
        public static Dictionary<string, SceneInfo> sceneInfos = new Dictionary<string, SceneInfo>();

        public static SceneInfo currentSceneInfo;

        public static SceneInfo lastSceneInfo;

        public static SceneInfo mainSceneInfo;

        public static bool mainscene_loaded = false;
        public static GameObject mainscene_root = null;
        public static AssetBundle mainscene_ab = null;           // 加载进来的资源包
        public static GameObject mainscene_proto = null;        // 原始资源
        public static GameObject mainscene_curr = null;   // 当前资源

        public static GameObject game_root = null;
        public static AssetBundle game_ab = null;           // 加载进来的资源包
        public static GameObject game_proto = null;        // 原始资源
        public static GameObject game_curr = null;   // 当前资源
        public static string game_ab_name = null;

        public static Dictionary<string, GameObject> game_proto_list = new Dictionary<string, GameObject>();
        public static Dictionary<string, AssetBundle> game_ab_list = new Dictionary<string, AssetBundle>();   
        public static Dictionary<string, GameObject> game_curr_list = new Dictionary<string, GameObject>();

        /// <summary>
        /// Scenes whose prefab has separate 16:9 and 4:3 versions; see get_scene_path.
        /// </summary>
        static string[] array_SceneName = new string[] { "maze", "sjjx_dazhuankuai", "stardetective" };

        static string[] array_SceneName_3d = new string[] {
        "fusioncheck","fusionplayer",
        "lts_bianshishibiao","lts_jianshuiguo","lts_lianliankan","lts_qingwaguohe","lts_tetris","lts_zhaoyuanjin",
        "rhs_dongtaishicharonghe","rhs_tetris","rhs_tuxiang3dyundong","rhs_weixiaogou","rhs_zhaoxiangtong",
        "simultaneousplayer",
        "simultaneousvisioncheck",
        "stereopsischeck","stereopsisplayer",
        "tss_dacaidan","tss_happyshooting","tss_kuangtaodongwu","tss_sheqiqiu","tss_tetris","tss_zhaopipei"
        };

        public static void LoadScene(string sceneName)
        {
            // Tips are stopped even when the name is unknown and nothing else happens.
            TipsController.StopPlay();
            if (sceneName == "mainscene")
            {
                load_main();
                return;
            }
            if (sceneInfos.ContainsKey(sceneName))
            {
                // Joystick actions are removed only when entering a game scene, not the main
                // scene.
                JoystickWatcher.RemovAllAction();
                load_other(sceneInfos[sceneName]);
            }
        }

        public static void BackToMain()
        {
            TreatManager.BackToMain();
        }
  
        public static void load_main()
        {
            unload_current_scence();
            Main.Instance.StopAllCoroutines();
            lastSceneInfo = currentSceneInfo;

            currentSceneInfo = mainSceneInfo;
            // The prefab is loaded and instantiated only on the first call, or after
            // UnloadMainScene resets mainscene_loaded. Later calls just reactivate the existing
            // root.
            if (!mainscene_loaded)
            {
                // 加载主场景资源
                mainscene_root = new GameObject("mainscene");
                mainscene_proto = BundleUnit.LoadBundle<GameObject>(SceneManager.get_scene_path("mainscene"));
                mainscene_curr = Instantiate(mainscene_proto, mainscene_root.transform);
                mainscene_curr.name = "main";
                mainscene_loaded = true;
            }
            FilePath.ClosePanel();
            mainscene_root.SetActive(true);
        }

        /// <summary>
        ///  异步加载 【主场景】
        /// </summary>
        public static IEnumerator load_main_async()
        {
            // Does the same steps as load_main, but loads the bundle and the prefab inside it
            // asynchronously. It must run as a coroutine and continues only after both requests
            // finish.
            unload_current_scence();
            Main.Instance.StopAllCoroutines();
            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = mainSceneInfo;

            if (!mainscene_loaded)
            {
                // 加载主场景资源
                mainscene_root = new GameObject("mainscene");

                string path = get_scene_path("mainscene");
                yield return BundleUnit.LoadBundleRequest(path);
                // Expects the bundle to be in BundleUnit.loadedBundles, under the name
                // GetBundleNames gives for this path, once the request above has finished.
                AssetBundle bundle = BundleUnit.loadedBundles[BundleUnit.GetBundleNames(path)];
                AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(path);
                yield return request;
                mainscene_proto = request.asset as GameObject;
                mainscene_curr = Instantiate(mainscene_proto, mainscene_root.transform);
                mainscene_curr.name = "main";
                mainscene_loaded = true;
            }
            FilePath.ClosePanel();
            mainscene_root.SetActive(true);

        }
        /// <summary>
        /// Rebuilds the main scene from the cached mainscene_proto, so it needs a prior load_main
        /// or load_main_async. The old root is destroyed and a new one takes its place.
        /// </summary>
        public static void reload_main()
        {
            UnityEngine.Debug.Log("重新加载主场景 START....");
            GameObject.Destroy(mainscene_root);
            GameObject tmproot = new GameObject("mainscene");
            mainscene_curr = Instantiate(mainscene_proto, tmproot.transform);
            mainscene_curr.name = "main";
            mainscene_loaded = true;

            mainscene_root = tmproot;
            mainscene_root.SetActive(true);
            UnityEngine.Debug.Log("重新加载主场景 END....");
        }





        /// <summary>
        /// 加载其他场景
        /// </summary>
        /// <param name="info"></param>
        public static void load_other(SceneInfo info)
        {
            unload_current_scence();
            // mainscene_root must exist, so the main scene has to be loaded before any game scene.
            mainscene_root.SetActive(false);

            Debug.Log("load_other ----- 004");

            lastSceneInfo = currentSceneInfo;
            currentSceneInfo = info;
            game_root = new GameObject(info.prefabName);

            Debug.Log("load_other ----- 005");
            string path = get_scene_path(info.prefabName);

            Debug.Log("加载场景:" + path);
            Debug.Log("load_other ----- 006");
            // The bundle name is recorded so that unload_current_scence can unload this bundle
            // later.
            game_ab_name = BundleUnit.GetBundleNames(path);
            game_proto = BundleUnit.LoadBundle<GameObject>(path);
            Debug.Log("load_other ----- 007");
            game_curr = Instantiate(game_proto, game_root.transform);
            game_curr.name = "main";

            Debug.Log("load_other ----- 008");
        }

        public static string get_scene_path(string sceneName)
        {
            string path = string.Empty;
            // The name "visualchack" is mapped to the prefab "visualchack1".
            if (sceneName == "visualchack")
            {
                sceneName = "visualchack1";
            }
            if (array_SceneName.Contains(sceneName))
            {
                // Picks the folder whose ratio is nearer the screen's. 1920x1080 gives 1.778,
                // which is 0.002 from 1.78 against 0.448 from 1.33, so "16_9". 1024x768 gives
                // 1.333, so "4_3". An exact tie also falls to "4_3".
                float screenratio = (float)Screen.width / Screen.height;
                float diff_16_9 = Mathf.Abs(1.78f - screenratio);
                float diff_4_3 = Mathf.Abs(1.33f - screenratio);
                string ratio = string.Empty;
                if (diff_16_9 < diff_4_3)
                {
                    ratio = "16_9";
                }
                else
                {
                    ratio = "4_3";
                }

                // Example: "maze" on a 16:9 screen gives
                // Assets/Res/Prefabs/Scenes/16_9/maze.prefab. Other names go straight under
                // Scenes.
                path = "Assets/Res/Prefabs/Scenes/" + ratio + "/" + sceneName + ".prefab";
            }
            else
            {
                path = "Assets/Res/Prefabs/Scenes/" + sceneName + ".prefab";
            }

            return path;
        }

        /// <summary>
        /// 清空当前场景 《除了 主场景》
        /// </summary>
        public static void unload_current_scence()
        {
            // 销毁当前场景根节点
            if (game_root != null)
            {
                // Destroy takes effect at the end of the frame, so deactivating first hides the
                // scene at once.
                game_root.SetActive(false);
                GameObject.Destroy(game_root);
                game_root = null;
            }

            // 卸载当前资源包
            if (game_proto != null)
            {
                // Unloads the bundle by the name recorded in load_other.
                BundleUnit.UnLoadBundleWithBundleName(game_ab_name);
            }

            // 销毁当前场景对象
            if (game_curr != null)
            {
                // game_curr is a child of game_root, whose Destroy is still pending, so it is
                // destroyed immediately here. The true flag also allows destroying assets.
                GameObject.DestroyImmediate(game_curr, true);
                game_curr = null;
            }

        }

        public static void unload_current_scence_assets()
        {
            UnityEngine.Debug.Log("unload_current_scence_assets ---- start ");
            foreach (var item in game_ab_list)
            {
                // Unload(true) also destroys the objects already loaded from each bundle.
                item.Value.Unload(true);
            }
            game_ab_list.Clear();
            UnityEngine.Debug.Log("unload_current_scence_assets ---- finish ");
        }

        public static string GetSceneAssetsPath()
        {
            return GetStreamingAssetPath() + "/Scenes";
        }

        public static string GetPersistentPath()
        {
            // CreateDirectory does nothing when the folder exists, so it can run on every call.
            // The returned path ends with a slash.
            Directory.CreateDirectory(Application.persistentDataPath + "/FenviRenV2/");
            return Application.persistentDataPath + "/FenviRenV2/";
        }
        public static string GetStreamingAssetPath()
        {
            return Application.streamingAssetsPath;
        }

        public static string GetCurrentSceneAssetsPath()
        {
            // Throws if currentSceneInfo is null, as it is before any scene has been loaded.
            return GetSceneAssetsPath() + "/" + currentSceneInfo.sceneName;
        }

        public static GameObject LoadSceneAssets(string assetsName)
        {

            Debug.Log("LoadSceneAssets ---- " + assetsName);
            // The instance is parented under game_root, so it is destroyed along with the game
            // scene. This needs a game scene to be loaded.
            return Instantiate(BundleUnit.LoadBundle<GameObject>("Assets/Res/Prefabs/Other/" + currentSceneInfo.sceneName + "/" + assetsName + ".prefab"), game_root.transform);
        }

        public static void UnloadMainScene()
        {
            // Clears BundleUnit's record of loaded bundles, then unloads every bundle with false,
            // which keeps objects already loaded from them.
            BundleUnit.loadedBundles.Clear();
            AssetBundle.UnloadAllAssetBundles(false);
            if (mainscene_root != null)
            {
                Destroy(mainscene_root);
                mainscene_root = null;
            }
            if (mainscene_curr != null)
            {
                Destroy(mainscene_curr);
                mainscene_curr = null;
            }
            // Resetting the flag makes the next load_main load and instantiate the main prefab
            // again. The login flag is cleared as well.
            mainscene_loaded = false;
            TreatManager.IsLogin = false;
        }

    }
}
