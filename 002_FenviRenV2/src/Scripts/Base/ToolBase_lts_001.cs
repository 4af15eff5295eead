namespace Scripts.Base
{
    /// <summary>An lts_001 tool: its init and release hooks.</summary>
    public interface ToolBase_lts_001
    {
        void OnInit();
        void OnRelease();
    }
}
