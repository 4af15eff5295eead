/*
 * Acts as a wall trigger: while the game runs, a player entering it is destroyed, a new one is
 * spawned at point under "main", and WaterCon's TimesSub takes a life.
 */
using UnityEngine;


namespace lts_006
{
    public class WallCon : MonoBehaviour
    {
        WaterCon wc;
        public GameObject player;
        public Transform point;
        private void OnTriggerEnter(Collider other)
        {
            if (WaterCon.instance.isOver)
            {
                return;
            }
            if (other.gameObject.tag == "Player")
            {
                Destroy(other.gameObject);
                GameObject playerClone = Instantiate(player, point.position, Quaternion.identity);
                playerClone.transform.SetParent(GameObject.Find("main").transform);
                wc = GameObject.Find("GameController").GetComponent<WaterCon>();
                WaterCon.instance.TimesSub();
            }
        }
    }
}
