namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
    /// <summary>
    /// Kind of master program the touchscreen is told about (values of our own choosing).
    /// </summary>
    public enum MasterType
    {
        DesktopApp = 0,
        WebApp = 1,
    }
}
