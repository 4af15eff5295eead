/*
 * A maintenance window: start and end times with a description.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class MaintainInfo
    {
        public DateTime startTime;
        public DateTime endTime;
        public string content;
    }
}
