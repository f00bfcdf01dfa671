namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    // Active Displacement state for controls
    public enum ADPanelMode
    {
        /// <summary>
        /// None is 0, the default, meaning no active displacement mode.
        /// </summary>
        None = 0,
        Torque,
        Force,
        Disp
    }

    // for Gui thread coherent startup
    public enum PutCalState
    {
        Init = 0,
        PutSettings,
        Serialize,
        Done,
        Timeout,
        Error
    }
}
