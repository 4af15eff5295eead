// Stand-in for xLua's ObjectTranslator, ObjectTranslatorPool and Utils as the generated wraps
// (XLua.CSObjectWrap.*Wrap.__Register) call them: values cross through NLua's translator, and Utils builds
// a wrapped type's class table (static methods, getters, setters, constructor) that CS.<type> then is.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLua.LuaDLL;

namespace XLua
{
    public class ObjectTranslator
    {
        internal readonly LuaEnv luaEnv;
        /// <summary>Types looked up in this Lua state whose class table (of their wrap, or of their Lua-parameter methods) is built.</summary>
        internal readonly HashSet<Type> registeredWraps = new HashSet<Type>();

        internal ObjectTranslator(LuaEnv luaEnv)
        {
            this.luaEnv = luaEnv;
        }

        /// <summary>Pushes a C# value onto L (a number, string, bool, table, function or an object as userdata).</summary>
        public void Push(IntPtr L, object o)
        {
            luaEnv.lua.Push(luaEnv.Unwrap(o));
            if (L != luaEnv.L)
                Native.lua_xmove(luaEnv.L, L, 1);
        }

        /// <summary>The value at index of L as type; throws InvalidCastException when it does not fit.</summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            Native.lua_pushvalue(L, index);
            if (L != luaEnv.L)
                Native.lua_xmove(L, luaEnv.L, 1);
            return luaEnv.ToType(luaEnv.lua.Pop(), type);
        }
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (translators)
                translators[L] = translator;
        }

        /// <summary>The translator of L's Lua state; L may be the main state or one of its coroutines.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            lock (translators)
            {
                if (translators.TryGetValue(L, out ObjectTranslator translator))
                    return translator;
            }
            Native.lua_rawgeti(L, Native.LUA_REGISTRYINDEX, Native.LUA_RIDX_MAINTHREAD);
            IntPtr main = Native.lua_tothread(L, -1);
            Native.lua_settop(L, -2);
            lock (translators)
            {
                translators.TryGetValue(main, out ObjectTranslator translator);
                return translator;
            }
        }
    }

    public static class Utils
    {
        // Between BeginClassRegister and EndClassRegister the stack ends with the class table, its
        // metatable, the getter table and the setter table; these are their places from the top.
        public const int CLS_IDX = -4;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        // C# functions handed to Lua, kept alive as long as the process (Lua holds their pointers).
        static readonly Dictionary<Delegate, IntPtr> functions = new Dictionary<Delegate, IntPtr>();

        /// <summary>
        /// The wraps register no instance members (all their counts are 0): instances of wrapped types
        /// reach Lua as NLua userdata, whose methods and properties NLua finds by reflection.
        /// </summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer, lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
        }

        /// <summary>Pushes the class table, its metatable (calling it runs creator), the getter and the setter table.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            Native.lua_createtable(L, 0, class_field_count);
            Native.lua_createtable(L, 0, 3);
            if (creator != null)
            {
                LuaDLL.Lua.lua_pushstring(L, "__call");
                PushCSFunction(L, creator);
                Native.lua_rawset(L, -3);
            }
            Native.lua_createtable(L, 0, static_getter_count);
            Native.lua_createtable(L, 0, static_setter_count);
        }

        /// <summary>Sets name to func in the table at idx (CLS_IDX, CLS_GETTER_IDX or CLS_SETTER_IDX).</summary>
        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            int table = Native.lua_gettop(L) + idx + 1;
            LuaDLL.Lua.lua_pushstring(L, name);
            PushCSFunction(L, func);
            Native.lua_rawset(L, table);
        }

        /// <summary>
        /// Ties the four tables together (reading a missing field runs its getter, writing runs its setter)
        /// and records the class table as what CS.&lt;type&gt; gives; pops the four tables.
        /// </summary>
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            int top = Native.lua_gettop(L);
            Native.lua_getfield(L, Native.LUA_REGISTRYINDEX, LuaEnv.MakeClassKey);
            for (int i = top - 3; i <= top; i++)
                Native.lua_pushvalue(L, i);
            LuaDLL.Lua.lua_pushstring(L, type.FullName);
            if (Native.lua_pcallk(L, 5, 0, 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                string error = LuaDLL.Lua.lua_tostring(L, -1);
                Native.lua_settop(L, top - 4);
                throw new InvalidOperationException("registering " + type.FullName + ": " + error);
            }
            Native.lua_settop(L, top - 4);
        }

        /// <summary>
        /// xLua's reflection binding hands a Lua function or table to a parameter of type LuaFunction or
        /// LuaTable; NLua's knows only its own types. The public static methods of an unwrapped type that
        /// take one get a class table (found before NLua's proxy) whose functions call them by reflection.
        /// </summary>
        internal static void RegisterLuaParameterMethods(Type type, IntPtr L, ObjectTranslator translator)
        {
            var groups = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.GetParameters().Any(p => typeof(LuaBase).IsAssignableFrom(p.ParameterType)))
                .GroupBy(m => m.Name).ToList();
            if (groups.Count == 0)
                return;
            BeginClassRegister(type, L, null, groups.Count, 0, 0);
            foreach (var group in groups)
            {
                MethodInfo[] overloads = group.ToArray();
                RegisterFunc(L, CLS_IDX, group.Key, l => CallStatic(l, overloads));
            }
            EndClassRegister(type, L, translator);
        }

        /// <summary>Calls the overload taking as many arguments as Lua gave, converting each to its parameter type.</summary>
        static int CallStatic(IntPtr L, MethodInfo[] overloads)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int count = LuaDLL.Lua.lua_gettop(L);
                MethodInfo method = overloads.FirstOrDefault(m => m.GetParameters().Length == count);
                if (method == null)
                    return LuaDLL.Lua.luaL_error(L, "invalid arguments to " + overloads[0].DeclaringType.FullName + "." + overloads[0].Name + "!");
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = new object[count];
                for (int i = 0; i < count; i++)
                    args[i] = translator.GetObject(L, i + 1, parameters[i].ParameterType);
                object result = method.Invoke(null, args);
                if (method.ReturnType == typeof(void))
                    return 0;
                translator.Push(L, result);
                return 1;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        /// <summary>Pushes func wrapped in a Lua function that raises what luaL_error returns.</summary>
        internal static void PushCSFunction(IntPtr L, lua_CSFunction func)
        {
            Native.lua_getfield(L, Native.LUA_REGISTRYINDEX, LuaEnv.WrapFunctionKey);
            PushCSFunctionRaw(L, func);
            if (Native.lua_pcallk(L, 1, 1, 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                string error = LuaDLL.Lua.lua_tostring(L, -1);
                Native.lua_settop(L, -2);
                throw new InvalidOperationException(error);
            }
        }

        internal static void PushCSFunctionRaw(IntPtr L, lua_CSFunction func)
        {
            IntPtr pointer;
            lock (functions)
            {
                if (!functions.TryGetValue(func, out pointer))
                {
                    pointer = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
                    functions.Add(func, pointer);
                }
            }
            Native.lua_pushcclosure(L, pointer, 0);
        }
    }
}
