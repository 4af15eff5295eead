using UnityEngine;
using System.Collections;
using FenviRenV2.Engine;

namespace Games_sjcj_dadiji
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        private int materialIndex = 0;


        // 保存当前图形的对象
        TreatManager.AdjuectData checkData;
        private SpriteRenderer render;

        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");  //检测 
            render = GetComponent<SpriteRenderer>();
        }

        // Use this for initialization
        private void Start()
        {
            StartCoroutine(ChangeMat());

        }

        // Update is called once per frame
        private void Update()
        {

            if (checkData != null)
            {
                // render.material is the renderer's own instance, so _E is reapplied every frame
                // after a material swap.
                render.material.SetFloat("_E", checkData.E);
            }
        }

        // 改变材质
        public IEnumerator ChangeMat()
        {
            // After the last material, this tick only resets materialIndex, so the background holds for one
            // extra 15 s cycle.
            if (materialIndex >= mat_group.Length)
            {
                materialIndex = 0;
            }
            else
            {
                GetComponent<SpriteRenderer>().material = mat_group[materialIndex];
                materialIndex++;
                int random = Random.Range(0, 2);
                render.material.SetFloat("_Type", random);
            }
            yield return new WaitForSeconds(15f);
            // Each tick starts a fresh coroutine instead of looping inside this one.
            StartCoroutine(ChangeMat());
        }
    }
}
