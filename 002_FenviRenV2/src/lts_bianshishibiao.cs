/*
 * Every two seconds, reads the random point's two offsets, converts them to a stereo disparity in
 * degrees using the canvas scaler, and shows the result in the bottom text.
 */
using UnityEngine;
using UnityEngine.UI;

using FenviRenV2.Bahaviour;
using FenviRenV2.Engine;

public class lts_bianshishibiao : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public RandomPoint randomPoint;
    public Text BottomTips;
    float t_count = 2f;
    float t_count_curr;

    private void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        BottomTips.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        t_count_curr += Time.deltaTime;
        // Resetting to 0 rather than subtracting drops any overshoot, so updates come at least two
        // seconds apart.
        if (t_count_curr >= t_count)
        {
            var x = randomPoint.GetOffset(0);
            var pix = randomPoint.GetOffset(1);
            var distance = TreatManager.UnitToDegInStero(pix, x, canvasScaler);
            BottomTips.text = TreatManager.DegToStringInStero(distance);
            t_count_curr = 0;
        }
    }
}
