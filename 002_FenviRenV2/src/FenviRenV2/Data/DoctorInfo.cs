/*
 * Plain data holder for a doctor's profile: name, hospital, position, specialty, introduction,
 * city, province, sex and phone.
 */
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class DoctorInfo
    {
        public string name;        // 医生名称
        public string hospitalName;// 医院名称
        public string position;    // 医生职位
        public string expertise;   // 医生特长
        public string introduce;   // 医生介绍
        public string city;        // 医生所属市
        public string province;    // 医生所属省份
        public int sex;            // 医生性别
        public string telephone; // 联系方式
    }
}
