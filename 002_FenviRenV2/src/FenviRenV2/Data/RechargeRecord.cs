/*
 * One recharge entry. It holds its time and type, the total, reduced and paid amounts, the paid,
 * discount and total day counts, price id, status, remark and expiry time.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class RechargeRecord
    {
        public DateTime createtime; //充值时间
        public string rechargetype; // 充值类型
        public float totalmoney;    // 总价
        public float reducemoney;   // 减免
        public float actualmoney;   // 实际支付金额

        public int payday;          // 实际付款天数
        public int discountday;     // 折减天数（优惠得到的天数）
        public int totalday;        // 总天数

        public int priceId;         // 价格ID
        public int status;          // 状态
        public string remake;       // 备注
        public DateTime expirationtime;// 到期时间
    }
}
