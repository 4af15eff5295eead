/*
 * Cycles the RawImage's material through mat_group every 15 seconds and gives each newly set
 * material a random _Type. Every frame it writes ShaderValue to _I. When checkData is not null, it
 * also writes checkData's E to _E and shows it in the text label. render and the GetComponent
 * calls refer to the same RawImage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FenviRenV2.Engine;

namespace sjcj_006
{
    public class BGController : MonoBehaviour
    {
        public float ShaderValue;
        public Material[] mat_group;
        private int materialIndex = 0;


        // 保存当前图形的对象
        TreatManager.AdjuectData checkData;
        private RawImage render;
        public Text tex;

        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");  //检测 
            render = GetComponent<RawImage>();
        }

        // Use this for initialization
        private void Start()
        {
            StartCoroutine(ChangeMat());

        }

        // Update is called once per frame
        private void Update()
        {
            GetComponent<RawImage>().material.SetFloat("_I", ShaderValue);

            if (checkData != null)
            {
                tex.text = "E值是" + checkData.E.ToString();
                render.material.SetFloat("_E", checkData.E);
            }
        }

        // 改变材质
        public IEnumerator ChangeMat()
        {
            // After the last material, materialIndex wraps and the first material comes back on this tick.
            if (materialIndex >= mat_group.Length)
            {
                materialIndex = 0;
            }
            // With an empty mat_group the index stays 0 and this branch is skipped, so the
            // coroutine only re-arms every 15 seconds.
            if (materialIndex < mat_group.Length)
            {
                GetComponent<RawImage>().material = mat_group[materialIndex];
                materialIndex++;
                // Random.Range with int bounds excludes the upper one, so _Type is 0 or 1.
                int random = Random.Range(0, 2);
                GetComponent<RawImage>().material.SetFloat("_Type", random);
            }
            yield return new WaitForSeconds(15f);
            StartCoroutine(ChangeMat());
        }
    }
}
