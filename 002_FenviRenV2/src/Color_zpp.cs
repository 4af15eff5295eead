using FenviRenV2.Engine;
using static FenviRenV2.Engine.TreatManager;
using UnityEngine;

public class Color_zpp : MonoBehaviour
{
    public static Color_zpp Instance;

    // Use this for initialization
    public Color color_Red;
    public Color color_Blue;

    private int colorA = 255;

    // Use this for initialization
    void Awake()
    {
        Instance = this;


    }
    public void ColorChange()
    {
        // Each call keeps 70 percent of the alpha, rounded down: 255 becomes 178, then 124.
        colorA = (int)(colorA * 0.7f);
        // The 0–255 alpha is scaled into Color's 0–1 range.
        color_Red = new Color(1, 0, 0, colorA / 255f);
        color_Blue = new Color(0, 0, 1, colorA / 255f);

        Debug.Log("ColorA :" + colorA.ToString());
        Debug.Log(color_Red);
        Debug.Log(color_Blue);




    }
}
