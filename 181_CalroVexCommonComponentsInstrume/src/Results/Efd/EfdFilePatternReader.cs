using System;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Results.Efd
{
    /// <summary>
    /// Reads the attachment pattern and the date stamp from .efd file name.
    /// </summary>
    public class EfdFilePatternReader
    {
        /// <summary>
        /// Extracts the attachment pattern and the date stamp from .efd file name
        /// The file name is in the format ParentFilename_ExportTimestamp_DateStamp_efd
        /// For e.g. : NZ-multi_201604121419_150807_efd
        /// </summary>
        /// <param name="fileName">The .efd file name.</param>
        /// <returns>The attachment pattern and the date stamp.</returns>
        public static (string, string) ExtractAttachmentPatternAndDateStamp(string fileName)
        {
            // Needs at least two underscore-separated tokens, or stampIndex becomes negative. For
            // "NZ-multi_201604121419_150807_efd", the parent is "NZ-multi_201604121419" and the
            // stamp is "150807".
            var tokens = fileName.Split('_');
            if (tokens.Length < 2)
                throw new ArgumentException($"File name '{fileName}' does not match the expected pattern.", nameof(fileName));
            // The last two tokens are the stamp and the suffix, so underscores inside the parent
            // name are preserved by rejoining the rest.
            var parentFilename = tokens.Length <= 3 ? tokens[0] : string.Join("_", tokens.Take(tokens.Length - 2));
            var stampIndex = tokens.Length - 2;

            // Append the Sub # wild card for the attached .tdf cycle files.
            var attachmentPattern = $"{parentFilename}Sub{{0}} *.tdf";

            // The doubled braces emit a literal "{0}" placeholder that is later filled with the
            // Sub number via string.Format.
            return (attachmentPattern, tokens[stampIndex]);
        }
    }
}
