/*
 * Names the kinds of results log entries as Keyword values, each interned from the shared
 * Namespace and a name that matches its field.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Results log item type.
    /// </summary>
    public static class ResultsLogItemType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ResultsLogItemType";

        public static readonly Keyword Debug = Keyword.Intern(Namespace, "Debug");
        public static readonly Keyword DataChange = Keyword.Intern(Namespace, "DataChange");
        /// <summary>
        /// ReportElementType also has Analysis under another namespace string, so the two are
        /// interned from different pairs.
        /// </summary>
        public static readonly Keyword Analysis = Keyword.Intern(Namespace, "Analysis");
        public static readonly Keyword Information = Keyword.Intern(Namespace, "Information");
        public static readonly Keyword Note = Keyword.Intern(Namespace, "Note");
    }
}
