// Stand-in for xLua's code-generation attributes: markers only, as xLua reads them at build time.
using System;

namespace XLua
{
    [Flags]
    public enum HotfixFlag { Stateless = 0, Stateful = 1, ValueTypeBoxing = 2, IgnoreProperty = 4, IgnoreNotPublic = 8, Inline = 16, IntKey = 32, AdaptByDelegate = 64, IgnoreCompilerGenerated = 128, NoBaseProxy = 256 }

    [Flags]
    public enum GenFlag { No = 0, GCOptimize = 1 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Method)]
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless) { Flag = flag; }
        public HotfixFlag Flag { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Property | AttributeTargets.Field)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No) { Flag = flag; }
        public GenFlag Flag { get; }
    }

    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public class CSharpCallLuaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor)]
    public class BlackListAttribute : Attribute { }
}
