/*
 * Copies a fixed region of the screen into a JPG under persistentDataPath, then sends that file's
 * bytes to the default printer through the Windows spooler in winspool.drv. GetCurrentPrinterName
 * opens the default printer and reads a name from its driver data. Print uses that name to open
 * the printer, sets RAW as the data type and writes the whole file as one document of one page.
 * Print catches every exception and only logs it, so callers get no failure signal.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using UnityEngine;

public class PrintImage : MonoBehaviour
{
    /// <summary>
    /// Spooler imports return false on failure. SetLastError lets Marshal.GetLastWin32Error read
    /// the cause afterwards.
    /// </summary>
    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ClosePrinter(IntPtr hPrinter);  // Handle to the printer.

    /// <summary>
    /// The sequential layout with wide-string fields matches the native DOC_INFO_1 record that
    /// StartDocPrinter takes at level 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DOCINFO
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pDocName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pOutputFile;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pDataType;
    }

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool EndDocPrinter(IntPtr hPrinter);

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool EndPagePrinter(IntPtr hPrinter);

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool OpenPrinter(
       string pPrinterName,
       out IntPtr phPrinter,
       IntPtr pDefault
    );

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool ResetPrinter(
       IntPtr hPrinter,
       ref PRINTER_DEFAULTS pd
    );

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool SetDefaultPrinter(string pszPrinter);

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool StartDocPrinter(
       IntPtr hPrinter,
       Int32 Level,
       ref DOCINFO di
    );

    /// <summary>
    /// Passed to ResetPrinter. pDatatype is an unmanaged string pointer that the caller allocates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_DEFAULTS
    {
        public IntPtr pDatatype;
        public IntPtr pDevMode;
        public int DesiredAccess;
    };

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool StartPagePrinter(IntPtr hPrinter);

    /// <summary>
    /// Its fields are read straight out of the GetPrinterDriver buffer, and only pName is used.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_INFO_1
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pDescription;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pLocation;
        public IntPtr pDevMode;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pSepFile;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pPrintProcessor;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pDatatype;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pParameters;
        public IntPtr pSecurityDescriptor;
    }

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, int dwCount, out int dwWritten);

    [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool GetPrinterDriver(IntPtr hPrinter, string pEnvironment, int Level,
                                               System.IntPtr pDriverInfo, int cbBuf, out int pcbNeeded);


    /// <summary>
    /// 获取默认打印机名字
    /// </summary>
    /// <param name="printerName"></param>
    /// <returns></returns>
    public static bool GetCurrentPrinterName(out string printerName)
    {
        printerName = null;
        IntPtr hprinter = new IntPtr(0);
        int pcbNeeded = 0;
        // A null name opens the default printer. If this fails, nothing is left open.
        if (!OpenPrinter(null, out hprinter, IntPtr.Zero))
            return false;
        // 获得缓冲区大小
        if (GetPrinterDriver(hprinter, null, 1, System.IntPtr.Zero, 0, out pcbNeeded) || pcbNeeded == 0)
        {
            // The size query with a zero buffer is expected to fail and report pcbNeeded. Success
            // or a zero size ends the lookup.
            ClosePrinter(hprinter);
            return false;
        }
        // 分配缓冲区
        System.IntPtr pAddr = System.Runtime.InteropServices.Marshal.AllocHGlobal(pcbNeeded);
        // 获得打印机信息
        GetPrinterDriver(hprinter, null, 1, pAddr, pcbNeeded, out pcbNeeded);
        // The buffer is marshalled into PRINTER_INFO_1, and its first field becomes the returned
        // name.
        PRINTER_INFO_1 Info = (PRINTER_INFO_1)Marshal.PtrToStructure(pAddr, typeof(PRINTER_INFO_1));
        printerName = Info.pName;
        // The handle is closed before the buffer is freed. PtrToStructure has already copied the
        // name into a managed string.
        ClosePrinter(hprinter);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pAddr);
        return true;
    }


    /// <summary>
    /// 打印
    /// </summary>
    public static void Print()
    {
        try
        {
            // The path is joined with a backslash, and the same file is overwritten on each call.
            string file = Application.persistentDataPath + "\\1.jpg";

            int w = Screen.width;
            int h = Screen.height;
            // Example: on a 1920x1080 screen the texture is 1920x1080, but ReadPixels fills only
            // an 800x600 block from screen position (300,300) into its bottom-left corner.
            Texture2D t = new Texture2D(w, h, TextureFormat.RGB24, false);
            //截取屏幕内容
            t.ReadPixels(new Rect(300, 300, 800, 600), 0, 0);
            t.Apply();

            //编码后的jpg数据缓冲区
            byte[] imgBytes = t.EncodeToJPG(); //jpg
            //保存文件
            File.WriteAllBytes(file, imgBytes);

            // 打印
            DOCINFO di = new DOCINFO();
            di.pDocName = "Print Image";

            IntPtr hPrinter = new IntPtr(0);

            string printerName;
            // Opening by the looked-up name gives a second handle, because the lookup has already
            // closed its own.
            bool ok = GetCurrentPrinterName(out printerName);

            // Open the printer.
            if (ok)
            {
                OpenPrinter(printerName, out hPrinter, IntPtr.Zero);

                PRINTER_DEFAULTS printerDefaults = new PRINTER_DEFAULTS();
                // RAW means the spooler passes the bytes to the printer without processing them.
                printerDefaults.pDatatype = Marshal.StringToHGlobalAnsi("RAW");
                ResetPrinter(hPrinter, ref printerDefaults);


                di.pDataType = "RAW";

                // Start a document.
                if (StartDocPrinter(hPrinter, 1, ref di))
                {
                    // Start a page.
                    StartPagePrinter(hPrinter);

                    // Write your bytes.
                    byte[] bytes = File.ReadAllBytes(file);
                    int dwWritten;
                    // The whole JPG file is written in a single WritePrinter call, between the
                    // page and document start and end calls.
                    WritePrinter(hPrinter, Marshal.UnsafeAddrOfPinnedArrayElement(bytes, 0), bytes.Length, out dwWritten);
                    EndPagePrinter(hPrinter);
                    EndDocPrinter(hPrinter);
                    ClosePrinter(hPrinter);
                }
            }
            else
            {
                // Reached only when no default printer name could be read.
                Debug.LogError("没有找到可用的打印机！");
            }

        }
        catch (Exception e)
        {
            Debug.LogError("打印出错，错误信息：" + e.Message);
        }
    }

    public static void CaptureScreen(string filename)
    {

    }
}
