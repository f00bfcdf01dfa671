namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Notification codes of the LS1 results files, following the LS1 codes 50010-50023.
    /// </summary>
    internal static class Notifications
    {
        internal enum Ids : ushort
        {
            /// <summary>The backing data file of a results file cannot be found.</summary>
            RheologyFileFormatFileNotFound = 50024,

            /// <summary>The backing data file of a results file cannot be read.</summary>
            RheologyFileFormatInvalidFile = 50025,
        }
    }
}
