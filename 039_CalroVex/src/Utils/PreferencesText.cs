namespace CalroVex.Utils
{
    /// <summary>
    /// Section and entry names of the user preferences (IPreferences user settings): each is
    /// the name it is stored under.
    /// </summary>
    public static class PreferencesText
    {
        // Sections, one for each kind of document, plus the most recently used list.
        public const string ResultsDocuments = "ResultsDocuments";
        public const string ReportDocuments = "ReportDocuments";
        public const string ScriptDocuments = "ScriptDocuments";
        public const string PDFDocuments = "PDFDocuments";
        public const string Procedures = "Procedures";
        public const string Geometries = "Geometries";
        public const string Script = "Script";
        public const string MRU = "MRU";

        // Entries within a section.
        public const string Directory = "Directory";
        public const string FilterIndex = "FilterIndex";
        public const string FullTextExportFolder = "FullTextExportFolder";
        public const string FullTextExportUseOriginalFolder = "FullTextExportUseOriginalFolder";
    }
}
