namespace QCFramework
{
    /// <summary>
    /// Picks the image pair of a QC menu button.
    /// </summary>
    public enum QCMenuButtonType
    {
        INFO,
        SETTINGS,
        SIGNALS
    }
}
