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
    }
}
