/// <summary>Names of server endpoints.</summary>
public static class EHttpApiDic
{
    public static class httpapi
    {
        public const string reduceDays2023 = "reduceDays2023";
    }
}
