using UnityEngine;

namespace sjcj_003 {
    //画布管理类
    public class CanvasCon : MonoBehaviour {
        Canvas can;//画布文件
        /// <summary>
        /// Resets the reported score at scene start.
        /// </summary>
        private void Start() {
            can = gameObject.GetComponent<Canvas>();
            FilePath.IsPLAY = true;
            FenviRenV2.Engine.TreatManager.LastGameScore = 0;
        }
        // Update is called once per frame
        void Update() {
            // Assigned every frame so the canvas follows whatever the current main camera is.
            can.worldCamera = Camera.main;//设置相机
        }
    }
}
