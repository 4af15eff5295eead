/*
 * Saves screenshots as PNG files under Application.dataPath, named from an input field with 未命名 as
 * the fallback name. SaveImage uses ScreenCapture with the Canvas_Par UI shifted 1000 units down,
 * and a coroutine brings it back. The static CaptureCamera renders a given camera into a texture
 * itself and reuses the name SaveImage last stored in ImageNameText. Awake also publishes Obj
 * through the static UI_Line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace sjjx_014
{
    public class CameraScreenshot : MonoBehaviour
    {
        public GameObject Canvas_Par;
        public static string ImageNameText;
        public InputField ImageName;
        public Camera came;
        string mPath1;
        public GameObject SaveUI;
        public GameObject Obj;
        public static GameObject UI_Line;

        private Vector3 Pos;
        void Awake()
        {
            UI_Line = Obj;
        }

        private void Start()
        {
            Pos = Canvas_Par.transform.position;
        }
        public void OpenSaveUI()
        {
            SaveUI.SetActive(true);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SaveImage()
        {

            if (ImageName.text == "")
            {
                mPath1 = Application.dataPath + "/未命名.png";
            }
            else { mPath1 = Application.dataPath + "/" + ImageName.text + ".png"; }

            ImageNameText = ImageName.text;
            Rect rect = new Rect(0, 0, 1920, 1080);
            Canvas_Par.SetActive(false);
            // ScreenCapture.CaptureScreenshot grabs the image at the end of the frame, after the
            // SetActive(true) below has already run. So it is this 1000-unit shift, undone 0.2
            // seconds later in CloseUI, that moves the canvas during the shot.
            Canvas_Par.transform.position = new Vector3(Pos.x, Pos.y - 1000, Pos.z);
            ScreenCapture.CaptureScreenshot(mPath1);
            Canvas_Par.SetActive(true);
            SaveUI.SetActive(false);
            StartCoroutine(CloseUI());
        }

        IEnumerator CloseUI()
        {
            yield return new WaitForSeconds(0.2f);
            Canvas_Par.transform.position = new Vector3(Pos.x, Pos.y, Pos.z);
        }

        public static Texture2D CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            camera.Render();

            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            // The texture is RGB24 with no mipmaps, so the PNG has no alpha channel.
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            RenderTexture.active = null;
            // rt is destroyed only after it is no longer the camera target or the active render
            // texture.
            GameObject.Destroy(rt);


            // 最后将这些纹理数据，成一个png图片文件  
            byte[] bytes = screenShot.EncodeToPNG();
            if (ImageNameText == "")
            {
                ImageNameText = "未命名";
            }
            string filename = Application.dataPath + "/" + ImageNameText + ".png";
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("截屏了一张照片: {0}", filename));

            return screenShot;
        }
    }
}
