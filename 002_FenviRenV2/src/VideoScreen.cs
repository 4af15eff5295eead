/*
 * Binds to the native C02 library and to a few user32 window functions. StartTrainWin asks C02 for
 * its handle and registers the three built-in callbacks plus any optional ones that other code has
 * assigned. It then starts the native side with UnityStart, minimizes the window with the given
 * title and sets isStarted. ExitTrain calls UnityExit once per start. The C02_ parameter ids feed
 * SetParam and SetModel, and the C02_Cb ids are the slots passed to SetCallBack.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Runtime.InteropServices;

public class VideoScreen : MonoBehaviour
{
    //使用 DLLImport 导入外部函数
    //传递普通类型时，默认按值传递（不同于 C/C++中的中的值传递）
    [DllImport("C02", EntryPoint = "T01")] public static extern string T01(int a, int b);
    [DllImport("C02", EntryPoint = "GetHandle")] public static extern int GetHandle();
    [DllImport("C02", EntryPoint = "SetCallBack")] public static extern int SetCallBack(int num, UnityCallBack cb);
    [DllImport("C02", EntryPoint = "UnityStart")] public static extern int UnityStart();
    [DllImport("C02", EntryPoint = "UnityExit")] public static extern int UnityExit();
    /// <summary>
    /// SetParam takes one of the C02_ parameter ids with a float value, and SetModel takes the same
    /// ids with an int.
    /// </summary>
    [DllImport("C02", EntryPoint = "SetParam")] public static extern void SetParam(int param, float val);
    [DllImport("C02", EntryPoint = "SetModel")] public static extern void SetModel(int param, int val);
    [DllImport("C02", EntryPoint = "GetKeUpPress")] public static extern int GetKeUpPress();// 摁起键
    [DllImport("C02", EntryPoint = "GetKeDownPress")] public static extern int GetKeDownPress();// 摁住键

    //0 参数+调用选手的头盔模型(1,0.8,0) 返回;
    //1 25种开关图形(0/1,0/1,0/1)  返回;
    //2 正能光/ 负能光/ 闪光(0/1/2,0,1)  返回;
    //3 长方体长/宽/厚 (d1,d2,d3) 返回;
    //4 光波面波带 (0/1,0/1,0/1) 返回;
    //5 光体本体透明度 (0.01-1,0.5,0) 返回;
    //6 正负能量落差 (-1~1,0.5,0) 返回;
    //7 正负能光前后位置间距  (-2.0～2.0，0.5,0) 返回;
    //8 灰白幕的显隐与透明度(0.0～1.0，0～1，0.5) 返回;
    //9 E参数调整 (0.40 ~0.60，0.5,0) 返回;
    //10 透明度调整 (0.00～1.00) 返回;
    //11 Delta (0.00～0.10，0.04,0) 返回;
    //12 type (0,1) 返回;
    //13 列数(3,4) 返回;
    //14 语言参数 英语:1 21种语言选择(1-21,0,0) 返回;

    //回调函数
    //0 测试
    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackTest(string s)
    {
        // The MonoPInvokeCallback attribute lets AOT builds call this static method from native
        // code. It returns the string with " Csharp" appended, so the round trip can be checked.
        Debug.Log("debug:" + s);
        s += " Csharp";
        return s;
    }
    //1 Model页的Show按钮
    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackShow(string s)
    {
        Debug.Log("CallBackShow");
        // Show and Hide only flip FilePath.IsPLAY and hand the string back unchanged.
        FilePath.IsPLAY = true;
        return s;
    }
    //2 Model页的Hide按钮
    [AOT.MonoPInvokeCallbackAttribute(typeof(UnityCallBack))]
    public static string CallBackHide(string s)
    {
        Debug.Log("CallBackHide");
        FilePath.IsPLAY = false;
        return s;
    }
    // The plug-in keeps the delegates it is given, so they are held here and never collected.
    static readonly UnityCallBack cbTest = CallBackTest, cbShow = CallBackShow, cbHide = CallBackHide;
    //3 End关闭按钮
    public static UnityCallBack CbSetParam = null;
    public static UnityCallBack CbExit = null;
    public static UnityCallBack CbEnter_Release = null;
    public static UnityCallBack Cb1_Release = null;
    public static UnityCallBack Cb2_Release = null;
    public static UnityCallBack Cb3_Release = null;
    public static UnityCallBack CbA_Release = null;
    /// <summary>
    /// Values 0 to 14, one for each entry of the numbered list above.
    /// </summary>
    public const int C02_ZERO = 0;
    public const int C02_MODEL = 1;
    public const int C02_LR = 2;
    public const int C02_SCALE = 3;
    public const int C02_BAND = 4;
    public const int C02_BR01_MAIN_EYE = 5;
    public const int C02_BR01_ALPHA = 6;
    public const int C02_BR02_OFFSET = 7;
    public const int C02_BR02_OFFSET_BG = 8;
    public const int C02_BAND_E = 9;
    public const int C02_BAND_ALPHA = 10;
    public const int C02_BAND_DELTA = 11;
    public const int C02_BAND_TYPE = 12;
    public const int C02_BAND_COL_NUM = 13;
    public const int C02_LANG = 14;
    //回调相关
    public const int C02_CbTest = 0;
    /// <summary>
    /// Callback slot numbers for SetCallBack: Test, Show and Hide use 0 to 2, and the optional
    /// handlers use 3 to 9.
    /// </summary>
    public const int C02_CbShow = 1;
    public const int C02_CbHide = 2;
    public const int C02_CbExit = 3;
    public const int C02_CbSetParam = 4;
    public const int C02_CbEnter_Release = 5;
    public const int C02_Cb1_Release = 6;
    public const int C02_Cb2_Release = 7;
    public const int C02_Cb3_Release = 8;
    public const int C02_CbA_Release = 9;

    //隐藏winodw67 bug
    public const int SW_SHOWMINIMIZED = 2;
    public const int SW_SHOWMAXIMIZED = 3;//最大化
    public const int SW_SHOWRESTORE = 1;//还原
    //隐藏winodw67 bug
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    public static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll")]
    static extern System.IntPtr GetForegroundWindow();

    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    public static extern System.IntPtr GetActiveWindow();

    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    public static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, uint dwNewLong);
    //FindWindowA 可在程序运行后，通过窗口的类名或者是窗口标题来获得初始句柄
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

    /// <summary>
    /// Set only after StartTrainWin completes and cleared by ExitTrain before it calls UnityExit,
    /// so a repeated exit returns at once.
    /// </summary>
    public static bool isStarted = false;

    public static void StartTrain()
    {
        StartTrainWin();
    }

    public static void ExitTrain()
    {
        if (isStarted)
        {
            isStarted = false;
            UnityExit();
        }

    }

    public static void StartTrainWin()
    {
        // Its return value is not kept, and it runs before any callback is registered.
        GetHandle();

        SetCallBack(C02_CbTest, cbTest);
        SetCallBack(C02_CbShow, cbShow);
        SetCallBack(C02_CbHide, cbHide);
        // Each optional handler is registered under its own slot id, and only when it has been
        // assigned.
        if (CbExit != null)
        {
            SetCallBack(C02_CbExit, CbExit);
        }
        if (CbSetParam != null)
        {
            SetCallBack(C02_CbSetParam, CbSetParam);
        }
        if (CbEnter_Release != null)
        {
            SetCallBack(C02_CbEnter_Release, CbEnter_Release);
        }
        if (Cb1_Release != null)
        {
            SetCallBack(C02_Cb1_Release, Cb1_Release);
        }
        if (Cb2_Release != null)
        {
            SetCallBack(C02_Cb2_Release, Cb2_Release);
        }
        if (Cb3_Release != null)
        {
            SetCallBack(C02_Cb3_Release, Cb3_Release);
        }
        if (CbA_Release != null)
        {
            SetCallBack(C02_CbA_Release, CbA_Release);
        }

        // Runs after all callback slots are set, so the callbacks are already registered when the
        // native side starts.
        UnityStart();

        // FindWindow with a null class name matches on the title alone and returns a zero handle
        // when no window has that title.
        ShowWindow(FindWindow(null, "JalnoTia"), SW_SHOWMINIMIZED);

        isStarted = true;
    }
}
