namespace CalroVex.Common.ReportViews.Classes.Util
{
    /// <summary>
    /// Reference list of serialization IDs used by the entities in this class library.
    /// </summary>
    public static class DefaultReportSerializationIds
    {
        #region Constants

        /// <summary>
        /// Report view settings.
        /// </summary>
        public const short ReportViewSettings = 9224;

        /// <summary>
        /// Report view presentation settings.
        /// </summary>
        public const short ReportViewPresentationSettings = 9225;

        /// <summary>
        /// Report view data settings.
        /// </summary>
        public const short ReportViewDataSettings = 9226;

        /// <summary>
        /// Report view data procedure settings.
        /// </summary>
        public const short ReportViewDataProcedureSettings = 9227;

        /// <summary>
        /// Report view and types.
        /// </summary>
        public const short ReportViewsAndTypes = 9228;

        /// <summary>
        /// Base definition for block.
        /// </summary>
        public const short ReportBlockDefinition = 9229;

        /// <summary>
        /// Block graph definition for block.
        /// </summary>
        public const short ReportBlockGraphDefinition = 9230;

        /// <summary>
        /// Table block definition for block.
        /// </summary>
        public const short ReportBlockTableDefinition = 9231;

        /// <summary>
        /// Field block definition for block.
        /// </summary>
        public const short ReportBlockFieldDefinition = 9232;

        /// <summary>
        /// All block definitions for the block.
        /// </summary>
        public const short ReportBlockDefinitions = 9233;

        /// <summary>
        /// Block table list definition for block.
        /// </summary>
        public const short ReportBlockTableListDefinition = 9234;

        /// <summary>
        /// Block image definition for block.
        /// </summary>
        public const short ReportBlockImageDefinition = 9235;

        /// <summary>
        /// The named block definition for the block.
        /// </summary>
        public const short ReportNamedBlockDefinition = 9236;

        /// <summary>
        /// The identified definition for the block.
        /// </summary>
        public const short ReportIdentifiedBlockDefinition = 9237;

        #endregion
    }
}
