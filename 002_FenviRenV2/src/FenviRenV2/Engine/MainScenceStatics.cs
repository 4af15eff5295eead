/*
 * Holds static lists of scene objects to destroy in bulk, and regular-expression patterns kept as
 * strings for checking input. Each Clear method destroys every object in its list and then empties
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenviRenV2.Engine
{
    public static class MainScenceStatics
    {
        public static List<Object> linesAndDots = new List<Object>();
        public static List<Object> loginLogs = new List<Object>();
        public static List<Object> checkRecords = new List<Object>();

        public static string reg_phone = @"^(\d{3,4}-)?\d{6,8}$";
        /// <summary>
        /// Matches one or more 1s, then one or more of 3, 5 or 8, then exactly nine digits.
        /// </summary>
        public static string reg_mobile = @"^[1]+[358]+\d{9}$";        
        public static string reg_idcard = @"(^\d{18}$)|(^\d{15}$)";
        /// <summary>
        /// The * also matches the empty string. reg_email has no anchors, so it matches anywhere in
        /// the text.
        /// </summary>
        public static string reg_num = @"^[0-9]*$";
        public static string reg_postc = @"^\d{6}$";
        public static string reg_email = @"\w{1,}@\w{1,}\.\w{1,}";
        public static string reg_num6 = @"^\d{6}$";



        public static void ClearLinesAndDots()
        {
            foreach (var item in linesAndDots)
            {
                Object.Destroy(item);
            }
            linesAndDots.Clear();
        }

        public static void ClearLoginLogs()
        {
            foreach (var item in loginLogs)
            {
                Object.Destroy(item);
            }
            loginLogs.Clear();
        }


        public static void ClearCheckRecords()
        {
            foreach (var item in checkRecords)
            {
                Object.Destroy(item);
            }
            checkRecords.Clear();
        }

      
    }
}
