// Stand-in for the backend server: the developer panel's log upload (Upload.ashx, served under /api/ like
// the rest) and the software update's packages, which baseConfig names once one is published.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        /// <summary>The logs uploaded, by account.</summary>
        public readonly Dictionary<string, string> Logs = new Dictionary<string, string>();

        readonly Dictionary<string, byte[]> packages = new Dictionary<string, byte[]>();

        void UpdateRoutes()
        {
            routes["POST Upload.ashx"] = UploadLog;
            routes["GET packages/"] = c => packages.TryGetValue(c.Path.Substring("packages/".Length), out var package) ? package : null;
        }

        /// <summary>Keeps the form's log file under its account; a log of no known account is refused.</summary>
        object UploadLog(Call c)
        {
            string account = c.Query["username"] ?? "";
            if (UserByAccount(account) == null) return Fail(10002, "账号不存在，日志未保存");
            Logs[account] = (Logs.TryGetValue(account, out var before) ? before : "") + FilePart(c.Text);
            return Ok();
        }

        /// <summary>The content of the "file" part of a multipart form (parts between boundary lines, headers, a blank line).</summary>
        static string FilePart(string form)
        {
            string boundary = form.Substring(0, Math.Max(0, form.IndexOf("\r\n")));
            foreach (var part in form.Split(boundary))
            {
                int start = part.IndexOf("\r\n\r\n");
                if (start > 0 && part.Substring(0, start).Contains("name=file")) return part.Substring(start + 4, part.Length - start - 6);
            }
            return "";
        }

        /// <summary>Publishes an update package as the admin panel does: baseConfig then names the next version,
        /// the MD5 (the package's own, or md5 as the admin typed it) and where to download the package.</summary>
        public void Publish(byte[] package, string md5 = null)
        {
            lock (data)
            {
                var config = (JObject)data["baseConfig"];
                int version = (int)config["version_pc"] + 1;
                packages[version + ".exe"] = package;
                config["version_pc"] = version;
                config["md5_x86"] = md5 ?? Convert.ToHexString(MD5.HashData(package));
                config["win_download"] = new JArray(Url + "packages/" + version + ".exe");
            }
        }
    }
}
