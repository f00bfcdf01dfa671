using System;

namespace CalroVex.Common.RenmeDor
{
    /// <summary>
    /// [Flags] enum: All (3) is OriginalText | Json and does not include Metadata (4).
    /// </summary>
    [Flags]
    public enum ParameterInformationExportMode
    {
        OriginalText = 1,
        Json = 2,
        All = 3,
        Metadata = 4,
        Lims = 8,
        Scalars = 16,
        DataExport = 32,
        Variables = 64,
    }
}
