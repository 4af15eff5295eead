/*
 * Spawned balloon ball: picks a random sprite when enabled, then pushes itself with 2D impulses
 * according to its MoveType. At the same time a DOTween shrinks it and lifts it over 14 seconds.
 * OnEnable reads MainAction.Instance, so MainAction's Awake must already have run. Each move
 * routine needs a Rigidbody2D on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FenviRenV2.Engine;
namespace Games_tss_005
{
    public class BallAction : MonoBehaviour
    {
        /// <summary>
        /// Selects which movement coroutine OnEnable starts; set in the Inspector or before the
        /// object is enabled.
        /// </summary>
        public enum MoveType
        {
            StopMove,
            MoveUp,
            MoveDown,
            MoveLeft,
            MoveRight,
            MoveUpAndDown,
            MoveLeftAndRight
        }
        /// <summary>
        /// Candidate sprites; one is picked at random on each enable, so at least one must be
        /// assigned.
        /// </summary>
        public Sprite[] colorBall;
        public MoveType status;
        /// <summary>
        /// Copied from MainAction on each enable, never reassigned here.
        /// </summary>
        TreatManager.AdjuectData checkData;
        private SpriteRenderer render;

        void Awake()
        {
            render = GetComponent<SpriteRenderer>();
        }
        // Use this for initialization
        void Start()
        {
            // Both tweens run over the same 14 seconds, so the ball reaches zero scale just as it
            // arrives at world y = 10.
            this.gameObject.transform.DOScale(new Vector3(0, 0, 0), 14f);
            this.gameObject.transform.DOMoveY(10, 14f);
        }
        // Update is called once per frame
        void Update()
        {

        }
        void OnEnable()
        {
            // The same data is also written to ColorBlueAndRed's static field, so that class sees
            // whatever MainAction currently holds.
            checkData = MainAction.Instance.checkData;
            ColorBlueAndRed.checkData = MainAction.Instance.checkData;
            // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1
            // can be chosen.
            int index = UnityEngine.Random.Range(0, colorBall.Length);
            render.sprite = colorBall[index];
            // Only one routine starts per enable; StopMove applies no force, so the ball only
            // follows the tweens and whatever the Rigidbody2D does.
            if (status == MoveType.StopMove)
            {
                StartCoroutine(StopMove());
            }
            else if (status == MoveType.MoveUp)
            {
                StartCoroutine(MoveUp());
            }
            else if (status == MoveType.MoveDown)
            {
                StartCoroutine(MoveDown());
            }
            else if (status == MoveType.MoveLeft)
            {
                StartCoroutine(MoveLeft());
            }
            else if (status == MoveType.MoveRight)
            {
                StartCoroutine(MoveRight());
            }
            else if (status == MoveType.MoveUpAndDown)
            {
                StartCoroutine(MoveUpAndDown());
            }
            else if (status == MoveType.MoveLeftAndRight)
            {
                StartCoroutine(MoveLeftAndRight());
            }
        }

        /// <summary>
        /// Waits three seconds and ends without touching the body.
        /// </summary>
        public IEnumerator StopMove()
        {
            yield return new WaitForSeconds(3f);
        }
        public IEnumerator MoveUp()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.1f, 0.8f);
            // x in [-1,1] and y in [0,1] give a random upward-leaning push whose size depends on
            // the draw, e.g. (0.5, 0.8).
            Vector2 dirXY = new Vector2(Random.RandomRange(-1f, 1f), Random.RandomRange(0f, 1f));
            // With gravity off, the single impulse keeps the ball drifting in that direction
            // instead of falling back.
            rigidbody2D.gravityScale = 0;
            rigidbody2D.AddForce(dirXY * 1f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveDown()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            // speed in [0.5,1.5] times 1.8 gives an impulse between 0.9 and 2.7; left and right
            // below use the same scaling.
            rigidbody2D.AddForce(Vector2.down * speed * 1.8f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveRight()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            rigidbody2D.AddForce(Vector2.right * speed * 1.8f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveLeft()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            rigidbody2D.AddForce(Vector2.left * speed * 1.8f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveUpAndDown()
        {
            // Each cycle waits 1.5 s, pushes up, waits 1.5 s, pushes down with the same speed
            // draw.
            yield return new WaitForSeconds(1.5f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            rigidbody2D.AddForce(Vector2.up * speed * 1.2f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(1.5f);
            // The down push (1.5×) outweighs the up push (1.2×); with speed 1 the net change is
            // 0.3 downward per cycle, added to any gravity.
            rigidbody2D.AddForce(Vector2.down * speed * 1.5f, ForceMode2D.Impulse);
            // Restarts itself instead of looping, so the bobbing lasts until the object is
            // disabled or destroyed.
            StartCoroutine(MoveUpAndDown());
        }
        public IEnumerator MoveLeftAndRight()
        {
            yield return new WaitForSeconds(1.5f);
            Rigidbody2D rigidbody2D = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            // Left 1.3× then right 1.8× the same speed, so each cycle leaves a net rightward push,
            // e.g. 0.5 for speed 1.
            rigidbody2D.AddForce(Vector2.left * speed * 1.3f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(1.5f);
            rigidbody2D.AddForce(Vector2.right * speed * 1.8f, ForceMode2D.Impulse);
            StartCoroutine(MoveLeftAndRight());
        }
    }
}
