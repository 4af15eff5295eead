/*
 * Keeps string settings as a JSON object in ConfigData.e under the persistent data path, and
 * rewrites the file from ApiDefaultJson.configE when it is missing or an access fails. GetData
 * decodes the file into the static MainHash on first use and serves later reads from it, while
 * SetData reloads the file into MainHash before each write. The volume, check-distance and
 * star-level helpers turn the stored strings into numbers through these two methods.
 */
using System.Collections;
using UnityEngine;
using XLua;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
[Hotfix(HotfixFlag.Stateless)]
public class Edata : MonoBehaviour
{

    /// <summary>
    /// Decoded settings shared by GetData and SetData; null until the first read decodes the file.
    /// </summary>
    public static Hashtable MainHash;

    /// <summary>
    /// Cached result of CheckDistanceCM; 0 means not yet read, and a stored -1 also counts as set,
    /// so later calls skip the file.
    /// </summary>
    public static float checkDistance_cm = 0; //默认使用检测成功时距离
    //星级认知判断 start
    public static int stardetective_level = 0; //当前星级评定星星个数

    public static int stardetective_level_max = 0; //最高星级评定星星个数
    //星级认知判断 end

    public static float VolBGM()
    {
        float _VolBGM = 0;
        // An absent key is stored as "1", and a stored value that isn't a float also yields 1.
        if (float.TryParse(Edata.GetData("Sound_BG", "1"), out _VolBGM))
        {
            return _VolBGM;
        }
        else
        {
            return 1;
        }
    }

    public static float VolSound()
    {
        float _VolSound = 0;
        if (float.TryParse(Edata.GetData("Sound_Sound", "1"), out _VolSound))
        {
            return _VolSound;
        }
        else
        {
            return 1;
        }
    }

    public static float CheckDistanceCM()
    {
        if (checkDistance_cm != 0)
        {
            return checkDistance_cm;
        }

        int index = 0;

        if (!int.TryParse(Edata.GetData("CheckDistance", "2"), out index))
        {
            index = 1;
        }

        // Maps the stored index to centimetres: 0→60, 1→50, 2→40, 3→30, 4→-1, anything else 40; a
        // stored "3" gives 30, and unparseable text takes index 1 and gives 50.
        switch (index)
        {
            case 0:
                checkDistance_cm = 60;
                break;
            case 1:
                checkDistance_cm = 50;
                break;
            case 2:
                checkDistance_cm = 40;
                break;
            case 3:
                checkDistance_cm = 30;
                break;
            case 4:
                checkDistance_cm = -1;
                break;
            default:
                checkDistance_cm = 40;
                break;
        }

        return checkDistance_cm;
    }


    public static void SetData(string k, string v)
    {
        try
        {
            string data_path = Application.persistentDataPath + "/ConfigData.e";
            if (!File.Exists(data_path))
            {
                InitConfig();
            }

            // Reloads the file on every write and replaces the cache, so the written JSON holds
            // the keys on disk plus this one.
            MainHash = JSON.jsonDecode(File.ReadAllText(data_path)) as Hashtable;
            if (MainHash.ContainsKey(k))
                MainHash[k] = v;
            else
                MainHash.Add(k, v);
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(MainHash, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(data_path, json);
        }
        catch (System.Exception e)
        {
            // Any failure, including a decode that isn't a Hashtable, rewrites the default config
            // over the file.
            InitConfig();
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    public static string GetData(string k, string def = "0")
    {
        try
        {
            string data_path = Application.persistentDataPath + "/ConfigData.e";
            if (!File.Exists(data_path))
            {
                InitConfig();
            }
            if (MainHash == null)
            {
                MainHash = JSON.jsonDecode(File.ReadAllText(data_path)) as Hashtable;
            }
            if (MainHash.ContainsKey(k))
                return MainHash[k].ToString();
            else
            {
                // A missing key is added with its default and the whole table is written back, so
                // later reads find it in the file.
                MainHash.Add(k, def);
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(MainHash, Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(data_path, json);
            }
            return MainHash[k].ToString();
        }
        catch (System.Exception e)
        {
            // After a failure the file is reset to defaults, MainHash is left as it was, and the
            // caller gets def.
            InitConfig();
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
            return def;
        }
    }

    public static void InitConfig()
    {
        try
        {
            if (!ApiDefaultJson.IsLoaded)
            {
                ApiDefaultJson.Load();
            }
            File.WriteAllText(Application.persistentDataPath + "/ConfigData.e", ApiDefaultJson.configE);
        }
        catch (System.Exception e)
        {
        }
    }

    //保存星级评定系统数据 start

    //保存星级评定星星个数
    public static void save_stardetective()
    {
        Edata.SetData("stardetective_level", stardetective_level.ToString());
        Edata.SetData("stardetective_level_max", stardetective_level_max.ToString());
    }

    //加载星级评定星星个数
    public static void load_stardetective()
    {
        // int.Parse throws if a stored value isn't integer text; GetData falls back only on its
        // own errors.
        stardetective_level = int.Parse(Edata.GetData("stardetective_level", "0"));
        stardetective_level_max = int.Parse(Edata.GetData("stardetective_level_max", "0"));
    }
    //保存星级评定系统数据 end
}
