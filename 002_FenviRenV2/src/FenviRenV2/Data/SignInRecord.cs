/*
 * One sign-in: login time, platform, OS and IP, all kept as strings.
 */
namespace FenviRenV2.Data
{
    public class SignInRecord
    {
        public string loginTime;
        public string platform;
        public string os;
        public string ip;
    }
}
