/*
 * Declares a lotus-scene component that holds two materials, a distance label, a numeric check
 * value and a static instance field.
 */
using FenviRenV2.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace lts_006
{
    public class ShaderInfo : MonoBehaviour
    {
        public static ShaderInfo instance;
        public Material m;
        public Material m2;
        public Text distance;
        public float jiancha;
        TreatManager.AdjuectData checkData;
        void Awake()
        {
        }
        void Start()
        {
        }
        void Update()
        {
        }
    }
}
