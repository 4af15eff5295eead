/*
 * Replaces the single child of this object with a fresh instance of m. The old child is destroyed,
 * and after 0.3 seconds the new copy is parented here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace lts_001
{
    public class NewReplayerGame : MonoBehaviour
    {
        public static NewReplayerGame instance;

        public GameObject m;
        private void Awake()
        {
            instance = this;
        }
        IEnumerator Start()
        {
            if (transform.childCount == 1)
            {
                Destroy(transform.GetChild(0).gameObject);
            }
            yield return new WaitForSeconds(0.3f);
            Instantiate(m).transform.SetParent(transform);
        }
    }
}
