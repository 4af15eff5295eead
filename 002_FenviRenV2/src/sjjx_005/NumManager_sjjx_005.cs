/*
 * Lazily created singleton that makes lists of distinct random integers for the stick labels.
 * CreateList starts a new list each call and fills it by rejection: a candidate is kept only if
 * FindNumInList reports it is not already present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_005
{
    /// <summary>
    /// 数字管理器，该类用于洗牌，牌组管理，初次生成牌等
    /// </summary>
    public class NumManager_sjjx_005
    {
        private static NumManager_sjjx_005 instance;
        public static NumManager_sjjx_005 Instance
        {
            get 
            {
                if(instance == null)
                {
                    instance = new NumManager_sjjx_005();
                }
                return instance; 
            }
        }

        /// <summary>
        /// Returns true when num is absent from the list, and false as soon as a match is found.
        /// </summary>
        public bool FindNumInList(List<int> numList,int num)
        {
            for(int i=0;i<numList .Count;i++)
            {
                if(num==numList[i] )
                {
                    return false;
                }
            }
            return true;
        }

        List<int> list1;
        public List<int> CreateList(int num)
        {
            list1 = new List<int>();
            if (list1.Count >= 10) { return list1; }

            System.Random random = new System.Random();
            // Runs until 11 distinct values are held, so num must be at least 10. For example, num
            // 20 yields 11 different numbers from 0 to 20 in draw order.
            for (int i = 0; i <= 10; i++)
            {
                //产生一个数字
                int candidate = random.Next(0, num+1);
                //如果当前没有这个数字，那么就加入到当前集合中
                if (FindNumInList(list1, candidate))
                {
                    // A repeated candidate is not added; i is stepped back so the slot is drawn
                    // again.
                    list1.Add(candidate);
                }
                else { i--;  }
            }
            return list1;
        }


        
    }
}
