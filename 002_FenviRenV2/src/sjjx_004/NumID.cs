/*
 * Holds the integer value a number card stands for, which GameController reads as an operand.
 */
using UnityEngine;

namespace sjjx_004
{
    public class NumID : MonoBehaviour
    {

        //数值
        public int numID;
    }
}
