/*
 * Moves a leaf along its local negative x at speed and destroys it on a wall. A touching player is
 * carried along by parenting it to the leaf and snapping it to the leaf's first child.
 */
using UnityEngine;

namespace lts_006
{
    public class LotusInfo : MonoBehaviour
    {

        public float speed;

        // Update is called once per frame
        void Update()
        {
            transform.Translate(new Vector3(-1, 0, 0) * Time.deltaTime * speed);
        }
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "wall")
            {
                Destroy(gameObject);
            }
            if (other.gameObject.tag == "Player")
            {
                other.transform.parent = transform;
                other.transform.position = transform.GetChild(0).position;
            }
        }

        private void OnTriggerExit(Collider col)
        {
            // Any collider leaving the trigger goes back under "main", not only the player.
            col.transform.parent = GameObject.Find("main").transform;
        }
    }
}
