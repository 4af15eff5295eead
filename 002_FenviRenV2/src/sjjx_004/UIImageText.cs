using UnityEngine;

namespace sjjx_004
{

    /// <summary>
    /// Holds a number in num and has no behaviour.
    /// </summary>
    public class UIImageText : MonoBehaviour
    {

        public int num;

        // Use this for initialization
        void Start()
        {

        }

    }

}
