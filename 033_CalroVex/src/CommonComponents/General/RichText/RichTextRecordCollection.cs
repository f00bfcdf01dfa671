using System.Collections.Generic;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// The records rich text was parsed into, in the order they were stored: the records of one
    /// line stand next to each other and line numbers only increase.
    /// </summary>
    public class RichTextRecordCollection : List<RichTextRecord>
    {
        /// <summary>
        /// The rotation angle the records were parsed for; Measure(records) measures with it.
        /// </summary>
        public int Angle { get; set; }
    }
}
