namespace FenviRenV2.Engine
{
    /// <summary>Events sent through EventCenter.</summary>
    public enum EventType
    {
        App_onSettingChanged,
        Get_Vidoe_Url,
        Vedio_Play_Success,
    }
}
