/*
 * Exposes AccountManager's static methods and four static fields to Lua through xLua. __Register
 * fills the class table with one callback per member. Each callback reads its arguments from the
 * Lua stack, calls the C# member, pushes any results and returns how many values it pushed. Any C#
 * exception is caught and turned into a Lua error carrying the exception text, so Lua sees a
 * raised error it can handle. Only class-level members are registered, none per instance.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class FenviRenV2EngineAccountManagerWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(FenviRenV2.Engine.AccountManager);
            // Instance registration is called with all counts zero, so objects of this type carry
            // no members for Lua.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The last two counts match the four getters and four setters registered below.
            Utils.BeginClassRegister(type, L, __CreateInstance, 8, 4, 4);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "BoxMsg", _m_BoxMsg_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetMessageCode", _m_GetMessageCode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLocalPassword", _m_GetLocalPassword_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLockTimeRemain", _m_GetLockTimeRemain_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CheckMessageCode", _m_CheckMessageCode_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Update", _m_Update_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "LogOut", _m_LogOut_xlua_st_);

            // In Lua these fields read and assign like properties: a read runs the getter
            // callback, and an assignment runs the setter callback.
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "signInRecords", _g_get_signInRecords);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "currentFreezeCount", _g_get_currentFreezeCount);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "signErrorRemainCount", _g_get_signErrorRemainCount);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "messageCodeRemain", _g_get_messageCodeRemain);

            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "signInRecords", _s_set_signInRecords);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "currentFreezeCount", _s_set_currentFreezeCount);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "signErrorRemainCount", _s_set_signErrorRemainCount);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "messageCodeRemain", _s_set_messageCodeRemain);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call that leaves exactly one value on the stack constructs an object; any
                // other count falls through to the invalid-arguments error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // The object is created with new and pushed to Lua as the single return value.
                    FenviRenV2.Engine.AccountManager result = new FenviRenV2.Engine.AccountManager();
                    translator.Push(L, result);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown while constructing reach Lua as an error whose text starts
                // with "c# exception:".
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to FenviRenV2.Engine.AccountManager constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_BoxMsg_xlua_st_(RealStatePtr L)
        {
            try
            {
                int paramCount = LuaAPI.lua_gettop(L);

                // The overload is chosen by argument shape. One string or nil goes to BoxMsg(msg),
                // and no argument uses the C# default message. Anything else, such as BoxMsg(5)
                // whose argument has type number, ends in the invalid-arguments error below.
                if (paramCount == 1 && (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    string msg = LuaAPI.lua_tostring(L, 1);
                    FenviRenV2.Engine.AccountManager.BoxMsg(msg);
                    return 0;
                }
                if (paramCount == 0)
                {
                    FenviRenV2.Engine.AccountManager.BoxMsg();
                    return 0;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to FenviRenV2.Engine.AccountManager.BoxMsg!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetMessageCode_xlua_st_(RealStatePtr L)
        {
            try
            {
                // No argument count or type check is made here; the values are converted as they
                // stand.
                string phone = LuaAPI.lua_tostring(L, 1);
                // The integer read here fills the num parameter of GetMessageCode.
                int type = LuaAPI.xlua_tointeger(L, 2);
                FenviRenV2.Engine.AccountManager.GetMessageCode(phone, type);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetLocalPassword_xlua_st_(RealStatePtr L)
        {
            try
            {
                string account;
                string psw;
                // Both out values come from PlayerPrefs, each empty when its key was never saved.
                FenviRenV2.Engine.AccountManager.GetLocalPassword(out account, out psw);
                // Returns two values to Lua, account then password.
                LuaAPI.lua_pushstring(L, account);
                LuaAPI.lua_pushstring(L, psw);
                return 2;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_GetLockTimeRemain_xlua_st_(RealStatePtr L)
        {
            try
            {
                // The remaining lock seconds reach Lua as a number, 0 when no lock time is stored.
                float remain = FenviRenV2.Engine.AccountManager.GetLockTimeRemain();
                LuaAPI.lua_pushnumber(L, remain);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_CheckMessageCode_xlua_st_(RealStatePtr L)
        {
            try
            {
                string code = LuaAPI.lua_tostring(L, 1);
                // Lua gets false whenever no code is currently stored, whatever string was passed.
                bool valid = FenviRenV2.Engine.AccountManager.CheckMessageCode(code);
                LuaAPI.lua_pushboolean(L, valid);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_Update_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Time.deltaTime is the last frame's duration, so calling this more than once in a
                // frame subtracts the same frame time again.
                FenviRenV2.Engine.AccountManager.Update();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_LogOut_xlua_st_(RealStatePtr L)
        {
            try
            {
                FenviRenV2.Engine.AccountManager.LogOut();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_signInRecords(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                translator.Push(L, FenviRenV2.Engine.AccountManager.signInRecords);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Getters return 1 only after the push has succeeded; a failure returns through
            // luaL_error instead.
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_currentFreezeCount(RealStatePtr L)
        {
            try
            {
                LuaAPI.xlua_pushinteger(L, FenviRenV2.Engine.AccountManager.currentFreezeCount);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_signErrorRemainCount(RealStatePtr L)
        {
            try
            {
                // signErrorRemainCount starts at 5 and currentFreezeCount at 0 in AccountManager.
                // Lua reads and writes the static values through these getters and setters.
                LuaAPI.xlua_pushinteger(L, FenviRenV2.Engine.AccountManager.signErrorRemainCount);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_messageCodeRemain(RealStatePtr L)
        {
            try
            {
                // Lua sees the seconds left before Update clears the stored code.
                LuaAPI.lua_pushnumber(L, FenviRenV2.Engine.AccountManager.messageCodeRemain);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_signInRecords(RealStatePtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The value is read from stack index 1 and converted to List<SignInRecord> by the
                // translator before it replaces the static list.
                FenviRenV2.Engine.AccountManager.signInRecords = (List<FenviRenV2.Data.SignInRecord>)translator.GetObject(L, 1, typeof(List<FenviRenV2.Data.SignInRecord>));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Setters push nothing, so they return 0.
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_currentFreezeCount(RealStatePtr L)
        {
            try
            {
                FenviRenV2.Engine.AccountManager.currentFreezeCount = LuaAPI.xlua_tointeger(L, 1);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_signErrorRemainCount(RealStatePtr L)
        {
            try
            {
                // Any integer is accepted and no range is enforced, so Lua may set the count below
                // zero.
                FenviRenV2.Engine.AccountManager.signErrorRemainCount = LuaAPI.xlua_tointeger(L, 1);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _s_set_messageCodeRemain(RealStatePtr L)
        {
            try
            {
                // lua_tonumber yields a double, narrowed to float here. Setting 0 from Lua makes
                // the next Update clear the stored code, while a positive value keeps it alive
                // that many seconds.
                FenviRenV2.Engine.AccountManager.messageCodeRemain = (float)LuaAPI.lua_tonumber(L, 1);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
