/*
 * Continuously spawns randomly chosen prefabs on a random timer, each at a random point inside the
 * LimitBox volume. Each spawn gets a random scale and a random rightward impulse, and is destroyed
 * 35 seconds later. Start derives the per-axis bounds from the box's position and scale. Update
 * reuses those bounds for every spawn, unlike CreatModel_A, which spawns once per enable.
 */
using UnityEngine;

namespace Games_tss_005
{
    public class CreatQipao : MonoBehaviour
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
        public float ScaleMin = 0.5f;
        [Tooltip("定义最大缩放比例")]
        public float ScaleMax = 1f;
        [Tooltip("定义最小速率比例")]
        public float SpeedMin = 0.5f;
        [Tooltip("定义最大速率比例")]
        public float SpeedMax = 1f;
        // Use this for initialization
        void Start()
        {

            // The box's localScale is read as its full extent; position y = 1 with scale y = 6
            // gives y between -2 and 4.
            min_x = LimitBox.transform.position.x - LimitBox.transform.localScale.x / 2;
            max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x / 2;

            min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y / 2;
            max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y / 2;

            min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z / 2;
            max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z / 2;
            
        }

        // Update is called once per frame
        void Update()
        {

            // cooldown starts at its serialized value, 0 by default, so the first spawn happens on
            // the first frame.
            cooldown -= Time.deltaTime;//Tick down the cooldown timer
            if (cooldown <= 0f)
            {
                // Each spawn schedules the next one after a random delay; with the defaults that
                // is between 0.5 and 2 seconds.
                cooldown = UnityEngine.Random.Range(DelayMin, DelayMax);//Reset the timer

                // With no prefabs assigned, the timer keeps cycling but nothing spawns.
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
                    // Multiplies the prefab's own scale, so its proportions are kept.
                    Qiqiu.transform.localScale = Qiqiu.transform.localScale * scale;

                    // Prefabs without a Rigidbody2D are placed but stay where they spawn.
                    if (rigidbody != null)
                    {
                        //force is how forcefully we will push the projectile交出去的力量
                        rigidbody.AddForce(Vector2.right * speed , ForceMode2D.Impulse);//添加力，指定方位和大小
                    }
                    if (Qiqiu != null)
                    {
                        // The spawn is not parented, so it stays at the scene root until this
                        // timed destroy.
                        Destroy(Qiqiu, 35);
                    }
                }
            }
        }
    }


}
