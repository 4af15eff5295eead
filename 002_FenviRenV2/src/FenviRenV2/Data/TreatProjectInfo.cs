/*
 * One training project: id, name, order in the prescription and the eye methods it offers.
 */
using System;

namespace FenviRenV2.Data
{
    [Serializable]
    public class TreatProjectInfo
    {
        public int id;             // 对应TrainSceneInfo中的GameId
        public string projectName; // 项目名称
        public int sequence;       // 处方单排序
        public string[] eyes;      // 对应训练方式，用于页码内容动态显示
    }
}
