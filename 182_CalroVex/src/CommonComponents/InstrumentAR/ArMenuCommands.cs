/*
 * Holds a flat set of string constants naming menu and ribbon commands for the instrument, and has
 * no behaviour of its own. Every member is a const, so each value is copied into any referencing
 * assembly at compile time; changing a value means those assemblies must be rebuilt too. Several
 * fields spell or case their value differently from their name, and any string comparison sees the
 * value.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Menu command strings for Arr.
    /// </summary>
    public static class ArMenuCommands
    {
        /// <summary>
        /// SmartSwapEnabled and SmartSwapProgram have no AR prefix in either name or value, unlike
        /// most entries below.
        /// </summary>
        public const string SmartSwapEnabled = "SmartSwapEnabled";
        public const string SmartSwapProgram = "SmartSwapProgram";
        public const string RibbonGeometryViewNoList = "RibbonGeometryViewNoList";
        /// <summary>
        /// The value uses upper-case AR while the field uses Ar, and most of the following entries
        /// keep that pattern.
        /// </summary>
        public const string ArOscillatoryMapping = "AROscillatoryMapping";
        public const string ArOscillatoryMappingButton = "AROscillatoryMappingButton";
        public const string ArGoToReferencePosition = "ARGoToReferencePosition";
        public const string ArRotationalMapping = "ARRotationalMapping";
        public const string ArAxialMapping = "ARAxialMapping";
        public const string ArBearingFrictionCorrection = "ARBearingFrictionCorrection";
        public const string ArFrictionAdjustmentCorrection = "ARFrictionAdjustmentCorrection";
        public const string ArCalibrateInstrumentInertia = "ARCalibrateInstrumentInertia";
        public const string ArCalibrateGeometryInertia = "ARCalibrateGeometryInertia";
        public const string ArCalibrateCompliance = "ARCalibrateCompliance";
        public const string ArCalibrateUvIntensity = "ARCalibrateUVIntensity";
        public const string ArAsphaltTemperatureCalibration = "ARAsphaltTemperatureCalibration";
        public const string ArCalibrateEncoderLinearization = "ARCalibrateEncoderLinearization";
        public const string ArSubmersionClampSetup = "ARSubmersionClampSetup";
        public const string ArCalibrateGapTemperatureCompensation = "ARCalibrateGapTemperatureCompensation";
        public const string ArViewComms = "ARViewComms";
        public const string ArZeroGap = "ARZeroGap";
        public const string ArShowManualOscillationPanel = "ARShowManualOscillationPanel";
        public const string ArCalibrateTorque = "ARCalibrateTorque";
        public const string ArCalibrateAxialForce = "ARCalibrateAxialForce";
        public const string ArCalibrateLinearCompliance = "ARCalibrateLinearCompliance";
        public const string ArFirmwareUpdate = "ARFirmwareUpdate";
        public const string ArStoreEventLog = "ARStoreEventLog";
        /// <summary>
        /// Unlike its neighbour ArStoreEventLog, this value starts with mixed-case Ar, so a
        /// case-sensitive match must use exactly this spelling.
        /// </summary>
        public const string ArStoreEventLogShutDown = "ArStoreEventLogShutDown";
        public const string ShowInstrumentCalibrations = "ShowInstrumentCalibrations";
        public const string ShowTemperatureSystemCalibrations = "ShowTemperatureSystemCalibrations";
        public const string ShowAccessoriesCalibrations = "ShowAccessoriesCalibrations";
        public const string ShowService = "ShowService";
        /// <summary>
        /// RheoGuideMode and TriosMode each come with separate Checked and Gray strings, and
        /// TriosMode also has a ForceTriosMode entry.
        /// </summary>
        public const string RheoGuideMode = "RheoGuideMode";
        public const string RheoGuideModeChecked = "RheoGuideModeChecked";
        public const string RheoGuideModeGray = "RheoGuideModeGray";
        public const string TriosMode = "TriosMode";
        public const string ForceTriosMode = "ForceTriosMode";
        public const string TriosModeChecked = "TriosModeChecked";
        public const string TriosModeGray = "TriosModeGray";
        public const string RheoGuideRibbonChunk = "RheoGuideRibbonChunk";
        public const string ToggleClampSpindle = "ToggleClampSpindle";
        public const string  StopRotation = "StopRotation";
        public const string ZeroDisplacement = "ZeroDisplacement";
        public const string  LaserOn = "LaserOn";
        public const string LaserOff = "LaserOff";
        public const string GoToDefaultMotorPosition = "GoToDefaultMotorPosition";
        public const string GoToHeadAlignmentPosition = "GoToHeadAlignmentPosition";
        public const string ArBearingTest = "ARBearingTest";
        public const string ArEncoderLinearization = "AREncoderLinearization";
        /// <summary>
        /// These field names run the acronyms into Aruhp and Arehp, while the values keep them
        /// upper-case.
        /// </summary>
        public const string AruhpZeroHeatFlow = "ARUHPZeroHeatFlow";
        public const string ArehpZeroHeatFlow = "AREHPZeroHeatFlow";
        public const string ArUvIrradiance = "ARUVIrradiance";
        public const string ArStopControlNormalForce = "ARStopControlNormalForce";
        public const string ArSampleLoad = "ARSampleLoad";
        public const string ArNetworkIdsSetup = "ARNetworkIdsSetup";
        public const string ArSetInstrumentPassword = "ARSetInstrumentPassword";
        /// <summary>
        /// This value and the next keep the mixed-case Ar prefix of their field names rather than
        /// the upper-case AR used by most entries.
        /// </summary>
        public const string ArDielectricCalibration = "ArDielectricCalibration";
        public const string ArMagnetoCalibration = "ArMagnetoCalibration";
        /// <summary>
        /// Demagnetize has no prefix in either name or value.
        /// </summary>
        public const string Demagnetize = "Demagnetize";
        public const string ARDeleteInstKeys = "ARDeleteInstKeys";
        /// <summary>
        /// The value leaves out Toggle, so code that matches on the string must use
        /// ARIncludeAllSteps, not the field name.
        /// </summary>
        public const string ARToggleIncludeAllSteps = "ARIncludeAllSteps";
    }
}
