// Stand-in for the eye tracker SDK (the "7i" native library behind class ASeeTracker). This is a device
// stand-in: a plain tracker that the host attaches (EyeTrackerDevice.Attach) and whose eye the host points
// at a screen spot (EyeTrackerDevice.Look, in fractions of the screen, y growing downward, as the SDK gives
// gaze). Detached, _7i_start reports "no device" and every call that needs a started device "not started".
// Started, it runs the calibration points it is asked for (each takes the eye's current reading for its
// target and calls back at once), fits its coefficient (an affine map from readings to targets, least
// squares) and, while tracking, calls the gaze callback with each reading mapped through the coefficient.
// No image is ever sent. Callbacks run on the caller's thread. Types are in the global namespace, as the
// caller (BVEyeTracer) names them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct _7i_point2d_t
{
    public float x;
    public float y;
}

/// <summary>Calibration result handed from _7i_compute_calibration to _7i_start_tracking.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct _7i_coefficient_t
{
    public const int Size = 1024;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
    public byte[] buf;
}

/// <summary>The recommended gaze of one sample; bit 0 of gaze_bit_mask marks gaze_point valid.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct _7i_gaze_data_t
{
    public _7i_point2d_t gaze_point;
    public uint gaze_bit_mask;
}

/// <summary>One gaze sample as passed to the gaze callback.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct _7i_eye_data_ex_t
{
    public _7i_gaze_data_t recom_gaze;
}

public static class ASeeTracker
{
    /// <summary>Returned by _7i_start: no tracker found.</summary>
    public const int ErrorNoDevice = -1;
    /// <summary>Returned by calls that need a started tracker (or a calibration under way).</summary>
    public const int ErrorNotStarted = -2;
    /// <summary>_7i_start: no model files in the config folder.</summary>
    public const int ErrorNoModels = -3;
    /// <summary>Calibration: a point outside the count asked for, points missing, or readings that do not fit the targets.</summary>
    public const int ErrorCalibration = -4;
    /// <summary>_7i_start_tracking: the coefficient maps nothing (a failed calibration's blank buffer).</summary>
    public const int ErrorCoefficient = -5;

    /// <summary>Largest root-mean-square distance (screen fractions) between fitted readings and targets that still calibrates.</summary>
    const float MaxResidual = 0.05f;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void imageCallback(int eye, IntPtr image, int size, int width, int height, long timestamp, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void gazeCallback(ref _7i_eye_data_ex_t eyes, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void processCallback(int index, int percent, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void finishCallback(int index, int error, IntPtr context);

    static IntPtr imageCb, imageCtx, gazeCb, gazeCtx;
    internal static bool started, tracking;
    static int calibrationCount;
    static readonly Dictionary<int, (_7i_point2d_t target, _7i_point2d_t reading)> samples = new Dictionary<int, (_7i_point2d_t, _7i_point2d_t)>();
    static float[] fitted;      // the last computed coefficient: x = c0*rx + c1*ry + c2, y = c3*rx + c4*ry + c5
    static float lastScore;
    static float[] trackingCoef;

    public static int _7i_set_image_callback(IntPtr callback, IntPtr context)
    {
        imageCb = callback; imageCtx = context;
        return 0;
    }

    public static int _7i_set_gaze_callback(IntPtr callback, IntPtr context)
    {
        gazeCb = callback; gazeCtx = context;
        return 0;
    }

    /// <summary>Opens the tracker with the models in configDir.</summary>
    public static int _7i_start(string configDir)
    {
        if (!EyeTrackerDevice.Attached) return ErrorNoDevice;
        if (!Directory.Exists(configDir) || Directory.GetFiles(configDir, "*.mnn").Length == 0) return ErrorNoModels;
        started = true;
        return 0;
    }

    public static int _7i_stop()
    {
        if (!started) return ErrorNotStarted;
        started = tracking = false;
        calibrationCount = 0;
        return 0;
    }

    public static int _7i_start_calibration(int pointCount)
    {
        if (!started) return ErrorNotStarted;
        calibrationCount = pointCount;
        samples.Clear();
        fitted = null;
        return 0;
    }

    /// <summary>Takes the eye's reading for the target point (index from 1), reports it done, and calls back.</summary>
    public static int _7i_start_calibration_point(int index, ref _7i_point2d_t point, IntPtr processCb, IntPtr processCtx, IntPtr finishCb, IntPtr finishCtx)
    {
        if (!started || calibrationCount == 0) return ErrorNotStarted;
        if (index < 1 || index > calibrationCount) return ErrorCalibration;
        samples[index] = (point, EyeTrackerDevice.Reading);
        if (processCb != IntPtr.Zero) Marshal.GetDelegateForFunctionPointer<processCallback>(processCb)(index, 100, processCtx);
        if (finishCb != IntPtr.Zero) Marshal.GetDelegateForFunctionPointer<finishCallback>(finishCb)(index, 0, finishCtx);
        return 0;
    }

    /// <summary>Fits the readings to the targets; the coefficient goes into coef (blank when the fit fails).</summary>
    public static int _7i_compute_calibration(ref _7i_coefficient_t coef)
    {
        coef.buf = new byte[_7i_coefficient_t.Size];
        if (!started || calibrationCount == 0) return ErrorNotStarted;
        if (samples.Count < calibrationCount) return ErrorCalibration;
        var cx = Fit(s => s.target.x);
        var cy = Fit(s => s.target.y);
        if (cx == null || cy == null) return ErrorCalibration;
        var c = new[] { cx[0], cx[1], cx[2], cy[0], cy[1], cy[2] };
        double sum = 0;
        foreach (var s in samples.Values)
        {
            var p = Map(c, s.reading);
            sum += (p.x - s.target.x) * (p.x - s.target.x) + (p.y - s.target.y) * (p.y - s.target.y);
        }
        float residual = (float)Math.Sqrt(sum / samples.Count);
        if (residual > MaxResidual) return ErrorCalibration;
        fitted = c;
        lastScore = 1 - residual;
        Buffer.BlockCopy(c, 0, coef.buf, 0, c.Length * sizeof(float));
        return 0;
    }

    public static int _7i_complete_calibration()
    {
        if (!started || calibrationCount == 0) return ErrorNotStarted;
        calibrationCount = 0;
        return 0;
    }

    /// <summary>One minus the fit's residual, for both eyes (the stand-in's eye is one reading).</summary>
    public static int _7i_get_calibration_score(ref float score, ref float rScore)
    {
        score = rScore = fitted == null ? 0f : lastScore;
        return fitted == null ? ErrorCalibration : 0;
    }

    public static int _7i_start_tracking(ref _7i_coefficient_t coef)
    {
        if (!started) return ErrorNotStarted;
        var c = new float[6];
        if (coef.buf == null || coef.buf.Length < c.Length * sizeof(float)) return ErrorCoefficient;
        Buffer.BlockCopy(coef.buf, 0, c, 0, c.Length * sizeof(float));
        if (c[0] * c[4] - c[1] * c[3] == 0) return ErrorCoefficient;
        trackingCoef = c;
        tracking = true;
        SendGaze();
        return 0;
    }

    public static int _7i_stop_tracking()
    {
        if (!started) return ErrorNotStarted;
        tracking = false;
        return 0;
    }

    /// <summary>While tracking, hands the eye's reading, mapped through the coefficient, to the gaze callback.</summary>
    internal static void SendGaze()
    {
        if (!tracking || gazeCb == IntPtr.Zero) return;
        var eyes = new _7i_eye_data_ex_t();
        eyes.recom_gaze.gaze_point = Map(trackingCoef, EyeTrackerDevice.Reading);
        eyes.recom_gaze.gaze_bit_mask = 1;
        Marshal.GetDelegateForFunctionPointer<gazeCallback>(gazeCb)(ref eyes, gazeCtx);
    }

    static _7i_point2d_t Map(float[] c, _7i_point2d_t r) =>
        new _7i_point2d_t { x = c[0] * r.x + c[1] * r.y + c[2], y = c[3] * r.x + c[4] * r.y + c[5] };

    /// <summary>Least squares for target = a*rx + b*ry + c over the samples; null when the readings do not span the screen.</summary>
    static float[] Fit(Func<(_7i_point2d_t target, _7i_point2d_t reading), float> target)
    {
        var m = new double[3, 3];
        var v = new double[3];
        foreach (var s in samples.Values)
        {
            double[] row = { s.reading.x, s.reading.y, 1 };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) m[i, j] += row[i] * row[j];
                v[i] += row[i] * target(s);
            }
        }
        double det = Det(m);
        if (Math.Abs(det) < 1e-9) return null;
        var result = new float[3];
        for (int k = 0; k < 3; k++)
        {
            var mk = (double[,])m.Clone();
            for (int i = 0; i < 3; i++) mk[i, k] = v[i];
            result[k] = (float)(Det(mk) / det);
        }
        return result;
    }

    static double Det(double[,] m) =>
        m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
}

/// <summary>Stand-in only (not the SDK's API): the host's side of the tracker: plugging it in and where the eye looks.</summary>
public static class EyeTrackerDevice
{
    public static bool Attached { get; private set; }
    /// <summary>What the eye reads now, in screen fractions (y downward); the centre until the host moves it.</summary>
    internal static _7i_point2d_t Reading = new _7i_point2d_t { x = 0.5f, y = 0.5f };

    public static void Attach() => Attached = true;

    /// <summary>Unplugs the tracker: a started tracker stops, and starting again finds no device.</summary>
    public static void Detach()
    {
        Attached = false;
        ASeeTracker.started = ASeeTracker.tracking = false;
    }

    /// <summary>Points the eye at (x, y); while tracking, the tracker reports the gaze.</summary>
    public static void Look(float x, float y)
    {
        Reading = new _7i_point2d_t { x = x, y = y };
        ASeeTracker.SendGaze();
    }
}
