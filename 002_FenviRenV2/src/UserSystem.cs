using UnityEngine;

/// <summary>
/// Plain data record that ShowInfo serializes to JSON; all fields are strings.
/// </summary>
public class UserSystem
{
    public string userID;
    /// <summary>
    /// 设备类型
    /// </summary>
    public string deviceModel;
    /// <summary>
    /// 设备唯一标示
    /// </summary>
    public string deviceUniqueIdentifier;
    /// <summary>
    /// 操作系统
    /// </summary>
    public string operatingSystem;
    /// <summary>
    /// 设备类别
    /// </summary>
    public string deviceType;
    /// <summary>
    /// 系统内存大小
    /// </summary>
    public string systemMemorySize;
    /// <summary>
    /// 设备名称
    /// </summary>
    public string deviceName;
}
