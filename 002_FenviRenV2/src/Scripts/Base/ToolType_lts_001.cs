namespace Scripts.Base
{
    /// <summary>
    /// The tools that ToolManager.InitTool tells apart.
    /// </summary>
    public enum ToolType_lts_001
    {
        TimeDecrease,
        TimePlus,
    }
}
