/*
 * Keeps account state for the login screens in static fields: notices shown through the "debugger"
 * component, an account and password kept in PlayerPrefs, a lock countdown worked out from a
 * stored time, and a text-message code that expires. Update drives the code's expiry. Each call
 * subtracts the frame time from messageCodeRemain. Once that reaches zero or below, the stored
 * code is cleared, and CheckMessageCode then returns false for any input.
 */
using FenviRenV2.Bahaviour;
using FenviRenV2.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace FenviRenV2.Engine
{
    public partial class AccountManager : MonoBehaviour
    {
        public static List<SignInRecord> signInRecords = new List<SignInRecord>();
        public static int signErrorRemainCount = 5;
        public static int currentFreezeCount = 0;
        public static void BoxMsg(string msg = "提示")
        {
            var param = new Dictionary<string, object>();
            param.Add("msg", msg);
            param.Add("style", "notice");
            // The component receives the text under "msg" and a "style" of "notice".
            ComponentManager.LoadComponent("debugger", param);
        }

        public static float messageCodeRemain = 0;
        public static void GetMessageCode(string telephone,int num)
        {
            // A number that is already registered gets a notice, and the method stops here.
            if (HttpApi.checkPhoneIsExit(telephone))
            {
                BoxMsg("该手机已经注册");
                return;
            }
        }


        public static void GetLocalPassword(out string account,out string password)
        {
            account = PlayerPrefs.GetString("account", "");
            password = PlayerPrefs.GetString("password", "");
        }

        public static float GetLockTimeRemain()
        {
            string time = PlayerPrefs.GetString("lockTime", "");
            if (string.IsNullOrEmpty(time))
            {
                return 0;
            }
            // The lock lasts 310 seconds (5 * 60 + 10) from the saved time. A time saved 100
            // seconds ago gives 210, and after 310 seconds Mathf.Max holds the result at 0.
            // DateTime.Parse throws if the stored text is not a date.
            float result = 5 * 60 + 10 - (float)(DateTime.Now - DateTime.Parse(time)).TotalSeconds;
            return Mathf.Max(0, result);
        }

        public static bool CheckMessageCode(string code)
        {
            // A null or empty stored code never matches, so even an empty input is rejected.
            if (string.IsNullOrEmpty(messageCode))
            {
                return false;
            }
            return messageCode == code;
        }
        static string messageCode;

        static bool isLogin = false;
        static DateTime loginTime;
        public static void Update()
        {
            if(messageCodeRemain > 0)
            {
                messageCodeRemain -= Time.deltaTime;
            }
            else
            {
                if(!string.IsNullOrEmpty(messageCode))
                {
                    messageCode = null;
                }
            }
        }
        private static void SaveLocalPassword(string account, string password)
        {
            PlayerPrefs.SetString("account", account);
            PlayerPrefs.SetString("password", password);
        }

        public static void LogOut()
        {
            if (isLogin)
            {
                isLogin = false;
            }
        }

    }
}
