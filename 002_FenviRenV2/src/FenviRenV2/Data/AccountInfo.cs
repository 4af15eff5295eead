/*
 * Holds the signed-in account as static fields, one account for the whole program. Main reads
 * Account when uploading logs.
 */
using XLua;

namespace FenviRenV2.Data
{
    public class AccountInfo
    {
        public static int id;

        public static string Account;

        public static string Name;

        public static string address;

        public static int age;

        public static int sex;

        public static string id_number;

        public static int status;

        public static string LoginToken;

        public static int BalanceStatus;

        public static string ImageUrl;

        public static string userTypeContent;
    }
}
