/*
 * Moves the paddle along x under the mouse, or under the eye-tracker point when that is in use,
 * clamped to the play area by its current width. Rewards the paddle touches set a one-shot effect
 * code that Update applies on the next frame, either resizing the paddle or spawning two extra
 * balls at the main controller's ball position. Size changes are undone after ten seconds through
 * the shared timer, and Regulation pauses the game while the rules text is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_001 {
    public class BoradController_sjjx_001 : MonoBehaviour {
        public AudioClip eatClip;
        public AudioClip hitClip;
        public GameObject regulationText;
        /// <summary>
        /// True while the rules text is hidden; Regulation flips it.
        /// </summary>
        private bool isRegulation = true;
        NewController_sjjx_001 gc;
        public GameObject brickR;
        Vector3 startScale;
        int effect;
        /// <summary>
        /// Seconds since the last size reward; reward1 and reward2 reset it, the other rewards do
        /// not.
        /// </summary>
        float timer;
        private void Awake() {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();

        }
        // Use this for initialization
        void Start() {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
            startScale = transform.localScale;
            // Background music volume comes from the stored Sound_BG setting, parsed as a float.
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            FilePath.IsPLAY = true;
            StartCoroutine(MoveBoaredupdate());
            BVEyeTracer.IsShowRing = false;
        }
        float mixPos;
        float maxPos;
        // Update is called once per frame
        void Update() {
            //如果游戏已经结束，Boared停止移动
            if (NewController_sjjx_001.instance.isOver) {
                return;
            }
            timer += Time.deltaTime;
            // effect is a one-shot command. 0 resets the size, 1 widens by 30%, 2 shrinks by 30%, and 3
            // and 4 spawn two extra balls. Every case then sets effect to 10 so it runs only once.
            switch (effect) {
                case 0:
                    transform.localScale = new Vector3(startScale.x, startScale.y, startScale.z);
                    effect = 10;
                    break;
                case 1:
                    transform.localScale += new Vector3(transform.localScale.x * 0.3f, 0, 0);
                    effect = 10;
                    break;
                case 2:
                    transform.localScale -= new Vector3(transform.localScale.x * 0.3f, 0, 0);
                    effect = 10;
                    break;
                case 3:
                    effect = 10;
                    // Both extra balls appear 0.2 above gc.v and are parented under main; the name
                    // boll2 is what Bricks_sjjx_001 checks to count a hit.
                    if (brickR == null) {
                        print("BrickR == null");
                    }
                    if (gc.v == null) {
                        print("gc.v == null");
                    }
                    GameObject go1 = Instantiate(brickR, new Vector3(gc.v.position.x, (gc.v.position.y) + 0.2f, gc.v.position.z), Quaternion.identity);
                    go1.transform.SetParent(GameObject.Find("main").transform);

                    GameObject go2 = Instantiate(brickR, new Vector3(gc.v.position.x, (gc.v.position.y) + 0.2f, gc.v.position.z), Quaternion.identity);
                    go2.transform.SetParent(GameObject.Find("main").transform);

                    go1.name = "boll2";
                    go2.name = "boll2";
                    break;
                case 4:
                    if (brickR == null) {
                        print("BrickR == null");
                    }
                    if (gc.v == null) {
                        print("gc.v == null");
                    }
                    GameObject go01 = Instantiate(brickR, new Vector3(gc.v.position.x, (gc.v.position.y) + 0.2f, gc.v.position.z), Quaternion.identity);
                    go01.transform.SetParent(GameObject.Find("main").transform);

                    GameObject go02 = Instantiate(brickR, new Vector3(gc.v.position.x, (gc.v.position.y) + 0.2f, gc.v.position.z), Quaternion.identity);
                    go02.transform.SetParent(GameObject.Find("main").transform);

                    go01.name = "boll2";
                    go02.name = "boll2";
                    effect = 10;
                    break;
            }
            // Keeps the width inside roughly 5 to 20 by undoing a 30% step on the same frame: a
            // width of 16 widened to 20.8 becomes 14.56.
            if (transform.localScale.x >= 20f) {
                transform.localScale -= new Vector3(transform.localScale.x * 0.3f, 0f, 0f);
            }
            // For example, a width of 6 shrunk to 4.2 is grown back to 5.46.
            if (transform.localScale.x <= 5f) {
                transform.localScale += new Vector3(transform.localScale.x * 0.3f, 0f, 0f);
            }
            // Size power-ups last 10 seconds. After that, effect = 0 restores the original scale every
            // frame until the next pickup resets the timer.
            if (timer >= 10) {
                effect = 0;
            }

            MoveBoared();

        }
        void FixedUpdate() {
        }
        /// <summary>
        /// Loops forever, yielding one frame at a time, with no other work.
        /// </summary>
        IEnumerator MoveBoaredupdate() {
            while (true) {
                yield return null;
            }
        }
        /// <summary>
        /// 获取鼠标位置，移动
        /// </summary>
        void MoveBoared() {
            // Taking the paddle's own screen depth for the mouse point makes ScreenToWorldPoint
            // return a point on the paddle's plane.
            Vector3 boaredPosition = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 mousePosition = Input.mousePosition;//返回的是屏幕的点
            mousePosition.z = boaredPosition.z;
            // With eye tracking on, the tracker's screen coordinates replace the mouse x and y.
            if (BVEyeTracer.IsUseEyeTracering) {
                mousePosition.x = BVEyeTracer.tracerX;
                mousePosition.y = BVEyeTracer.tracerY;

            }
            Vector3 vecDirection = Camera.main.ScreenToWorldPoint(mousePosition);
            // The bounds keep both paddle edges between x = -36.3 and x = 32; a width of 10 gives
            // limits of -31.3 and 27.
            mixPos = -36.3f + transform.localScale.x / 2;
            maxPos = 32f - transform.localScale.x / 2;
            if (vecDirection.x <= maxPos && vecDirection.x >= mixPos) {
                transform.position = new Vector3(vecDirection.x, transform.position.y, transform.position.z);
            }
            else if (vecDirection.x > maxPos) {
                transform.position = new Vector3(maxPos, transform.position.y, transform.position.z);
            }
            else if (vecDirection.x < mixPos) {
                transform.position = new Vector3(mixPos, transform.position.y, transform.position.z);
            }
        }
        /// <summary>
        /// Matching is by exact object name, which Bricks_sjjx_001.InitGo keeps on spawned rewards.
        /// Only reward1 and reward2 restart the ten-second size timer.
        /// </summary>
        void OnTriggerEnter(Collider col) {
            Debug.Log("触发器 :" + col.name);
            if (col.transform.name == "reward1") {

                Destroy(col.gameObject);
                effect = 1;
                timer = 0;
                AudioSource.PlayClipAtPoint(eatClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
            }
            if (col.transform.name == "reward2") {
                AudioSource.PlayClipAtPoint(eatClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));

                Destroy(col.gameObject);

                effect = 2;
                timer = 0;
            }
            if (col.transform.name == "reward3") {
                AudioSource.PlayClipAtPoint(eatClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));

                Destroy(col.gameObject);
                effect = 3;
            }
            if (col.transform.name == "reward4") {
                AudioSource.PlayClipAtPoint(eatClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));

                Destroy(col.gameObject);
                effect = 4;
            }
        }

        /// <summary>
        /// Time.timeScale 0 freezes physics and timers while the rules are shown, though Update
        /// still runs, so the paddle can still follow the pointer.
        /// </summary>
        public void Regulation() {
            AudioSource.PlayClipAtPoint(hitClip, Camera.main.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
            if (isRegulation) {
                regulationText.SetActive(true);
                isRegulation = false;
                Time.timeScale = 0;
            }
            else {
                regulationText.SetActive(false);
                isRegulation = true;
                Time.timeScale = 1;
            }
        }
        /// <summary>
        /// Called by the main controller when a level is cleared; effect 0 restores the starting
        /// width on the next Update.
        /// </summary>
        public void RefreshBorad() {
            effect = 0;
        }

        private void OnDestroy() {
            StopCoroutine(MoveBoaredupdate());
        }

    }
}
