/*
 * Builds Gabor patch parameters for a contrast test, one page per spatial frequency from 0.5 to 16
 * cycles per degree, each page holding nine contrast levels. SelectValue records the chosen level
 * and that page's frequency for whichever eye is active. Zero starts at the first page, and
 * NextPage advances until the sixth, then sets isEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GaborCheck : MonoBehaviour
{
    public int page = 0;

    public bool isLeft = false;
    public bool isRight = true;

    public List<float> LambdaList = new List<float>();
    public List<float> EList = new List<float>();

    public List<float> CPDValues = new List<float>();
    public List<GaborValue> gaborValues = new List<GaborValue>();

    public CanvasScaler canvasScaler;
    public Canvas canvas;

    public List<float> leftEyeEVals = new List<float>();
    public List<float> leftEyeCPDValues = new List<float>();


    public List<float> rightEyeEVals = new List<float>();
    public List<float> rightEyeCPDValues = new List<float>();


    public bool isEnd = false;

    public float currentCPD = 0;

    public float distance = 0;
    void Start()
    {
        isLeft = false;
        isRight = true;
    }

    void Update()
    {

    }

    /// <summary>
    /// 第一页
    /// </summary>
    public void Zero()
    {
        page = 0;
        ResetList();
    }


    /// <summary>
    /// 下一页
    /// </summary>
    public void NextPage()
    {
        // ResetList rebuilds LambdaList with six entries, so pages run 0 to 5; on the last page
        // this only sets isEnd.
        if (page < LambdaList.Count - 1)
        {
            page++;
            ResetList();
            isEnd = false;
        }
        else
        {

            isEnd = true;
        }
    }

    /// <summary>
    /// 填写gabaor列表
    /// </summary>
    public void ResetList()
    {


        // Canvas units per screen pixel, used below to turn 200 canvas units into centimetres.
        float ratio = canvas.GetComponent<RectTransform>().sizeDelta.x / Screen.width;

        distance = 60f;

        // Degrees of visual angle spanned by 200 canvas units at 60 cm: units to pixels, to inches
        // by dpi, to cm by 2.54, then twice the arctangent of half that size over the distance.
        float cpdConvertFactorHz = 2 * Mathf.Atan2((200f / ratio / Screen.dpi * 2.54f) / 2, distance) * Mathf.Rad2Deg;

        CPDValues = new List<float>() { 0.5f, 1f, 2f, 4f, 8f, 16f };

        currentCPD = CPDValues[page];

        LambdaList = new List<float>();
        foreach (float item in CPDValues)
        {
            float cpd = item * cpdConvertFactorHz;
            // Wavelength as a fraction of the 200-unit span; if that span is 2°, 0.5 cpd gives 1
            // and 4 cpd gives 0.125.
            float wavelen = 1 / cpd;
            LambdaList.Add(wavelen);
        }

        EList = new List<float>() { 0.5f, 0.25f, 0.125f, 0.0625f, 0.0312f, 0.015f, 0.0075f, 0.003f, 0.0015f };

        gaborValues = new List<GaborValue>();

        for (int i = 0; i < EList.Count; i++)
        {
            GaborValue model = new GaborValue();
            model.Lambda = LambdaList[page];
            // Integer overload, so angles are whole degrees from -180 to 179.
            model.Angle = UnityEngine.Random.Range(-180, 180);
            model.Psi = 0;
            model.Gamma = 1;
            model.Sigma = 0.4f;
            model.E = EList[i];
            model.cpd = CPDValues[page];
            gaborValues.Add(model);
        }

    }

    /// <summary>
    /// 切换到右眼
    /// </summary>
    public void SwitchToRightEye()
    {
        this.isRight = true;
        isLeft = false;
    }

    /// <summary>
    /// 切换到左眼
    /// </summary>
    public void SwitchToLeftEye()
    {
        isRight = false;
        isLeft = true;
    }

    public void SelectValue(int n)
    {
        // Index 0 to 8 becomes 10 to 90, the scale GaborGraph plots.
        float eValue = (n + 1) * 10;

        float cpdValue = gaborValues[n].cpd;

        // Start and the switch methods always leave exactly one flag set, so each choice goes to
        // one eye.
        if (isRight)
        {
            rightEyeEVals.Add(eValue);
            rightEyeCPDValues.Add(cpdValue);
        }

        if (isLeft)
        {
            leftEyeEVals.Add(eValue);
            leftEyeCPDValues.Add(cpdValue);
        }
    }

    public class GaborValue
    {
        public float Lambda;
        public float Angle;
        public float Psi;
        public float Gamma;
        public float Sigma;
        public float E;

        public float cpd;
    }

}
