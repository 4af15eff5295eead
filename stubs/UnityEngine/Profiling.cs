// Stand-in for Unity.Profiling.LowLevel.Unsafe. The program only imports the namespace
// (Sjjx_010_MainAction.cs) and calls nothing in it; the one type here lets the import resolve.
namespace Unity.Profiling.LowLevel.Unsafe
{
    public static class ProfilerUnsafeUtility { }
}
