/*
 * Runs a three-step colour calibration in which, for red, then green, then blue, the user drags a
 * slider until the tinted image vanishes, and each confirmed slider value is saved as that
 * channel's gamma. Start calls Step0, and each OK click runs the step matching CurrentStep, which
 * every step then advances by one. Update pushes CurrentColor and CurrentVal into the image
 * material each frame. After blue the three values are stored through Edata and a coroutine
 * returns to the main game, and the static SetGammar later reads them back into any material.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ColorCheckMain : MonoBehaviour {

    /// <summary>
    /// 提示Dialog
    /// </summary>
    public GameObject dialog;
    /// <summary>
    /// 第一步检查Step
    /// </summary>
    public GameObject stepCheckColor;
    /// <summary>
    /// 弹出提示框
    /// </summary>
    public GameObject modal;

    public Text dialog_txt;

    public Sprite[] sprites;

    /// <summary>
    /// 中心展艺图
    /// </summary>
    public Image centerImage;

    public Slider Slider;

    /// <summary>
    /// Counts progress: 1 after Step0, so the first OK click saves red; it is 4 after Step3 and 5
    /// after Step4, after which OK clicks do nothing.
    /// </summary>
    int CurrentStep;

    Color CurrentColor;

    float CurrentVal;

    float Gammar_Red;

    float Gammar_Green;

    float Gammar_Blue;

    void Start () {

        CurrentStep = 0;

        Gammar_Red = 0;
        Gammar_Green = 0;
        Gammar_Blue = 0;

        // Capping the slider at 0.99 keeps CurrentVal, which is 1 minus the slider value, at 0.01
        // or above.
        Slider.maxValue = 0.99f;
        Slider.minValue = 0;

        Step0();
    }

    void Update(){

        SetShaderParam();
    }


    public void OnValueChange(){

        // Inverted so the slider's left end gives 1: a slider value of 0.25 gives 0.75, and the
        // full range is 0.01 to 1.
        CurrentVal = 1 - Slider.value;
    }

    public void OnBtnCloseDialogClick(){

    }

    public void OnBtnOKClick(){

        // Each step raises CurrentStep by one, so repeated clicks walk through red, green, blue
        // and the return in that order.
        if(CurrentStep == 1){
            Step1();
        }
        else if(CurrentStep == 2){

            Step2();
        }
        else if(CurrentStep == 3){

            Step3();
        }
        else if(CurrentStep == 4){

            Step4();
        }
    }

    void Step0(){

        CurrentColor = Color.red;

        CurrentVal = 1.0f;
        // Slider 0 corresponds to CurrentVal 1 through the inversion in OnValueChange, so the
        // slider and the shader start in agreement.
        Slider.value = 0;

        // The int overload of Random.Range excludes the upper bound, so any index of sprites can
        // be picked; an empty array would throw here.
        centerImage.sprite = sprites[Random.Range(0 , sprites.Length)];
        CurrentStep += 1;

        TipsController.Play("颜色校正1");
    }

    void Step1(){

        // Saves the value confirmed for red before CurrentVal is reset for green.
        Gammar_Red = CurrentVal;

        dialog_txt.text = TipsController.Text("红色校正完成!\n现在开始进行绿颜色校正，请用手遮住蓝色镜片，通过红色镜片进行观察，然后拖动滑块到图像刚好完全消失的位置点右侧“红色箭头”!");

        CurrentColor = Color.green;

        CurrentVal = 1.0f;
        Slider.value = 0;

        centerImage.sprite = sprites[Random.Range(0 , sprites.Length)];
        CurrentStep += 1;

        TipsController.Play("颜色校正2");
    }



    void Step2(){

        Gammar_Green = CurrentVal;

        dialog_txt.text = TipsController.Text("绿色校正完成!\n现在开始进行蓝颜色校正，请用手遮住蓝色镜片，通过红色镜片进行观察，然后拖动滑块到图像刚好完全消失的位置点右侧“红色箭头”!");
        CurrentColor = Color.blue;

        CurrentVal = 1.0f;
        Slider.value = 0;

        centerImage.sprite = sprites[Random.Range(0 , sprites.Length)];
        CurrentStep += 1;

        TipsController.Play("颜色校正3");
    }

    void Step3(){

        Gammar_Blue = CurrentVal;

        // Stored as strings, which SetGammar parses back with float.Parse.
        Edata.SetData("r" , Gammar_Red.ToString());
        Edata.SetData("g" , Gammar_Green.ToString());
        Edata.SetData("b" , Gammar_Blue.ToString());

        Edata.SetData("isColorCheck" , "1");
        
        dialog_txt.text = TipsController.Text("全部校正完成，即将返回游戏大厅...");

        // Back returns after five seconds; an OK click before then reaches Step4 and returns at
        // once.
        StartCoroutine(Back());

        CurrentStep += 1;

        TipsController.Play("颜色校正4");
    }


    void Step4(){


        CurrentStep += 1;
        if(GameObject.Find("GlobleEventSystem") != null){

            GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().BackMainGame();
        }
    }

    IEnumerator Back(){

        yield return new WaitForSeconds(5.0f);

        if(GameObject.Find("GlobleEventSystem") != null){

            GameObject.Find("GlobleEventSystem").GetComponent<GlobleEvent>().BackMainGame();
        }
    }


    void SetShaderParam(){
        
        // Both properties are set on every frame, so slider changes show on the image immediately.
        centerImage.material.SetColor("_Color" , CurrentColor);
        centerImage.material.SetFloat("_Gammar" , CurrentVal);
    }


    /// <summary>
    /// Reads the saved channels, each defaulting to 0. If all three are 0 no calibration exists and
    /// white is used; otherwise, for example, r 0.6, g 0.8, b 0.5 becomes the colour (0.6, 0.8,
    /// 0.5, 1). A parse failure is logged and leaves the material unchanged.
    /// </summary>
    public static void SetGammar(Material material) {

        try
        {
            float r = float.Parse(Edata.GetData("r" , "0"));
            float g = float.Parse(Edata.GetData("g" , "0"));
            float b = float.Parse(Edata.GetData("b" , "0"));
            

            if(r == 0 && g == 0 && b == 0){

                material.SetColor("_GammarRGB" , Color.white);
            }
            else {

                Color color = new Color();
                color.r = r;
                color.g = g;
                color.b = b;
                color.a = 1.0f;
                material.SetColor("_GammarRGB" , color);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
            return;
        }
    }

    public void CloseModal(){

        modal.SetActive(false);
    }
}
