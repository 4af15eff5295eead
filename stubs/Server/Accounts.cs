// Stand-in for the backend server: accounts, sign-in, password recovery, the device and licence
// endpoints (which always refuse), and the per-user base data (config, case, plans).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        /// <summary>The SMS codes sent, by phone number (what the user would read on the phone).</summary>
        public readonly Dictionary<string, string> SentCodes = new Dictionary<string, string>();

        readonly Dictionary<string, int> loginsToday = new Dictionary<string, int>();
        readonly Random random = new Random();

        void AccountRoutes()
        {
            // licence, activation and device binding: always refused
            routes["GET checkVersion"] = c => Fail(10001, "设备未激活");
            routes["GET getHospitalByDevice"] = c => Fail(10001, "设备未绑定");
            routes["GET validateDevice"] = c => Fail(10001, "设备未激活");
            routes["POST bindingDevice"] = c => Fail(10001, "激活失败：卡号或卡密无效");

            routes["GET baseConfig"] = c => data["baseConfig"];
            routes["GET lp/baseConfig"] = c => data["baseConfig"];
            routes["PUT deviceInfo"] = c => { List("devices").Add(c.Body); return Ok(); };
            routes["POST clientLog"] = c => { c.Body["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); List("clientLogs").Add(c.Body); return Ok(); };
            routes["GET caseInfo"] = c => Ok("content", UserById(c.Query["userId"])?["case"] is JObject found ? found : new JObject());
            routes["GET treatPlanByUser"] = c => c.User == null ? Fail(10003, "请先登录") : Ok("content", Plans(c.User));
            routes["POST login_20240220"] = SignIn;
            routes["GET code/mobileValidCode/"] = SendCode;
            routes["POST findPass"] = ResetPassword;
            routes["GET checkPhoneIsExit"] = c => data["users"].Any(u => (string)u["mobile"] == c.Query["mobile"]) ? Fail(10001, "该手机已经注册") : Ok();
            routes["GET avatar/"] = c => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "avatar.png"));
        }

        static string Md5(string text) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));

        JObject UserByAccount(string account) => data["users"].Children<JObject>().FirstOrDefault(u => (string)u["email"] == account);

        JArray Plans(JObject user) =>
            new JArray(user["treatPlan"].Children<JObject>().Select(p => { var plan = (JObject)p.DeepClone(); plan["userId"] = user["id"]; return plan; }));

        object SignIn(Call c)
        {
            var user = UserByAccount((string)c.Body["email"]);
            if (user == null) return Fail(10002, "账号不存在");
            if ((string)user["password"] != (string)c.Body["password"]) return Fail(10002, "密码错误");

            string day = user["id"] + " " + DateTime.Today.ToString("yyyy-MM-dd");
            loginsToday[day] = loginsToday.TryGetValue(day, out int count) ? count + 1 : 1;
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            var profile = new JObject();
            foreach (var field in new[] { "email", "userName", "sex", "age", "idNumber", "address", "userTypeContent", "applyLifelongUserStatus" })
                profile[field] = user[field];
            profile["imgUrl"] = Url + "avatar/" + user["id"];
            return Ok("content", new JObject
            {
                ["token"] = token,
                ["userId"] = user["id"],
                ["user"] = profile,
                ["available"] = user["available"],
                ["haveCaseInfo"] = user["case"] is JObject ? 1 : 0,
                ["haveTreatPlan"] = user["treatPlan"].Any() ? 1 : 0,
                ["loginCount"] = loginsToday[day],
                ["expirationDays"] = user["expirationDays"],
                ["todayFinishCount"] = List("finishedSessions").Count(f => (string)f["userId"] == (string)user["id"] && (string)f["date"] == DateTime.Today.ToString("yyyy-MM-dd")),
                ["maxPalyCount"] = user["maxPalyCount"],
                ["treatPlanList"] = Plans(user),
            });
        }

        /// <summary>code/mobileValidCode/{phone}/{num}?account=: sends a six-digit code to the account's phone.</summary>
        object SendCode(Call c)
        {
            string phone = c.Path.Split('/')[2];
            var user = UserByAccount(c.Query["account"]);
            if (user == null || (string)user["mobile"] != phone) return Fail(10004, "手机号与账号不匹配");
            SentCodes[phone] = random.Next(0, 1000000).ToString("D6");
            Console.WriteLine("SMS to " + phone + ": " + SentCodes[phone]);
            return Ok();
        }

        object ResetPassword(Call c)
        {
            string phone = (string)c.Body["mobile"];
            var user = UserByAccount((string)c.Body["userName"]);
            if (user == null || (string)user["mobile"] != phone) return Fail(10004, "手机号与账号不匹配");
            if (!SentCodes.TryGetValue(phone, out string code) || code != (string)c.Body["code"]) return Fail(10005, "验证码错误");
            if ((string)c.Body["password"] != (string)c.Body["confirmPassword"]) return Fail(10006, "两次密码输入不相同");
            user["password"] = Md5((string)c.Body["password"]);
            SentCodes.Remove(phone);
            return Ok();
        }
    }
}
