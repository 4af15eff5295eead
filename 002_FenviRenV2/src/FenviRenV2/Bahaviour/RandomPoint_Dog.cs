/*
 * Builds a red and a cyan copy of the first child for every RandomImage layer, each with its own
 * material on stencil 1 or 2, and SetOffset pushes the red copy left and the cyan copy right. Init
 * creates copies for the whole list and then sets Inited; after that Add and Insert create copies
 * at once through CreatePrimitive, while before it they only store the layer. The Set methods
 * always update the RandomImage data and, once Inited, also its stored Image and RectTransform
 * references. OnPointerClick maps a click into a 1920x1080 space and reports the first active
 * layer hit, checking from the last layer down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace FenviRenV2.Bahaviour
{
    public class RandomPoint_Dog : MonoBehaviour, IPointerClickHandler
    {
        private const int RANDOMPOINTSIZE = 2;
        private readonly Color REDCOLOR = Color.red;
        private readonly Color CYANCOLOR = Color.cyan;
        public bool onlyTex;
        public AnchorType anchorType;
        /// <summary>
        /// Receives the layer index found by OnPointerClick.
        /// </summary>
        public Action<int> onLayerClick;
        /// <summary>
        /// Template cloned for every copy; Init takes it from child 0, so the object needs at least
        /// one child before Init runs.
        /// </summary>
        private GameObject prefab;
        public Canvas canvas;
        /// <summary>
        /// False until Init finishes; until then Insert and the Set methods change only RandomImage
        /// data, because no copies or references exist yet.
        /// </summary>
        private bool Inited;
        public List<RandomImage> randomImages = new List<RandomImage>();
        public Text Text_Tip;

        public ShaderController_weixiaogou controller;

        public MoveManager move;

        public InValidClick inValidClick;
        public void Awake()
        {

        }
        /// <summary>
        /// Walks layers from last to first; each red copy goes to sibling GetIndex(layer)+1 and
        /// each cyan copy to the end, so with two layers the children end as prefab, red 1, red 0,
        /// cyan 1, cyan 0.
        /// </summary>
        public void Init()
        {
            if (prefab == null)
            {
                Debug.Log("--" + transform.name);
                prefab = transform.GetChild(0).gameObject;

            }
            for (int i = randomImages.Count - 1; i >= 0; i--)
            {
                var randomImage = randomImages[i];
                // Layer 0 is sized to the screen but never below 1920x1080: a 1600x900 screen
                // gives 1920x1080, while a 2560x1440 screen keeps 2560x1440.
                if (i == 0)
                {
                    var width = Screen.width < 1920 ? 1920 : Screen.width;
                    var height = Screen.height < 1080 ? 1080 : Screen.height;
                    randomImage.size = new Vector2(width, height);

                }
                CreatePrimitiveInit(i, randomImage);
            }
            Inited = true;
        }

        /// <summary>
        /// Reverses layer order: with three layers, layer 0 gives 2 and layer 2 gives 0.
        /// </summary>
        private int GetIndex(int layer)
        {
            return randomImages.Count - 1 - layer;
        }

        private void CreatePrimitiveInit(int layer, RandomImage randomImage)
        {
            var index = GetIndex(layer);
            var left = Instantiate(prefab, transform);
            // The plus one skips child 0, which is the prefab itself.
            left.transform.SetSiblingIndex(index + 1);
            left.SetActive(randomImage.activeSelf);
            var leftRect = left.GetComponent<RectTransform>();
            leftRect.anchoredPosition = randomImage.position;
            leftRect.sizeDelta = randomImage.size;
            // Rotation is about the Z axis only, in degrees.
            leftRect.localEulerAngles = Vector3.forward * randomImage.eulerAngles;
            var leftImage = left.GetComponent<Image>();
            leftImage.color = REDCOLOR;
            // A separate material per copy lets stencil, keyword and texture settings differ
            // between copies without changing the material they start from.
            var leftMaterial = new Material(leftImage.material);
            if (onlyTex)
            {
                leftMaterial.EnableKeyword("_ONLYTEXTURE");
                ColorCheckMain.SetGammar(leftMaterial);
            }
            // The red copy uses stencil value 1; the cyan copy below uses 2.
            leftMaterial.SetFloat("_Stencil", 1);
            leftImage.material = leftMaterial;
            if (anchorType == AnchorType.World)
            {
                // World anchoring offsets the texture by half of the rect's lower-left corner:
                // position (0,0) with size (1920,1080) gives (-480,-270).
                leftMaterial.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }
            if (randomImage.texture != null)
            {
                // Sprites named CommonShaderBg or house are shifted left by offset and sized to
                // 1.2 times the clamped screen; a 1920x1080 screen gives 2304x1296, which is
                // written back into randomImage.size so the texture scale and the cyan copy use
                // it.
                if (randomImage.texture.name == "CommonShaderBg" || randomImage.texture.name == "house")
                {
                    leftRect.anchoredPosition = randomImage.position + new Vector2(-randomImage.offset, 0);
                    var width = Screen.width < 1920 ? 1920 : Screen.width;
                    var height = Screen.height < 1080 ? 1080 : Screen.height;
                    leftRect.sizeDelta = new Vector2(width * 1.2f, height * 1.2f);
                    randomImage.size = new Vector2(width * 1.2f, height * 1.2f);

                }
                left.name = randomImage.texture.name + "_l";
                leftImage.sprite = randomImage.texture;
                // Texture tiling is half the size, so 2304x1296 gives 1152x648.
                leftMaterial.SetTextureScale("_MainTex", randomImage.size / 2);

                Debug.Log(randomImage.size);
                Debug.Log(randomImage.texture.rect);
                Debug.Log(randomImage.texture.textureRect);
            }
            else
            {
                left.name = "bg_l";
                leftMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }

            var right = Instantiate(prefab, transform);
            // Each cyan copy goes to the end, after every red copy created so far.
            right.transform.SetAsLastSibling();
            right.SetActive(randomImage.activeSelf);
            var rightRect = right.GetComponent<RectTransform>();
            rightRect.anchoredPosition = randomImage.position;
            rightRect.sizeDelta = randomImage.size;
            rightRect.localEulerAngles = Vector3.forward * randomImage.eulerAngles;
            var rightImage = right.GetComponent<Image>();
            rightImage.color = CYANCOLOR;
            var rightMaterial = new Material(rightImage.material);
            if (onlyTex)
            {
                rightMaterial.EnableKeyword("_ONLYTEXTURE");
                ColorCheckMain.SetGammar(rightMaterial);
            }
            rightMaterial.SetFloat("_Stencil", 2);
            rightImage.material = rightMaterial;
            if (anchorType == AnchorType.World)
            {
                rightMaterial.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }
            if (randomImage.texture != null)
            {
                if (randomImage.texture.name == "CommonShaderBg" || randomImage.texture.name == "house")
                {
                    // This branch enlarges leftRect again, not rightRect, so the cyan copy keeps the size set
                    // above.
                    rightRect.anchoredPosition = randomImage.position + new Vector2(randomImage.offset, 0);
                    var width = Screen.width < 1920 ? 1920 : Screen.width;
                    var height = Screen.height < 1080 ? 1080 : Screen.height;
                    leftRect.sizeDelta = new Vector2(width * 1.2f, height * 1.2f);
                    randomImage.size = new Vector2(width * 1.2f, height * 1.2f);

                }
                right.name = randomImage.texture.name + "_r";
                rightImage.sprite = randomImage.texture;
                rightMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            else
            {
                right.name = "bg_r";
                rightMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            // Each axis is multiplied by its own ratio to the screen: width 3840 on a 1920-wide
            // screen becomes 7680, while width 1920 stays 1920.
            if (randomImage.is_Screen)
            {
                var offSetX = randomImage.size.x / Screen.width;
                var offSetY = randomImage.size.y / Screen.height;
                leftRect.GetComponent<RectTransform>().sizeDelta = new Vector2(randomImage.size.x * offSetX, randomImage.size.y * offSetY);
                rightRect.GetComponent<RectTransform>().sizeDelta = new Vector2(randomImage.size.x * offSetX, randomImage.size.y * offSetY);
            }
            // Stored so the Set methods can reach the copies without searching the children.
            randomImage.imageL = leftImage;
            randomImage.imageR = rightImage;
            randomImage.rectTransformL = leftRect;
            randomImage.rectTransformR = rightRect;
            if (randomImage.texture != null && (randomImage.texture.name == "CommonShaderBg" || randomImage.texture.name == "house"))
            {
                randomImage.imageL.color = new Color(1, 0, 0, 1f);
                randomImage.imageR.color = new Color(0, 1, 1, 1f);
            }
        }


        /// <summary>
        /// Counterpart of CreatePrimitiveInit for layers added after Init: it applies offset to
        /// every layer, skips SetGammar, the special sprite names and is_Screen, and places the
        /// cyan copy by layer instead of at the end.
        /// </summary>
        private void CreatePrimitive(int layer, RandomImage randomImage)
        {
            // randomImages already holds the new layer here, so the index counts it.
            var index = GetIndex(layer);
            var left = Instantiate(prefab, transform);
            left.transform.SetSiblingIndex(index + 1);
            left.SetActive(randomImage.activeSelf);
            var leftRect = left.GetComponent<RectTransform>();
            // Red shifts left by offset and cyan shifts right, the same placement SetOffset uses.
            leftRect.anchoredPosition = randomImage.position + new Vector2(-randomImage.offset, 0);
            leftRect.sizeDelta = randomImage.size;
            leftRect.localEulerAngles = Vector3.forward * randomImage.eulerAngles;
            var leftImage = left.GetComponent<Image>();
            leftImage.color = REDCOLOR;
            var leftMaterial = new Material(leftImage.material);
            if (onlyTex)
            {
                leftMaterial.EnableKeyword("_ONLYTEXTURE");
            }
            leftMaterial.SetFloat("_Stencil", 1);
            leftImage.material = leftMaterial;
            if (anchorType == AnchorType.World)
            {
                leftMaterial.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }
            if (randomImage.texture != null)
            {
                left.name = randomImage.texture.name + "_l";
                leftImage.sprite = randomImage.texture;
                leftMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
                Debug.Log(randomImage.size);
                Debug.Log(randomImage.texture.rect);
                Debug.Log(randomImage.texture.textureRect);
            }
            else
            {
                left.name = "bg_l";
                leftMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }

            var right = Instantiate(prefab, transform);
            // The cyan copies, last among the children, keep the layer order of the red copies.
            right.transform.SetSiblingIndex(transform.childCount - 1 - layer);
            right.SetActive(randomImage.activeSelf);
            var rightRect = right.GetComponent<RectTransform>();
            rightRect.anchoredPosition = randomImage.position + new Vector2(randomImage.offset, 0);
            rightRect.sizeDelta = randomImage.size;
            rightRect.localEulerAngles = Vector3.forward * randomImage.eulerAngles;
            var rightImage = right.GetComponent<Image>();
            rightImage.color = CYANCOLOR;
            var rightMaterial = new Material(rightImage.material);
            if (onlyTex)
            {
                rightMaterial.EnableKeyword("_ONLYTEXTURE");
            }
            rightMaterial.SetFloat("_Stencil", 2);
            rightImage.material = rightMaterial;
            if (anchorType == AnchorType.World)
            {
                rightMaterial.SetTextureOffset("_MainTex", (randomImage.position - randomImage.size / 2) / 2);
            }
            if (randomImage.texture != null)
            {
                right.name = randomImage.texture.name + "_r";
                rightImage.sprite = randomImage.texture;
                rightMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            else
            {
                right.name = "bg_r";
                rightMaterial.SetTextureScale("_MainTex", randomImage.size / 2);
            }
            randomImage.imageL = leftImage;
            randomImage.imageR = rightImage;
            randomImage.rectTransformL = leftRect;
            randomImage.rectTransformR = rightRect;
        }

        public void Add(RandomImage randomImage)
        {
            // Appends the layer after all existing ones.
            Insert(randomImages.Count, randomImage);
        }

        public void Insert(int layer, RandomImage randomImage)
        {
            // Layers at and after this position move up by one index.
            randomImages.Insert(layer, randomImage);
            if (Inited)
                CreatePrimitive(layer, randomImage);
        }

        /// <summary>
        /// Returns the stored canvas-space value, which SetOffset has already divided by the canvas
        /// scale.
        /// </summary>
        public float GetOffset(int layer)
        {
            return randomImages[layer].offset;
        }

        public void SetOffset(int layer, float offset)
        {
            var randomImage = randomImages[layer];
            // Converts the offset to canvas units: 10 with a canvas scale of 0.5 stores 20, and
            // GetOffset then returns 20.
            var canvasOffset = offset / canvas.transform.localScale.x;
            randomImage.offset = canvasOffset;
            if (Inited)
            {
                randomImage.rectTransformL.anchoredPosition = randomImage.position + new Vector2(-canvasOffset, 0);
                randomImage.rectTransformR.anchoredPosition = randomImage.position + new Vector2(canvasOffset, 0);
            }
        }

        public void SetLocalEuler(int layer, float localEuler)
        {
            var randomImage = randomImages[layer];
            // Degrees about Z, applied to both copies.
            randomImage.eulerAngles = localEuler;
            if (Inited)
            {
                randomImage.rectTransformL.localEulerAngles = Vector3.forward * localEuler;
                randomImage.rectTransformR.localEulerAngles = Vector3.forward * localEuler;
            }
        }

        public void SetActive(int layer, bool activeSelf)
        {
            var randomImage = randomImages[layer];
            // Inactive layers are also skipped by OnPointerClick.
            randomImage.activeSelf = activeSelf;
            if (Inited)
            {
                randomImage.rectTransformL.gameObject.SetActive(activeSelf);
                randomImage.rectTransformR.gameObject.SetActive(activeSelf);
            }
        }

        public void SetTexture(int layer, Sprite sprite)
        {
            var randomImage = randomImages[layer];
            // Only the sprite changes; names, texture scale and the special sizing for
            // CommonShaderBg or house are not reapplied.
            randomImage.texture = sprite;
            if (Inited)
            {
                randomImage.imageL.sprite = sprite;
                randomImage.imageR.sprite = sprite;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks before controller starts, or while move is moving automatically, go to
            // inValidClick and reach no layer.
            if (!controller.isStart)
            {
                //点击背景
                inValidClick.InValid();
                return;
            }
            if (move.isAuto && move.isMoving)
            {
                inValidClick.InValid();
                return;
            }


            // 计算相对位置
            var pos = eventData.position - new Vector2(Screen.width / 2, Screen.height / 2);
            // Checks from the last layer down to layer 0 and reports only the first hit.
            for (var i = randomImages.Count - 1; i >= 0; i--)
            {
                var randomImage = randomImages[i];
                if (!randomImage.activeSelf) continue;
                // 转换为UI坐标
                var x = pos.x / Screen.width * 1920;
                var y = pos.y / Screen.height * 1080;
                var imagePos = new Vector2(x, y) - randomImage.position;
                // The hit box is the stored size widened on both sides by the absolute offset, so
                // it spans both shifted copies: size 400x200 with offset 30 hits when |dx| < 230
                // and |dy| < 100; only position, size and offset enter the test.
                if (Mathf.Abs(imagePos.x) < randomImage.size.x / 2 + Mathf.Abs(randomImage.offset) &&
                    Mathf.Abs(imagePos.y) < randomImage.size.y / 2)
                {
                    onLayerClick?.Invoke(i);
                    return;
                }
            }
        }
    }
}
