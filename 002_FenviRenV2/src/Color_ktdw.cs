/*
 * Stores itself as the static Instance in Awake and sets the red and blue colour fields there.
 */
using UnityEngine;

public class Color_ktdw : MonoBehaviour
{

    public static Color_ktdw Instance;
    public Color color_Red,color_Blue;
    void Awake()
    {
        Instance = this;
        color_Red = new Color(255f, 0f, 0f, 255f);
        color_Blue = new Color(0f, 0f, 255f, 255f);
    }
}
