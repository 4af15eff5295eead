/*
 * Handles one brick: it takes the red1 material with a random level texture, and while the game is
 * not over each hit from a ball named boll or boll2 costs one HP. At exactly zero HP it lowers the
 * controller's brick count, adds a point, may drop a reward and destroys itself.
 */
using UnityEngine;

namespace sjjx_001 {
    //砖块管理类
    public class Bricks_sjjx_001 : MonoBehaviour {
        NewController_sjjx_001 gc;
        /// <summary>
        /// Hits needed to break the brick; a brick starting at zero or below is never destroyed,
        /// since only the exact value 0 is checked.
        /// </summary>
        public int HP;
        public Material red1;
        public Material blue1;
        public Material yellow1;
        private Material mat;
        public GameObject reward1;
        public GameObject reward2;
        public GameObject reward3;
        public GameObject reward4;
        void Start() {
            // The texture index range 0 to 4 needs at least 5 entries in list_Texts. SetTexture is
            // applied to this brick's own instance of red1.
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
            int r = Random.Range(0, 5);
            gameObject.GetComponent<MeshRenderer>().material = red1;
            mat = gameObject.GetComponent<MeshRenderer>().material;
            mat.SetTexture("_MainTex", NewLevelController_sjjx_001.instance.list_Texts[r]);
        }
        /// <summary>
        /// The copy gets the prefab's name back, without the (Clone) suffix Instantiate adds, so
        /// the paddle's name checks match.
        /// </summary>
        private void InitGo(GameObject _go) {
            GameObject go = Instantiate(_go, transform.position, Quaternion.identity);
            go.transform.SetParent(GameObject.Find("main").transform);
            go.transform.name = _go.transform.name;
        }
        void OnCollisionEnter(Collision col) {
            if (NewController_sjjx_001.instance.isOver) {
                return;
            }
            if (col.transform.name == "boll" || col.transform.name == "boll2") {
                HP--;
                if (HP == 0) {
                    gc.brickNum--;
                    // r spans 0 to 20, so reward1 drops on 0 or 1 (2 in 21), reward2 and reward3
                    // on 2 and 3 (1 in 21 each), reward4 on 4 to 6 (3 in 21), and nothing on 7 to
                    // 20.
                    int r = Random.Range(0, 21);
                    NewController_sjjx_001.instance.score++;
                    if (r == 0) {
                        InitGo(reward1);
                    }
                    switch (r) {
                        case 1:
                            InitGo(reward1);
                            break;
                        case 2:
                            InitGo(reward2);
                            break;
                        case 3:
                            InitGo(reward3);
                            break;
                        case 4:
                            InitGo(reward4);
                            break;
                        case 5:
                            InitGo(reward4);
                            break;
                        case 6:
                            InitGo(reward4);
                            break;
                    }
                    Destroy(gameObject);
                }
            }
        }
    }
}
