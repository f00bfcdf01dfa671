namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// The AutoPilot (scripting) state the application reads: whether AutoPilot and AutoPilot
    /// Python are enabled for the session's instrument type. Refresh reads them again after the
    /// option keys change.
    /// </summary>
    public interface IAutoPilotSettings
    {
        bool AutoPilotEnabled { get; }
        bool AutoPilotKeyEnabled { get; }
        bool AutoPilotPython { get; }
        string InstrumentTypeStr { get; set; }
        void Refresh();
    }
}
