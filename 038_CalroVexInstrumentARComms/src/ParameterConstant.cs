namespace CalroVex.InstrumentARComms
{
    /// <summary>Instrument Configuration Parameters (paramno in manual).</summary>
    public enum ParameterConstant
    {
        /// <summary>Instrument and tool inertias in consistent units.</summary>
        TotalSystemInertia = 0,

        /// <summary>Offset and outer bearing friction [same units as normal force].</summary>
        BearingFriction = 1,

        /// <summary>Offset of force about inner bearing [displacement units].</summary>
        BearingOffset = 2,

        /// <summary>Distance for compression test [displacement units].</summary>
        CompressionDistance = 3,

        /// <summary>Velocity for compression test [displacement per unit of time].</summary>
        CompressionVelocity = 4,

        /// <summary>Controlled Speed Velocity Gain (deg/s)/(rad/s).</summary>
        ControlledSpeedVelocityGain = 10,

        /// <summary>Controlled Speed Position Gain (rad/s)/rad.</summary>
        ControlledSpeedPositionGain = 11,

        /// <summary>Oscillation Phase correction [0 - 2 pi rad]</summary>
        OscillationPhaseCorrection = 18,

        /// <summary>Oscillation Torque correction [Nm]</summary>
        OscillationTorqueCorrection = 19,

        /// <summary>Asphalt Temperature Offset deg C</summary>
        AsphaltTemperatureOffset = 20,

        /// <summary>Asphalt Temperature Span deg C</summary>
        AsphaltTemperatureSpan = 21,

        /// <summary>Set gap far velocity [displacement per unit of time].</summary>
        GapSetFarVelocity = 5,

        /// <summary>Set gap near velocity [displacement per unit of time].</summary>
        GapSetNearVelocity = 6,

        /// <summary>Go to set gap velocity [displacement per unit of time].</summary>
        GeneralGotoGapSetVelocity = 12,

        /// <summary>Normal force for compression test [displacement units].</summary>
        CompressionNormalForce = 13,

        /// <summary>Normalforce for zero-gap operations [force units].</summary>
        GapZeroNormalForce = 14,

        /// <summary>Normalforce transducer temperature compensation [force units/deg celsius].</summary>
        NormalForceTransducerTemperatureCompensation = 17,

        /// <summary>Strain rise time [ms].</summary>
        StrainRiseTime = 30,

        /// <summary>Cooling Water/ Upper Heat Plate Temperature [deg C].</summary>
        CoolingWaterOrUhpTemperature = 31,

        /// <summary>Cooling Water/ Upper Heat Plate Range [deg C].</summary>
        CoolingWaterOrUhpRange = 32,

        /// <summary>Upper Heat Plate Thermal Mass [J/Deg C].</summary>
        UhpThermalMass = 33,

        /// <summary>Upper Heat Plate Gradient Calibration Offset [deg C]</summary>
        UhpGradientCalibrationOffset = 34,

        /// <summary>Upper Heat Plate Gradient Calibration Span [deg/C].</summary>
        UhpGradientCalibrationSpan = 35,

        /// <summary>Upper Heat Plate highest temperature for fluid flow [deg C].</summary>
        UhpMaxTemperatureForFluidFlow = 36,

        /// <summary>Upper Heat Plate Circulation Fluid 0.0 = Water and 1.0 = Oil.</summary>
        UHPCirculationFluid = 37,

        /// <summary>UPP Circulator Temperature [deg C].</summary>
        UppCirculatorTemperature = 38,
        ActuatorAngle = 39,
        ActuatorAxialForce = 40,
        ActuatorGap = 41,
        ActuatorNormalPosition = 42,
        AirPressure = 43,
        AmplitudeSweepNumberOfDecades = 44,
        AmplitudeSweepNumberOfPointsPerDecade = 45,
        AxialDistancePerLsb = 46,
        AxialLimitStrain = 47,
        AxialLimitVelocity = 48,
        AxialNrPerLsb = 49,
        AxialPaPerLsb = 50,
        AxialStrainPerLsb = 51,
        AxialStressControl = 52,
        AxialVelocityPerLsb = 53,
        BearingFrictionParameter = 54,
        BridgeCurrent = 55,
        BridgeTemperature = 56,
        BridgeVoltage = 57,
        ConstantNormalForce = 58,
        ConstantSpeed = 59,
        ConstantTorque = 60,
        ControlPower = 61,
        DifferentialStrain = 62,
        ElectroRheologyElectricField = 63,
        ElectroRheologyFrequency = 64,
        ElectroRheologyHighVoltage = 65,
        ElectroRheologyLowVoltage = 66,
        ElectroRheologyPulseWidth = 67,
        ExplicitAngle = 68,
        ExplicitAngularPosition = 69,
        ExplicitAngularVelocity = 70,
        ExplicitAxialForce = 71,
        ExplicitGap = 72,
        ExplicitGapPosition = 73,
        ExplicitGapVelocity = 74,
        ExplicitRadianFrequency = 75,
        ExternalAmplitude = 76,
        ExternalPhase = 77,
        FeedbackGain = 78,
        FlowRate = 79,
        FrequencyLogNumberOfSteps = 80,
        FrequencyNumberOfDecades = 81,
        FrequencyNumberOfPointsPerDecade = 82,
        FrictionDampingFactor = 83,
        GapPosition = 84,
        GeometryInertia = 85,
        GeometryInertiaFactor = 86,
        HeaterPowerOutput = 87,
        Inertia = 88,
        InterfacialPumpPumpSpeed = 89,
        MagnetoRheologyCoilConstantCurrent = 90,
        MagnetoRheologyCoilCurrent = 91,
        MagnetoRheologyCoilFieldStrength = 92,
        MagnetoRheologyCoilFluxDensity = 93,
        MagnetoRheologyCoilHighConstantCurrent = 94,
        MagnetoRheologyCoilLowConstantCurrent = 95,
        MagnetoRheologyCoilOffsetCurrent = 96,
        MagnetoRheologyExternalCoilCurrent = 97,
        MagnetoRheologyExternalCoilHighCurrent = 98,
        MagnetoRheologyExternalCoilLowCurrent = 99,
        MotorVelocityGapSettingFar = 100,
        MotorVelocityGapSettingNear = 101,
        NormalForceControlSetInitial = 102,
        NormalForceGapChangeLimitDown = 103,
        NormalForceGapChangeLimitUp = 104,
        NormalForceTolerance = 105,
        NrPerLsb = 106,
        Offset1 = 107,
        OperatingGap = 108,
        OscillatoryAngularDisplacement = 109,
        OscillatoryAngularVelocity = 110,
        OscillatoryNormalForceDownLimit = 111,
        OscillatoryNormalForceUpLimit = 112,
        OscillatoryStrain = 113,
        OscillatoryTorque = 114,
        PRM_Material_NormalForceCommand = 115,
        PRM_Motor_CommandVelocityLimit = 116,
        PRM_Motor_TargetDisplacement = 117,
        PaPerLsb = 118,
        PhaseAngle = 119,
        PrmGradientOffset = 120,
        PrmGradientSpan = 121,
        Pvar = 122,
        RadPerLsb = 123,
        RadPerMicroRad = 124,
        ReferenceAngle = 125,
        ReferenceForce = 126,
        ReferenceGap = 127,
        ReferenceTemperature = 128,
        RelaxationTime = 129,
        RtSamplingFrequency = 130,
        SampleAxialStress = 131,
        SampleCompliance = 132,
        SampleCompressionNormalForce = 133,
        SamplePoissonsRatio = 134,
        StepOrRampTime = 135,
        StepRateNumberOfDecades = 136,
        StepRateNumberOfPointsPerDecade = 137,
        StrainControl = 138,
        StrainLimit = 139,
        StressControl = 140,
        StressControlLimitModulus = 141,
        StressControlLimitViscosity = 142,
        TimeScalingFactor = 143,
        ZeroHeatFlowGradient = 144,
        ZeroSpanGrad = 145,
    }
}
