namespace GoldMiner
{
    /// <summary>The hook's phase: swinging, reaching out, pulling back.</summary>
    public enum State
    {
        Rock,
        Stretch,
        Shorten
    }
}
