/*
 * Spawns one randomly chosen prefab each time this object is enabled, at a random point inside the
 * LimitBox volume. The spawn is randomly scaled, reparented beside this spawner and destroyed
 * after a delay. Start turns the box's position and scale into per-axis bounds, and the coroutine
 * reads those bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games_tss_005
{

    public class CreatModel_A : MonoBehaviour
    {
        [Tooltip("The prefabs that can be thrown")]
        public GameObject[] QiqiuPrefabs;
        [Tooltip("The minimum delay between throws in seconds")]
        public float DelayMin = 0.5f; // Minimum delay between throws
        [Tooltip("The maximum delay between throws in seconds")]
        public float DelayMax = 2f; // Maximum delay between throws
        [SerializeField]
        float cooldown; // cooldown timer to trigger tghe next throw

        [Tooltip("定义气泡产生的范围")]
        public GameObject LimitBox;
        private float min_x;
        private float max_x;
        private float min_y;
        private float max_y;
        private float min_z;
        private float max_z;
        [Tooltip("定义最小缩放比例")]
        public float ScaleMin = 0.5f; // Min
        [Tooltip("定义最大缩放比例")]
        public float ScaleMax = 1f; // Max
        [Tooltip("定义最小速率比例")]
        public float SpeedMin = 0.5f; // Min
        [Tooltip("定义最大速率比例")]
        public float SpeedMax = 1f; // Max
        // Use this for initialization
        void Start()
        {
            // The box's localScale is taken as its full size, so position x = 2 with scale x = 4
            // gives a spawn range of 0 to 4.
            min_x = LimitBox.transform.position.x - LimitBox.transform.localScale.x / 2;
            max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x / 2;

            min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y / 2;
            max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y / 2;

            min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z / 2;
            max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z / 2;
        }



        void OnEnable()
        {
            // The 0.1 s wait outlasts the enabling frame, so Start has filled the bounds before
            // the coroutine reads them. The second value is the lifetime in seconds.
            StartCoroutine(CreatObj(0.1f, 10));
        }

        // Update is called once per frame
        void Update()
        {



        }


        public IEnumerator CreatObj(float delay_time, float del_time)
        {

            yield return new WaitForSeconds(delay_time);

            // With no prefabs assigned, nothing is spawned.
            if (QiqiuPrefabs != null && QiqiuPrefabs.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, QiqiuPrefabs.Length);
                GameObject Qiqiu = Instantiate(QiqiuPrefabs[index]);//Instantiate the projectile
                Rigidbody2D rigidbody = Qiqiu.GetComponent<Rigidbody2D>(); // Get the rigidbody from the projectile reference

                //产生不同的缩放比例
                float scale = UnityEngine.Random.Range(ScaleMin, ScaleMax);
                //产生不同的速率比例
                float speed = UnityEngine.Random.Range(SpeedMin, SpeedMax);

                //产生一个随机位置
                Vector3 pos = new Vector3(UnityEngine.Random.Range(min_x, max_x), UnityEngine.Random.Range(min_y, max_y), UnityEngine.Random.Range(min_z, max_z));
                //产生一个随机的正负向量
                int subVal = UnityEngine.Random.Range(0, 2);

                //给产生的球指定位置
                Qiqiu.transform.position = pos;
                // The prefab's own scale is multiplied by a factor between ScaleMin and ScaleMax,
                // e.g. 0.5 to 1.
                Qiqiu.transform.localScale = Qiqiu.transform.localScale * scale;

                // The spawn becomes a sibling of this spawner; the world position chosen above is
                // kept.
                Qiqiu.transform.SetParent(transform.parent);

                if (Qiqiu != null)
                {
                    // The object is removed del_time seconds later, 10 when started from OnEnable.
                    Destroy(Qiqiu, del_time);
                }
            }
        }
    }


}
