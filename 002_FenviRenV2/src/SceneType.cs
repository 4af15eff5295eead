/// <summary>Kind of a scene (SceneInfo.sceneType); scene.json gives it as a number.</summary>
public enum SceneType
{
    Main = 0,
    Train = 1,
    Check = 2,
}

/// <summary>The scene kinds as the treatment code names them.</summary>
public static class TreatmentSceneType
{
    public const SceneType CheckScene = SceneType.Check;
}
