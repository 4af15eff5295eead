/*
 * Public handlers swap the cursor image between two eraser textures and a pen, each with its own
 * hotspot, or restore the default cursor.
 */
using UnityEngine;

namespace sjjx_014
{
    public class ChangeMouse : MonoBehaviour
    {

        public Texture2D Picture_Eraser1;
        public Texture2D Picture_Eraser2;
        public Texture2D Picture_Pen;
        Texture2D None;
        //橡皮擦
        public void ChangeEraserPicture1()
        {
            Cursor.SetCursor(Picture_Eraser1, new Vector2(64, 64), CursorMode.Auto);
        }

        //橡皮擦2
        public void ChangeEraserPicture2()
        {
            Cursor.SetCursor(Picture_Eraser2, new Vector2(64, 64), CursorMode.Auto);
        }

        //笔
        public void ChangePenPicture()
        {
            Cursor.SetCursor(Picture_Pen, new Vector2(0, 128), CursorMode.Auto);
        }

        //默认鼠标
        public void InitMouse()
        {
            // None is never assigned, so it stays null, and a null texture makes SetCursor go back
            // to the system cursor.
            Cursor.SetCursor(None, Vector2.zero, CursorMode.Auto);
        }
    }
}
