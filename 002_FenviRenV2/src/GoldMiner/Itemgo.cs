namespace GoldMiner
{
    /// <summary>The kind of an item in the mine (Item.SetItemGo sets its value and speed from it).</summary>
    public enum Itemgo
    {
        Rock,
        Gold1,
        Gold2,
        Gold3,
        Mouse,
        Diamond,
        Boom,
        None
    }
}
