/// <summary>Where a random-dot pattern is anchored: to its own layer, or in world space.</summary>
public enum AnchorType
{
    Local,
    World,
}
