/*
 * Exposes experiment times and nested per-column lists of cycle counts, data values and integer
 * raw data.
 */
using System.Collections.Generic;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public interface ICycleData
    {
        List<double> ExperimentTime { get; }
        List<List<double>> CycleCounts { get; }
        List<List<double>> Data { get; }

        List<List<int>> RawData { get; }
    }
}
