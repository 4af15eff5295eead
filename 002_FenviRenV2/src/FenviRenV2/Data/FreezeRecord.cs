/*
 * An id with the times a freeze began and ended.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class FreezeRecord
    {
        public int id;
        public DateTime freezeTime;      // 冻结时间
        public DateTime unfreezeTime;    // 解冻时间
    }
}
