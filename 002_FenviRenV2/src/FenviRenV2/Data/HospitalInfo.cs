/*
 * Plain data holder for a hospital: id, name, phone, province, city, address and contact person.
 */
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class HospitalInfo
    {
        public int id;
        public string name;        // 医院名称
        public string telephone; // 联系方式
        public string province;    // 医院所属省份
        public string city;        // 医院所属市
        public string location;    // 医院地址
        public string contacts; // 医院联系人
    }
}
