/*
 * Exposes ApplicationManager's static methods and its paltform field to Lua through xLua. Each
 * callback takes its arguments from the Lua stack, calls the C# member and pushes the result,
 * returning the count of values pushed. Any C# exception becomes a Lua error with the exception
 * text. The model property is offered as a plain function named get_model rather than as a
 * readable field, so Lua must call it.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenviRenV2EngineApplicationManagerWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(FenviRenV2.Engine.ApplicationManager);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The last two counts match the one getter and one setter, both for paltform.
            Utils.BeginClassRegister(type, L, __CreateInstance, 8, 1, 1);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetSetting", _m_SetSetting_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetSetting", _m_GetSetting_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetConfig", _m_GetConfig_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUpdateFilePath", _m_GetUpdateFilePath_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetRootPath", _m_GetRootPath_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Quit", _m_Quit_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "get_model", _m_get_model_xlua_st_);

            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "paltform", _g_get_paltform);

            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "paltform", _s_set_paltform);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A constructor call is accepted only when exactly one value is on the stack;
                // otherwise the invalid-arguments error is raised.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    FenviRenV2.Engine.ApplicationManager result = new FenviRenV2.Engine.ApplicationManager();
                    translator.Push(L, result);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to FenviRenV2.Engine.ApplicationManager constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_SetSetting_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Both name and value are read as strings. SetSetting then rewrites the whole
                // settings file and broadcasts the change event before this returns.
                string name = LuaAPI.lua_tostring(L, 1);
                string value = LuaAPI.lua_tostring(L, 2);
                FenviRenV2.Engine.ApplicationManager.SetSetting(name, value);
                return 0;
            }
            catch (Exception e)
            {
                // Errors from writing the file, such as an IO failure, reach Lua as an error with
                // the exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetSetting_xlua_st_(RealStatePtr L)
        {
            try
            {
                string name = LuaAPI.lua_tostring(L, 1);
                // An unknown name throws KeyNotFoundException inside GetSetting, and the catch
                // below turns it into a Lua error. Lua should therefore read only keys that exist
                // or have been set.
                string setting = FenviRenV2.Engine.ApplicationManager.GetSetting(name);
                LuaAPI.lua_pushstring(L, setting);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetConfig_xlua_st_(RealStatePtr L)
        {
            try
            {
                string name = LuaAPI.lua_tostring(L, 1);
                // A missing key comes back to Lua as the number -1.
                float config = FenviRenV2.Engine.ApplicationManager.GetConfig(name);
                LuaAPI.lua_pushnumber(L, config);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetUpdateFilePath_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Both path functions cut Application.dataPath at its last '/'; this one appends
                // "/application.ver".
                string path = FenviRenV2.Engine.ApplicationManager.GetUpdateFilePath();
                LuaAPI.lua_pushstring(L, path);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetRootPath_xlua_st_(RealStatePtr L)
        {
            try
            {
                string path = FenviRenV2.Engine.ApplicationManager.GetRootPath();
                LuaAPI.lua_pushstring(L, path);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Quit_xlua_st_(RealStatePtr L)
        {
            try
            {
                // AccountManager.LogOut runs before Application.Quit, and no values are returned.
                FenviRenV2.Engine.ApplicationManager.Quit();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_get_model_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Example: with paltform set to "ios" from Lua, this pushes 3; an unknown name
                // pushes 1.
                int model = FenviRenV2.Engine.ApplicationManager.model;
                LuaAPI.xlua_pushinteger(L, model);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_paltform(RealStatePtr L)
        {
            try
            {
                // The current string is pushed unchanged; its starting value is "windows".
                LuaAPI.lua_pushstring(L, FenviRenV2.Engine.ApplicationManager.paltform);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_paltform(RealStatePtr L)
        {
            try
            {
                // Assigning from Lua changes what get_model returns on its next call, since model
                // reads paltform each time.
                FenviRenV2.Engine.ApplicationManager.paltform = LuaAPI.lua_tostring(L, 1);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
