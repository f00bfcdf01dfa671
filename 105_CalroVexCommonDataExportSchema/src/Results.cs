/*
 * Defines the Original and Processed keywords under the Results namespace; they are bare keywords
 * rather than typed fields.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class Results
    {
        public const string Namespace = "Results";
        public static readonly Keyword Original = Keyword.Intern(Results.Namespace, "Original");
        public static readonly Keyword Processed = Keyword.Intern(Results.Namespace, "Processed");
    }
}
