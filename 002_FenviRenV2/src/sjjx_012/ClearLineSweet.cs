/*
 * After the base clear, asks the game manager to clear this sweet's row, by Y, when isRow is set,
 * or its column, by X, otherwise.
 */
using UnityEngine;

namespace sjjx_012
{
    public class ClearLineSweet : ClearedSweet
    {
        public bool isRow;

        public override void Clear()
        {
            base.Clear();

            if(isRow)
            {
                sweet.gameManager.ClearRow(sweet.Y);
            }
            else
            {
                sweet.gameManager.ClearColumn(sweet.X);
            }
        }
    }


}
