using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC reference pans response
    /// </summary>
    public class DscReferencePansResponse
    {
        public bool Success { get; set; }
        public DscReferencePansData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC reference pans data
    /// </summary>
    public class DscReferencePansData
    {
        /// <summary>
        /// Starts empty, so an instrument with no configured pans returns an empty array rather
        /// than null.
        /// </summary>
        public List<DscReferencePanEntry> Pans { get; set; } = new List<DscReferencePanEntry>();

        // Parameterless constructor for deserialization
        public DscReferencePansData()
        {
        }
    }

    /// <summary>
    /// Individual DSC reference pan entry
    /// </summary>
    public class DscReferencePanEntry
    {
        public int PanNumber { get; set; }
        public int TrayPosition { get; set; }
        public string PanType { get; set; }
        /// <summary>
        /// Mass values are nullable. Each unit string travels beside its own mass and is not
        /// converted here.
        /// </summary>
        public double? ReferenceMass { get; set; }
        public string ReferenceMassUnits { get; set; }
        public double? PanMass { get; set; }
        public string PanMassUnits { get; set; }

        // Parameterless constructor for deserialization
        public DscReferencePanEntry()
        {
        }
    }
}
