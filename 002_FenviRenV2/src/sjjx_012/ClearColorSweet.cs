/*
 * A cleared sweet that, after the base clear, asks its sweet's game manager to clear by the color
 * stored in clearColor.
 */
using UnityEngine;

namespace sjjx_012
{
    public class ClearColorSweet : ClearedSweet
    {
        ColorSweet.ColorType clearColor;

        public ColorSweet.ColorType ClearColor
        {
            get
            {
                return clearColor;
            }

            set
            {
                clearColor = value;
            }
        }

        public override void Clear()
        {
            base.Clear();

            sweet.gameManager.ClearColor(clearColor);
        }
    }

}
