/*
 * Fruit sprite that updates its own material's stereo offsets every frame and handles click
 * selection through GameManager's prevSelected: a click unmarks the previous fruit and marks this
 * one.
 */
using UnityEngine;

namespace Scripts.Base
{
    public class Fruit_lts_001 : MonoBehaviour
    {
        public int X;
        public int Y;
        public int Value;

        public Material material;

        private void Awake()
        {
            // Reading Renderer.material gives this renderer its own material copy, so the
            // per-frame SetVector calls affect this fruit alone.
            material = GetComponent<SpriteRenderer>().material;

        }
        private void Start()
        {
        }
        private void Update()
        {
            lts_001.NewController_lts_001 controller = lts_001.NewController_lts_001.Instance;
            // The match is by substring, so an instanced name with its added suffix still matches.
            // The offset comes from the controller each frame, mirrored between left and right.
            if (material.name.Contains("shader1lts001"))
            {
                material.SetVector("_OffsetL", new Vector4(0, 0, controller.offset, 0));
                material.SetVector("_OffsetR", new Vector4(0, 0, -controller.offset, 0));
            }
            if (material.name.Contains("shader2lts001"))
            {
                material.SetVector("_OffsetL", new Vector4(0, 0, 8, 0));
                material.SetVector("_OffsetR", new Vector4(0, 0, -8, 0));
            }
        }
        private void OnMouseDown()
        {

            Debug.Log("OnMouseDown!!");

            /*先取消上一个水果的选择状态*/
            GameObject previous = lts_001.GameManager._INSTANCE.prevSelected;
            // On the first click previous is null and only the select step runs.
            if (previous != null)

                previous.GetComponent<SpriteRenderer>().material.SetFloat("_Selected", 0f);
            /*让自己处于选择状态*/
            gameObject.GetComponent<SpriteRenderer>().material.SetFloat("_Selected", 1f);
            /*把自己标号，在下一次点击水果的时候，把我取消选择状态*/
            lts_001.GameManager._INSTANCE.prevSelected = this.gameObject;


        }

    }
}
