namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Used to identify Leopard generation display panels
    /// </summary>
    public enum DisplayPanelTypes
    {
        /// <summary>
        /// Unknown is -1, so 0 remains a real panel.
        /// </summary>
        Unknown = -1,
        HannStar = 0,
        TianmaV2andV3 = 1,
        Invalid = Unknown,
    }
}
