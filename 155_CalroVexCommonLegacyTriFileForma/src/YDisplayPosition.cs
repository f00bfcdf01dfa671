namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;
    
    /// <summary>
    /// Defines the possible keywords for <see cref="TriNamedDataFile.YDisplayPositions"/>.
    /// </summary>
    public static class YDisplayPosition
    {
        /// <summary>
        /// The namespace for the defined keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.YDisplayPosition";
        
        /// <summary>
        /// Explicit position value.
        /// </summary>
        public static readonly Keyword Explicit = Keyword.Intern(Namespace, "Explicit");

        /// <summary>
        /// Top.
        /// </summary>
        public static readonly Keyword Top = Keyword.Intern(Namespace, "Top");

        /// <summary>
        /// Center.
        /// </summary>
        public static readonly Keyword Center = Keyword.Intern(Namespace, "Center");

        /// <summary>
        /// Bottom.
        /// </summary>
        public static readonly Keyword Bottom = Keyword.Intern(Namespace, "Bottom");
    }
}
