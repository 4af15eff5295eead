/*
 * One plan step: id, training duration, eye training method and the id of its project.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    [Serializable]
    public class TreatPlanInfo
    {
        public int id;
        public float durationTime;  // 训练时间
        public string trainEyeType; // 训练方式
        public int projectId;       // 对应训练项目Id
    }
}
