/*
 * Reports the last rotational mapping (geometry, time, iterations, type) with a StateChanged
 * event, a settable prompt suppressor and a per-geometry last mapping date.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IRotationalMappingState
    {
        event EventHandler StateChanged;

        bool ForceNoMappingPrompt { get; set; }
        string LastMappingGeometry { get; }
        DateTime LastMappingTime { get; }
        int NumberOfIterations { get; }
        BearingMappingType LastMappingType { get; }

        DateTime GetLastMappingDateDhr(CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry);
    }
}
