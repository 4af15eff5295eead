/*
 * Acts as a goal trigger: an entering player scores through WaterCon.ScoreSum and is replaced by a
 * new one at point under "main"; any other entering object is also destroyed.
 */
using UnityEngine;

namespace lts_006
{

    public class WinPoints : MonoBehaviour
    {
        public Transform point;
        public GameObject player;
        void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.tag == "Player")
            {
                WaterCon.instance.ScoreSum();
                Destroy(col.gameObject);
                GameObject playerClone = Instantiate(player, point.position, Quaternion.identity);
                playerClone.transform.SetParent(GameObject.Find("main").transform);
            }
            Destroy(col.gameObject);
        }
    }
}
