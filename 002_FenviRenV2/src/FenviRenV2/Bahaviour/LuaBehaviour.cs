/*
 * Hosts a Lua script as a Unity component. Awake runs the script from a TextAsset, or from a file
 * under the current scene's asset path, inside a table owned by this instance. It then pushes the
 * inspector key/value pairs into that table and caches the script's Awake, Start, Update, OnEnable
 * and OnDestroy functions. Unity's later callbacks forward to the cached functions when they
 * exist. All instances share one static LuaEnv, which Update ticks about once per interval.
 */
using UnityEngine;
using System;
using XLua;
using System.IO;
using FenviRenV2.Engine;

namespace FenviRenV2.Bahaviour
{
    [LuaCallCSharp]
    public class LuaBehaviour : MonoBehaviour
    {
        internal static LuaEnv luaEnv = new LuaEnv(); //all lua behaviour shared one luaenv only!
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 

        public TextAsset scriptFile;
        public string scriptPath;

        private Action luaStart;
        private Action luaUpdate;
        private Action luaOnDestroy;
        private Action luaOnEnable;

        private LuaTable scriptEnv;
        /// <summary>
        /// The pairs are set after the script chunk has run. They overwrite script globals of the
        /// same name and are visible from the Lua Awake on, but not to the chunk's top-level code.
        /// </summary>
        public BehaviourSets[] behaviourSets;
        [Serializable]
        public class BehaviourSets
        {
            public string key;
            public string value;
        }
        void Awake()
        {
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Lookups missing from scriptEnv fall through to the shared globals, while assignments
            // stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            Action luaAwake;
            if (scriptFile != null)
            {
                luaEnv.DoString(scriptFile.text, scriptFile.name, scriptEnv);
            }
            else
            {
                var text = File.ReadAllText(SceneManager.GetCurrentSceneAssetsPath() + "/" + scriptPath);
                // Keeps the name from the last '/' on, slash included. With no slash, LastIndexOf
                // gives -1 and Math.Max keeps the whole path.
                var name = scriptPath.Substring(Math.Max(0, scriptPath.LastIndexOf('/')));
                luaEnv.DoString(text, name, scriptEnv);
            }

            for (int i = 0; i < behaviourSets.Length; i++)
            {
                scriptEnv.Set(behaviourSets[i].key, behaviourSets[i].value);
            }

            luaAwake = scriptEnv.Get<Action>("Awake");
            scriptEnv.Get("Start", out luaStart);
            scriptEnv.Get("Update", out luaUpdate);
            scriptEnv.Get("OnEnable", out luaOnEnable);
            scriptEnv.Get("OnDestroy", out luaOnDestroy);

            if (luaAwake != null)
            {
                luaAwake();
            }
        }

        // Use this for initialization
        void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }
        }

        void OnEnable()
        {
            if (luaOnEnable != null)
            {
                luaOnEnable();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // lastGCTime is static, so with many instances only the first Update past the interval
            // ticks the environment in that frame.
            if (Time.time - LuaBehaviour.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                LuaBehaviour.lastGCTime = Time.time;
            }
        }

        void OnDestroy()
        {
            try
            {
                if (luaOnDestroy != null)
                {
                    luaOnDestroy();
                }
                luaOnDestroy = null;
                luaUpdate = null;
                luaStart = null;
                scriptEnv.Dispose();
                scriptEnv = null;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
    }
}
