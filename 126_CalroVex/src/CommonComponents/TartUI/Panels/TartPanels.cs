namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    internal interface ITartPanelPrint
    {
        /// <summary>
        /// Text for this panel when it is printed.
        /// </summary>
        string PrintString
        {
            get;
        }
    }

    // Used for Common compliance panel and aux panel
    internal enum commAngleState
    {
        UnInit = 0,
        Idle,
        Pos,
        Angle,
        Done,
        Apply
    };
}
