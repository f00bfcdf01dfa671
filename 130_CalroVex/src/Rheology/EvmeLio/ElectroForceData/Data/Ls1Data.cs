/*
 * Carries one chunk of LS1 data with its setup. The appenders and cycle reader index it in
 * parallel: Data[i] holds the samples of Channels[i], CycleCounts[i] the counts of Movers[i], and
 * ExperimentTime holds one time per point.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class Ls1Data : ICycleData
{
    public string FilePath { get; set; }
    public List<List<double>> Data { get; set; } = new();
    /// <summary>
    /// Integer samples kept beside Data; the cycle reader stores the entry at each extreme Data
    /// value as that extreme's index.
    /// </summary>
    public List<List<int>> RawData { get; set; } = new();
    public List<DataChannel> Channels { get; set; }
    public List<double> ExperimentTime { get; set; } = new();
    public WaveformData WaveformData { get; set; }
    public DataAcqSetup DataAcqSetup { get; set; }
    public bool IsBlockWaveform { get; set; } = false;
    public List<string> Movers { get; set; } = new();
    public List<List<double>> CycleCounts { get; set; } = new();
    public List<(BlockSetup, DataAcqSetupBlockWave)> BlockWaveformSettings { get; set; }
    public Specimen Specimen { get; set; }
    public MonotonicTest MonotonicTest { get; set; } = null;
    public Ls1TestType? TestType { get; set; } = null;
    public int StepIndex { get; set; } = 0;
    public int StepId { get; set; } = 0;
    public DateTime RunDateTime { get; set; }
    public ulong? EstimatedFileSize { get; set; } = null;
}
