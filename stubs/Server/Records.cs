// Stand-in for the backend server: the game and check records that the program posts after a
// training or a check, kept in memory, and what it reads back from them.
using System;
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
    }
}
