namespace Scripts.Base
{
    /// <summary>
    /// The hooks every tool of lts_001 carries.
    /// </summary>
    public interface ToolBase_lts_001
    {
        void OnInit();

        void OnRelease();
    }
}
