namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Flags indicating instrument dependent capabilities
    /// Use instrument.HasCapability(InstrumentCapability.XXX) to check
    /// </summary>
    public enum InstrumentCapability
    {
        /// <summary>
        /// The Lock Capability
        /// </summary>
        Lock,

        /// <summary>
        /// Specifies the ability of the instrument to handle broken solid samples
        /// </summary>
        SolidSampleBreakProtection,

        /// <summary>
        /// Continuous mode in oscillation e.g. freq sweep
        /// </summary>
        ContinuousOscillation,

        /// <summary>
        /// The Camera Capability
        /// </summary>
        Camera,

        /// <summary>
        /// The Oven Camera Capability
        /// </summary>
        OvenCamera,

        /// <summary>
        /// The Start Button Capability
        /// </summary>
        InstrumentStartButton,

        /// <summary>
        /// The Asphalt Capability
        /// </summary>
        AsphaltFillDrain,

        /// <summary>
        /// Creep Braking ability
        /// </summary>
        CreepBraking,

        /// <summary>
        /// Multiwave ability
        /// </summary>
        Multiwave,

        /// <summary>
        /// The Bearing Mode Capability
        /// </summary>
        BearingMode,

        /// <summary>
        /// To enable the direct update of our firmware when in Dagger mode.
        /// </summary>
        DirectFirmwareUpdate,

        /// <summary>
        /// The Cascading Repeated Creep Capability
        /// </summary>
        CascadingRepeatedCreep,

        /// <summary>
        /// Fast oscillation capability.
        /// </summary>
        FastOscillation,

        /// <summary>
        /// The Upper temperature system Capability (typically UPP)
        /// </summary>
        UpperTemperatureSystem,

        /// <summary>
        /// Indicates the ability to zero the gap in air or in solvent
        /// </summary>
        GapZeroSettingMode,

        /// <summary>
        /// The Laser Capability
        /// </summary>
        Laser,

        /// <summary>
        /// The Spindle Clamp Capability
        /// </summary>
        CanClampSpindle,

        /// <summary>
        /// Has normal force transducer
        /// </summary>
        HasNormalForceTransducer,

        /// <summary>
        /// The Instrument State Capability, indicating whether it raises errors, handles READ commands when running, etc.
        /// </summary>
        InstrumentState,

        /// <summary>
        /// Has the ability to acquire data from sensors other than those recorded in normal data interval e.g. optical
        /// </summary>
        TransientDataAcquisition,

        /// <summary>
        /// Dielectrics
        /// </summary>
        Dielectric,

        /// <summary>
        /// ElectroRheology
        /// </summary>
        ElectroRheology,

        /// <summary>
        /// Zero gap user head movement
        /// </summary>
        ZeroGapUserMovement,

        /// <summary>
        /// Bending test
        /// </summary>
        Bending,

        /// <summary>
        /// Magnetorheology
        /// </summary>
        MagnetoRheology,

        /// <summary>
        /// Microscope
        /// </summary>
        Microscope,

        /// <summary>
        /// Instrument supports arbitrary wave
        /// </summary>
        ArbitraryWave,

        /// <summary>
        /// Has TMA capabilities
        /// </summary>
        TmaSteps,

        /// <summary>
        /// Humidity
        /// </summary>
        Humidity,

        /// <summary>
        /// Syringe pump
        /// </summary>
        InterfacialPump,

        /// <summary>
        /// Raman
        /// </summary>
        Raman,

        /// <summary>
        /// Extensional
        /// </summary>
        Extensional,

        /// <summary>
        /// One Step Peel
        /// </summary>
        Osp,

        /// <summary>
        /// Touchscreen available
        /// </summary>
        Touchscreen,

        /// <summary>
        /// Supports additional harmonics
        /// </summary>
        AdditionalHarmonics,

        /// <summary>
        /// AutoTrim
        /// </summary>
        AutoTrim,

        /// <summary>
        /// The Oven Capability
        /// </summary>
        Oven,

        /// <summary>
        /// The OWCH capability
        /// </summary>
        Owch,

        AxialForce = 38,

        NormalForceControl = 39,

        AirBearing = 40,

        AxialMapping = 41,

        BatchCreep = 42,

        CalibrationWizard = 43,

        DifferentialStorageRelaxationStress = 44,

        HWBearingType = 45,

        HiokiLcrMeter = 46,

        LinearMotorDrive = 47,

        OspAccessoryStatus = 48,

        Pressure = 49,

        SupportsOvenDoors = 50,

        SupportsTransientData = 51,

        SuppressedHarmonics = 52,

        TemperatureRampRateProcedure = 53,

        VaporTrap = 54,

        ZeroGapButtonPressGap = 55,

        GapZeroNormalForce = 56,

        GapZeroModeSetting = 57,
    }
}
