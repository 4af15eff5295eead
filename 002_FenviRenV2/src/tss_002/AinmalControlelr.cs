/*
 * Shows one randomly chosen child sprite of an animal, moves the object back and forth between two
 * world-x bounds, and tints it through a shared material. Init hides every child and activates one
 * of the first six. InitColor then loads the red material and gives each of those six children a
 * ColorBlueAndRed with per-index Min and Border values. SetColor stores a color and applies it two
 * seconds later. Before applying it, the delayed call reruns Init, which also re-picks the visible
 * child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace tss_002
{
    public class AinmalControlelr : MonoBehaviour
    {
        private Transform t;
        private Color color;
        private SpriteRenderer render;
        private Color col;
        private Material material;

        public void SetColor(Color newColor)
        {
            col = newColor;
            // Invoke looks the method up by name, so the string must match ShowNew; a second
            // SetColor inside the two-second window overwrites col, so both pending calls apply
            // the latest color.
            Invoke("ShowNew", 2);
        }

        private void ShowNew()
        {
            Init();
            // Init reloads material through InitColor, so the color is written only after that
            // call returns.
            material.SetColor("_Color", col);
        }

        /// <summary>
        /// Turning points in world x. direction holds the travel sign and flips at either bound.
        /// </summary>
        private float xMin = -960;
        private float xMax = -954;
        private float direction = 1;

        /// <summary>
        /// Both lists are read by child index 0 to 5 in InitColor and must hold at least six
        /// entries.
        /// </summary>
        private List<float> _min = new List<float>() { 0.652F, 0.435F, 0.628F, 0.556F, 0.646F, 0.796F };
        private List<float> _border = new List<float>() { .00451f, 0.00379F, 0.00379f, 0.00524f, 0.00618f, 0.0066f };

        private void Start()
        {
            Init();
        }


        private void Init()
        {
            foreach (Transform tf in transform)
            {
                tf.gameObject.SetActive(false);
            }

            // The int overload of Random.Range excludes its upper bound, so the index is 0 to 5
            // and the object needs at least six children.
            t = gameObject.transform.GetChild(UnityEngine.Random.Range(0, 6));
            //上面的0-6是图片的数量
            color = t.GetComponent<SpriteRenderer>().color;
            render = t.GetComponent<SpriteRenderer>();
            t.gameObject.SetActive(true);

            InitColor();
        }




        private void Update()
        {
            if (transform.position.x <= xMin)
            {
                direction = 1;
            }
            if (transform.position.x >= xMax)
            {
                direction = -1;
            }
            // Speed comes from ktdw in world units per second; at speed 2 and 60 fps each frame
            // moves about 0.033 units. Both bounds are checked every frame, so the sign flips as
            // soon as x passes either end.
            transform.Translate(new Vector3(direction, 0f, 0f) * Time.deltaTime * ktdw.Instance.speed);
        }

        private void InitColor()
        {
            //加载红色材质球
            material = Resources.Load<Material>("Material/ColorRed");

            //遍历其下所有的子集，让其子集都添加增加一个灰度值的方法脚本
            for (int i = 0; i < 6; i++)
            {
                // All six children are processed, not just the active one, so hidden children also
                // get the component and material.
                GameObject obj = transform.GetChild(i).gameObject;
                var c = obj.AddComponent<ColorBlueAndRed>();

                c.Color = Color.red;
                c.Min = _min[i];
                c.Border = _border[i];

                ColorBlueAndRed.checkData = ktdw.Instance.checkData;

                obj.GetComponent<SpriteRenderer>().material = material;
            }
        }
    }
}
