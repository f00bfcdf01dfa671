using System;

namespace CalroVex.CommonComponents.ElectroForceData.Blocks
{
    public enum EsgBlockType : short
    {
        /// <summary>
        /// Negative values are never produced by BlockIdentifier; they tag pieces of a split data
        /// block.
        /// </summary>
        Data_Block_Begin = -4,
        Data_Block_Partial = -3,

        Unrecognized = -1,

        Id = 1,
        Hdr = 2,
        Sco_Scan_Info = 3,
        Time_Stamp_Cycle_Counts = 4,
        Data = 5,
        Constant = 6,
        Timed_Dacq = 7,
        Timed_Scan_Info = 8,
        PV_Dacq = 9,
        PV_Points_Info = 10,
        Level_Dacq = 11,
        Level_Scan_Info = 12,
        Time_Stamp = 13,
        Count_Stamp = 14,
        String = 15,


        TestTypeCyclic = 20,
        TestTypeMonotonic = 21,

        FileDataSize = 25, // reserved for end of file once file is closed.
        Scan_Separator = 33,
        UserId = 34,
        FilePath = 40,
        /// <summary>
        /// The enum is not in numeric order here; identifiers follow BlockIdentifier's numbers.
        /// </summary>
        WaveformInfo = 35,
        Tuning_Info = 36,

        Begin_Clamped_Sine = 65,
        Clamped_Sine = 66,
        End_Clamp = 67,
        End_Clamped_Sine = 68,
        Auto_Tune = 69,
        Dma_Sine = 70,
        Timed_Macs = 71,

        WaveformData = 72,
        WaveformLabel = 73,
        TuningSetupData = 74,
        TuningSetupLabel = 75,
        EndCap = 76,

        DataAcqSetup = 77,
        DataAcqSetupLabel = 78,
        DataAcqSetupBlockWave = 79,

        Security = 80,

        SpecimenLabel = 81,
        SpecimenData = 82,

        NoneSpecimen = 83,
        RectangularSpecimen = 84,
        CylindricalSpecimen = 85,
        ThreePtBendSpecimen = 86,
        ClampBendingDualSpecimen = 87,
        ShearSandwichSpecimen = 88,
        FourPtBendingSpecimen = 89,
        SpecialGeometrySpecimen = 90,

        MonotonicPreloadStep = 100,
        MonotonicTemperatureSoakStep = 101,
        MonotonicPrecycleStep = 102,
        MonotonicTestStep = 103,

        Text = 124,
        DateTime = 126,

        // Blocks of the data-logging (LS1) file: its status, the key-value header (the Hdr block
        // that HeaderSerializer reads) and the end of the identification blocks.
        Status = 127,
        KeyValuePairs = Hdr,
        EndOfIdBlocks = 129,
        ResourceChanges = 130,

        /// <summary>
        /// Other spellings of the block types above, used by the block readers.
        /// </summary>
        // The LS1 file's data section starts at its first time stamp (the zero-offset block that
        // TimeStampReader reads); the blocks before it are its header section.
        Header = Time_Stamp,
        Auto_Tune_1 = Auto_Tune,
        ClampedSine = Clamped_Sine,
        Clamp = End_Clamp,
        Dacq = DataAcqSetup,
        Data_Acq_Setup_Block_Wave = DataAcqSetupBlockWave,
        WaveForm = WaveformData,
        RectangularGeom = RectangularSpecimen,
        CylindricalGeom = CylindricalSpecimen,
        ThreePointBendingShape = ThreePtBendSpecimen,
        ClampedBendingDualShape = ClampBendingDualSpecimen,
        ShearSandwichGeom = ShearSandwichSpecimen,
        FourPointBendingShape = FourPtBendingSpecimen,
        SpecialGeom = SpecialGeometrySpecimen,
        MonotonicPreload = MonotonicPreloadStep,
        MonotonicTemperatureSoak = MonotonicTemperatureSoakStep,
        MonotonicPrecycle = MonotonicPrecycleStep,
        MonotonicTest = MonotonicTestStep,
        FileHeader = Hdr,
        TimeStamp = Time_Stamp,
        PeakValleyData = PV_Dacq,
        ScanInfo = Timed_Scan_Info,
    }
}
