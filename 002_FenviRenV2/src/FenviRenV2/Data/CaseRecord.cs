using System;

namespace FenviRenV2.Data
{
    /// <summary>
    /// Per-eye fields are grouped left then right; names must match CaseInfo for field-by-field
    /// mapping.
    /// </summary>
    public class CaseRecord
    {
        public DateTime updateTime;
        public int paperCaseId;
         
        public string trainWay;      // 训练方式
        public string trainPosition; // 训练位置
        public string diagnosis;     // 诊断
        public float leftNv;         // 左眼裸眼戴镜视力
        public float leftCv;         // 左眼点间矫正视力
        public float leftDs;         // 左眼度数
        public float leftDc;         // 左眼柱度数
        public float leftAxis;       // 左眼轴位
        //屈光类型(EMMETROPIA(正视),MYOPIA(近视),HYPEROPIA(远视),ASTIGMATISM(散光))
        public string leftRefractionType; 

        public float leftCSF;        // 左眼对比功能
        public float leftFrequency;  // 左眼频闪功能
        public float leftN1;         // 左N1值
        public float leftN2;         // 左N2值
        public float leftP100;       // 左P100值
        public float leftVv;         // 左眼立体视锐度功能
       

        public float rightNv;        // 右眼裸眼戴镜视力
        public float rightCv;        // 右眼点间矫正视力
        public float rightDs;        // 右眼度数
        public float rightDc;        // 右眼柱度数
        public float rightAxis;      // 右眼轴位
        //屈光类型(EMMETROPIA(正视),MYOPIA(近视),HYPEROPIA(远视),ASTIGMATISM(散光))
        public string rightRefractionType; 
        public float rightCSF;       // 右眼对比功能
        public float rightFrequency; // 右眼频闪功能
        public float rightN1;        // 右N1值
        public float rightN2;        // 右N2值
        public float rightP100;      // 右P100值
        public float rightVv;        // 右眼立体视锐度功能
       

        public string worthLight;    // 融合点亮(左绿右红)
        public string domiEye;       // 优势眼
        public string fusion;        // 融合
        public float lineDive;       // 清晰划线_分开(Prism Diopter)
        public float lineConv;       // 清晰划线_集合(Prism Diopter)
        public float dotDive;        // 集合点_分开(Prism Diopter)
        public float dotConv;        // 集合点_集合(Prism Diopter)
        public float lineStereo;     // 立体视_划线(Second Arc)
        public float statStereo;     // 立体视_静态(Second Arc)
        public float titmus;         // 立体视_蝇图(Second Arc)

        public string case_history;  // 病例
    }
}
