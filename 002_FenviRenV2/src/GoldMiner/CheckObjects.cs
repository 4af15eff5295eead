/*
 * Catches an item for the hook: on a 2D trigger entry the other object is parented here at local
 * (0, -0.5), and the GameManage two levels up switches to Shorten and plays its sound.
 */
using UnityEngine;

namespace GoldMiner
{
    public class CheckObjects : MonoBehaviour
    {

        public void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log("OnTriggerEnter2D .. " + other.gameObject.tag);
            other.transform.parent = this.transform;
            other.transform.localPosition = new Vector3(0f, -0.5f, other.transform.position.z);
            // GameManage must be on this object's grandparent, or GetComponent returns null here.
            this.transform.parent.parent.GetComponent<GameManage>().GetState = State.Shorten;
            this.transform.parent.parent.GetComponent<GameManage>().PlayAudioClip();
            //屏蔽碰撞体，防止一段连接两个黄金
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).GetComponent<Collider2D>().enabled = false;
            }
            this.GetComponent<Collider2D>().enabled = false;
            
        }
    }
}
