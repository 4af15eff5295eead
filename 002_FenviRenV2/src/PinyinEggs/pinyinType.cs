namespace PinyinEggs
{
    /// <summary>
    /// The pinyin that the eggs carry, by group: single finals, initials, whole syllables.
    /// RotateBattery.AddQue queues each group up to, not including, its last member (e, tt, zhe).
    /// </summary>
    public enum pinyinType
    {
        //单韵母
        a, o, e,
        //声母
        b, p, m, f, d, t, n, l, g, k, h, j, q, x, zh, ch, sh, r, z, c, s, y, w, tt,
        //音节
        ya, ye, yi, yu, wa, wo, wu, zhi, chi, shi, ri, zi, ci, si, zhe
    }
}
