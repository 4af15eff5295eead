/// <summary>
/// Editions (Loading.softWareType): 1 online, 2 offline (BV-xB devices, built-in plan, no login),
/// 3 check-only (started by a deep link).
/// </summary>
public static class SoftWareType
{
    public const int Offline = 2;
    public const int Advanced = 3;
}
