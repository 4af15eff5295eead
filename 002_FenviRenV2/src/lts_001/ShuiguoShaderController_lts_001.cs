/*
 * Writes mirrored horizontal offsets into _OffsetL and _OffsetR on two shared materials. Start
 * takes the value from TreatManager's stereopsischeck disPix through MathDistance_PosToPix and
 * writes twice that value. WinCallback shrinks it by 30% and rewrites it, and Update shows the
 * current value as text. Instance is set in Awake so other scripts can reach this component.
 */
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;

namespace lts_001
{
    public class ShuiguoShaderController_lts_001 : MonoBehaviour
    {

        public static ShuiguoShaderController_lts_001 Instance;
        public Material shader1;
        public Material shader2;

        //获取视差的各种参数（左偏移，右偏移）
        private Vector4 shader1L;
        private Vector4 shader1R;
        private Vector4 shader2L;
        private Vector4 shader2R;
        public float pianyi;

        TreatManager.AdjuectData checkData;
        public Text textT;


        private void Awake()
        {
            Instance = this;
        }
        private void Start()
        {
            checkData = TreatManager.AdjustSetting("stereopsischeck");//检测
            pianyi = TreatManager.MathDistance_PosToPix(checkData.disPix);
            // Zero falls back to 5, which the lines below write as 10 and -10.
            if (pianyi == 0)
            {
                pianyi = 5;
            }

            shader1.SetVector("_OffsetL", new Vector4(0, 0, -pianyi * 2f, 0));
            shader1.SetVector("_OffsetR", new Vector4(0, 0, pianyi * 2f, 0));

            shader2.SetVector("_OffsetL", new Vector4(0, 0, pianyi * 2f, 0));
            shader2.SetVector("_OffsetR", new Vector4(0, 0, -pianyi * 2f, 0));
        }

        public void WinCallback()
        {

            // The rewrite drops the doubling used in Start, so with pianyi 5 the written size goes
            // from 10 to 3.5 on the first win, then 2.45, 1.715 and so on.
            pianyi *= 0.7f;
            shader1.SetVector("_OffsetL", new Vector4(0, 0, -pianyi, 0));
            shader1.SetVector("_OffsetR", new Vector4(0, 0, pianyi, 0));

            shader2.SetVector("_OffsetL", new Vector4(0, 0, +pianyi, 0));
            shader2.SetVector("_OffsetR", new Vector4(0, 0, -pianyi, 0));

        }

        private void Update()
        {
            textT.text = "左偏移:" + pianyi.ToString() + "   右偏移：" + pianyi.ToString();

        }
    }
}
