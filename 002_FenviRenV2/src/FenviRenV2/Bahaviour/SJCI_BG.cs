/*
 * Drives a view-filling sprite that shows one of eight shared shader materials at a time,
 * switching every 15 seconds with a random _Type. Awake loads the static material list once and
 * gives the renderer a blank 2048x2048 sprite; Start scales the object to the camera view, sets
 * visualCheck.distance from the stored CheckDistance, derives E from the matched eye entry and
 * starts ChangeMat. Update pushes E to the current material and keeps the object under the main
 * camera; OnDestroy clears the flag that keeps ChangeMat looping.
 */
using System.Collections;
using System.Collections.Generic;
using FenviRenV2.Engine;
using UnityEngine;

namespace FenviRenV2.Bahaviour
{
    public class SJCI_BG : MonoBehaviour
    {
        /// <summary>
        /// Kept as is when Start finds no matching eye entry.
        /// </summary>
        private float E = 50;
        /// <summary>
        /// Static, so all instances share one list; the _Delta values set below change the loaded
        /// materials themselves.
        /// </summary>
        public static List<Material> materials;
        public VisualCheck visualCheck;
        private TreatManager.AdjuectData checkData;
        private bool isChange = true;
        private SpriteRenderer render;
        private int materialIndex = 0;

        private void Awake()
        {
            if (materials == null || materials.Count == 0)
            {
                materials = new List<Material>();
                var circleBand = Resources.Load<Material>("Material/camera/FenviRen_CircleBand");
                var colBand = Resources.Load<Material>("Material/camera/FenviRen_ColBand");
                var diamond = Resources.Load<Material>("Material/camera/FenviRen_Diamond");
                var fullScreenFlash = Resources.Load<Material>("Material/camera/FenviRen_FullScreenFlash");
                var grid = Resources.Load<Material>("Material/camera/FenviRen_Grid");
                var rotateBand = Resources.Load<Material>("Material/camera/FenviRen_RotateBand");
                var rowBand = Resources.Load<Material>("Material/camera/FenviRen_RowBand");
                var square = Resources.Load<Material>("Material/camera/FenviRen_Square");
                //加入材质组
                materials.Add(fullScreenFlash);
                materials.Add(grid);
                materials.Add(colBand);
                materials.Add(rowBand);
                materials.Add(rotateBand);
                materials.Add(circleBand);
                materials.Add(diamond);
                materials.Add(square);

                circleBand.SetFloat("_Delta", 0.03f);
                rotateBand.SetFloat("_Delta", 0.02f);
            }
            checkData = TreatManager.AdjustSetting("visualchack");

            render = GetComponent<SpriteRenderer>();

            visualCheck = GetComponent<VisualCheck>();

            // The blank texture only gives the sprite its extent: at the default 100 pixels per
            // unit it is 20.48 units wide, the figure Start uses.
            var texture = new Texture2D(2048, 2048);
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), 0.5f * Vector2.one);
            render.sprite = sprite;
        }

        void Start()
        {
            var height = 20.48f;
            var heightPerWidth = (Screen.height * 1.0f) / Screen.width;
            // EyeSize is the half-height the sprite covers when its width matches the screen; on
            // 1920x1080 it is 20.48 x 0.5625 / 2 = 5.76, so an orthographic size of 5 gives a
            // scale of about 0.868.
            var EyeSize = height * heightPerWidth / 2;

            //根据2048像素和横屏占20.48单位大小，求出屏幕尺寸
            var sizePerScreen =  Camera.main.orthographicSize/ EyeSize;
            // Dividing by the current world x scale offsets scale already present, so the
            // resulting world size matches the computed one.
            sizePerScreen /= transform.lossyScale.x;
            transform.localScale=new Vector3(sizePerScreen,sizePerScreen,1);


            var checkDistance = Edata.GetData("CheckDistance", "2");
            int index = 2;
            // A stored value that does not parse counts as 2, so the distance becomes 0.4.
            if (!int.TryParse(checkDistance, out index))
            {
                index = 2;
            }
            // Settings 0 to 3 map to distances 0.6 down to 0.3 in steps of 0.1; any other number
            // gives 0.4.
            switch (index)
            {
                case 0:
                    visualCheck.distance = 0.6f;
                    break;
                case 1:
                    visualCheck.distance = 0.5f;
                    break;
                case 2:
                    visualCheck.distance = 0.4f;
                    break;
                case 3:
                    visualCheck.distance = 0.3f;
                    break;
                default:
                    visualCheck.distance = 0.4f;
                    break;
            }

            string eyeType = "";

            // Only 右眼, and 右眼+左眼 with eyeCompletedStatus 0, take checkData.er; every other plan
            // takes checkData.el.
            TreatManager.TreatPlan treatPlan = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);
            if (treatPlan.trainEyeType == "双眼")
            {
                eyeType = checkData.el;
            }
            else if (treatPlan.trainEyeType == "右眼")
            {
                eyeType = checkData.er;
            }
            else if (treatPlan.trainEyeType == "左眼")
            {
                eyeType = checkData.el;
            }
            else if (treatPlan.trainEyeType == "右眼+左眼")
            {
                if (treatPlan.eyeCompletedStatus == 0)
                {
                    eyeType = checkData.er;
                }
                else if (treatPlan.eyeCompletedStatus == 1)
                {
                    eyeType = checkData.el;
                }
                else eyeType = checkData.el;
            }
            else
            {
                eyeType = checkData.el;
            }
            // The list is refreshed before the search, and the first entry whose value2 equals
            // eyeType is used.
            visualCheck.RefreshList();
            VisualCheck.EyeValue eyeValue = null;
            foreach (var item in visualCheck.eyeValues)
            {
                if (item.value2 == eyeType)
                {
                    eyeValue = item;
                    break;
                }
            }
            if (eyeValue == null)
            {
                MessageBox.ShowMessageBox("初始化检测数据失败", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            }
            else
            {
                // w_pixel is converted to pixels of the 2048-wide texture, then divided by 5 and
                // scaled by visionValue: w_pixel 100 on a 1024-wide screen gives 200, so E is 40
                // times visionValue.
                var per_moveXPixelInEyeChart = 2048 / (float)Screen.width;
                var p_moveXPixel = eyeValue.w_pixel * per_moveXPixelInEyeChart;
                E = (p_moveXPixel / 5) * GameParam.visionValue;
            }

            isChange = true;
            StartCoroutine(ChangeMat());

            var audio = Camera.main.GetComponent<AudioSource>();
            if (audio != null)
            {
                audio.volume = Edata.VolBGM();
            }
            FilePath.IsPLAY = true;
        }
        void Update()
        {
            // Written every frame, so E also reaches each material that ChangeMat swaps in.
            render.material.SetFloat("_E", E);
            var pos = Camera.main.transform.position;
            transform.position = new Vector3(pos.x, pos.y, 0);
        }

        private void OnDestroy()
        {
            isChange = false;
        }
        /// <summary>
        /// Shows each material for 15 seconds, then advances and wraps after the last; with eight
        /// materials index 7 returns to 0, one full round every 120 seconds.
        /// </summary>
        public IEnumerator ChangeMat()
        {
            while (isChange)
            {
                GetComponent<SpriteRenderer>().material = materials[materialIndex];
                // The int Range excludes 2, so _Type is 0 or 1.
                var type = Random.Range(0, 2);
                GetComponent<SpriteRenderer>().material.SetFloat("_Type", type);
                yield return new WaitForSeconds(15f);
                if (materialIndex >= materials.Count - 1)
                {
                    materialIndex = 0;
                }
                else
                {
                    materialIndex++;
                }
            }
        }
    }
}
