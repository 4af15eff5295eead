// Stand-in for xLua's LuaEnv, LuaBase, LuaTable and LuaFunction, on NLua (a real Lua 5.4 state).
// Lua reaches C# through the global CS: CS.Namespace.Type resolves the type by name in the loaded
// assemblies; a type with a generated wrap (XLua.CSObjectWrap.<full name without dots>Wrap) is the class
// table that the wrap's __Register builds, any other type is NLua's reflection proxy (static members,
// calling it constructs). Lua functions come to C# as LuaFunction or as any delegate type.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using XLua.LuaDLL;

namespace XLua
{
    /// <summary>
    /// This stub's LuaEnv has no Dispose and no AddLoader, unlike xLua's LuaEnv, which is
    /// IDisposable (Dispose closes its Lua state) and takes custom loaders for require through
    /// AddLoader.
    /// </summary>
    public class LuaEnv
    {
        internal const string ErrorMarkerKey = "xlua_error";
        internal const string WrapFunctionKey = "xlua_wrap_cs";
        internal const string MakeClassKey = "xlua_make_class";

        // Run once in each state. Its argument is the C# type lookup; it returns the error marker, the
        // wrapper for C# functions, the class-table builder and protected get/set helpers.
        const string InitScript = @"
local import = ...
local rawget, rawset, rawequal, setmetatable, error, tostring = rawget, rawset, rawequal, setmetatable, error, tostring
local import_type, load_assembly = luanet.import_type, luanet.load_assembly

-- A C# function reports an error by returning ERR and the message; raise it here, in Lua.
local ERR = {}
local function check(first, ...)
    if rawequal(first, ERR) then error((...), 2) end
    return first, ...
end
local function wrap_cs(f)
    return function(...) return check(f(...)) end
end
import = wrap_cs(import)

local classes, loaded = {}, {}
local function make_class(cls, meta, getters, setters, name)
    meta.__index = function(t, k)
        local getter = getters[k]
        if getter then return getter() end
    end
    meta.__newindex = function(t, k, v)
        local setter = setters[k]
        if setter == nil then error('no static field ' .. tostring(k) .. ' in ' .. name, 2) end
        return setter(v)
    end
    setmetatable(cls, meta)
    classes[name] = cls
end

-- CS and each namespace below it: a name is a type if one is found, else a further namespace.
local namespace = {}
namespace.__index = function(ns, k)
    local path = rawget(ns, '.fqn')
    local name = path and (path .. '.' .. k) or k
    local kind, assembly = import(name)
    local v
    if kind == 'wrap' then
        v = classes[name]
    elseif kind == 'type' then
        if not loaded[assembly] then load_assembly(assembly); loaded[assembly] = true end
        v = import_type(name)
        local own, proxy = classes[name], v
        if own then
            -- the static methods that take a LuaFunction or LuaTable come from own, the rest from NLua
            v = setmetatable({}, {
                __index = function(t, k) local f = rawget(own, k); if f ~= nil then return f end; return proxy[k] end,
                __newindex = function(t, k, x) proxy[k] = x end,
                __call = function(t, ...) return proxy(...) end })
        end
    end
    if v == nil then v = setmetatable({ ['.fqn'] = name }, namespace) end
    rawset(ns, k, v)
    return v
end
CS = setmetatable({}, namespace)

local function get(t, k) return t[k] end
local function set(t, k, v) t[k] = v end
return ERR, wrap_cs, make_class, get, set
";

        static readonly lua_CSFunction importFunction = Import;
        static readonly ConcurrentDictionary<Type, Func<LuaFunction, Delegate>> delegateMakers = new ConcurrentDictionary<Type, Func<LuaFunction, Delegate>>();

        internal readonly NLua.Lua lua;
        internal readonly IntPtr L;
        internal readonly ObjectTranslator translator;
        readonly NLua.LuaFunction getField;
        readonly NLua.LuaFunction setField;
        readonly LuaTable global;

        public LuaEnv()
        {
            lua = new NLua.Lua();
            lua.State.Encoding = System.Text.Encoding.UTF8;
            L = lua.State.Handle;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(L, translator);

            KeraLua.Lua state = lua.State;
            if (state.LoadString(InitScript, "xlua_init") != KeraLua.LuaStatus.OK)
                throw new InvalidOperationException(state.ToString(-1, false));
            Utils.PushCSFunctionRaw(L, importFunction);
            if (state.PCall(1, 5, 0) != KeraLua.LuaStatus.OK)
                throw new InvalidOperationException(state.ToString(-1, false));
            setField = (NLua.LuaFunction)lua.Pop();
            getField = (NLua.LuaFunction)lua.Pop();
            state.SetField((int)KeraLua.LuaRegistry.Index, MakeClassKey);
            state.SetField((int)KeraLua.LuaRegistry.Index, WrapFunctionKey);
            state.SetField((int)KeraLua.LuaRegistry.Index, ErrorMarkerKey);

            state.PushGlobalTable();
            global = new LuaTable((NLua.LuaTable)lua.Pop(), this);
        }

        public LuaTable Global => global;

        public LuaTable NewTable()
        {
            lua.State.NewTable();
            return new LuaTable((NLua.LuaTable)lua.Pop(), this);
        }

        /// <summary>Runs chunk (with env as its _ENV when given) and returns its results.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            NLua.LuaFunction function = lua.LoadString(chunk, chunkName);
            try
            {
                if (env != null)
                {
                    lua.Push(function);
                    lua.Push(env.table);
                    lua.State.SetUpValue(-2, 1);
                    lua.State.Pop(1);
                }
                return WrapAll(function.Call());
            }
            finally
            {
                function.Dispose();
            }
        }

        /// <summary>
        /// Frees the Lua references of tables and functions that C# dropped without Dispose: NLua queues
        /// them when they are finalized and releases the queue whenever it takes a table from the stack.
        /// </summary>
        public void Tick()
        {
            lua.State.PushGlobalTable();
            ((NLua.LuaBase)lua.Pop()).Dispose();
        }

        // The C# type lookup behind CS: nothing for an unknown name, "wrap" once the type's generated wrap
        // has built its class table, else "type" and the assembly for NLua's import_type (with a class table
        // of the static methods that take Lua functions or tables, when the type has any).
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int Import(IntPtr L)
        {
            try
            {
                string name = LuaDLL.Lua.lua_tostring(L, 1);
                Type type = FindType(name);
                if (type == null)
                    return 0;
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                MethodInfo register = FindWrapRegister(type);
                if (register != null)
                {
                    if (!translator.registeredWraps.Contains(type))
                    {
                        register.Invoke(null, new object[] { L });
                        translator.registeredWraps.Add(type);
                    }
                    LuaDLL.Lua.lua_pushstring(L, "wrap");
                    return 1;
                }
                if (!translator.registeredWraps.Contains(type))
                {
                    Utils.RegisterLuaParameterMethods(type, L, translator);
                    translator.registeredWraps.Add(type);
                }
                LuaDLL.Lua.lua_pushstring(L, "type");
                LuaDLL.Lua.lua_pushstring(L, type.Assembly.FullName);
                return 2;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
            }
        }

        static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null)
                    return type;
            }
            return null;
        }

        static MethodInfo FindWrapRegister(Type type)
        {
            string wrapName = "XLua.CSObjectWrap." + type.FullName.Replace(".", "").Replace("+", "") + "Wrap";
            Type wrap = FindType(wrapName);
            return wrap?.GetMethod("__Register", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr) }, null);
        }

        internal object GetField(NLua.LuaTable table, object key)
        {
            object[] results = getField.Call(table, Unwrap(key));
            return results != null && results.Length > 0 ? results[0] : null;
        }

        internal void SetField(NLua.LuaTable table, object key, object value)
        {
            setField.Call(table, Unwrap(key), Unwrap(value));
        }

        internal object Wrap(object value)
        {
            if (value is NLua.LuaTable table)
                return new LuaTable(table, this);
            if (value is NLua.LuaFunction function)
                return new LuaFunction(function, this);
            return value;
        }

        internal object[] WrapAll(object[] values)
        {
            if (values == null)
                return null;
            for (int i = 0; i < values.Length; i++)
                values[i] = Wrap(values[i]);
            return values;
        }

        internal object Unwrap(object value)
        {
            return value is LuaBase luaBase ? luaBase.Target : value;
        }

        /// <summary>A value from Lua as type: nil as default, functions as delegates, numbers converted.</summary>
        internal object ToType(object value, Type type)
        {
            value = Wrap(value);
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (typeof(Delegate).IsAssignableFrom(type) && value is LuaFunction function)
                return delegateMakers.GetOrAdd(type, MakeDelegateMaker)(function);
            if (target.IsEnum && (value is long || value is double))
                return Enum.ToObject(target, Convert.ToInt64(value));
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            // In this stub, a Lua table asked for as a plain class, struct, interface, List or
            // Dictionary ends here with InvalidCastException, unlike xLua, which maps the table's
            // fields or entries onto such a type.
            throw new InvalidCastException("cannot convert " + value.GetType() + " to " + type);
        }

        // Builds f => (a, b, ...) => (R)f.InvokeAs(new object[] { a, b, ... }, typeof(R)) for a delegate type.
        static Func<LuaFunction, Delegate> MakeDelegateMaker(Type delegateType)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression function = Expression.Parameter(typeof(LuaFunction), "f");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Call(function, typeof(LuaFunction).GetMethod(nameof(LuaFunction.InvokeAs), BindingFlags.NonPublic | BindingFlags.Instance),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            LambdaExpression inner = Expression.Lambda(delegateType, body, parameters);
            return Expression.Lambda<Func<LuaFunction, Delegate>>(inner, function).Compile();
        }
    }

    public abstract class LuaBase : IDisposable
    {
        internal readonly LuaEnv luaEnv;

        protected LuaBase(LuaEnv luaEnv)
        {
            this.luaEnv = luaEnv;
        }

        internal abstract NLua.LuaBase Target { get; }

        /// <summary>Releases the Lua reference.</summary>
        public virtual void Dispose()
        {
            Target.Dispose();
        }
    }

    /// <summary>
    /// This stub's LuaTable offers only Get, Set and SetMetaTable; xLua's LuaTable also has
    /// ContainsKey, Length, GetInPath, SetInPath, ForEach and Cast.
    /// </summary>
    public class LuaTable : LuaBase
    {
        internal readonly NLua.LuaTable table;

        internal LuaTable(NLua.LuaTable table, LuaEnv luaEnv) : base(luaEnv)
        {
            this.table = table;
        }

        internal override NLua.LuaBase Target => table;

        public TValue Get<TValue>(string key)
        {
            Get(key, out TValue value);
            return value;
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = (TValue)luaEnv.ToType(luaEnv.GetField(table, key), typeof(TValue));
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            luaEnv.SetField(table, key, value);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            luaEnv.lua.Push(table);
            luaEnv.lua.Push(metaTable.table);
            luaEnv.lua.State.SetMetaTable(-2);
            luaEnv.lua.State.Pop(1);
        }
    }

    /// <summary>
    /// This stub's LuaFunction offers Call and the one- and two-argument Action; xLua's LuaFunction
    /// also has Func overloads and Cast for turning the function into a delegate.
    /// </summary>
    public class LuaFunction : LuaBase
    {
        internal readonly NLua.LuaFunction function;

        internal LuaFunction(NLua.LuaFunction function, LuaEnv luaEnv) : base(luaEnv)
        {
            this.function = function;
        }

        internal override NLua.LuaBase Target => function;

        public object[] Call(params object[] args)
        {
            object[] luaArgs = args == null ? new object[0] : args.Select(luaEnv.Unwrap).ToArray();
            return luaEnv.WrapAll(function.Call(luaArgs));
        }

        public void Action<T>(T a)
        {
            Call(a);
        }

        public void Action<T1, T2>(T1 a1, T2 a2)
        {
            Call(a1, a2);
        }

        internal object InvokeAs(object[] args, Type returnType)
        {
            object[] results = Call(args);
            if (returnType == typeof(void))
                return null;
            return luaEnv.ToType(results != null && results.Length > 0 ? results[0] : null, returnType);
        }
    }
}
