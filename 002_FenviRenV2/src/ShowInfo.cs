/*
 * Builds a UserSystem record from the given user id and the device fields of Unity's SystemInfo,
 * keeps it in the static u_info, and returns it as indented JSON.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class ShowInfo : MonoBehaviour
{
  public static UserSystem u_info;

  public static string InitGetJson(string userId)
  {
    try
    {
      u_info = new UserSystem();
      u_info.userID = userId;
      u_info.deviceModel = SystemInfo.deviceModel;
      u_info.deviceName = SystemInfo.deviceName;
      u_info.deviceType = SystemInfo.deviceType.ToString();
      u_info.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
      u_info.systemMemorySize = SystemInfo.systemMemorySize.ToString();
      u_info.operatingSystem = SystemInfo.operatingSystem;
      return JsonConvert.SerializeObject(u_info, Formatting.Indented);
    }
    catch (Exception ex)
    {
      Debug.LogError(ex.Message);
      Debug.LogError(ex.StackTrace);
    }
    // A failure while collecting or serializing is logged, and the caller gets an empty JSON
    // object instead of an exception.
    return "{}";
  }
}
