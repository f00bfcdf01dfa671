namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    ///     Destinguishes different types of events that can get fired from a ResultsFile.
    /// </summary>
    public enum ResultsFileEventType
    {
        /// <summary>
        /// File event codes start at 8192, or 0x2000, apart from the document event codes at 12288.
        /// </summary>
        ZoneAdded                                                           = 8192,
        ZoneRemoved                                                         = 8193,
        NewGeometry                                                         = 8194,
    }
}
