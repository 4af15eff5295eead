using UnityEngine;

namespace Games_sjcj_dadiji
{
    /// <summary>
    /// Debug helper: the A and S keys show the cursor with one of two textures.
    /// </summary>
    public class MouseChange : MonoBehaviour
    {

        public Texture2D cursorTexture1;   // 光标纹理
        public Texture2D cursorTexture2;   // 光标纹理
        /// <summary>
        /// The hotspot is in texture pixels, so the textures must be at least this large.
        /// </summary>
        private Vector2 hotSpot = new Vector2(500, 500); // 光标热点坐标  
        private CursorMode cursorMode;  // 光标类型
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                Cursor.visible = true;
                Cursor.SetCursor(cursorTexture1, hotSpot, cursorMode);//设置光标图片
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                Cursor.visible = true;
                Cursor.SetCursor(cursorTexture2, hotSpot, cursorMode);//设置光标图片
            }

        }
    }
}
