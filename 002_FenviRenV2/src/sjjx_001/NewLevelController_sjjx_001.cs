/*
 * Holds the level objects and brick textures; it shows level 0 at start, and each LevelUp shows
 * the next level and hides the one before, so level must stay below levelList.Count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_001 {
    public class NewLevelController_sjjx_001 : MonoBehaviour {
        public List<GameObject> levelList;//生成关卡
        public static NewLevelController_sjjx_001 instance;
        public List<Texture2D> list_Texts = new List<Texture2D>();
        int level;
        private void Awake() {
            instance = this;
        }
        // Use this for initialization 
        void Start() {
            levelList[level].SetActive(true);//一开始激活第一关的场景
        }
        public void LevelUp() {
            level++;
            Debug.Log(level);
            levelList[level].SetActive(true);//激活下一个场景
            levelList[level - 1].SetActive(false);   //把上一个激活的场景隐藏掉
        }
    }
}
