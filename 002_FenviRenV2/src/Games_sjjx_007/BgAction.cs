/*
 * Cycles the attached sprite's material through mat_group, applying the next one every 15 seconds
 * with a random _Type of 0 or 1. Meanwhile Update copies the E value of the adjustment data
 * fetched in Awake into the material's _E property and the label each frame.
 */
using UnityEngine;
using System.Collections;
using FenviRenV2.Engine;
using UnityEngine.UI;
namespace Games_sjjx_007
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        int materialIndex = 0;
        TreatManager.AdjuectData checkData;
        SpriteRenderer render;
        public Text tex;
        void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = GetComponent<SpriteRenderer>();
        }

        // Use this for initialization
        void Start()
        {
            StartCoroutine(ChangeMat());
            FilePath.IsPLAY = true;
        }
        void Update()
        {
            // When AdjustSetting returned null, the label and _E are left as they are.
            if (checkData != null)
            {
                tex.text = "E值是" + checkData.E;
                render.material.SetFloat("_E", checkData.E);
            }
        }
        public IEnumerator ChangeMat()

        {
            // Wrapping resets materialIndex and applies the first material again.
            if (materialIndex >= mat_group.Length)
            {
                materialIndex = 0;
            }
            if (materialIndex < mat_group.Length)
            {
                GetComponent<SpriteRenderer>().material = mat_group[materialIndex];
                int type = Random.Range(0, 2);
                render.material.SetFloat("_Type", type);
                materialIndex++;

            }


            // Each run starts a fresh copy of itself after the 15 s wait, so the cycle lasts until
            // the GameObject is deactivated or destroyed. The wait uses scaled time.
            yield return new WaitForSeconds(15);
            StartCoroutine(ChangeMat());
        }
    }

}
