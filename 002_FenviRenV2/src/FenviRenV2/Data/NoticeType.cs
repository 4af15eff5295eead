namespace FenviRenV2.Data
{
    /// <summary>Kind of a news item (NoticeInfo.noticeType); no kind is named in the code.</summary>
    public enum NoticeType
    {
    }
}
