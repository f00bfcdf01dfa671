using System.Collections.Generic;

namespace CalroVex.CommonComponents.General
{
    public interface IHasMetadata
    {
        /// <summary>
        /// Metadata is keyed by the entry names defined in MetadataEntries.
        /// </summary>
        Dictionary<string, string> Metadata { get; }

        /// <summary>
        ///   Holds all of the metadata in a tuple: Original keyword, and Display text
        /// </summary>
        Dictionary<string, string> MetadataDisplayText { get; }

        /// <summary>
        /// MetadataEx holds values of any type, unlike the string-only dictionaries.
        /// </summary>
        Dictionary<string, object> MetadataEx { get; }
    }
}
