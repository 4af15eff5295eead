/// <summary>Names of request parameters.</summary>
public static class EParamKey
{
    /// <summary>
    /// Each constant's value is the same as its name, so the key sent matches the identifier.
    /// </summary>
    public const string sceneName = "sceneName";
    public const string type = "type";
    public const string checkMode = "checkMode";
    public const string sceneType = "sceneType";
}
