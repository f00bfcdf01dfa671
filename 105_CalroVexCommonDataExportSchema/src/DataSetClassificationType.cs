/*
 * Lists the allowed data set classification ids as string constants and pairs each one with
 * readable description text in a read-only lookup.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
    public static class DataSetClassificationType
    {
        /// <summary>
        /// These ids are plain strings, matching the string type of DataSetClassification.Id; the
        /// same constants serve as keys in DescriptionById.
        /// </summary>
        public const string ExternalFileFormat = "ExternalFileFormat";
        public const string Transformed = "Transformed";
        public const string NoProvenanceAvailable = "NoProvenanceAvailable";
        public const string Unmodified = "Unmodified";
        public const string Latest = "Latest";

        /// <summary>
        /// Arguments alternate id then description; each of the five constants above appears once
        /// as a key, and any other string has no entry.
        /// </summary>
        public static readonly IImmutableDictionary<string, string> DescriptionById =
            ImmutableDictionary<string, string>.Create(
                ExternalFileFormat, "Data sourced from an external file",
                Transformed, "Data resulting from a transformation where the source data may not be fully original",
                NoProvenanceAvailable, "Data sourced from an old version of TRIOS with no record of provenance",
                Unmodified, "Data from the original experiment",
                Latest, "Data may include user edits from transformation, visualization, and analysis");
    }
}
