namespace sjjx_017
{
    /// <summary>
    /// The direction the E points; E3_017 and E_017 draw 1 to 4, so None is 0.
    /// </summary>
    public enum Arrow
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
