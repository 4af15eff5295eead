/*
 * Activates one random child among the first six.
 */
using UnityEngine;

namespace tss_002
{
    public class AnimalChose : MonoBehaviour
    {
        void Start()
        {
            gameObject.transform.GetChild(Random.Range(0, 6)).gameObject.SetActive(true);
        }
    }
}
