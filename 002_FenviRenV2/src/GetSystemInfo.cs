/*
 * Reads device facts for the server: the device id and OS from Unity's SystemInfo, the screen
 * size, the edition name from Loading, and the machine's address from DNS. Each value is read
 * again on every get, and nothing is cached.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>Facts about this device that are reported to the server.</summary>
public static class GetSystemInfo
{
    public static string DeviceName
    {
        // This is Unity's unique device identifier, not a display name; HttpRequest.AddHeaders
        // sends it as the device header.
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static int DeviceWidth
    {
        get { return Screen.width; }
    }

    public static int DeviceHeight
    {
        get { return Screen.height; }
    }

    public static string SystemName
    {
        get { return SystemInfo.operatingSystem; }
    }

    public static string platform
    {
        get { return Loading.name_plateform; }
    }

    /// <summary>The first IPv4 address of this machine, or 127.0.0.1.</summary>
    public static string LocalIP
    {
        get
        {
            try
            {
                // Takes the first IPv4 address of the host's own name and skips IPv6 ones; a
                // SocketException or having no IPv4 address falls through to loopback.
                foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (SocketException)
            {
            }
            return "127.0.0.1";
        }
    }
}
