/*
 * On Start, takes the shared check settings from Tss_003_MainAction.Instance, gives them to
 * ColorBlueAndRed, and sets this object's colour to blue.
 */
using UnityEngine;
using static FenviRenV2.Engine.TreatManager;
using DG.Tweening;

public class Tss_003_BallAction : MonoBehaviour {

    private Color[] colors = new Color[] {
        Color.red,Color.blue
    };
    public Sprite[] colorBall;

    private AdjuectData checkData;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // This relies on Tss_003_MainAction's Awake having already set Instance and checkData.
        checkData = Tss_003_MainAction.Instance.checkData;
        ColorBlueAndRed.checkData = checkData;
        // Index 1 of colors is blue.
        GetComponent<ColorBlueAndRed>().Color = colors[1];
    }

    void OnEnable()
    {
    }

}
