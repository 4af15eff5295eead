/*
 * Drives a RawImage shader. Every frame it writes the E value from the "visualchack" adjustment
 * data into the material's _E property and into a label. Meanwhile a coroutine swaps in the next
 * material from mat_group every 15 seconds and gives it a random _Type of 0 or 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenviRenV2.Engine;
namespace Games_sjjx_011
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        int materialIndex;

        TreatManager.AdjuectData checkData;
        RawImage render;
        public Text tex;
        // Use this for initialization
        void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = GetComponent<RawImage>();
        }
        void Start()
        {

            StartCoroutine(ChangeMat());

        }

        // Update is called once per frame
        void Update()
        {

            if (checkData != null)
            {
                tex.text = "E值是" + checkData.E.ToString();
                render.material.SetFloat("_E", checkData.E);
            }
        }

        public IEnumerator ChangeMat()
        {
            // On wrap-around the index resets and the first material comes back.
            if (materialIndex >= mat_group.Length)
            {
                materialIndex = 0;
            }
            // With an empty mat_group, both checks leave the index at 0, so no material is set and
            // the coroutine only waits and tries again.
            if (materialIndex < mat_group.Length)
            {
                GetComponent<RawImage>().material = mat_group[materialIndex];
                materialIndex++;
                int type = Random.Range(0, 2);
                render.material.SetFloat("_Type", type);
            }
            yield return new WaitForSeconds(15);
            StartCoroutine(ChangeMat());
        }
    }
}
