namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// Defines general constants for CalroVex.Common.LegacyTriFileFormat.Contracts.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The namespace of CalroVex.Common.LegacyTriFileFormat.Contracts.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts";
    }
}
