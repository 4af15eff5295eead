/*
 * Runs a Lua script as a component whose lifecycle is driven by explicit Init and UnInit calls
 * instead of Awake. The first Init builds the script's table and caches its Init, Update,
 * OnRenderImage and OnDestroy functions. Every Init call then applies the given values and runs
 * the Lua Init. Update and OnRenderImage forward only while isRun is set. This class has its own
 * static LuaEnv, separate from LuaBehaviour's.
 */
using UnityEngine;
using System;
using XLua;
using System.Collections.Generic;

namespace FenviRenV2.Bahaviour
{
    [LuaCallCSharp]
    public class LuaCompontent : MonoBehaviour
    {
        internal static LuaEnv luaEnv = new LuaEnv(); //all lua behaviour shared one luaenv only!
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 

        public TextAsset scriptFile;

        private Action luaInit;
        private Action luaUpdate;
        private Action<RenderTexture, RenderTexture> luaOnRenderImage;
        private Action luaOnDestroy;

        private LuaTable scriptEnv;
        private bool isRun = false;
        private bool isInit = false;

        /// <summary>
        /// A repeated call skips loading the script but reapplies sets and reruns the Lua Init.
        /// sets may be null.
        /// </summary>
        public void Init(Dictionary<string,object> sets)
        {
            if (!isInit)
            {
                scriptEnv = luaEnv.NewTable();
                LuaTable meta = luaEnv.NewTable();
                meta.Set("__index", luaEnv.Global);
                scriptEnv.SetMetaTable(meta);
                meta.Dispose();
                scriptEnv.Set("self", this);

                luaEnv.DoString(scriptFile.text, scriptFile.name, scriptEnv);
                scriptEnv.Get("Init", out luaInit);
                scriptEnv.Get("Update", out luaUpdate);
                scriptEnv.Get("OnRenderImage", out luaOnRenderImage);
                scriptEnv.Get("OnDestroy", out luaOnDestroy);
                isInit = true;
            }
          
            if (sets != null)
            {
            foreach (var item in sets)
            {
                scriptEnv.Set(item.Key, item.Value);
            }
            }
            if (luaInit != null)
            {
                luaInit();
            }
            isRun = true;
        }
        /// <summary>
        /// Clears both flags so that a later Init loads the script into a new table, then runs the
        /// same teardown as OnDestroy.
        /// </summary>
        public void UnInit()
        {
            isInit = false;
            isRun = false;
            OnDestroy();
        }
        // Update is called once per frame
        void Update()
        {
            if (!isRun)
            {
                return;
            }
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // The interval is timed with LuaBehaviour's static timestamp, so updates from either
            // class reset one clock, while the Tick runs on this class's environment.
            if (Time.time - LuaBehaviour.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                LuaBehaviour.lastGCTime = Time.time;
            }
        }
        void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            // With no Lua handler, or before Init, the source is copied through unchanged, so the
            // image still reaches the destination.
            if (luaOnRenderImage == null||!isRun)
            {
                Graphics.Blit(sourceTexture, destTexture);
                 return;
            }
            
            luaOnRenderImage(sourceTexture, destTexture);
        }
        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            luaOnDestroy = null;
            luaUpdate = null;
            try
            {
                scriptEnv.Dispose();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
