/*
 * Carries a result code with message, sub-code, solution text and extra data.
 */
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class ErrorCode
    {
        public int code;
        public string msg;
        public string sub_code;
        public string sub_msg;
        public string solution;
        public object externData;
        /// <summary>
        /// Builds the success result, code 10000.
        /// </summary>
        public static ErrorCode GetSuccess()
        {
            ErrorCode ec = new ErrorCode();

            ec.code = 10000;
            ec.msg = "成功";

            return ec;
        }
    }
}
