namespace CalroVex.CommonComponents.General.RichText
{
    #region Public Enums

    /// <summary>  
    /// Enum for the ValueExpected property on keyword/value found lists passed to the RichText keywords.
    /// </summary>
    public enum ValueExpected
    {
        /// <summary> 
        /// Property and value pairs will be included.
        /// </summary>
        Yes = 1,

        /// <summary> 
        /// Only properties will be put in the list.
        /// </summary>
        No = 0
    }

    /// <summary>  
    /// IncludeFormatting enum.
    /// </summary>
    /// <remarks>  
    /// Used in the RtfToolkit.Element.AddLine() method to determine if formatting characters should be embedded.
    /// Embedding the formatting characters will allow the use of the AddFormattedText and other methods that format the current
    /// paragraph. Warning, embedding the formatting characters may cause side effects if your output is sent to a text file.
    /// </remarks>
    public enum IncludeFormatting
    {
        /// <summary> 
        /// Formatting characters will be embedded (default).
        /// </summary>
        Yes = 1,

        /// <summary> 
        /// Formatting characters will NOT be embedded.
        /// </summary>
        No = 0
    }

    /// <summary>  
    /// Used to add or skip the AddInitialBlackEntry prior to adding logos.
    /// </summary>
    public enum AddInitialBlackEntry
    {
        /// <summary> 
        /// Add Initial black entry (default).
        /// </summary>
        Yes = 1,

        /// <summary> 
        /// Do not add Initial black entry.
        /// </summary>
        No = 0,
        // Members the main program's callers use.
        DoAdd = 1000,
    }

    /// <summary>  
    /// The type of picture loaded into our RtfToolkit.Picture object. 
    /// </summary>

    public enum PictureType
    {
        /// <summary> 
        /// File unknown.
        /// </summary>
        Unknown = 0,

        /// <summary> 
        /// Bitmap.
        /// </summary>
        DeviceDependentBitmap,

        /// <summary> 
        /// Picture (.png) file.
        /// </summary>
        DeviceIndependentBitmap,

        /// <summary> 
        /// CalroVex custom encoded (.wmf) file.
        /// </summary>
        TASymbol
    }

    ///<summary>
    ///State of the RichText object.
    ///</summary>
    [System.Flags]
    public enum RichTextProcessingStates
    {
        /// <summary> 
        /// No state.
        /// </summary>
        None = 0,
        /// <summary> 
        /// ColorInitializing.
        /// </summary>
        ColorInitializing = 0x0001,
        /// <summary> 
        /// FontInitializing.
        /// </summary>
        FontInitializing = 0x0002,
        /// <summary> 
        /// SettingUpPicture.
        /// </summary>
        SettingUpPicture = 0x0004,
        /// <summary> 
        /// Printing.
        /// </summary>
        Printing = 0x10000,
        /// <summary> 
        /// Only the overall range of the text is calculated.
        /// </summary>
        CalculateOverallRangeOnly = 0x0008,
        /// <summary> 
        /// Only the line numbers are stored.
        /// </summary>
        StoreLineNumberOnly = 0x0010,
        /// <summary> 
        /// The plain text is extracted.
        /// </summary>
        ExtractRawString = 0x0020,
        /// <summary> 
        /// The text is measured for a small state button.
        /// </summary>
        SmallStateButton = 0x0040
    }

    #endregion
}
