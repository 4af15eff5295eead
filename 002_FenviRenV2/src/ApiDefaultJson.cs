/*
 * Loads the API defaults once: the apidef.json bundle text is decoded, five of its top-level
 * sections are re-encoded as JSON strings held in static fields, and the scene table is decoded
 * from Resources. HttpApi.baseConfig passes the baseConfig string to http_get, so Load must run
 * before that call.
 */
using UnityEngine;
using System.Collections;

public class ApiDefaultJson

{
    public static bool IsLoaded;
    public static TextAsset txt_apidef;
    public static TextAsset txt_scene;



    public static string baseConfig;


    public static string configE;
    public static string treatPlanByUser;
    public static string caseInfo;
    public static string checkRecordByUser;
    public static string checkVersion;

    public static Hashtable scene;
    public static void Load()
    {
        if (!IsLoaded)
        {
            {
                txt_apidef = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/apidef.json");
                var ht = JSON.jsonDecode(txt_apidef.text) as Hashtable;
                ApiDefaultJson.baseConfig = JSON.jsonEncode(ht["baseConfig"]);

                ApiDefaultJson.configE = JSON.jsonEncode(ht["configE"]);
                ApiDefaultJson.treatPlanByUser = JSON.jsonEncode(ht["treatPlanByUser"]);
                ApiDefaultJson.caseInfo = JSON.jsonEncode(ht["caseInfo"]);
                ApiDefaultJson.checkRecordByUser = JSON.jsonEncode(ht["checkRecordByUser"]);
                txt_scene = Resources.Load<TextAsset>("Txt/scene");
                scene = JSON.jsonDecode(txt_scene.text) as Hashtable;
            }
            // Set only after every step has finished, so an exception partway leaves it false and
            // the next Load call tries again.
            IsLoaded = true;
        }
    }
}
