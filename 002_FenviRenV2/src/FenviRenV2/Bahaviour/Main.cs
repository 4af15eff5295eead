/*
 * Buffers Unity log messages in a static queue, writes them to lg.txt under the persistent data
 * path, and uploads that file on request. Awake hooks the log and quit events. Each message gets a
 * timestamp, its log type and a running counter. The queue is flushed to disk once it holds more
 * than 100 entries, and again on quit. Recording and writing happen only when the EnableLog
 * setting is not "0"; uploading does not check it. Update drives TreatManager each frame.
 */
using FenviRenV2.Engine;
using XLua;
using LitJson;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace FenviRenV2.Bahaviour
{
    public class Main : MonoSingleton<Main>
    {

        public static Queue<string> QueueLog = new Queue<string>();
        /// <summary>
        /// Held around the file write in SaveLog and the upload in UploadLog, so the two do not
        /// work on the file at the same time.
        /// </summary>
        public static object lock0 = new object();
        public static ulong logCount = 0;

        public static string PPath;

        void Awake()
        { 
            Application.logMessageReceived += OnLogMessageReceived;
            Application.quitting += QuitApp;
        }

        // Update is called once per frame
        void Update()
        {
            TreatManager.Update();
         

        }



        protected override void OnDestroy()
        {
 
            base.OnDestroy();
        }

        public static void SaveLog()
        {
            if(Edata.GetData("EnableLog","0")=="0")
            {
                return;
            }
            string str = "";
            // Drains the whole queue into one string, oldest first, so each message is written
            // once.
            while (QueueLog.Count > 0)
            {
                str += QueueLog.Dequeue();
            }
            if (!string.IsNullOrEmpty(str))
            {
                lock (lock0)
                {
                    if (File.Exists(Application.persistentDataPath + "/lg.txt"))
                    {
                        File.AppendAllText(Application.persistentDataPath + "/lg.txt", str);
                    }
                    else
                    {
                        File.WriteAllText(Application.persistentDataPath + "/lg.txt", str);
                    }
                }
            }

        }

        public static void UploadLog()
        {
            try
            {
                BLL bll = new BLL();
                if (File.Exists(Application.persistentDataPath + "/lg.txt"))
                {
                   
                    // The account name is appended to the configured UploadLogURL, or to the
                    // built-in default when that setting is unset.
                    string url = Edata.GetData("UploadLogURL", "http://203.0.113.10:8899/Upload.ashx?username=") + Data.AccountInfo.Account;
                    string response = string.Empty;
                    lock (lock0)
                    {
                       response = HttpRequest.UploadLog(Application.persistentDataPath + "/lg.txt", url);
                    }
                    if (string.IsNullOrEmpty(response))
                    {
                        MessageBox.ShowMessageBox("上传失败", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                        return;
                    }

                    Hashtable json = JSON.jsonDecode(response) as Hashtable;
                    // A code of "10000" marks success, the same value ErrorCode.GetSuccess uses.
                    // Only then is the local file deleted, so after a failed upload the log stays
                    // on disk.
                    if (json["code"].ToString() == "10000")
                    {
                        File.Delete(Application.persistentDataPath + "/lg.txt");
                        MessageBox.ShowMessageBox("日志上传成功", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                    }
                    else
                    {
                        MessageBox.ShowMessageBox(json["msg"].ToString(), null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                    }
                }
                else
                {
                    MessageBox.ShowMessageBox("没有日志", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                }
            }
            catch (Exception e)
            {
                MessageBox.ShowMessageBox("上传失败，出错了", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            }

        }
        public static void QuitApp()
        {
           
            Debug.Log("QuitApp...");
            SaveLog();
        }
        public static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (Edata.GetData("EnableLog", "0") == "0")
            {
                return;
            }
            string str = "";
            str += "[" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss fff") + "][" +
                    type.ToString() + "][" + (logCount++) + "]";
            str += condition;
            str += "\n";
            if (!string.IsNullOrEmpty(stackTrace))
            {
               
                str += stackTrace;
                str += "\n";
            }
            QueueLog.Enqueue(str);
            // Flushing past 100 entries bounds the queue; the remaining entries wait for the next
            // overflow or for QuitApp.
            if(QueueLog.Count > 100)
            {
                SaveLog();
            }
        }

    }

}
