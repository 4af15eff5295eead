// Stand-in for the eye tracker SDK (the "7i" native library behind class ASeeTracker). This is a device
// stand-in: no tracker is attached, so _7i_start reports "no device" with a non-zero code, every call
// that needs a started device reports "not started", and no image, gaze or calibration callback is ever
// made. The callback pointers handed in are only kept. Types are in the global namespace, as the caller
// (BVEyeTracer) names them.
using System;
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
    /// <summary>Returned by calls that need a started tracker.</summary>
    public const int ErrorNotStarted = -2;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void imageCallback(int eye, IntPtr image, int size, int width, int height, long timestamp, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void gazeCallback(ref _7i_eye_data_ex_t eyes, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void processCallback(int index, int percent, IntPtr context);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void finishCallback(int index, int error, IntPtr context);

    // Kept as the SDK keeps them; with no device nothing ever calls them.
    static IntPtr imageCb, imageCtx, gazeCb, gazeCtx;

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

    /// <summary>Opens the tracker with the models in configDir; there is no tracker, so this fails.</summary>
    public static int _7i_start(string configDir) => ErrorNoDevice;

    // Since _7i_start never succeeds, every call below finds the tracker not started.
    public static int _7i_stop() => ErrorNotStarted;

    public static int _7i_start_calibration(int pointCount) => ErrorNotStarted;

    public static int _7i_start_calibration_point(int index, ref _7i_point2d_t point, IntPtr processCb, IntPtr processCtx, IntPtr finishCb, IntPtr finishCtx)
        => ErrorNotStarted;

    /// <summary>Gives coef a blank buffer (as the marshalled struct would come back) and reports failure.</summary>
    public static int _7i_compute_calibration(ref _7i_coefficient_t coef)
    {
        coef.buf = new byte[_7i_coefficient_t.Size];
        return ErrorNotStarted;
    }

    public static int _7i_complete_calibration() => ErrorNotStarted;

    public static int _7i_get_calibration_score(ref float score, ref float rScore)
    {
        score = 0f; rScore = 0f;
        return ErrorNotStarted;
    }

    public static int _7i_start_tracking(ref _7i_coefficient_t coef) => ErrorNotStarted;

    public static int _7i_stop_tracking() => ErrorNotStarted;
}
