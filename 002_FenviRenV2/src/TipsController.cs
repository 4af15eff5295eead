/*
 * Loads the localized tip, word and audio tables from bundles into static dictionaries, then
 * serves lookups and tip playback from them. Load must run first: it sets curr_words_key from the
 * saved lang setting. That key picks the folder for tips and the license, and the column read from
 * each entry of the shared word and audio lists. Playback goes through the registered instance's
 * AudioSource at a volume read from the Sound_Tips setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;



public class TipsController:MonoBehaviour
{
    public string assets_path_words = "Assets/Res/Txt/words07.json";
    public string assets_path_tips = "Assets/Res/Txt/tips.json";
    public string assets_path_audios = "Assets/Res/Txt/audios.json";

    /// <summary>
    /// The language key, also used as the column name read from word and audio entries. It is "cn"
    /// when no lang setting is saved or the setting is "0".
    /// </summary>
    public static string curr_words_key;
    public static Dictionary<string, Hashtable> keyValuesTips = new Dictionary<string, Hashtable>();
    public static Dictionary<string, string> keyValuesWords = new Dictionary<string, string>();
    public static Dictionary<string, string> keyValuesAudios = new Dictionary<string, string>();
    private AudioSource audioSource;
    public static string softwareLicense;

    public static TipsController _instance;


    void Awake()
    {
        _instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public static void Load()
    {
        Debug.Log("----- TipsController Start Load -----");
        string lang = Edata.GetData("lang","0");
        if (string.IsNullOrEmpty(lang)|| lang=="0")
        {
            curr_words_key = "cn";
        }
        else
        {
            curr_words_key = lang;
        }

        load_tips();
        load_words();
        load_audios();
        Debug.Log("----- TipsController Loaded -----");
    }

    public static void load_tips()
    {
        // Tips are keyed by each entry's scence field. Dictionary.Add throws on a repeated scene
        // name, so each scene must appear only once in the file.
        keyValuesTips.Clear();
        TextAsset tipsTxt = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/" + curr_words_key + "/tips.json");
        ArrayList dranevoTxtList =  JSON.jsonDecode(tipsTxt.text) as ArrayList;
        foreach (var item in dranevoTxtList)
        {
            Hashtable _hashtable = item as Hashtable;
            string _sceneName = _hashtable["scence"] as string;
            keyValuesTips.Add(_sceneName, _hashtable);
        }
    }

    public static void load_words()
    {
        keyValuesWords.Clear();
        softwareLicense = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/" + curr_words_key + "/softwareLicense.txt").text;

        // Words from the three files are merged into one table. The first entry with a given id
        // wins, so words07 takes precedence over words08 and words09.
        TextAsset txtWords07 = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/words07.json");
	    TextAsset txtWords08 = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/words08.json");
	    TextAsset txtWords09 = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/words09.json");

	    ArrayList dranevoTxtList07 = JSON.jsonDecode(txtWords07.text) as ArrayList;
	    ArrayList dranevoTxtList08 = JSON.jsonDecode(txtWords08.text) as ArrayList;
	    ArrayList dranevoTxtList09 = JSON.jsonDecode(txtWords09.text) as ArrayList;
	    foreach (var item in dranevoTxtList07)
	    {
		    Hashtable _hashtable = item as Hashtable;
		    string _key = _hashtable["id"] as string;
		    string _value = _hashtable[curr_words_key] as string;
		    if (!keyValuesWords.ContainsKey(_key))
		    {
			    keyValuesWords.Add(_key, _value);
		    }
	    }

	    foreach (var item in dranevoTxtList08)
	    {
		    Hashtable _hashtable = item as Hashtable;
		    string _key = _hashtable["id"] as string;
		    string _value = _hashtable[curr_words_key] as string;
		    if (!keyValuesWords.ContainsKey(_key))
		    {
			    keyValuesWords.Add(_key, _value);
		    }
	    }

	    foreach (var item in dranevoTxtList09)
	    {
		    Hashtable _hashtable = item as Hashtable;
		    string _key = _hashtable["id"] as string;
		    string _value = _hashtable[curr_words_key] as string;
		    if (!keyValuesWords.ContainsKey(_key))
		    {
			    keyValuesWords.Add(_key, _value);
		    }
	    }
    }

    public static void load_audios()
    {
        keyValuesAudios.Clear();
        TextAsset txtWords = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/audios.json");
        ArrayList dranevoTxtList = JSON.jsonDecode(txtWords.text) as ArrayList;
        foreach (var item in dranevoTxtList)
        {
            Hashtable _hashtable = item as Hashtable;
            string _key = _hashtable["id"] as string;
            string _value = _hashtable[curr_words_key] as string;
            // Unlike the word tables, a repeated audio id makes Add throw.
            keyValuesAudios.Add(_key, _value);
        }
    }

    /// <summary>
    /// Returns the current scene's tip text, or an empty string when the scene has no entry, its
    /// entry is null, or tips_word is not a string.
    /// </summary>
    public static string TipsText()
    {
        string _scene_name = FenviRenV2.Engine.SceneManager.currentSceneInfo.sceneName;
        if (!keyValuesTips.ContainsKey(_scene_name))
            return string.Empty;
        Hashtable _hashtable = keyValuesTips[_scene_name];
        if (_hashtable == null)
        {
            Debug.Log(_scene_name + " TipsText is null");
            return string.Empty;
        }
        string _tips_word = _hashtable["tips_word"] as string;
        if (_tips_word == null)
            return string.Empty;
        else
            return _tips_word;
    }
    /// <summary>
    /// Plays the clip named by the current scene's tips_audio, returning quietly at any missing
    /// step.
    /// </summary>
    public static void TipsAudio()
    {
        string _scene_name = FenviRenV2.Engine.SceneManager.currentSceneInfo.sceneName;
        if (!keyValuesTips.ContainsKey(_scene_name))
            return ;
        Hashtable _hashtable = keyValuesTips[_scene_name];
        if (_hashtable == null)
        {
            Debug.Log(_scene_name + " TipsAudio is null");
            return;
        }
        string _tips_audio = _hashtable["tips_audio"] as string;
        if (_tips_audio == null)
            return;

        AudioClip _audio = BundleUnit.LoadBundle<AudioClip>(_tips_audio);
        if (_audio == null)
        {
            return;
        }

        TipsController.Play(_audio);
    }

    /// <summary>
    /// Looks up id after trimming spaces and ASCII or full-width colons from both ends, and returns
    /// id unchanged when there is no non-empty translation. Example: "Name：" looks up Name and
    /// returns the translation with an ASCII colon added. "Name: " also finds Name but gets no
    /// colon, because it ends in a space.
    /// </summary>
    public static string Text(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return id;
        }

        string key = id.Trim(new char[]{' ',':','：'});
        if (!keyValuesWords.ContainsKey(key))
        {
            return id;
        }
        string value = keyValuesWords[key];
        if (string.IsNullOrEmpty(value))
        {
            return id;
        }

        if (id.EndsWith(":") || id.EndsWith("："))
            return value + ":";
        
        return value;
    }

    // 根据key得到Audio
    public static AudioClip Audio(string id)
    {
        // Unknown ids are logged and return null, which Play(string) treats as nothing to play.
        if (!keyValuesAudios.ContainsKey(id))
        {
            Debug.Log("Audio id : "+id+" NULL");
            return null;
        }

        string audioPath = keyValuesAudios[id];
        return BundleUnit.LoadBundle<AudioClip>(audioPath);
    }

    // 直接播放AudioClip
    public static void Play(AudioClip clip)
    {
        if (_instance == null)
        {
            return;
        }
        Debug.Log("Play AudioClip ...");
        // Any sound already playing is stopped first, then PlayOneShot plays the clip scaled by
        // GetVol.
        if (_instance.audioSource.isPlaying)
        {
            _instance.audioSource.Stop();
        }
        _instance.audioSource.PlayOneShot(clip, GetVol());
    }

    // 根据key播放Audio
    public static void Play(string id)
    {
        // Errors from reading settings or loading the clip are logged and swallowed, so they never
        // reach the caller.
        try
        {
            string sound_tips = Edata.GetData("Sound_Tips", "0");
            
            AudioClip _audio = Audio(id);
            if (_audio == null)
            {
                return;
            }

            Play(_audio);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
        
    }

    public static void StopPlay()
    {
        if (_instance == null)
        {
            return;
        }

        if (_instance.audioSource.isPlaying)
        {
            _instance.audioSource.Stop();
        }
        
    }

    public static void SetVol(float vol)
    {
        _instance.audioSource.volume = vol;
    }

    public static float GetVol()
    {
        // Parsed with float.Parse from the Sound_Tips setting, whose default is "0", so tips play
        // silently until a volume is saved.
        return float.Parse(Edata.GetData("Sound_Tips", "0"));
    }

    /// <summary>
    /// Falls back from the main camera to the current camera, then to the first listed camera, and
    /// finally to the origin.
    /// </summary>
    public static Vector3 AudioPositon()
    {
        if (Camera.main != null)
        {
            return Camera.main.transform.position;
        }
        else if (Camera.current != null)
        {
            return Camera.current.transform.position;
        }
        else if (Camera.allCamerasCount > 0)
        {
            return Camera.allCameras[0].transform.position;
        }
        else
        {
            return new Vector3(0,0,0);
        }
    }
}
