using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// The colour of a sweet.
    /// </summary>
    public class ColorSweet : MonoBehaviour
    {
        public enum ColorType
        {
            Yellow,
            Purple,
            Red,
            Blue,
            Green,
            Pink
        }

        public ColorType Color;
    }
}
