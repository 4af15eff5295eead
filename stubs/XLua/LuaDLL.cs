// Stand-in for xLua's raw Lua API (XLua.LuaDLL.Lua, lua_CSFunction, LuaTypes, MonoPInvokeCallbackAttribute)
// as the generated wraps call it: P/Invoke into the real Lua 5.4 library that KeraLua ships (lua54).
// luaL_error does not longjmp out of C#: it returns an error marker that the Lua side raises (see LuaEnv).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

namespace XLua.LuaDLL
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        public static int lua_gettop(IntPtr L) => Native.lua_gettop(L);

        public static LuaTypes lua_type(IntPtr L, int index) => (LuaTypes)Native.lua_type(L, index);

        public static bool lua_isnil(IntPtr L, int index) => Native.lua_type(L, index) == (int)LuaTypes.LUA_TNIL;

        public static void lua_pushboolean(IntPtr L, bool value) => Native.lua_pushboolean(L, value ? 1 : 0);

        public static void lua_pushnumber(IntPtr L, double number) => Native.lua_pushnumber(L, number);

        public static void xlua_pushinteger(IntPtr L, int value) => Native.lua_pushinteger(L, value);

        /// <summary>A null string is pushed as nil.</summary>
        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                Native.lua_pushnil(L);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            Native.lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        public static double lua_tonumber(IntPtr L, int index) => Native.lua_tonumberx(L, index, IntPtr.Zero);

        /// <summary>Integers as they are; other numbers (and numeric strings) truncated.</summary>
        public static int xlua_tointeger(IntPtr L, int index)
        {
            if (Native.lua_isinteger(L, index) != 0)
                return (int)Native.lua_tointegerx(L, index, IntPtr.Zero);
            return (int)Native.lua_tonumberx(L, index, IntPtr.Zero);
        }

        /// <summary>Strings and numbers (converted in place, as Lua does); null for anything else.</summary>
        public static string lua_tostring(IntPtr L, int index)
        {
            IntPtr str = Native.lua_tolstring(L, index, out UIntPtr len);
            if (str == IntPtr.Zero)
                return null;
            return Marshal.PtrToStringUTF8(str, (int)len);
        }

        /// <summary>
        /// Returns the error marker and the message as the function's two results; the Lua wrapper
        /// around every C# function raises them as a Lua error (a longjmp across C# frames is not safe).
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            // Unlike xLua, whose luaL_error raises the Lua error at once so the call never
            // returns, this stub only leaves the registry's marker and the message on the stack
            // and returns 2. A wrap must return this count straight from its lua_CSFunction. If it
            // does not, the two values stay on the stack and the C# code carries on past the point
            // where xLua would have stopped.
            Native.lua_getfield(L, Native.LUA_REGISTRYINDEX, LuaEnv.ErrorMarkerKey);
            lua_pushstring(L, message);
            return 2;
        }
    }

    /// <summary>The C entry points of Lua 5.4 (liblua54 from the KeraLua package).</summary>
    internal static class Native
    {
        const string LIB = "lua54";
        internal const int LUA_REGISTRYINDEX = (int)KeraLua.LuaRegistry.Index;
        internal const int LUA_RIDX_MAINTHREAD = 1;

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_gettop(IntPtr L);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_settop(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_type(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushnil(IntPtr L);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushboolean(IntPtr L, int value);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushnumber(IntPtr L, double number);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushinteger(IntPtr L, long value);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_pushvalue(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double lua_tonumberx(IntPtr L, int index, IntPtr isnum);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long lua_tointegerx(IntPtr L, int index, IntPtr isnum);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_isinteger(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr lua_tolstring(IntPtr L, int index, out UIntPtr len);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr lua_tothread(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_createtable(IntPtr L, int narr, int nrec);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_getfield(IntPtr L, int index, [MarshalAs(UnmanagedType.LPUTF8Str)] string k);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_rawgeti(IntPtr L, int index, long n);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_rawset(IntPtr L, int index);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void lua_xmove(IntPtr from, IntPtr to, int n);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
    }
}
