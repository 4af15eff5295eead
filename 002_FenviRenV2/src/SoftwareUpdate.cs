/*
 * Keeps the installed build in step with the version published in the base config. Each frame
 * while state is 0, it waits for the config to be ready and for a local-area connection, then
 * compares the local version with the server one. If the server is not newer, it removes stale
 * downloads; otherwise it fetches the new package. The package is streamed to a .downloading file,
 * hashed with MD5 against the server value, and only then renamed to the final path, after which a
 * message box offers installation. On Windows, installing raises the folder's integrity level,
 * launches the package elevated and quits; the static fields carry progress and status to other
 * code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DG.Tweening;
using Microsoft.Win32;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SoftwareUpdate : MonoBehaviour
{
    /// <summary>
    /// Copied from BLL.baseConfig at check time and read for the server version, the MD5 and the
    /// download URL list, under keys supplied by Loading.
    /// </summary>
    public Hashtable h_base_config;
    /// <summary>
    /// At 0, Update calls CheckUdate again next frame; at 1, polling stops. It is set back to 0
    /// when the config or network is not ready, and after a verified download so the next check
    /// finds the finished package.
    /// </summary>
    public static int state;
    /// <summary>
    /// The final package path is persistentDataPath/downloads/ plus a version number plus
    /// Loading.version_app. It starts with the current version's name, so CleanAll spares it, and
    /// is replaced by the server version's name when an update is due.
    /// </summary>
    public static string exe_path;
    /// <summary>
    /// Download target: exe_path with .downloading appended, renamed to exe_path only after the MD5
    /// matches.
    /// </summary>
    public static string dl_path;
    /// <summary>
    /// Set by Download: 1 while transferring, 2 after a matching hash and rename, 3 on a network
    /// error or loss of the local-area connection, 4 on a hash mismatch.
    /// </summary>
    public static int dl_state;
    /// <summary>
    /// Fraction 0..1 of the current download, forced to 1 when the request finishes.
    /// </summary>
    public static float dl_progress;


    void Start()
    {
        state = 0;
        dl_state = 0;
        exe_path = Application.persistentDataPath + "/downloads/" + Loading.version + Loading.version_app;
    }

    void Update()
    {
        if (state == 0)
        {
            CheckUdate();
        }
    }


    //检查更新
    void CheckUdate()
    {
        // Until BLL.State_BaseConfig reaches 2, state stays 0, so the check repeats every frame.
        if (BLL.State_BaseConfig != 2)
        {
            state = 0;
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            state = 0;
            return;
        }
        // Only a local-area (Wi-Fi or wired) connection lets the check continue. On carrier data
        // it returns with state 0, so no update is fetched over mobile data, but the check is
        // retried each frame.
        switch (Application.internetReachability)
        {
            //没有网
            case NetworkReachability.NotReachable:
                state = 0;
                return;
            //数据网络（2G/3G） 4G wifi
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                state = 0;
                return;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                break;
            default:
                break;
        }

        h_base_config = BLL.baseConfig;
        // Setting state to 1 before the comparison stops Update from starting a second check or
        // download while this one runs.
        state = 1;
        int _serverVersion = Convert.ToInt32(h_base_config[Loading.version_str]);
        string _serverMd5 = h_base_config[Loading.name_md5].ToString();
        // Example: local version 12 and server version 13 give exe_path
        // persistentDataPath/downloads/13 followed by version_app, and dl_path is the same with
        // .downloading added.
        if (Loading.version < _serverVersion)
        {
            Debug.Log("不是最新版本 需要更新...");

            exe_path = Application.persistentDataPath + "/downloads/";
            exe_path = exe_path + _serverVersion + Loading.version_app;
            dl_path = exe_path + ".downloading";
            Debug.Log("更新包路径 : " + exe_path);
            Debug.Log("接口MD5    : " + _serverMd5);
            // An existing final file is re-hashed rather than accepted as is. A match shows the
            // install prompt and a mismatch deletes the file; either way this call returns without
            // downloading.
            if (File.Exists(exe_path))
            {
                Debug.Log("更新包已存在");

                var downMD5 = MD5(exe_path);
                Debug.Log("计算后的MD5 : " + downMD5);
                Debug.Log("网站上的MD5 : " + _serverMd5);
                if (downMD5 == _serverMd5)
                {
                    Debug.Log("弹出安装界面");
                    StartCoroutine(ShowInstallBox());
                }
                else
                {
                    Debug.Log("清理残留安装包");
                    File.Delete(exe_path);
                }

                return;
            }


            Debug.Log("更新包不存在");


            ArrayList downloadUrls = h_base_config[Loading.name_download] as ArrayList;
            // With integer arguments, Random.Range excludes the upper bound, so with three URLs
            // the index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, downloadUrls.Count);
            string urlDownload =  downloadUrls[index].ToString();

            Debug.Log("下载地址 : "+ urlDownload);

            StartCoroutine(Download(urlDownload, dl_path, _serverMd5));
        }
        else
        {
            // When the local version is equal or newer, every file in the downloads folder except
            // exe_path is deleted.
            Clean();
        }
    }

    /// <summary>
    /// Streams url straight to path on disk, publishing progress and dl_state each frame, then
    /// checks the file against md5 and promotes it to exe_path. The using block disposes of the
    /// request however the coroutine ends.
    /// </summary>
    IEnumerator Download(string url, string path, string md5)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            DownloadHandlerFile downloadHandlerFile = new DownloadHandlerFile(path);
            // If the request is aborted, the handler deletes the partly written file, so no
            // truncated package is left behind.
            downloadHandlerFile.removeFileOnAbort = true;
            webRequest.downloadHandler = downloadHandlerFile;
            webRequest.SendWebRequest();
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.LogError(webRequest.error);
                dl_state = 3;
                yield break;
            }
            while (!webRequest.isDone)
            {
                dl_progress = webRequest.downloadProgress;

                bool stop = false;
                // Connectivity is re-checked each frame. Losing the local-area connection or
                // switching to carrier data sets dl_state to 3 and leaves the loop.
                switch (Application.internetReachability)
                {
                    //没有网
                    case NetworkReachability.NotReachable:
                        dl_state = 3;
                        stop = true;
                        break;
                    //数据网络（2G/3G） 4G wifi
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                        dl_state = 3;
                        stop = true;
                        break;
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        dl_state = 1;
                        break;//更新中
                    default:
                        dl_state = 1;
                        break;
                }

                if (stop)
                {
                    break;
                }

                if (webRequest.isNetworkError || webRequest.isHttpError)
                {
                    Debug.LogError(webRequest.error);
                    dl_state = 3;
                    break;
                }

                yield return 0;
            }

            // isDone is false here only when the loop was left early by a connectivity change or
            // error. That path logs the progress reached and leaves dl_path and state as they are.
            if (webRequest.isDone)
            {
                dl_progress = 1;

                Debug.Log("webRequest.isDone !!");
                yield return new WaitForSeconds(1f);

                Debug.Log("开始计算MD5...");
                string downMD5 = MD5(path);
                Debug.Log("计算后的MD5 : " + downMD5);
                Debug.Log("网站上的MD5 : " + md5);


                // The comparison is exact and case-sensitive, and MD5 returns uppercase hex, so
                // the server value must be 32 uppercase hex characters to match.
                if (downMD5 == md5)
                {
                    Debug.Log("校验成功");
                    // Because the rename happens only after a match, exe_path only appears from a
                    // verified download. Resetting state to 0 makes the next CheckUdate re-hash it
                    // and show the install prompt.
                    File.Move(dl_path, exe_path);
                    dl_state = 2;
                    state = 0;
                }
                else
                {
                    Debug.Log("校验失败");

                    if (!string.IsNullOrEmpty(dl_path) && File.Exists(dl_path))
                    {
                        Debug.Log("清理临时文件:" + dl_path);
                        File.Delete(dl_path);
                    }

                    dl_state = 4;
                }
            }
            else
            {
                Debug.Log("中途下载失败,已下载 : " + dl_progress);
            }
        }
    }


    /// <summary>
    /// Waits three seconds, then shows a prompt whose confirm action runs InstallPC. A
    /// GameParam.updateClient of "0" also offers a close button; any other value offers only OK.
    /// </summary>
    IEnumerator ShowInstallBox()
    {
        yield return new WaitForSeconds(3f);
        MessageBox.Style _style =MessageBox.Style.OKAndClose;
        if (GameParam.updateClient == "0")
        {
            _style =MessageBox.Style.OKAndClose;
        }
        else
        {
            _style = MessageBox.Style.OK;
        }

        MessageBox.ShowMessageBox("软件有新的版本啦，请点击确定进行升级!", InstallPC, null, _style,
            MessageBox.MessageLavel.None);
    }

    /// <summary>
    /// Hashes the file in 50 MB chunks (1024*1024*50 = 52,428,800 bytes) and returns the digest as
    /// 32 uppercase hex characters. A missing file gives an empty string.
    /// </summary>
    public static string MD5(string filepath)
    {
        if (!File.Exists(filepath))
        {
            return "";
        }

        FileStream file = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
        int bufferSize = 1024 * 1024 * 50; //缓冲区大小
        byte[] buffer = new byte[bufferSize];
        //每次读取缓冲区大小文件长度
        MD5CryptoServiceProvider oMD5Hasher = new MD5CryptoServiceProvider();
        oMD5Hasher.Initialize();
        long offset = 0;
        while (offset < file.Length)
        {
            long readSize = bufferSize;
            // Example: a 120 MB file is read as 50, 50 and 20 MB, with the last read clipped to
            // the bytes left.
            if (offset + readSize > file.Length)
            {
                readSize = file.Length - offset;
            }

            file.Read(buffer, 0, Convert.ToInt32(readSize));
            //分块读取数据加密
            if (offset + readSize < file.Length)
            {
                oMD5Hasher.TransformBlock(buffer, 0, Convert.ToInt32(readSize), buffer, 0);
            }
            else
            {
                //最后一块数据加密
                oMD5Hasher.TransformFinalBlock(buffer, 0, Convert.ToInt32(readSize));
            }

            offset += bufferSize;
        }

        //结束循环
        if (offset >= file.Length)
        {
            //释放资源
            file.Close();
            //返回MD5结果
            byte[] result = oMD5Hasher.Hash;
            oMD5Hasher.Clear();
            StringBuilder md5 = new StringBuilder(32);
            for (int i = 0; i < result.Length; i++)
            {
                // X2 writes each byte as two uppercase hex digits, so 10 becomes 0A.
                md5.Append(result[i].ToString("X2"));
            }

            return md5.ToString();
        }
        else
        {
            //释放资源
            file.Close();
            return null;
        }
    }


    /// <summary>
    /// Runs icacls elevated through cmd to set the downloads folder's integrity level to High, and
    /// waits for it to finish. It then starts exe_path elevated and quits the application without
    /// waiting for the installer.
    /// </summary>
    public void InstallPC()
    {
        string _cmd = "icacls \"" + UnityEngine.Application.persistentDataPath + "/downloads/\"" +
                      " /setintegritylevel H &exit";

        Process permissionProcess = new Process();
        ProcessStartInfo info = new ProcessStartInfo();
        info.FileName = "cmd.exe";
        info.Arguments = "/c " + _cmd;
        // The runas verb together with UseShellExecute asks Windows for elevation, which shows the
        // UAC prompt.
        info.Verb = "runas";
        info.UseShellExecute = true;
        info.RedirectStandardInput = false;
        info.RedirectStandardOutput = false;
        info.RedirectStandardError = false;
        info.CreateNoWindow = false;
        info.WorkingDirectory = UnityEngine.Application.persistentDataPath + "/downloads/";
        permissionProcess.StartInfo = info;
        permissionProcess.Start();
        permissionProcess.WaitForExit();
        permissionProcess.Close();

        //启动应用程序的实例
        Process process = new Process();
        info = new ProcessStartInfo();
        info.FileName = exe_path;
        // The runas verb needs the shell, and the shell cannot redirect the installer's streams.
        info.RedirectStandardInput = false;
        info.RedirectStandardOutput = false;
        info.RedirectStandardError = false;
        info.UseShellExecute = true;
        info.Verb = "runas";
        info.WorkingDirectory = UnityEngine.Application.persistentDataPath + "/downloads/";

        process.StartInfo = info;
        process.Start();

        UnityEngine.Application.Quit();
        Debug.Log("Application.Quit() !!!");
    }

    //安装安卓包
    public void InstallAndroid()
    {
        // Hands exe_path to InstallAPK on the named Java class; AndroidJavaObject works only on
        // Android.
        AndroidJavaObject installer = new AndroidJavaObject("com.garmevia.a03.T");
        installer.Call<string>("InstallAPK", exe_path);
    }


    void Clean()
    {
        CleanAll();
    }


    /// <summary>
    /// Deletes each file directly inside the downloads folder whose full path differs from
    /// exe_path, without entering subfolders. Directory.GetFiles prefixes entries with _path, which
    /// is built the same way as exe_path, so that package is kept.
    /// </summary>
    public static void CleanAll()
    {
        string _path = Application.persistentDataPath + "/downloads/";
        if (Directory.Exists(_path))
        {
            string[] files = Directory.GetFiles(_path);

            foreach (string file in files)
            {
                if (file != exe_path)
                {
                    File.Delete(file);
                    Debug.Log("已清理文件 : " + file);
                }
            }
        }
    }


    /// <summary>
    /// Reads EnableLUA under HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System,
    /// opening each key in the chain for writing. Returns its integer value, or 0 when the value is
    /// missing or any step throws; a thrown exception is also shown in a message box.
    /// </summary>
    int ReadUAC()
    {
        try
        {
            RegistryKey policies = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true).OpenSubKey("Microsoft", true).OpenSubKey("Windows", true).OpenSubKey("CurrentVersion", true).OpenSubKey("Policies", true).OpenSubKey("System", true);

            var keyValue = policies.GetValue("EnableLUA");
            if (keyValue != null)
            {
                int enableUA = Convert.ToInt32(keyValue);
                Debug.Log("enableUA : " + enableUA);
                return enableUA;
            }
            else
            {
                Debug.Log("enableUA : null");
                return 0;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            Debug.LogError(e.StackTrace);
            MessageBox.ShowMessageBox(e.ToString(), null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            return 0;
        }
    }

    /// <summary>
    /// Sets EnableLUA to 1 in the same key as ReadUAC. Opening HKLM keys for writing needs
    /// administrator rights, and any failure is logged and shown in a message box.
    /// </summary>
    void WriteUAC()
    {
        try
        {
            RegistryKey policies =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true)
                    .OpenSubKey("Microsoft", true)
                    .OpenSubKey("Windows", true)
                    .OpenSubKey("CurrentVersion", true)
                    .OpenSubKey("Policies", true)
                    .OpenSubKey("System", true);

            var keyValue = policies.GetValue("EnableLUA");
            policies.SetValue("EnableLUA", 1);
            Debug.Log("WriteUAC OK!");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
            Debug.LogError(e.StackTrace);
            MessageBox.ShowMessageBox(e.ToString(), null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        }
    }

    /// <summary>
    /// True when the current Windows identity belongs to the built-in Administrators role.
    /// </summary>
    bool IsAdministrator()
    {
        var wi = System.Security.Principal.WindowsIdentity.GetCurrent();
        var wp = new System.Security.Principal.WindowsPrincipal(wi);

        return wp.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
    }
}
