namespace CustomControl
{
    /// <summary>
    /// Scale a run-state control belongs to.
    /// </summary>
    public enum ScaleType
    {
        M
    }
}
