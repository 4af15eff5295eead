/*
 * Creates, caches and reuses UI component prefabs that carry a LuaCompontent, keyed by component
 * name. LoadComponent first rewrites the settings of a "debugger" message. It then either
 * reactivates a cached instance or instantiates a new one through LoadLuaComponent, and calls Init
 * with the settings in both cases. The static dictionary and timerOBJ are shared by all calls:
 * RemoveComponent destroys cached instances, and ShowTimer and HideTimer toggle the timer instance
 * that LoadLuaComponent records.
 */
using FenviRenV2.Bahaviour;
using FenviRenV2.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenviRenV2.Engine
{
    public class ComponentManager:MonoBehaviour
    {
        /// <summary>
        /// Cached instances by name. "rank" is left out, so each load of it makes a new instance
        /// and RemoveComponent cannot reach it.
        /// </summary>
        static Dictionary<string, LuaCompontent> compontents = new Dictionary<string, LuaCompontent>();

        public static GameObject timerOBJ;
        public static LuaCompontent LoadComponent(string componentName,Dictionary<string,object> sets = null)
        {
            // For "debugger", sets must be non-null and hold a string under "msg", else this
            // throws before the try below and nothing is logged. When no "icon" is given, the
            // first of the three prefixes found picks the icon, and the message keeps only the
            // text after the prefix: "a警告：b" becomes "b" with icon "jingao".
            if(componentName == "debugger")
            {
                var msg = sets["msg"] as string;
                if(!sets.ContainsKey("icon"))
                {
                    if (msg.Contains("警告："))
                    {
                        //获取带指定前缀的位置
                        int pos = msg.IndexOf("警告：");
                        if (pos != -1)
                        {
                            int count = "警告：".Length;
                            msg = msg.Substring(pos + count);
                            sets["msg"] = msg;
                        }
                        sets.Add("icon", "jingao");
                    }
                    else if (msg.Contains("提示："))
                    {
                        //获取带指定前缀的位置
                        int pos = msg.IndexOf("提示：");
                        if (pos != -1)
                        {
                            int count = "提示：".Length;
                            msg = msg.Substring(pos + count);
                            sets["msg"] = msg;
                        }
                        sets.Add("icon", "tishi");
                    }
                    else if (msg.Contains("确认："))
                    {
                        //获取带指定前缀的位置
                        int pos = msg.IndexOf("确认：");
                        if (pos != -1)
                        {
                            int count = "确认：".Length;
                            msg = msg.Substring(pos + count);
                            sets["msg"] = msg;
                        }
                        sets.Add("icon", "queren");
                    }
                }
            }
            // Errors from loading or Init are logged and then rethrown, so the caller still sees
            // them.
            try
            {
                
                LuaCompontent compontent;
                if (compontents.ContainsKey(componentName))
                {
                    
                    // A cached instance is reused: it is reactivated and given the new settings
                    // through Init.
                    compontent = compontents[componentName].GetComponent<LuaCompontent>();
                    compontent.gameObject.SetActive(true);
                    
                    compontent.Init(sets);
                }
                else
                {
                    compontent = LoadLuaComponent(componentName);
                    compontent.Init(sets);
                    if(componentName!= "rank")
                    {
                        compontents.Add(componentName, compontent);
                    }
                }
                return compontent;
            }
            catch (Exception ex)
            {
                Debug.LogError("加载组件失败：" + ex);
                throw;
            }

        }

        public static void RemoveComponent(string componentName)
        {
            if(compontents.ContainsKey(componentName))
            {
                var component = compontents[componentName];
                compontents.Remove(componentName);
                Destroy(component.gameObject);
            }
        }

        static LuaCompontent LoadLuaComponent(string componentName)
        {
            string path = "Assets/Res/Prefabs/Components/" + componentName + ".prefab";
            
            if(componentName == "rank")
            {
                // Each "rank" load first unloads the bundle that holds its prefab before loading
                // it again.
                BundleUnit.UnLoadBundleWithBundleName(BundleUnit.GetBundleNames(path));
            }
            var obj = Instantiate(BundleUnit.LoadBundle<GameObject>(path));
            // The latest timer instance is kept in timerOBJ for ShowTimer and HideTimer, whether
            // it came from LoadComponent or from ShowTimer.
            if(componentName == "timer")
            {
                timerOBJ = obj;
            }
            return obj.GetComponent<LuaCompontent>();
        }

        public static string GetAssetsPath()
        {
            return Application.streamingAssetsPath + "/Components";
        }

        /// <summary>
        /// Example: "timer" gives &lt;streaming assets&gt;/Components/timer.unity3d.
        /// </summary>
        public static string GetComponentAssetPath(string componentName)
        {
            return GetAssetsPath() + "/" + componentName + ".unity3d";
        }

        public static void ShowTimer()
        {
            // The timer already shown is shown again, so HideTimer hides the only one.
            var timer = timerOBJ != null ? timerOBJ.GetComponent<LuaCompontent>() : LoadLuaComponent("timer");
            timer.gameObject.SetActive(true);
            timer.Init(null);
        }

        public static void HideTimer()
        {
            // Only hides the timer. The instance stays, so the next ShowTimer reuses it.
            if(timerOBJ != null)
            {
                timerOBJ.SetActive(false);
            }
        }
    }
}
