/*
 * One notice item: id, title, thumbnail path, content location and notice type.
 */
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class NoticeInfo
    {
        public int id;
        public string title;      // 标题
        public string titleImgurl;//缩略图路径
        public string contenturl; // 内容
        public NoticeType noticeType; //资讯类型
    }
}
