using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// SDT reference pans response
    /// </summary>
    public class SdtReferencePansResponse
    {
        public bool Success { get; set; }
        public SdtReferencePansTableData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// SDT reference pans table data
    /// </summary>
    public class SdtReferencePansTableData
    {
        /// <summary>
        /// Starts empty, so a table with no rows serializes as [].
        /// </summary>
        public List<SdtReferencePanTableEntry> Pans { get; set; } = new List<SdtReferencePanTableEntry>();

        // Parameterless constructor for deserialization
        public SdtReferencePansTableData()
        {
        }
    }

    /// <summary>
    /// Individual SDT reference pan table row.
    /// Matches TRIOS OLE SDT reference pans table columns: PanNumber, ReferencePanNumber, PanType.
    /// </summary>
    public class SdtReferencePanTableEntry
    {
        /// <summary>Pan Number column — current measurement pan sequence.</summary>
        public int PanNumber { get; set; }

        /// <summary>Tray position used as reference for this measurement pan (Reference Pan Number column).</summary>
        public int TrayPosition { get; set; }

        /// <summary>Pan type description (e.g. "Concave lid + Pan").</summary>
        public string PanType { get; set; }

        // Parameterless constructor for deserialization
        public SdtReferencePanTableEntry()
        {
        }
    }
}
