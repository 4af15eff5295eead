// Stand-in for the boot scene that Unity would load: the scene-level objects the program expects,
// each carrying its root component with its serialized fields filled, and the main scene's prefab.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class BootScene
    {
        /// <summary>Sets the paths, points the program at serverUrl (when given) and builds the boot scene.</summary>
        public static Loading Build(string persistentPath, string serverUrl = null)
        {
            UnityHost.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), persistentPath);
            if (serverUrl != null)
            {
                Loading.globalType = 1;
                Edata.SetData("CurrentServerURL", serverUrl);
                Edata.SetData("TestServerURL", serverUrl);
                Edata.SetData("UploadLogURL", serverUrl + "Upload.ashx?username=");
            }
            var main = UnityHost.MakePrefab("MainScene", "mainscene");
            UnityHost.AddRoot("Timer", main.transform);
            UnityHost.AddRoot("GetVideoFile", main.transform);
            // the level list where the scene holds it (MainScene looks for Canvas/lobby2), with its row of
            // tile slots, one for each scene of the scene list
            var lobby2 = main.GetComponent<MainScene>().lobby2.transform;
            lobby2.SetParent(main.transform.Find("Canvas"), false);
            var tiles = lobby2.Find("游戏列表/Viewport/Content");
            for (int i = 0; i < 45; i++)
                UnityHost.AddRoot("GameUnit", tiles).gameObject.name = "GameUnit" + i;
            // the top bar's settings dialog, inactive until its button opens it: the language and picture-quality
            // choices, and the server list
            var setting = main.GetComponent<MainScene>().top.GetComponent<Top>().setting;
            var dialog = setting.GetComponent<Setting>();
            dialog.dropdown_lang.options.AddRange(new[] { "中文", "English" }.Select(t => new UnityEngine.UI.Dropdown.OptionData { text = t }));
            dialog.dropdown_DrawLevel.options.AddRange(new[] { "高", "低" }.Select(t => new UnityEngine.UI.Dropdown.OptionData { text = t }));
            UnityHost.AddRoot("DropdownServer", setting.transform);
            setting.SetActive(false);
            UnityHost.RegisterPrefab(FenviRenV2.Engine.SceneManager.get_scene_path("mainscene"), main);

            UnityHost.AddRoot("UnityEngine.Canvas").gameObject.AddComponent<UnityEngine.UI.CanvasScaler>();
            var events = UnityHost.AddRoot("UnityEngine.EventSystems.EventSystem").gameObject;
            // Not "EventSystem": the game scenes hold their own object of that name, which their code finds by name.
            events.name = "BootEventSystem";
            events.AddComponent(UnityHost.FindType("BvInputModule"));
            var globle = (GlobleEvent)UnityHost.AddRoot("GlobleEvent");
            globle.name = "GlobleEventSystem";
            // The scene leaves its panel fields empty: the panels are loaded when first opened.
            UnityEngine.Object.DestroyImmediate(globle.rankPanel.gameObject);
            UnityEngine.Object.DestroyImmediate(globle.helpPanel.gameObject);
            globle.rankPanel = globle.helpPanel = null;
            UnityHost.AddRoot("BVEyeTracer");
            UnityHost.AddRoot("JoystickWatcher");
            var box = (MessageBox)UnityHost.AddRoot("MessageBox");
            box.BoxUnits = new GameObject[3];
            for (int i = 0; i < box.BoxUnits.Length; i++)
            {
                box.BoxUnits[i] = UnityHost.Placeholder("BoxUnit" + i, box.transform);
                box.BoxUnits[i].SetActive(false);
            }
            CheckScenes.Register();
            UnityHost.AddRoot("AllCheck");
            UnityHost.AddRoot("TreatManager");
            UnityHost.AddRoot("Toast");
            UnityHost.AddRoot("TipsController");
            return (Loading)UnityHost.AddRoot("Loading");
        }
    }
}
