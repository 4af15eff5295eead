using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using DG.Tweening;
using DG.Tweening.Core;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using FenviRenV2.Data;
using FenviRenV2.Utils;
using FenviRenV2.Engine;
using FenviRenV2.MessageBox;
namespace FenviRenV2.Engine
{
    public partial class AccountManager
    {
        static public List<SignInRecord> signInRecords;
        static public int currentFreezeCount;
        static public int signErrorRemainCount;
        static public float messageCodeRemain;

        /// <summary>
        /// Shows a prompt dialog. When Lua passes nil or no argument, the default text is used.
        /// </summary>
        static public void BoxMsg(string msg = "提示")
        {
            MessageBox.DialogBoxManager.ShowPrompt(msg);
        }

        static public void GetMessageCode(string phone, int type)
        {

        }

        /// <summary>
        /// The saved phone number is read from the login cache. The password always comes back
        /// empty and is never read from disk.
        /// </summary>
        static public void GetLocalPassword(out string phone, out string psw)
        {
            // If no login is cached, loginData may be null, and reading phone would then throw.
            LoginData loginData = DataManager.Persistent.GetCache<LoginData>(Local.CacheFilePath + "\\LocalInfo.cache");
            phone = loginData.phone;
            psw="";
        }
        
        /// <summary>
        /// Returns the minutes left on today's sign-in lock, or -2 when no lock record exists or
        /// the lock is from another day.
        /// </summary>
        static public float GetLockTimeRemain()
        {
            // Expected layout of the record: [0] day of year, [1] year, [2] time as a float for
            // DayTime. A shorter array throws an index error.
            int[] data = DataManager.Persistent.GetCache<int[]>(Local.CacheFilePath + "\\LocalInfo.cache");
            if (data == null)
                return -2.0f;

            // Packs the date as year*1000 + day of year. For example, 2024 day 45 becomes 2024045,
            // so two dates are equal only on the same calendar day.
            int now = DateTime.Now.DayOfYear + DateTime.Now.Year * 1000;
            int freezeDay = data[0] + data[1] * 1000;
            if (freezeDay == now)
            {
                DayTime lockTime = new DayTime((float)data[2]);
                DayTime nowTime = new DayTime();
                int diff = Utils.DayTime.Minus(lockTime, nowTime);

                // When the low two digits of the lock time are below those of the current time,
                // 3600 is added to the difference in seconds before it is turned into minutes.
                if ((lockTime.GetFloatTime()%100) - (nowTime.GetFloatTime() % 100) < 0)
                    diff += 3600;

                // Seconds are converted to minutes, so 1800 gives 30.0.
                return ((float)diff) / 60.0f;
            }

            return -2.0f;
        }

        static public bool CheckMessageCode(string code)
        {
            return false;
        }

        #region mix
        /// <summary>
        /// Advances the pending request one step for each call. Nothing happens while cRequest is
        /// null.
        /// </summary>
        static public void Update()
        {
            if(cRequest != null)
            {
                cRequest.DoNext();
            }
        }

        /// <summary>
        /// Writes null into the login cache, so GetLocalPassword will later find no cached login.
        /// </summary>
        static public void LogOut()
        {
            DataManager.Persistent.SetCache<LoginData>(Local.CacheFilePath + "\\LocalInfo.cache", null);
        }
        #endregion
    }
}
