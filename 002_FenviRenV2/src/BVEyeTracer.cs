/*
 * Drives an eye tracker through the native ASeeTracker calls. It starts the device, runs a
 * nine-point calibration, saves the resulting coefficients to a file and then streams gaze to an
 * on-screen ring. The native callbacks only write fields of the shared static ctx, and Update
 * reads those flags each frame to advance calibration or move the ring. Calibration needs a
 * started device, and tracing also needs the coefficient file from an earlier successful
 * calibration. The smoothed gaze is published as screen pixels in tracerX and tracerY for
 * BvInputModule to raycast with.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class BVEyeTracer : MonoBehaviour
{

    /// <summary>
    /// State shared between the static native callbacks and the instance. Update checks
    /// isCalibration, isCalibrationFinish and isTrace in that order, so the first one set decides
    /// what a frame does.
    /// </summary>
    public class TracerCtx
    {
        public string  message;
        public bool    isStart;
        public bool    isNextPoint;
        public bool    isCalibration;
        public bool    isCalibrationFinish;
        public bool    isCalibrationSuccess;
        public bool    isTrace;
        public float   gaze_x;
        public float   gaze_y;
        public int     index;
        public int     percent;
    }

    public static TracerCtx ctx = new TracerCtx();

    public GameObject EyeTracerPanel;
    public GameObject SettingPanel;
    public GameObject Calibration;
    public GameObject PointProto;
    public GameObject Ring;

    public Canvas canvas;
    public CanvasScaler canvasScaler;

    public Button BtnCalibration;
    public Button BtnTrace;

    public static BVEyeTracer _instance;
    public static bool IsShowRing = false;
    public static bool IsUseEyeTracering = false;
    public static Func<Color> SetRingColor;

    List<GameObject>   points  = new List<GameObject>();
    /// <summary>
    /// Calibration targets as fractions of the reference resolution, left to right and top to
    /// bottom, so entry 4 is the centre.
    /// </summary>
    List<_7i_point2d_t> points2d = new List<_7i_point2d_t> {
        new _7i_point2d_t() {x = 0.1f, y = 0.1f},
        new _7i_point2d_t() {x = 0.5f, y = 0.1f},
        new _7i_point2d_t() {x = 0.9f, y = 0.1f},

        new _7i_point2d_t() {x = 0.1f, y = 0.5f},
        new _7i_point2d_t() {x = 0.5f, y = 0.5f},
        new _7i_point2d_t() {x = 0.9f, y = 0.5f},

        new _7i_point2d_t() {x = 0.1f, y = 0.9f},
        new _7i_point2d_t() {x = 0.5f, y = 0.9f},
        new _7i_point2d_t() {x = 0.9f, y = 0.9f}
    };
    /// <summary>
    /// Order in which points2d entries are shown: the centre (4) first, then 5 to 8, then 0 to 3.
    /// ShowPoint walks this list with curr_indice.
    /// </summary>
    List<int>   points_indeces = new List<int> { 4, 5, 6, 7, 8, 0, 1, 2, 3 };
    /// <summary>
    /// Spin of the active point in degrees per second. Update applies it negated, so the point
    /// turns clockwise.
    /// </summary>
    float       rotate_speed = 270f;
    /// <summary>
    /// Seconds between gaze samples taken by Update; the ring is interpolated across each interval.
    /// </summary>
    float       t_dur = 0.2f;
    public static float tracerX = 0;
    public static float tracerY = 0;

    string         coefficientPath;
    /// <summary>
    /// Static fields keep these delegates reachable for the life of the class, which the native
    /// side relies on after Awake hands it function pointers made from them.
    /// </summary>
    private static ASeeTracker.imageCallback   delImage = CBImage;
    private static ASeeTracker.gazeCallback    delGaze = CBGaze;
    private static ASeeTracker.processCallback delProcess = CBProcess;
    private static ASeeTracker.finishCallback  delFinish = CBFinish;

    IntPtr         lpProcess;
    IntPtr         lpFinish;
    IntPtr         lpImage;
    IntPtr         lpGaze;

    /// <summary>
    /// Position in points_indeces of the point being calibrated: -1 before the first ShowPoint and
    /// 9 once all are done.
    /// </summary>
    int            curr_indice;
    float          rotate_angle;
    float          t_dur_curr;
    Vector2         pos_prev;
    Vector2         pos_curr;

    void Awake()
    {
        _instance = this;

        for (int i = 0; i < 9; i++) {
            var p = Instantiate(PointProto, Calibration.transform);
            p.transform.SetAsLastSibling();
            // Each point sits at its fraction of the reference resolution with y negated. For
            // example, a 1920x1080 reference puts (0.1, 0.9) at (192, -972).
            var x = canvasScaler.referenceResolution.x * points2d[i].x;
            var y = canvasScaler.referenceResolution.y * points2d[i].y * -1;
            p.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            p.SetActive(false);
            points.Add(p);
        }

        lpProcess = Marshal.GetFunctionPointerForDelegate(delProcess);
        lpFinish  = Marshal.GetFunctionPointerForDelegate<ASeeTracker.finishCallback>(delFinish);
        lpImage   = Marshal.GetFunctionPointerForDelegate(delImage);
        lpGaze    = Marshal.GetFunctionPointerForDelegate<ASeeTracker.gazeCallback>(delGaze);
        // InitFile must run before any button handler, because it sets coefficientPath and fills
        // the config folder that _7i_start reads.
        InitFile();

        Ring.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        Ring.SetActive(false);
        // SetRingColor is a public static hook, so other code can replace the default colour rule
        // after Awake.
        SetRingColor = SetRingColorDefault;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ctx.isCalibration) {
            if (ctx.isNextPoint) {
                // CBFinish sets isNextPoint when the native side finishes a point. Clearing it
                // before starting the coroutine makes each finish advance exactly one point.
                ctx.isNextPoint = false;
                StartCoroutine(ShowPoint());
            }

            // The bounds check skips the spin while curr_indice is -1 or past the last point.
            if (curr_indice >=0 && curr_indice < 9)
            {
                var i = points_indeces[curr_indice];
                rotate_angle += Time.deltaTime * rotate_speed * -1;
                points[i].transform.eulerAngles = new Vector3(0, 0, rotate_angle);
            }
            Ring.SetActive(false);

        } else if (ctx.isCalibrationFinish) {
            Ring.SetActive(false);

        } else if (ctx.isTrace) {
            IsUseEyeTracering = true;
            t_dur_curr += Time.deltaTime;
            // Every t_dur seconds the latest gaze becomes the new target and the old target
            // becomes the start. Between samples Lerp moves the ring linearly, so it lags the gaze
            // by up to one interval.
            if (t_dur_curr >= t_dur) {
                t_dur_curr = 0;
                pos_prev = pos_curr;
                var x = canvasScaler.referenceResolution.x * ctx.gaze_x;
                var y = canvasScaler.referenceResolution.y * ctx.gaze_y * -1;
                pos_curr = new Vector2(x, y);
            }

            // Right after a reset the factor is 0, so the ring starts exactly where the previous
            // interval ended instead of jumping.
            var p = Vector2.Lerp(pos_prev, pos_curr, t_dur_curr / t_dur);
            Ring.GetComponent<RectTransform>().anchoredPosition = p;
            Ring.GetComponent<Image>().color = SetRingColor();
            Ring.SetActive(IsShowRing);
            
            // Converts the anchored position back to screen pixels with y measured up from the
            // bottom. With a 1080-high reference and screen, gaze_y 0.25 gives p.y -270 and
            // tracerY (1 - 0.25) * 1080 = 810.
            tracerX = p.x / canvasScaler.referenceResolution.x * Screen.width;
            tracerY = (1 - p.y / canvasScaler.referenceResolution.y * -1) * Screen.height;
        } else {
            IsUseEyeTracering = false;
            Ring.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Flags are cleared only when the native stop returns 0.
        if (0 != ASeeTracker._7i_stop())
        {
            return;
        }
        ctx.message = "设备已断开";
        ctx.isStart = false;
    }
    void OnApplicationQuit()
    {
        ASeeTracker._7i_stop();
    }
    public void OnBtnStartClick()
    {
        if (ctx.isStart) {
            MessageBox.ShowMessageBox("请先将眼动仪连接到电脑", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        // Callbacks are registered before _7i_start. On a nonzero result isStart stays false and
        // the code is put into ctx.message.
        ASeeTracker._7i_set_image_callback(lpImage, IntPtr.Zero);
        ASeeTracker._7i_set_gaze_callback(lpGaze, IntPtr.Zero);
        int ret = ASeeTracker._7i_start(Application.persistentDataPath + "/7ia8/config");
        if (0 != ret)
        {
            ctx.message = string.Format("start error: {0:D}", ret);
            return;
        }
        ctx.isStart = true;
    }

    public void OnBtnCalibrationClick()
    {
        if (false == ctx.isStart) {
            MessageBox.ShowMessageBox("请先将眼动仪连接到电脑", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        // A second click during calibration is ignored, so ShowPoint is never started twice for
        // one run.
        if (ctx.isCalibration)
        {
            return;
        }

        ctx.isCalibration = true;
        SettingPanel.SetActive(false);
        Calibration.SetActive(true);
        ASeeTracker._7i_start_calibration(9);

        // ShowPoint steps curr_indice to the point it shows, 0 first.
        curr_indice = -1;
        StartCoroutine(ShowPoint());
    }

    public void OnBtnTraceClick()
    {
        if (false == ctx.isStart) {
            MessageBox.ShowMessageBox("请先将眼动仪连接到电脑", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        // Tracing needs the coefficient file, which CalibrationFinish writes only on a successful
        // compute. The message box offers OnBtnCalibrationClick as its action.
        if (false == File.Exists(Application.persistentDataPath + "/7ia8/coefficient")) {
            MessageBox.ShowMessageBox("请先进行校准", OnBtnCalibrationClick, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return;
        }
        if (ctx.isTrace)
        {
            return;
        }
        // Calibration flags are cleared so that Update's first two branches cannot pre-empt the
        // trace branch.
        ctx.isCalibrationFinish = false;
        ctx.isCalibration = false;
        ctx.isNextPoint = false;
        ctx.isTrace = true;
        SettingPanel.SetActive(false);
        Calibration.SetActive(false);

        IsShowRing = true;
        // Both ends of the interpolation start at the ring's current position, so the ring holds
        // still until the first sample after t_dur.
        var pos = Ring.GetComponent<RectTransform>().anchoredPosition;
        pos_prev = new Vector2(pos.x, pos.y);
        pos_curr = new Vector2(pos.x, pos.y);
		
		_7i_coefficient_t c = new _7i_coefficient_t();
        c.buf = File.ReadAllBytes(coefficientPath);
        ASeeTracker._7i_start_tracking(ref c);
    }

    public void OnBtnStopClick()
    {
        if (0 != ASeeTracker._7i_stop())
        {
            return;
        }
        ctx.isStart = false;
        ctx.isTrace = false;
    }


    public void OnBtnExitClick()
    {
        SettingPanel.SetActive(true);
        Calibration.SetActive(false);
        // Clearing every mode flag sends Update to its last branch, which hides the ring and
        // resets IsUseEyeTracering. The device itself stays started.
        ctx.isCalibrationFinish = false;
        ctx.isCalibration = false;
        ctx.isNextPoint = false;
        ctx.isTrace = false;

        ASeeTracker._7i_stop_tracking();
    }

    //点击按钮退出使用
    public void OnBtnCloseSettingPanelClick()
    {
        SettingPanel.SetActive(false);
    }

    public static void CBImage(int eye, IntPtr image, int size, int width, int height, long timestamp, IntPtr context)
    {
    }

    public static void CBGaze(ref _7i_eye_data_ex_t eyes, IntPtr context)
    {
        // The gaze point is copied only when bit 0 of the recommended gaze mask is set. Otherwise
        // ctx keeps the last valid point, so the ring holds still through invalid samples.
        if(1 == _is_valid_recom_eye_gaze_point(ref eyes))
        {
            ctx.gaze_x = eyes.recom_gaze.gaze_point.x;
            ctx.gaze_y = eyes.recom_gaze.gaze_point.y;
        }
    }

    //进行眼动校准时，某一个点的校准进度
    public static void CBProcess(int index, int percent, IntPtr context)
    {
        ctx.message = string.Format("CBProcess index:{0},percent:{1}", index, percent);
        // ShowPoint resets percent to 0 before each point, so percent reflects only the point in
        // progress.
        ctx.index = index;
        ctx.percent = percent;
    }

    //进行眼动校准时，某一个点校准完毕
    public static void CBFinish(int index, int error, IntPtr context)
    {
        ctx.message = string.Format("CBFinish index:{0} finish", index);
        // Update sees this flag on its next frame and starts ShowPoint, which shows the next point
        // or finishes after the ninth.
        ctx.isNextPoint = true;
    }

    public static void OpenSettingPanel()
    {
        // Needs Awake to have set _instance. It also tries to start the device, which shows the
        // message box instead if the device is already started.
        _instance.EyeTracerPanel.SetActive(true);
        _instance.SettingPanel.SetActive(true);
        _instance.OnBtnStartClick();
    }

    public static Color SetRingColorDefault()
    {
        // The ring fades from white to green as dwell progresses: clickRingProcess 0 gives
        // (1,1,1), 0.5 gives (0.5,1,0.5) and 1 gives pure green.
        float g_alpha = 1 - BvInputModule.clickRingProcess;
        return new Color(g_alpha, 1, g_alpha, 1);
    }

    IEnumerator ShowPoint()
    {
        HideAllPoints();
        ctx.percent = 0;
        // Stepped here rather than after sampling starts, so Update spins the point being sampled.
        curr_indice++;
        if (curr_indice > 8)
        {
            CalibrationFinish();
            yield break;
        }
        int i = points_indeces[curr_indice];
        points[i].SetActive(true);
        var point = points2d[i];
        // The point is shown for 3 seconds before sampling starts. The native side gets a 1-based
        // point number, so the centre point goes out as 1.
        yield return new WaitForSeconds(3);
        ASeeTracker._7i_start_calibration_point(curr_indice + 1, ref point, lpProcess, IntPtr.Zero, lpFinish, IntPtr.Zero);
    }

    void HideAllPoints()
    {
        foreach (var it in points)
        {
            it.SetActive(false);
        }
    }

    void CalibrationFinish()
    {
        // Mode flags change first, so Update stops spinning points and keeps the ring hidden.
        ctx.isCalibration = false;
        ctx.isCalibrationFinish = true;
        ctx.isNextPoint = false;
        ctx.isTrace = false;
        SettingPanel.SetActive(true);
        Calibration.SetActive(false);
        _7i_coefficient_t coef = new _7i_coefficient_t();
        int ret =ASeeTracker._7i_compute_calibration(ref coef);
        // The coefficient file is written only when compute succeeds, so a failed run keeps the
        // last good calibration; isCalibrationSuccess records the result.
        if (0 == ret) File.WriteAllBytes(coefficientPath, coef.buf);

        ctx.isCalibrationSuccess = (0 == ret);

        // Calibration is completed on both outcomes, and the two scores read afterwards are shown
        // together with the result.
        ret = ASeeTracker._7i_complete_calibration();
        float score = 0.0f, r_score = 0.0f;
        ASeeTracker._7i_get_calibration_score(ref score, ref r_score);
        ctx.message = string.Format("校准{0},左眼得分{1:F2},右眼得分{2:F2}",
            ctx.isCalibrationSuccess ? "成功" : "失败", score, r_score);

        MessageBox.ShowMessageBox(ctx.message, null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
    }

    void InitFile()
    {
        // Copies four model files from StreamingAssets into the persistent config folder. A file
        // already present is kept, so a copy happens only when it is absent.
        String sourceFile1 = Application.streamingAssetsPath + "/7ia8/config/detectEye.mnn";
        String sourceFile2 = Application.streamingAssetsPath + "/7ia8/config/LeftAndRightEye_cls.mnn";
        String sourceFile3 = Application.streamingAssetsPath + "/7ia8/config/openandcloseEye_cls.mnn";
        String sourceFile4 = Application.streamingAssetsPath + "/7ia8/config/pupildet_radius.mnn";

        String destFile1 = Application.persistentDataPath + "/7ia8/config/detectEye.mnn";
        String destFile2 = Application.persistentDataPath + "/7ia8/config/LeftAndRightEye_cls.mnn";
        String destFile3 = Application.persistentDataPath + "/7ia8/config/openandcloseEye_cls.mnn";
        String destFile4 = Application.persistentDataPath + "/7ia8/config/pupildet_radius.mnn";
        String fileDest = Application.persistentDataPath + "/7ia8/config";

        if (!Directory.Exists(fileDest))
        {
            Directory.CreateDirectory(fileDest);
        }
        if (!File.Exists(destFile1))
        {
            File.Copy(sourceFile1, destFile1);
        }
        if (!File.Exists(destFile2))
        {
            File.Copy(sourceFile2, destFile2);
        }
        if (!File.Exists(destFile3))
        {
            File.Copy(sourceFile3, destFile3);
        }
        if (!File.Exists(destFile4))
        {
            File.Copy(sourceFile4, destFile4);
        }
        coefficientPath = Application.persistentDataPath + "/7ia8/coefficient";
    }

    private static int _is_valid_recom_eye_gaze_point(ref _7i_eye_data_ex_t eyes)
    {
        // Returns 1 when bit 0 of gaze_bit_mask is set, else 0.
        return (int)_get_valid_value(0, eyes.recom_gaze.gaze_bit_mask);
    }

    static uint _get_valid_value(byte position, uint bits)
    {
        // Isolates one bit and moves it to bit 0; << binds tighter than &. With position 2 and
        // bits 0b101 this computes (4 & 5) >> 2 = 1.
        return ((1u << position & bits) >> position);
    }
}
