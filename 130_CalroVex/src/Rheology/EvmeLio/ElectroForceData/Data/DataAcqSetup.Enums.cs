namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Numbered from 1; values from Dwell onward include attributes that control sequence rather
    /// than wave shapes.
    /// </summary>
    public enum BlockWaveType
    {
        Sine = 1,

        Triangle = 2,

        Square = 3,

        FastSine = 4,

        Ramp = 5,

        /// <summary>
        /// Block Wave Attribute dwell
        /// </summary>
        Dwell = 6,

        HaverSine = 7,

        HaverTriangle = 8,

        HaverIsoFlex = 9,

        RampToLevel = 10,

        CycleIndirect = 11,

        /// <summary>
        /// Block Wave Attribute sync
        /// </summary>
        Sync = 12,

        /// <summary>
        /// Block Wave Attribute repeat
        /// </summary>
        Repeat = 13,

        /// <summary>
        /// Block Wave Attribute DOut
        /// </summary>
        DOut = 14,

        /// <summary>
        /// Block Wave Attribute If-Then
        /// </summary>
        IfThen = 15,

        /// <summary>
        /// Block Wave Attribute GoTo
        /// </summary>
        GoTo = 16,

        Stability = 17,

        /// <summary>
        /// A data acquisition setup block.
        /// </summary>
        AcqSetup = 18,

        /// <summary>
        /// Other spelling of HaverSine used by callers.
        /// </summary>
        Haversine = HaverSine,
        Yield = 19,
    }

    /// <summary>
    /// The ramp shape of a block, passed to BlockSetup as its feedback value.
    /// </summary>
    public enum BlockWaveRampType
    {
        Linear = 0
    }

    /// <summary>
    /// The state a DOut block sets on its line, passed to DOutSetup as an int.
    /// </summary>
    public enum DigitalOutputType
    {
        FalseByte = 0
    }

    /// <summary>
    /// The channel a ramp-to-level block ramps on, passed to RampToLevelSetup as its block channel.
    /// </summary>
    public enum RampToLevelType
    {
        Compliance = 0
    }

    /// <summary>
    /// Undefined is -1 so that 0 is not a valid control channel.
    /// </summary>
    public enum ControlChannelType
    {
        Undefined = -1,
        Disp = 1,
        Load = 2,
        LoadControl = Load
    }

    public enum DataAcqType
    {
        TimeData = 1,
        PeakValley = 2,
        LevelCrossing = 3,
        Scope = 4,
    }

    /// <summary>
    /// Values 1 and 2 match those of SubsequentScanStart.
    /// </summary>
    public enum FirstScanStartType
    {
        Immediate = 0,
        Mover = 1,
        Trigger = 2,
    }

    public enum SpecimenDirection
    {
        Tension,
        Compression,
        Longitudinal,
        Vertical,
        Axial,
        Torsional,
        Direct,
        Represented
    }

    public enum SubsequentScanStart
    {
        Time = 0,
        Mover = 1,
        Trigger = 2,
    }

    /// <summary>
    /// Steps of peak-valley detection, in order from Start to Finished.
    /// </summary>
    public enum PeakValleyAlgorithmStep
    {
        Start = 0,
        SearchingFirst = 1,
        Searching = 2,
        Finishing = 3,
        Finished = 4
    }

    public enum Ls1TestType
    {
        Cyclic,      // data is indirect function of cycle count
        Monotonic,   // data is direct function of time
        Dma,         // data is indirect function of time
        Unknown,
        StartUp,
        MONOTONIC = Monotonic,
        None = 5,
        Waveform = 6,
        Block_Waveform = 7,
        Hold = 8,
        Modulus = 9
    }
}
