using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{ 
    /// <summary>
    /// Links a zone's position in the instrument stream to the results zone built for it, together
    /// with its point layout (Formats) and wave type.
    /// </summary>
    internal struct Zone
    {
        public readonly int IndexInFile;

        public readonly int ResultsZoneIndex;

        public readonly ushort Opt;

        public readonly PointWaveType WaveType;

        // this is an immutable field, so sharing with ResultsZone is fine.
        // and it makes the named data grids for a zone possible when its created
        public readonly IReadOnlyList<ZonePointValueMetadata> Formats;

        public readonly IResultsZone ResultsZone;

        // this was added for the One-Switch Procedure to dump spurious
        // zones created in the early part of the procedure as part
        // of instrument procedure setup.
        public readonly bool HideResultsZoneFromUserUntilFinishedLoading;

        /// <summary>
        /// Formats is stored by reference, not copied. It must not be changed after construction,
        /// because ResultsZone may share it.
        /// </summary>
        public Zone(int indexInFile,
                    int resultsZoneIndex,
                    ushort opt,
                    PointWaveType waveType,
                    IReadOnlyList<ZonePointValueMetadata> formats,
                    IResultsZone resultsZone,
                    bool hideResultsZoneFromUserUntilFinishedLoading)
        {
            this.IndexInFile = indexInFile;
            this.ResultsZoneIndex = resultsZoneIndex;
            this.Opt = opt;
            this.WaveType = waveType;
            this.Formats = formats;
            this.ResultsZone = resultsZone;
            this.HideResultsZoneFromUserUntilFinishedLoading = hideResultsZoneFromUserUntilFinishedLoading;
        }
    }
}
