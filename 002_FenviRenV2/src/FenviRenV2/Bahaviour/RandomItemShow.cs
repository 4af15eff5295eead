/*
 * Shows the caller's item plus seven other distinct random items from list_gos and hides the rest;
 * RePlayShowItem gathers the indices and GetIndex adds each random one.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace FenviRenV2.Bahaviour
{
    public class RandomItemShow : MonoBehaviour
    {
        public List<GameObject> list_gos = new List<GameObject>();
        private List<int> list_showIndex=new List<int>();
        private int old_index;
        private int newIndex;
        public void RePlayShowItem(int index) {
            // index counts from one, so 3 keeps list_gos[2]; it goes into the list first so the
            // random picks avoid it.
            list_showIndex.Clear();
           
            //除了当前Index以外全部隐藏
            list_showIndex.Add(index-1);
            foreach (var go in list_gos) {
                go.SetActive(false);
            }
            //随机添加七个图标
            for (int i = 0; i < 7; i++) {
                GetIndex();
            }
            foreach (var showIndex in  list_showIndex) {
                list_gos[showIndex].SetActive(true);
            }
        }

        private void GetIndex() {
           // The int Range excludes its upper bound, so picks lie in 0..Count-2; a repeated index
           // retries by recursion.
           newIndex = Random.Range(0, list_gos.Count-1);
            if (list_showIndex.Contains(newIndex)) {
                GetIndex();
            }
            else {             
                list_showIndex.Add(newIndex);   
            }
        }
    }
}
