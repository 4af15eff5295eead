/*
 * Scene singleton, registered in Awake, that computes a question's answer and checks a chosen
 * value against it.
 */
using UnityEngine;

namespace sjjx_004
{
    public class NumManager : MonoBehaviour
    {
        public static NumManager Instance;


        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// 数算式子
        /// </summary>
        /// <returns>The operation.</returns>
        /// <param name="num1">Num1.</param>
        /// <param name="num2">Num2.</param>
        /// <param name="s">S.</param>
        public int Operation(int num1, int num2, string s)
        {
            int result = 0;
            // Only "+" and "-" are handled, and any other sign leaves result at 0. For example,
            // Operation(7, 3, "-") returns 4.
            switch (s)
            {
                case "+":
                    result = num1 + num2;
                    break;
                case "-":
                    result = num1 - num2;
                    break;
            }
            return result;
        }

        /// <summary>
        /// 判断回答的问题
        /// </summary>
        /// <returns></returns>
        public bool Decide(int num1, int num2)
        {
            // Plain equality: Decides passes the expected result first and the clicked label's
            // value second.
            if (num1 == num2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
