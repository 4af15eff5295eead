// Stand-in for the backend server: what the lobby reaches — the usage-day check (always refused),
// the re-check rule, the plan's progress, and the version notes.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        void LobbyRoutes()
        {
            routes["POST reduceDays2023"] = c => Fail(10001, "提示：剩余训练天数不足，请联系训练师充值");
            routes["GET checkIsNeedReCheck"] = NeedsCheck;
            routes["POST newUpdateTreatInfo"] = UpdatePlan;
            routes["GET versionInfoLog"] = c => Ok("content", new JObject { ["data"] = new JArray(data["versionInfoLog"].Take(int.Parse(c.Query["count"] ?? "10"))) });
        }

        /// <summary>A check of the type is due when the user has none within the base config's inspection cycle (days).</summary>
        object NeedsCheck(Call c)
        {
            if (c.User == null) return Fail(10003, "请先登录");
            var since = DateTime.Now.AddDays(-(int)data["baseConfig"]["onlineInspectionCycle"]);
            bool due = !List("checkRecords").Any(r => (string)r["userId"] == (string)c.User["id"] && (string)r["type"] == c.Query["type"]
                && DateTime.Parse((string)r["logoutTime"]) > since);
            return new JObject { ["code"] = 10000, ["msg"] = due ? "提示：请先完成检查，再进行训练" : "成功", ["content"] = due };
        }

        /// <summary>newUpdateTreatInfo: the time left and completion of the user's plan for a project.</summary>
        object UpdatePlan(Call c)
        {
            if (c.User == null) return Fail(10003, "请先登录");
            var plan = c.User["treatPlan"].Children<JObject>().FirstOrDefault(p => (string)p["project"]["id"] == (string)c.Body["projectId"]);
            if (plan == null) return Fail(10007, "没有该训练方案");
            plan["treatTime"] = Math.Max(0, (int)Math.Round((double)c.Body["treatTime"]));
            plan["eyeCompletedStatus"] = c.Body["eyeCompletedStatus"];
            plan["completed"] = c.Body["completed"];
            // a session ends when every plan is completed: it counts for today and the plans start over
            if (c.User["treatPlan"].All(p => (bool)p["completed"]))
            {
                List("finishedSessions").Add(new JObject { ["userId"] = c.User["id"], ["date"] = DateTime.Today.ToString("yyyy-MM-dd") });
                foreach (var p in c.User["treatPlan"]) { p["completed"] = false; p["treatTime"] = 0; p["eyeCompletedStatus"] = 0; }
            }
            return Ok();
        }
    }
}
