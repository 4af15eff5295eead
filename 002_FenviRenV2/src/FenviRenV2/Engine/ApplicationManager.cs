/*
 * Holds application-wide settings as key=value lines in FenviRenSetting.txt under the persistent
 * path. They are loaded into a static dictionary on the first GetSetting. Every SetSetting writes
 * the whole dictionary back and then broadcasts App_onSettingChanged. The class also offers a
 * numeric config lookup, paths derived from Application.dataPath, a quit routine that logs out
 * first, and a numeric code for the paltform string.
 */
using FenviRenV2.Data;

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FenviRenV2.Engine
{
    public partial class ApplicationManager : MonoBehaviour
    {
        static Dictionary<string, float> config = new Dictionary<string, float>();

        static Dictionary<string, string> settings = new Dictionary<string, string>();
        /// <summary>
        /// Set once the file has been read or first written, so later calls use only the dictionary
        /// and never re-read the file.
        /// </summary>
        static bool readSetting = false;
        public static void SetSetting(string key,string value)
        {
            // The stored settings (or the defaults, where there is no file yet) are read first, so
            // that writing one key keeps the others; a new key is not among them yet.
            if(!readSetting)
            {
                try
                {
                    GetSetting(key);
                }
                catch (KeyNotFoundException)
                {
                }
            }
            if(settings.ContainsKey(key))
            {
                settings[key] = value;
            }
            else
            {
                settings.Add(key, value);
            }

            // Every key is written on each call, in the dictionary's enumeration order, so the
            // file mirrors the whole dictionary.
            string[] lines = new string[settings.Count];

            int index = 0;
            foreach (var item in settings)
            {
                lines[index] = item.Key + "=" + item.Value;
                index++;
            }

            File.WriteAllLines(SceneManager.GetPersistentPath() + "/FenvirenSetting.txt", lines);

            EventCenter.Instance.Broadcast(EventType.App_onSettingChanged, null);
        }

        public static string GetSetting(string key)
        {
            // With no file yet, three defaults are added and written out, and the dictionary
            // counts as read.
            if(!File.Exists(SceneManager.GetPersistentPath() + "/FenvirenSetting.txt"))
            {
                settings.Add("3DMode", "红蓝眼镜（右蓝）");
                settings.Add("Sound_BG","100");
                settings.Add("Sound_Sound", "100");
                string[] lines = new string[settings.Count];
                int index = 0;
                foreach (var item in settings)
                {
                    lines[index] = item.Key + "=" + item.Value;
                    index++;
                }
                File.WriteAllLines(SceneManager.GetPersistentPath() + "/FenvirenSetting.txt", lines);
                readSetting = true;
            }
            if(!readSetting)
            {
                string[] lines = File.ReadAllLines(SceneManager.GetPersistentPath() + "/FenvirenSetting.txt");
                for (int i = 0; i < lines.Length; i++)
                {
                    if(!string.IsNullOrEmpty(lines[i]))
                    {
                        // Each non-empty line is split at '=' into key and value; a repeated key
                        // keeps the last value read.
                        var kv = lines[i].Split('=');
                        settings[kv[0]] = kv[1];
                    }
                }
                readSetting = true;
            }
            
            // An unknown key throws KeyNotFoundException, which SetSetting catches when it only
            // wants the load.
            return settings[key];
        }

        public static float GetConfig(string key)
        {

            // A missing key yields -1 rather than an exception, so callers must treat -1 as
            // absent.
            if(config.ContainsKey(key))
            {
                return config[key];
            }
            return -1;
        }

        public static string GetUpdateFilePath()
        {
            // Example: a dataPath of "C:/Game/App_Data" is cut at its last '/' to "C:/Game",
            // giving "C:/Game/application.ver".
            return Application.dataPath.Substring(0,Application.dataPath.LastIndexOf('/')) + "/application.ver";
        }

        public static string GetRootPath()
        {
            return Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/'));
        }

        public static void Quit()
        {
            // Account state is cleared before the application is asked to close.
            AccountManager.LogOut();
            Application.Quit();
        }

        public static string paltform = "windows";

        public static int model
        {
            get
            {
                // "windows" gives 1, "android" 2 and "ios" 3. The match is exact, so any other
                // text, such as "Android", falls back to 1.
                if(paltform == "windows")
                {
                    return 1;
                }
                else if(paltform == "android")
                {
                    return 2;
                }
                else if(paltform == "ios")
                {
                    return 3;
                }
                return 1;
               
            }
        }

    }
}
