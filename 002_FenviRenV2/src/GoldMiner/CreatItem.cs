using UnityEngine;

namespace GoldMiner
{
    /// <summary>
    /// Has no behaviour. Both Start and Update are empty.
    /// </summary>
    public class CreatItem : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
