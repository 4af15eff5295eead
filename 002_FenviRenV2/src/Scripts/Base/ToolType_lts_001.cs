namespace Scripts.Base
{
    /// <summary>The lts_001 tools that ToolManager.InitTool tells apart.</summary>
    public enum ToolType_lts_001
    {
        TimeDecrease,
        TimePlus
    }
}
