/*
 * Records one training session: type, game name, game mode, and login and logout times. Unlike
 * CheckRecord, the times have no initializer and stay DateTime.MinValue until set.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class TrainRecord
    {
        /// <summary>
        /// 诊断，处方，训练计划，日常训练
        /// </summary>
        public string type;
        /// <summary>
        /// 阿波罗，火箭与太空人，反馈球，月球
        /// </summary>
        public string gameName;
        /// <summary>
        /// 20A，20B，40A，40B，
        /// </summary>
        public string gameMode;
        public DateTime loginTime;
        public DateTime logoutTime;
    }
}
