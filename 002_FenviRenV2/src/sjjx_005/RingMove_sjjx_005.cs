/*
 * Moves a ring toward the stick chosen in NewGameController_sjjx_005, aiming 0.1 units above the
 * stick's position. Within 0.02 units the ring stops, draws at sorting order 1 and jumps to the
 * stick's second child. A coroutine started on each Update while the ring moves destroys it after
 * 2 seconds, counted from the first of those frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_005
{
    public class RingMove_sjjx_005 : MonoBehaviour
    {

        private bool isMove = true;

        private NewGameController_sjjx_005 gc;

        private Transform armPos;

        private float speed = 5;

        // Start is called before the first frame update
        void Start()
        {
            gc = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();
        }

        // Update is called once per frame
        void Update()
        {
            if (isMove == true)
            {
                armPos = gc.stick.transform;

                // A Lerp with factor Time.deltaTime × 5 covers a fixed share of the remaining gap
                // each frame, so the ring slows as it nears the target. For example, at 60 fps the
                // factor is about 0.083.
                transform.position = Vector3.Lerp(transform.position, new Vector3(armPos.position.x, armPos.position.y + 0.1f, armPos.position.z),Time.deltaTime * speed);
                
                if(Vector3.Distance(transform.position, new Vector3(armPos.position.x, armPos.position.y + 0.1f, armPos.position.z)) <= 0.02f)
                {
                    isMove = false;

                    transform.GetComponent<SpriteRenderer>().sortingOrder = 1;

                    transform.position = gc.stick.transform.GetChild(1).position;                    
                }
                StartCoroutine(DestoryGameObject());
            }
        }

        IEnumerator DestoryGameObject()
        {
            yield return new WaitForSeconds(2);
            Destroy(this.gameObject);

        }
    }
}
