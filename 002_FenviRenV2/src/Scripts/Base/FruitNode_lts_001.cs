/*
 * Plain holder for an integer X and Y pair, both set by its only constructor.
 */
using UnityEngine;

namespace Scripts.Base
{
    public class FruitNode_lts_001
    {
        public int X;
        public int Y;

        public FruitNode_lts_001(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }


    }
}
