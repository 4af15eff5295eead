/*
 * String extension helpers: JSON decoding to a Hashtable, integer parsing, colon replacement, MD5
 * hex digests, and format checks for phone, ID card, postal code, email, password and user name.
 * The converters catch errors and return a fallback of null, 0 or an empty string. The regex
 * checks throw on null input.
 */
using LitJson;
using System.Collections;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System;
namespace FenviRenV2.Tool.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Gives null for null or empty input, for text the decoder rejects, and for a decoded
        /// value that is not a Hashtable.
        /// </summary>
        public static Hashtable ToHashtble(this string str)
        {
            try
            {
                
                if (str == null || str == "")
                {
                    return null;
                }
                return JSON.jsonDecode(str) as Hashtable;
            }
            catch (Exception e)
            {

                return null;
            }
            }

        /// <summary>
        /// Null, empty, non-numeric and out-of-range text all give 0, the same as a real zero.
        /// </summary>
        public static int ToInt(this string str)
        {
            try
            {

                if (str == null || str == "")
                {
                    return 0;
                }
               
                return int.Parse(str);

            }
            catch (Exception e)
            {

                return 0;
            }
          
        }
        public static string Totable(this string str)
        {
            try
            {

                if (str == null || str == "")
                {
                    return "";
                }
                return str.Replace(':', '=');

            }
            catch (Exception e)
            {

                return "";
            }
        }
        /// <summary>
        /// Hashes the gb2312 bytes of the input and writes each byte as two lower-case hex digits.
        /// bit 16 keeps the 16 characters from position 8, bit 32 keeps all 32, and any other value
        /// gives an empty string.
        /// </summary>
        public static string MD5Encrypt(this string password, int bit)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(System.Text.Encoding.GetEncoding("gb2312").GetBytes(password));
            System.Text.StringBuilder ret = new System.Text.StringBuilder();
            foreach (byte b in hash)
            {
                ret.Append(b.ToString("x2"));
            }
            if (bit == 16)
            {
                return ret.ToString().Substring(8, 16);
            }
            else if (bit == 32)
            {
                return ret.ToString();
            }
            return string.Empty;
        }
        public static bool IsTelephone(this string input)
        {
            // Accepts exactly 11 digits whose first two are 13 to 19, with no spaces or prefix.
            return Regex.IsMatch(input, @"^(13|14|15|16|18|19|17)\d{9}$");
        }
        public static bool IsIDCard(this string idCardNumber)
        {
            string idCard = idCardNumber;
            bool matchVal = true;
            try
            {
                if (idCard.Length != 18)
                {
                    return false;
                }
                long n = 0;

                // The first 17 characters must be digits with a value of at least 10^16, which
                // rules out a leading zero. The whole string must parse once x or X is read as 0,
                // so only the last character may be a letter.
                if (long.TryParse(idCard.Remove(17), out n) == false
                    || n < Math.Pow(10, 16)
                    || long.TryParse(idCard.Replace('x', '0').Replace('X', '0'), out n) == false)
                {
                    return false;//数字验证
                }
                string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
                // The prefix is two digits and every listed code is two digits between x
                // separators, so only an exact code matches.
                if (address.IndexOf(idCard.Remove(2)) == -1)
                {
                    return false;//省份验证
                }
                // Characters 7 to 14 are read as yyyyMMdd with dashes inserted: 19900101 becomes
                // 1990-01-01.
                string birth = idCard.Substring(6, 8).Insert(6, "-").Insert(4, "-");
                DateTime time = new DateTime();
                if (DateTime.TryParse(birth, out time) == false)
                {
                    return false;//生日验证
                }
                string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
                string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
                char[] Ai = idCard.Remove(17).ToCharArray();
                int sum = 0;
                for (int i = 0; i < 17; i++)
                {
                    // Weighted sum of the first 17 digits; its remainder mod 11 picks the expected
                    // last character, compared after ToLower.
                    sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
                }
                int remainder = -1;
                // remainder is sum mod 11, always 0 to 10, so it indexes arrVarifyCode safely.
                Math.DivRem(sum, 11, out remainder);
                if (arrVarifyCode[remainder] != idCard.Substring(17, 1).ToLower())
                {
                    return false;//校验码验证
                }
                return true;//符合GB11643-1999标准

            }
            catch (Exception e)
            {
                matchVal = false;
            }
            return matchVal;
        }
        public static bool IsPostalcode(this string str)
        {
            return Regex.IsMatch(str, @"^\d{6}$", RegexOptions.IgnoreCase);
        }
        public static bool IsEmail(this string str)
        {
            return Regex.IsMatch(str, @"^([A-Za-z0-9_\-\.])+\@([A-Za-z0-9_\-\.])+\.([A-Za-z]{2,4})$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 判断密码是否符合要求
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsPassword(this string str)
        {
            // Only the length is checked: six or more characters of any kind pass.
            if(str.Length >= 6)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断用户名是否符合要求
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsUserName(this string str)
        {
            return Regex.IsMatch(str, @"^[a-zA-Z0-9_-]{4,32}$", RegexOptions.IgnoreCase);
        }
    }
}
