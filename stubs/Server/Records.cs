// Stand-in for the backend server: the game and check records that the program posts after a
// training or a check, kept in memory, and what it reads back from them.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        void RecordsRoutes()
        {
            routes["POST gameRecord2023"] = c => Keep("gameRecords", c.Body);
            routes["POST checkRecord2023"] = c => Keep("checkRecords", c.Body);
            // the check-only edition posts under the account name that its deep link carries
            routes["POST checkRecordAdmin"] = c => Keep("checkRecords", c.Body);
            routes["GET checkRecordByUser"] = LastCheck;
            routes["GET checkRecord"] = c => Page(Records("checkRecords", c), c);
            routes["GET gameRecord"] = c => Page(Records("gameRecords", c), c);
            routes["POST checkRecordReport"] = Report;
        }

        /// <summary>Stores a posted record under its user's id, with an id of its own.</summary>
        JObject Keep(string list, JObject record)
        {
            var user = UserByAccount((string)record["userId"]) ?? UserById(record["userId"]);
            if (user == null) return Fail(10007, "用户不存在");
            record["userId"] = user["id"];
            record["id"] = List(list).Count + 1;
            List(list).Add(record);
            return Ok("content", record["id"]);
        }

        /// <summary>The records of the query's user in a list, in the order posted.</summary>
        JObject[] Records(string list, Call c) =>
            List(list).Children<JObject>().Where(r => (string)r["userId"] == c.Query["userId"]).ToArray();

        /// <summary>checkRecordByUser?userId=&amp;checkName=: the user's last check of that kind.</summary>
        object LastCheck(Call c)
        {
            var last = Records("checkRecords", c).LastOrDefault(r => (string)r["checkName"] == c.Query["checkName"]);
            return last == null ? Fail(10008, "检查记录为空") : Ok("content", last);
        }

        /// <summary>One page (page, pageSize) of the records, newest first, and their total.</summary>
        static JObject Page(JObject[] records, Call c)
        {
            int page = int.Parse(c.Query["page"] ?? "1"), size = int.Parse(c.Query["pageSize"] ?? "12");
            return Ok("content", new JObject
            {
                ["total"] = records.Length,
                ["data"] = new JArray(records.Reverse().Skip((page - 1) * size).Take(size)),
            });
        }

        /// <summary>
        /// checkRecordReport {userId, loginTime}: the report of one check session, from the checks posted
        /// with that login time; each part holds what its check posted (';' fields of the details).
        /// </summary>
        object Report(Call c)
        {
            var session = List("checkRecords").Children<JObject>()
                .Where(r => (string)r["userId"] == (string)c.Body["userId"] && (string)r["loginTime"] == (string)c.Body["loginTime"]).ToArray();
            if (session.Length == 0) return Fail(10008, "检查记录为空");
            JObject Check(string name) => session.LastOrDefault(r => (string)r["checkName"] == name);
            string Part(JObject check, string field, char by, int i) =>
                ((string)check[field] ?? "").Split(by).ElementAtOrDefault(i);
            var report = Ok();
            if (Check("simultaneousvisioncheck") is JObject s)
                report["simultaneousResult"] = new JObject { ["skd_1"] = s["checkResult"], ["skd_2"] = s["details"], ["skd_3"] = s["remark"] };
            if (Check("fusioncheck") is JObject f)
                report["fusionResult"] = new JObject { ["fc_1"] = Part(f, "details", ';', 0), ["fk_1"] = Part(f, "details", ';', 1), ["fc_2"] = Part(f, "details", ';', 2), ["fk_2"] = Part(f, "details", ';', 3) };
            if (Check("stereopsischeck") is JObject t)
            {
                report["stereoDegree"] = t["checkResult"];
                report["stereoscopicResult"] = new JObject { ["v_1"] = Part(t, "details", ';', 0), ["v_2"] = Part(t, "details", ';', 1) };
            }
            // the contrast-sensitivity curve: remark "right;left", each eye "value|frequency,..."
            if (Check("CSFcheck") is JObject g && ((string)g["remark"] ?? "").Contains(';'))
            {
                float[] Column(int eye, int column) => Part(g, "remark", ';', eye).Split(',').Select(p => float.Parse(p.Split('|')[column], CultureInfo.InvariantCulture)).ToArray();
                report["visionResult"] = new JObject { ["right"] = new JArray(Column(0, 0)), ["left"] = new JArray(Column(1, 0)), ["standardList"] = new JArray(Column(0, 1)) };
            }
            return report;
        }
    }
}
