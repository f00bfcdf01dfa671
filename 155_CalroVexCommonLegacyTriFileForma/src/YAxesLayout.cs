namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;
    
    /// <summary>
    /// Defines the possible keywords for <see cref="TriNamedDataFile.YAxesLayout"/>.
    /// </summary>
    public static class YAxesLayout
    {
        /// <summary>
        /// The namespace for the defined keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.YAxesLayout";
        
        /// <summary>
        /// All Y axes are drawn of the left.
        /// </summary>
        public static readonly Keyword AllOutside = Keyword.Intern(Namespace, "AllOutside");

        /// <summary>
        /// The first Y axis is on the left side and additional Y axes are drawn inside the container.
        /// </summary>
        public static readonly Keyword InsideAndOutside = Keyword.Intern(Namespace, "InsideAndOutside");
    }
}
