/*
 * Drives a ball: it starts with a velocity aimed at one child of the scene object forcesPoint,
 * speeds up under its own velocity until it reaches 30, gets a vertical push from objects named
 * borad or wall(1), and plays a hit sound on every collision.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_001 {
    public class BollController_sjjx_001 : MonoBehaviour {

        private float lastPosY;
        private float nextPosY;
        private float lastPosX;
        private float nextPosX;
        public float dissx;
        public float dissy;
        float timer;
        public List<Transform> forcesPosList;
        Rigidbody rb;
        public AudioClip hitClip;
        public GameObject broad;
        private float timer1;
        private float ny;
        private float ly;
        private void Awake() {
            dissx = 0f;
            dissy = 0f;
            forcesPosList.Clear();
            rb = GetComponent<Rigidbody>();
            foreach (Transform child in GameObject.Find("forcesPoint").transform) {
                forcesPosList.Add(child);
            }
            lastPosX = transform.position.x;
            lastPosY = transform.position.y;
        }
        void Start() {
            // Random.Range(0, 4) picks children 0 to 3, so forcesPoint needs at least four; a
            // point at (10, 20, 0) gives a starting velocity of (3, 6, 0).
            rb.velocity = forcesPosList[Random.Range(0, 4)].position * 0.3f;
        }

        // Update is called once per frame
        void Update() {
        }
        void FixedUpdate() {
            if (rb.velocity.magnitude < 30) {
                rb.AddForce(rb.velocity);
            }
        }
        void OnCollisionEnter(Collision collision) {
            // The pushes apply only below speed 30; the sound below plays at any speed.
            if (rb.velocity.magnitude < 30) {
                if (collision.transform.name == "borad") {
                    rb.AddForce(new Vector3(0, 40, 0));
                }
                else if (collision.transform.name == "wall(1)") {
                    rb.AddForce(new Vector3(0, -40, 0));
                }
            }
            AudioSource.PlayClipAtPoint(hitClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
