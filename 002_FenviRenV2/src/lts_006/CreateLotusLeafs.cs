/*
 * Spawns a leaf at this object's position every lotusTime seconds, picking one of two prefabs at
 * random. Each leaf is parented under "main", and its LotusInfo speed is WaterCon's speed times
 * speedVec.
 */
using UnityEngine;

namespace lts_006
{
    public class CreateLotusLeafs : MonoBehaviour
    {
        public float lotusTime;
        public float speedVec;
        float lotusSpeed;
        public GameObject lotusLeafs;
        public GameObject lotesLeafs2;
        int index;
        float timer;
        void Awake()
        {
            // Spawners right of x = 0 get 0.25 and the rest get -0.25. Since LotusInfo moves along
            // -x, with water speed 2.2 a right spawner's leaves drift left at 0.55 units per
            // second.
            if (this.transform.position.x > 0)
            {
                speedVec = 0.25f;
            }
            else
            {
                speedVec = -0.25f;
            }
            // Starting 0.1 seconds short of lotusTime makes the first leaf appear about 0.1
            // seconds after start.
            timer = lotusTime - 0.1f;
        }

        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= lotusTime)
            {
                timer = 0;
                // Integer Random.Range excludes the maximum, so index is 0 or 1.
                index = Random.Range(0, 2);
                if (index % 2 == 0)
                {
                    GameObject lotesLeafsClone = Instantiate(lotusLeafs, transform.position, Quaternion.identity);
                    lotesLeafsClone.transform.SetParent(GameObject.Find("main").transform);
                    LotusInfo li = lotesLeafsClone.GetComponent<LotusInfo>();
                    lotusSpeed = WaterCon.instance.speed * speedVec;
                    li.speed = lotusSpeed;
                }
                else
                {
                    GameObject lotesLeafs2Clone = Instantiate(lotesLeafs2, transform.position, Quaternion.identity);
                    lotesLeafs2Clone.transform.SetParent(GameObject.Find("main").transform);
                    LotusInfo li2 = lotesLeafs2Clone.GetComponent<LotusInfo>();
                    lotusSpeed = WaterCon.instance.speed * speedVec;
                    li2.speed = lotusSpeed;
                }
            }
        }
    }
}
