using UnityEngine;

public static class TransformExtension
{
    /// <summary>The transform as a RectTransform (null for a plain transform).</summary>
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }
}
