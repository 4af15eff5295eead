/*
 * Holds one message: id, send and receive times, read flag, title, body and sender.
 */
using System;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class MailInfo
    {
        public int id;
        public DateTime sendTime;       // 邮件发送时间
        public DateTime receiveTime;    // 邮件接受时间
        public bool readed;             // 是否读取
        public string title;            // 标题
        public string content;          // 内容
        public string sender;           // 发送者
    }
}
