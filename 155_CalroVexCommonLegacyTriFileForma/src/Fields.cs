namespace CalroVex.Common.LegacyTriFileFormat
{
    public static partial class Fields
    {
        /// <summary>
        /// Changing this string breaks reading files saved with the old contracts.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts";
    }
}
