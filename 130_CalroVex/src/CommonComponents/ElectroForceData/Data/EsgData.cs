/*
 * Mutable container for channel descriptions, row-wise sample data, experiment times, movers,
 * cycle counts and acquisition setup records. Every list property starts empty except Channels,
 * which stays null until assigned.
 */
using System.Collections.Generic;

using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class EsgData
{
    public List<DataChannel> Channels { get; set; }

    public List<List<double>> Data { get; set; } = [];

    public List<double> ExperimentTime { get; set; } = [];

    public List<string> Movers { get; set; } = [];

    public List<List<double>> CycleCounts { get; set; } = [];

    public WaveformData? WaveformData { get; set; }

    public DataAcqSetup DataAcqSetup { get; set; }

    public DataAcqSetupBlockWave DataAcqSetupBlockWave { get; set; }
}

public class DataChannel
{
    public string Name { get; set; }

    public string Unit { get; set; }
}
