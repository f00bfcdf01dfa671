namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    /// <summary>
    /// What the user draws over a microscope image. The values are the item indexes of the
    /// overlay combo box, so their order matches that box.
    /// </summary>
    public enum MicroscopeDrawOverlay
    {
        None,
        Cursor,
        Line,
        Rectangle
    }
}
