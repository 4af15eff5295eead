/*
 * Exposes the most recently awakened instance through a static field, holding a red colour and a
 * blue colour that are set on Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static FenviRenV2.Engine.TreatManager;

public class Color_elus_tss : MonoBehaviour {

    public static Color_elus_tss Instance;

    // Use this for initialization
    public Color color_Red;
    public Color color_Blue;


    void Awake()
    {
    
        Instance = this;
        color_Red = new Color(255, 0, 0, 255);
        color_Blue = new Color(0, 0, 255, 255);
    }
}
