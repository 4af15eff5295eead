/*
 * Lazy generic singleton for MonoBehaviours. Instance returns the cached object, or else finds one
 * in the scene, or else creates a GameObject named after T that survives scene loads and adds T to
 * it. OnDestroy clears the cache, so the next access searches again.
 */
using UnityEngine;

public abstract class SingleTemplate_lts_001<T> : MonoBehaviour where T : SingleTemplate_lts_001<T>
{
    protected static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();//查询
                // With more than one instance in the scene, an error is logged and the first one
                // found is still returned.
                if (FindObjectsOfType<T>().Length > 1)
                {
                    Debug.LogError("场景中的单例脚本数量 > 1:" + _instance.GetType());
                    return _instance;
                }

                if (_instance == null)
                {
                    //生成脚本名字物体  挂载相应脚本
                    string objectName = typeof(T).Name;
                    GameObject go = GameObject.Find(objectName);
                    // If an object with T's name exists but lacks T, only an error is logged and
                    // null is returned.
                    if (go == null)
                    {
                        go = new GameObject(objectName);
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                        DontDestroyOnLoad(_instance);
                    }
                    else
                    {
                        Debug.LogError("场景中已存在单例脚本所挂载的游戏物体:" + go.name);
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 防止重新载入场景 （单例脚本被销毁） 造成单例为空 使用时报错
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }

}
