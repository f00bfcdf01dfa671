namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;
    
    /// <summary>
    /// Defines the possible keywords for <see cref="TriNamedDataFile.XDisplayPositions"/>.
    /// </summary>
    public static class XDisplayPosition
    {
        /// <summary>
        /// The namespace for the defined keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.XDisplayPosition";
        
        /// <summary>
        /// Explicit position value.
        /// </summary>
        public static readonly Keyword Explicit = Keyword.Intern(Namespace, "Explicit");

        /// <summary>
        /// Left.
        /// </summary>
        public static readonly Keyword Left = Keyword.Intern(Namespace, "Left");

        /// <summary>
        /// Center.
        /// </summary>
        public static readonly Keyword Center = Keyword.Intern(Namespace, "Center");

        /// <summary>
        /// Right.
        /// </summary>
        public static readonly Keyword Right = Keyword.Intern(Namespace, "Right");

        /// <summary>
        /// FullWidth.
        /// </summary>
        public static readonly Keyword FullWidth = Keyword.Intern(Namespace, "FullWidth");
    }
}
