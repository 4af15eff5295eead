/*
 * Builds and edits a stack of UI image layers, each shown as two copies. One is red, shifted left
 * by the layer's offset, with stencil value 1; the other is cyan, shifted right, with stencil
 * value 2. Init clones the first child as the template for every entry in randomImages. After
 * Init, Insert and the Set methods update both the entry and the built copies; before Init they
 * change only the data. A click is mapped into a 1920 by 1080 space centred on the screen and
 * reported as a layer index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FenviRenV2.Bahaviour
{
    public class RandomPoint : MonoBehaviour, IPointerClickHandler
    {
        private readonly Color REDCOLOR = Color.red;
        private readonly Color CYANCOLOR = Color.cyan;

        /*
         *y
         * A  
         * |     R物体 2
         * |    G物体 1
         * |*************屏幕1 编号0
         * |     G物体 1
         * |    R物体 2
         * |************屏幕0 编号1
         * |   底层物体
         * |--------------->x
         * 0,0点   
         */
        //将编号0，1放进一个列表
        public List<RandomImage> randomImages = new List<RandomImage>();
        /// <summary>
        /// When set, each copy's material enables _ONLYTEXTURE and is passed to
        /// ColorCheckMain.SetGammar at build time.
        /// </summary>
        public bool onlyTex;
        private GameObject prefab;
        private CanvasScaler canvasScaler;
        private bool Inited;

        private const int RANDOMPOINTSIZE = 2;

        public void Init()
        {
            if(prefab == null)
            {
                prefab = transform.GetChild(0).gameObject;
            }

            GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

            canvasScaler = GetComponentInParent<CanvasScaler>();

            for (int i = randomImages.Count - 1; i >= 0; i--)
            {
                var randomImage = randomImages[i];
                CreatePrimitive(i, randomImage);
            }

            Inited = true;
        }
        private int GetIndex(int layer)
        {
            return randomImages.Count - 1 - layer;
        }
        private void CreatePrimitive(int layer, RandomImage randomImage)
        {
            int index = GetIndex(layer);
            GameObject left = Instantiate(prefab, transform);
            // The template stays at sibling 0, and the red copies follow it in reverse layer
            // order. Example with two layers: after Init the children are template, L1, L0, R1,
            // R0, so lower layer numbers come later and draw on top.
            left.transform.SetSiblingIndex(index + 1);
            left.SetActive(randomImage.activeSelf);
            RectTransform rectTransform = left.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = randomImage.position + new Vector2(-randomImage.offset, 0);
            rectTransform.sizeDelta = randomImage.size;
            rectTransform.localEulerAngles = Vector3.forward * randomImage.eulerAngles;

            Image image = left.GetComponent<Image>();
            image.color = REDCOLOR;
            // Each copy gets its own material instance, so its stencil value, keyword and texture
            // transform leave the template's material untouched.
            Material material = new Material(image.material);
            if (onlyTex)
            {
                material.EnableKeyword("_ONLYTEXTURE");
                ColorCheckMain.SetGammar(material);
            }
            material.SetFloat("_Stencil", 1);
            image.material = material;

            // In World mode the texture offset is half the layer's lower-left corner. Example:
            // position (300, 100) and size (200, 100) give (200, 50) / 2 = (100, 25).
            if (anchorType == AnchorType.World)
            {
                material.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }

            if (randomImage.texture != null)
            {
                left.name = randomImage.texture.name + "_l";
                image.sprite = randomImage.texture;
                // In both branches the texture scale is half the layer size; size (200, 100) gives
                // scale (100, 50).
                material.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            else
            {
                left.name = "bg_l";
                material.SetTextureScale("_MainTex", randomImage.size / 2);
            }

            GameObject right = Instantiate(prefab, transform);
            // The cyan copies follow all red copies, in their layer order: Init builds from the top
            // layer down, so each goes last; a layer added after Init goes among them.
            right.transform.SetSiblingIndex(transform.childCount - 1 - (Inited ? layer : 0));
            right.SetActive(randomImage.activeSelf);
            RectTransform rectTransformRight = right.GetComponent<RectTransform>();
            rectTransformRight.anchoredPosition = randomImage.position + new Vector2(randomImage.offset, 0);
            rectTransformRight.sizeDelta = randomImage.size;
            rectTransformRight.localEulerAngles = Vector3.forward * randomImage.eulerAngles;

            Image imageRight = right.GetComponent<Image>();
            imageRight.color = CYANCOLOR;
            Material materialRight = new Material(imageRight.material);
            if (onlyTex)
            {
                materialRight.EnableKeyword("_ONLYTEXTURE");
                ColorCheckMain.SetGammar(materialRight);
            }
            materialRight.SetFloat("_Stencil", 2);
            imageRight.material = materialRight;

            if (anchorType == AnchorType.World)
            {
                materialRight.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }

            if (randomImage.texture != null)
            {
                right.name = randomImage.texture.name + "_r";
                imageRight.sprite = randomImage.texture;
                materialRight.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            else
            {
                right.name = "bg_r";
                materialRight.SetTextureScale("_MainTex", randomImage.size / 2);
            }

            // The Set methods move the copies through these references, so those methods touch
            // them only after Init has built them.
            randomImage.imageL = image;
            randomImage.imageR = imageRight;
            randomImage.rectTransformL = rectTransform;
            randomImage.rectTransformR = rectTransformRight;
        }
        public void Add(RandomImage randomImage)
        {
            Insert(randomImages.Count, randomImage);
        }
        public void Insert(int layer, RandomImage randomImage)
        {
            // Existing entries at this layer and above shift up one index. Their built copies keep
            // their places; only the new entry's copies are placed.
            randomImages.Insert(layer, randomImage);

            if (Inited)
            {
                CreatePrimitive(layer, randomImage);
            }
        }

        public float GetOffset(int layer)
        {
            return randomImages[layer].offset;
        }
        /// <summary>
        /// The copies stay symmetric about position: offset 10 puts red at x - 10 and cyan at x +
        /// 10.
        /// </summary>
        public void SetOffset(int layer, float offset)
        {
            RandomImage randomImage = randomImages[layer];
            randomImage.offset = offset;

            if (Inited)
            {
                randomImage.rectTransformL.anchoredPosition = randomImage.position + new Vector2(-offset, 0);
                randomImage.rectTransformR.anchoredPosition = randomImage.position + new Vector2(offset, 0);
            }
        }
        public void SetLocalEuler(int layer, float localEuler)
        {
            RandomImage randomImage = randomImages[layer];
            randomImage.eulerAngles = localEuler;

            if (Inited)
            {
                randomImage.rectTransformL.localEulerAngles = Vector3.forward * localEuler;
                randomImage.rectTransformR.localEulerAngles = Vector3.forward * localEuler;
            }
        }
        public void SetActive(int layer, bool activeSelf)
        {
            RandomImage randomImage = randomImages[layer];
            randomImage.activeSelf = activeSelf;

            if (Inited)
            {
                randomImage.rectTransformL.gameObject.SetActive(activeSelf);
                randomImage.rectTransformR.gameObject.SetActive(activeSelf);
            }
        }
        public void SetTexture(int layer, Sprite sprite)
        {
            RandomImage randomImage = randomImages[layer];
            randomImage.texture = sprite;

            if (Inited)
            {
                randomImage.imageL.sprite = sprite;
                randomImage.imageR.sprite = sprite;
            }
        }

        public System.Action<int> onLayerClick;
        public System.Action onLayerClickOne;
        /// <summary>
        /// Read by CreatePrimitive only when a layer is built, so changing it later leaves existing
        /// copies as they are.
        /// </summary>
        public AnchorType anchorType;
        public void OnPointerClick(PointerEventData eventData)
        {

            // Centres the pointer on the screen, then scales it to 1920 by 1080. On a 960 by 540
            // screen, a click at (720, 270) becomes (240, 0), then px = 480.
            Vector2 position = eventData.position - new Vector2(Screen.width / 2, Screen.height / 2);
            for (int i = randomImages.Count - 1; i >= 0; i--)
            {
                var randomImage = randomImages[i];
                if (randomImage.activeSelf)
                {
                    float px = (position.x / Screen.width) * 1920;
                    float py = (position.y / Screen.height) * 1080;

                    Vector2 pos = new Vector2(px, py) - randomImage.position;
                    // The box is axis-aligned whatever eulerAngles is, and is widened by the
                    // absolute offset so that a click on either shifted copy counts. Size.x 200
                    // with offset 30 accepts |dx| < 130. The loop returns the highest-numbered
                    // active layer hit.
                    if (Mathf.Abs(pos.x) < randomImage.size.x / 2 + Mathf.Abs(randomImage.offset) && Mathf.Abs(pos.y) < randomImage.size.y / 2)
                    {
                        onLayerClick?.Invoke(i);
                        onLayerClickOne?.Invoke();
                        return;
                    }
                }
            }
        }

    }
}
