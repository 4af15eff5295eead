/*
 * Records one check session: type, mode, name, result and details. loginTime and logoutTime both
 * start at construction time; msg and code start empty.
 */
using System;

namespace FenviRenV2.Data
{
    public class CheckRecord
    {
        /// <summary>
        /// 调查问卷，系统诊断，读取专用护眼卡
        /// </summary>
        public string type;
        /// <summary>
        /// In或Out
        /// </summary>
        public string checkMode;
        /// <summary>
        /// 调查问卷 或 20A/20B
        /// </summary>
        public string checkName;
        public DateTime loginTime = DateTime.Now;
        public DateTime logoutTime = DateTime.Now;
        public string msg = "";
        public string code = "";
        public string result;
        public string details;
    }
}
