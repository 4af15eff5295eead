/// <summary>Picture quality of the sprite atlases (setting "AtlaType").</summary>
public enum AtlasType
{
    High,
    Low,
}
