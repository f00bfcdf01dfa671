using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Wrapper class that contains the wave form data and the specimen data
    /// </summary>
    public class ApexTestSetup: IPvSetupData
    {
        /// <summary>
        /// Gets or sets the test type.
        /// </summary>
        /// <value>
        /// The test type.
        /// </value>
        public Ls1TestType TestType { get; set; }

        /// <summary>
        /// Gets or sets the name of the FX file.
        /// </summary>
        /// <value>
        /// The name of the FX file.
        /// </value>
        public string FilePath { get; set; }

        /// <summary>
        /// Maximum expected size of resultant file.  Can be zero if it's indeterminate.
        /// </summary>
        public ulong? EstimatedFileSize { get; set; }

        /// <summary>
        /// Gets or sets the specimen.  Null when MonotonicTest is not normal.
        /// </summary>
        /// <value>
        /// The specimen.
        /// </value>
        public Specimen Specimen { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is block waveform.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is block waveform; otherwise, <c>false</c>.
        /// </value>
        public bool IsBlockWaveform { get; set; }

        /// <summary>
        /// Monotonic test settings.  Null when IsBlockWaveform is true.
        /// </summary>
        public MonotonicTest MonotonicTest { get; set; }

        /// <summary>
        /// Waveform settings.  Null when IsBlockWaveform is false.
        /// </summary>
        public WaveformData WaveformData { get; set; }

        /// <summary>
        /// Gets or sets the block sine wave settings.
        /// </summary>
        /// <value>
        /// The block sine wave settings.
        /// </value>
        public List<(BlockSetup BlockSetup, DataAcqSetupBlockWave DataAcqSetupBlockWave)> BlockWaveformSettings { get; set; }

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        /// <value>
        /// The channels.
        /// </value>
        public List<DataChannel> Channels { get; set; }

        /// <summary>
        /// Gets or sets the movers.
        /// </summary>
        /// <value>
        /// The movers.
        /// </value>
        public List<string> Movers { get; set; }
        /// <summary>
        /// The first time stamp value
        /// </summary>
        public long FirstTimeStampValue { get; set; }
        /// <summary>
        /// Gets or Sets the Run DateTime
        /// </summary>
        /// <value>
        /// The run date time.
        /// </value>
        public DateTime RunDateTime { get; set; }

        /// <summary>
        /// Gets or sets the Header Information
        /// </summary>
        public Header Header { get; set; }

        /// <summary>
        /// Gets or sets the Scan Info Information
        /// </summary>
        public ScanInfo ScanInfo { get; set; }

        /// <summary>
        /// Stores the length, in bytes, of the FX file header section.  Used to calculate the data section offset.
        /// </summary>
        /// <remarks> This property is only valid after the FX.LS1 file has been processed.</remarks>
        public long LengthOfHeaderSection { get; set; }

        /// <summary>
        /// The offset, in bytes, of the FX files's data section. 
        /// </summary>
        public long DataSectionOffset => LengthOfHeaderSection;
    }
}
