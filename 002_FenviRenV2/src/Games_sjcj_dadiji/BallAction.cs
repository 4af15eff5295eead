/*
 * Gives a ball a random sprite from colorBall on each enable, which needs a non-empty array, and
 * from Start re-rolls its Rigidbody2D gravityScale between -0.05 and 0.05 every 2 to 4 seconds, so
 * it drifts slowly up or down.
 */
using UnityEngine;
using System.Collections;

namespace Games_sjcj_dadiji
{
    public class BallAction : MonoBehaviour
    {

        public Sprite[] colorBall;

        private void Start()
        {
            StartCoroutine(MoveUp());
        }

        private void Update()
        {

        }

        private void OnEnable()
        {
            int n = Random.Range(0, colorBall.Length);
            this.transform.GetComponent<SpriteRenderer>().sprite = colorBall[n];
        }

        public IEnumerator MoveUp()
        {
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = Random.Range(-0.05f, 0.05f);
            yield return new WaitForSeconds(Random.Range(2f, 4f));
            // Each pass chains a fresh coroutine, so the loop never ends on its own.
            StartCoroutine(MoveUp());
        }

        public IEnumerator MoveDown()
        {
            yield return new WaitForSeconds(Random.Range(2f, 4f));
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = -0.1f;
            StartCoroutine(MoveDown());
        }
    }
}
