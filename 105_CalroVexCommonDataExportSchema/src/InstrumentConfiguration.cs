using Immutable2;
using System;

namespace CalroVex.Common.DataExportSchema {

	/// <summary>
	/// This class contains Keys and Fields that are associated with the top level 
	/// element: InstrumentConfiguration
	/// </summary>
	public static class InstrumentConfiguration {

		/// <summary>
		/// Namespace in which the associated Immutable.Core entities are contained.
		/// </summary>
		public const string Namespace = "InstrumentConfiguration";

		/// <summary>
		/// MATERIALS:  String
		/// Name of the instrument.
		/// </summary>
		public static readonly IField<string> Name =
			new Field<string>(Keyword.Intern(Namespace, "Name"));

		/// <summary>
		/// MATERIALS:  String
		/// Type of instrument: DSC, STA, etc.
		/// </summary>
		public static readonly IField<string> Type =
			new Field<string>(Keyword.Intern(Namespace, "Type"));

		/// <summary>
		/// MATERIALS:  String
		/// Serial number assigned to the system.
		/// </summary>
		public static readonly IField<string> SerialNumber =
			new Field<string>(Keyword.Intern(Namespace, "SerialNumber"));

		/// <summary>
		/// MATERIALS:  String
		/// Arbitrary characteristics of where the system is located.
		/// </summary>
		public static readonly IField<string> Location =
			new Field<string>(Keyword.Intern(Namespace, "Location"));

		/// <summary>
		/// MATERIALS:  String
		/// If the instrument is ethernet-connected, this is its IP address."
		/// </summary>
		public static readonly IField<string> IPAddress =
			new Field<string>(Keyword.Intern(Namespace, "IPAddress"));

		/// <summary>
		/// MATERIALS:  Int32
		/// Reference pan number used is you are subtracting out a reference sample."
		/// </summary>
		public static readonly IField<Int32> ReferencePanNumber =
			new Field<Int32>(Keyword.Intern(Namespace, "ReferencePanNumber"));

		/// <summary>
		/// MATERIALS:  Double
		/// Mass of a blank pan subtracted form the sample weight.
		/// </summary>
		public static readonly IField<Double> ReferencePanMass =
			new Field<Double>(Keyword.Intern(Namespace, "ReferencePanMass"));

		/// <summary>
		/// MATERIALS:  Double
		/// Reference amount of mass subtracted from the sample mass.
		/// </summary>
		public static readonly IField<Double> ReferenceSampleMass =
			new Field<Double>(Keyword.Intern(Namespace, "ReferenceSampleMass"));

		/// <summary>
		/// MATERIALS:  String
		/// Description used to identify which reference pan subtracted from the 
		/// sample or empty if no reference is subtracted.
		/// </summary>
		public static readonly IField<string> ReferencePanType =
			new Field<string>(Keyword.Intern(Namespace, "ReferencePanType"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// When checked use the standby temperature for the experiment start 
		/// temperature."
		/// </summary>
		public static readonly IField<Boolean> UseStandbyTemperature =
			new Field<Boolean>(Keyword.Intern(Namespace, "UseStandbyTemperature"));

		/// <summary>
		/// MATERIALS:  Double
		/// Minimum temperature is cooled to before loading and placing the furnace 
		/// to be able to load material."
		/// </summary>
		public static readonly IField<Double> MinimumLoadTemperature =
			new Field<Double>(Keyword.Intern(Namespace, "MinimumLoadTemperature"));

		/// <summary>
		/// MATERIALS:  Double
		/// Maximum temperature that the furnace heats to using default non air 
		/// cooled heating rate." 
		/// </summary>
		public static readonly IField<Double> MaximumLoadTemperature =
			new Field<Double>(Keyword.Intern(Namespace, "MaximumLoadTemperature"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// When checked use the standby temperature after an experiment completes 
		/// and before going to the default ready to load state."
		/// </summary>
		public static readonly IField<Boolean> EndOfTestUseStandbyTemperature =
			new Field<Boolean>(Keyword.Intern(Namespace, "EndOfTestUseStandbyTemperature"));

		/// <summary>
		/// MATERIALS:  Double
		/// Minimum temperature used when unloading ."
		/// </summary>
		public static readonly IField<Double> MinimumUnloadTemperature =
			new Field<Double>(Keyword.Intern(Namespace, "MinimumUnloadTemperature"));

		/// <summary>
		/// MATERIALS:  Double
		/// Maximum temperature used when unloading ."
		/// </summary>
		public static readonly IField<Double> MaximumUnloadTemperature =
			new Field<Double>(Keyword.Intern(Namespace, "MaximumUnloadTemperature"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// After a test completes discard the pan in the waste bin in the furnace 
		/// before loading the next sample."
		/// </summary>
		public static readonly IField<Boolean> DiscardPanInWasteBin =
			new Field<Boolean>(Keyword.Intern(Namespace, "DiscardPanInWasteBin"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// Use current default DSC calibrations to process the curves." 
		/// </summary>
		public static readonly IField<Boolean> UseDefaultCalibrations =
			new Field<Boolean>(Keyword.Intern(Namespace, "UseDefaultCalibrations"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// When checked, if an auto-range is initiated by the sample exceeding its 
		/// weight limit, this checkbox determines whether the experiment will 
		/// pause and wait for the sample weight to stabilize in the new higher 
		/// range."
		/// </summary>
		public static readonly IField<Boolean> StartExperimentAfterWeightStabilization =
			new Field<Boolean>(Keyword.Intern(Namespace, "StartExperimentAfterWeightStabilization"));

		/// <summary>
		/// MATERIALS:  Boolean
		/// Enables air cool for loading and unloading ."
		/// </summary>
		public static readonly IField<Boolean> EnableAirCool =
			new Field<Boolean>(Keyword.Intern(Namespace, "EnableAirCool"));

		/// <summary>
		/// MATERIALS:  Double
		/// Temperature that the instrument keeps air cooling to.
		/// </summary>
		public static readonly IField<Double> AirCoolUntilTemperatureIsBelow =
			new Field<Double>(Keyword.Intern(Namespace, "AirCoolUntilTemperatureIsBelow"));

		/// <summary>
		/// MATERIALS:  Double
		/// A delay in seconds that the instrument uses to wait at the end of an 
		/// experiment before unloading the sample."
		/// </summary>
		public static readonly IField<Double> EndOfTestDelay =
			new Field<Double>(Keyword.Intern(Namespace, "EndOfTestDelay"));

		/// <summary>
		/// MATERIALS:  Double
		/// The instrument or user air cools for this amount of time to reach the 
		/// unload temperature."
		/// </summary>
		public static readonly IField<Double> AirCoolTime =
			new Field<Double>(Keyword.Intern(Namespace, "AirCoolTime"));

		/// <summary>
		/// MATERIALS:  Double
		/// Thickness of the shape in mm.
		/// </summary>
		public static readonly IField<Double> ShapeThickness =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeThickness"));

		/// <summary>
		/// MATERIALS:  Double
		/// Length of shape in millimeters.
		/// </summary>
		public static readonly IField<Double> ShapeLength =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeLength"));

		/// <summary>
		/// MATERIALS:  Double
		/// Diameter of shape in millimeters.
		/// </summary>
		public static readonly IField<Double> ShapeDiameter =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeDiameter"));

		/// <summary>
		/// MATERIALS:  
		/// Width of shape in millimeters.
		/// </summary>
		public static readonly IField<Double> ShapeWidth =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeWidth"));

		/// <summary>
		/// MATERIALS:  
		/// Inner diameter of shape in millimeters.
		/// </summary>
		public static readonly IField<Double> ShapeInnerDiameter =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeInnerDiameter"));

		/// <summary>
		/// MATERIALS:  
		/// The cross-sectional area of shape in millimeter units.
		/// </summary>
		public static readonly IField<Double> ShapeArea =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeArea"));

		/// <summary>
		/// MATERIALS:  
		/// The planar mass moment of inertia of the cross-sectional area in 
		/// millimeter^4 with respect to the perpendicular to the area.
		/// </summary>
		public static readonly IField<Double> ShapeMoment =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeMoment"));

		/// <summary>
		/// MATERIALS:  
		/// Outer diameter of shape in millimeters.
		/// </summary>
		public static readonly IField<Double> ShapeOuterDiameter =
			new Field<Double>(Keyword.Intern(Namespace, "ShapeOuterDiameter"));

		/// <summary>
		/// MATERIALS:  
		/// The uncalibrated bare clamp-to-clamp distance of the distilled sample 
		/// specimen arrangement in millimeter units as determined when the 
		/// instrument is built; this value is stored in the instrumentXXXX.ini 
		/// file.
		/// </summary>
		public static readonly IField<Double> InstrumentInitialLength =
			new Field<Double>(Keyword.Intern(Namespace, "InstrumentInitialLength"));

		/// <summary>
		/// MATERIALS:  
		/// The clamp-to-clamp length of the sample geometry in millimeter units 
		/// including all compensations; this value can be calibrated by the user 
		/// separate from the instrument length based on sample behavior.
		/// </summary>
		public static readonly IField<Double> UserInitialLength =
			new Field<Double>(Keyword.Intern(Namespace, "UserInitialLength"));

		/// <summary>
		/// MATERIALS:  
		/// The instrument or machine coefficient of thermal expansion of the probe 
		/// contains all of the material parameters needed to calculate the 
		/// uncorrected length signal because it is used to correct the length 
		/// signal for the fact that the probe actually moves a little as the same 
		/// temperature changes during the experiment as sample is expanding. 
		/// Therefore, its value can ultimately depend on a large number of factors 
		/// including probe thermal expansion, temperature sensor location, furnace 
		/// geometry, and even the amount of surge current applied to the motor used 
		/// to move the probe.
		/// </summary>
		public static readonly IField<Double> InstrumentCoefficientOfThermalExpansionConstant =
			new Field<Double>(Keyword.Intern(Namespace, "InstrumentCoefficientOfThermalExpansionConstant"));

		/// <summary>
		/// MATERIALS:  
		/// The user version of the instrument coefficient of thermal expansion or 
		/// probe correction term.
		/// </summary>
		public static readonly IField<Double> UserCoefficientOfThermalExpansionConstant =
			new Field<Double>(Keyword.Intern(Namespace, "UserCoefficientOfThermalExpansionConstant"));

		/// <summary>
		/// MATERIALS:  
		/// The instrument or machine default geometry factor is a unitless value 
		/// correction factor used in the stress calculation. In theory, it equals 
		/// 1.0 when ideal dimensions are being used. However, in practice it may be 
		/// higher or lower depending on the sample geometry chosen by the user, as 
		/// well as how the sample is installed and how the probe transmits the 
		/// motion to the axial force sensor. A properly calibrated instrument uses 
		/// this value to correct for these effects on the stress calculations.
		/// </summary>
		public static readonly IField<Double> InstrumentGeometryFactor =
			new Field<Double>(Keyword.Intern(Namespace, "InstrumentGeometryFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The user version of the instrument or machine geometry factor.
		/// </summary>
		public static readonly IField<Double> UserGeometryFactor =
			new Field<Double>(Keyword.Intern(Namespace, "UserGeometryFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The instrument or machine default stress correction factor is a unitless 
		/// value calculated by comparing the measured axial force to the axial 
		/// force that would be computed using ideal geometry dimensions on a 
		/// material with a known modulus value. In theory, it equals 1.0 when the 
		/// correct modulus value is being used in the stress and modulus 
		/// calculation. However, in practice it may be higher or lower depending on 
		/// how the probe transmits the motion to the axial force sensor,  as well 
		/// as how tightly the sample specimen arrangement is being clamped in 
		/// between the probe and the fixture; the instrument or machine default 
		/// version of this physical attribute of the system is determined by the 
		/// OEM at the time of sale by performing a material mapping experiment. 
		/// Therefore, a properly calibrated system uses this value to correct for 
		/// these effects on the stress calculations.
		/// </summary>
		public static readonly IField<Double> InstrumentStressFactor =
			new Field<Double>(Keyword.Intern(Namespace, "InstrumentStressFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The user version of the instrument or machine stress factor which 
		/// includes all of the same general corrections used by the instrument 
		/// version.
		/// </summary>
		public static readonly IField<Double> UserStressFactor =
			new Field<Double>(Keyword.Intern(Namespace, "UserStressFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The instrument or machine default length correction factor is the 
		/// mathematical inverse of the measured length ratio used in the strain 
		/// calculation. In theory, it equals 1.0 when the actual amount of 
		/// dimensional change of the sample length matches the ideal dimensional 
		/// change calculated using the coefficient of thermal expansion. However, 
		/// in practice it may be higher or lower depending on the sample geometry 
		/// chosen by the user, as well as how the sample is installed and how the 
		/// probe transmits the motion to the axial force sensor. A properly 
		/// calibrated instrument uses this value to correct for these effects on 
		/// the strain calculations.
		/// </summary>
		public static readonly IField<Double> InstrumentStrainFactor =
			new Field<Double>(Keyword.Intern(Namespace, "InstrumentStrainFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The user version of the instrument or machine strain factor which 
		/// includes all of the same general corrections used by the instrument 
		/// version."
		/// </summary>
		public static readonly IField<Double> UserStrainFactor =
			new Field<Double>(Keyword.Intern(Namespace, "UserStrainFactor"));

		/// <summary>
		/// MATERIALS:  
		/// The uncorrected instrument or machine default preload force has been 
		/// determined using the standard preload mapping procedure supplied by the 
		/// OEM. It represents the baseline value calculated during calibration 
		/// before any adjustments are made.
		/// </summary>
		public static readonly IField<Double> PreloadForce =
			new Field<Double>(Keyword.Intern(Namespace, "PreloadForce"));

		/// <summary>
		/// MATERIALS:  
		/// Preload force is only applied to rheology experiments starting the 
		/// experiment based on the preload force value. The value is entered as a 
		/// positive number to indicate a force direction toward the rheometer main 
		/// unit, normally with 0. 001 N entered to start a dynamic mode experiment. 
		/// The user preload value may include the instrument or machine preload 
		/// correction value, if there is one, depending on whether the correction 
		/// option has been applied.
		/// </summary>
		public static readonly IField<Double> UserPreloadForce =
			new Field<Double>(Keyword.Intern(Namespace, "UserPreloadForce"));

		/// <summary>
		/// MATERIALS:  
		/// The exact weight of the sample loading tray.
		/// </summary>
		public static readonly IField<Double> TrayWeight =
			new Field<Double>(Keyword.Intern(Namespace, "TrayWeight"));

		/// <summary>
		/// MATERIALS:  
		/// Automatically re-zero the axial force sensor after each sample.
		/// </summary>
		public static readonly IField<Boolean> AutoZero =
			new Field<Boolean>(Keyword.Intern(Namespace, "AutoZero"));

		/// <summary>
		/// MATERIALS:  
		/// At the end of the experiment drive the probe up to and disconnect or 
		/// move it away from the sample specimen.
		/// </summary>
		public static readonly IField<Boolean> ProbeUp =
			new Field<Boolean>(Keyword.Intern(Namespace, "ProbeUp"));

		/// <summary>
		/// MATERIALS:  
		/// At the end of an experiment unlock the furnace lid and allow the 
		/// instrument to move it back to the open position.
		/// </summary>
		public static readonly IField<Boolean> OpenFurnacePostTest =
			new Field<Boolean>(Keyword.Intern(Namespace, "OpenFurnacePostTest"));

		/// <summary>
		/// MATERIALS:  
		/// At the end of the experiment return to the test set point temperature.
		/// </summary>
		public static readonly IField<Boolean> ReturnToTemperatureRange =
			new Field<Boolean>(Keyword.Intern(Namespace, "ReturnToTemperatureRange"));

		/// <summary>
		/// MATERIALS:  
		/// Minimum temperature of range to return to.
		/// </summary>
		public static readonly IField<Double> PostTestTemperatureWindowMinimum =
			new Field<Double>(Keyword.Intern(Namespace, "PostTestTemperatureWindowMinimum"));

		/// <summary>
		/// MATERIALS:  
		/// Maximum temperature of range to return to.
		/// </summary>
		public static readonly IField<Double> PostTestTemperatureWindowMaximum =
			new Field<Double>(Keyword.Intern(Namespace, "PostTestTemperatureWindowMaximum"));

		/// <summary>
		/// MATERIALS:  
		/// Turn off cooling system attached to the instrument.
		/// </summary>
		public static readonly IField<Boolean> PostTestCoolerOff =
			new Field<Boolean>(Keyword.Intern(Namespace, "PostTestCoolerOff"));

		/// <summary>
		/// MATERIALS:  
		/// Method mode being exported (TMA, TG, STA, DIL).
		/// </summary>
		public static readonly IField<String> Mode =
			new Field<String>(Keyword.Intern(Namespace, "Mode"));
			
		/// <summary>
		/// MATERIALS:  
		/// Name of the method being exported.
		/// </summary>
		public static readonly IField<String> MethodName =
			new Field<String>(Keyword.Intern(Namespace, "MethodName"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether an ETC camera is available.
		/// </summary>
		public static readonly IField<Boolean> ETCCameraAvailable =
			new Field<Boolean>(Keyword.Intern(Namespace, "ETCCameraAvailable"));
			
		/// <summary>
		/// MATERIALS:  
		/// Cell/Furnace serial number.
		/// </summary>
		public static readonly IField<String> CellSerialNumber =
			new Field<String>(Keyword.Intern(Namespace, "CellSerialNumber"));
			
		/// <summary>
		/// MATERIALS:  
		/// Type of gas connected to gas line 1.
		/// </summary>
		public static readonly IField<String> Gas1Type =
			new Field<String>(Keyword.Intern(Namespace, "Gas1Type"));
			
		/// <summary>
		/// MATERIALS:  
		/// Type of gas connected to gas line 2.
		/// </summary>
		public static readonly IField<String> Gas2Type =
			new Field<String>(Keyword.Intern(Namespace, "Gas2Type"));
			
		/// <summary>
		/// MATERIALS:  
		/// Type of gas connected to gas line 3.
		/// </summary>
		public static readonly IField<String> Gas3Type =
			new Field<String>(Keyword.Intern(Namespace, "Gas3Type"));
			
		/// <summary>
		/// MATERIALS:  
		/// Type of gas connected to gas line 4.
		/// </summary>
		public static readonly IField<String> Gas4Type =
			new Field<String>(Keyword.Intern(Namespace, "Gas4Type"));
			
		/// <summary>
		/// MATERIALS:  
		/// Company name.
		/// </summary>
		public static readonly IField<String> CompanyName =
			new Field<String>(Keyword.Intern(Namespace, "CompanyName"));
			
		/// <summary>
		/// MATERIALS:  
		/// Display type.
		/// </summary>
		public static readonly IField<String> DisplayType =
			new Field<String>(Keyword.Intern(Namespace, "DisplayType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Sampling rate in Hz.
		/// </summary>
		public static readonly IField<Single> SamplingRate =
			new Field<Single>(Keyword.Intern(Namespace, "SamplingRate"));
			
		/// <summary>
		/// MATERIALS:  
		/// Selected heat flow type.
		/// </summary>
		public static readonly IField<String> SelectedHeatFlow =
			new Field<String>(Keyword.Intern(Namespace, "SelectedHeatFlow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Exotherm direction (Up or Down).
		/// </summary>
		public static readonly IField<String> ExothermDirection =
			new Field<String>(Keyword.Intern(Namespace, "ExothermDirection"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether pan resistance factor is applied.
		/// </summary>
		public static readonly IField<Boolean> PanResistanceFactorApplied =
			new Field<Boolean>(Keyword.Intern(Namespace, "PanResistanceFactorApplied"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether interpan heat exchange factor is applied.
		/// </summary>
		public static readonly IField<Boolean> InterpanHeatExchangeFactorApplied =
			new Field<Boolean>(Keyword.Intern(Namespace, "InterpanHeatExchangeFactorApplied"));
			
		/// <summary>
		/// MATERIALS:  
		/// Lid type (High or Low).
		/// </summary>
		public static readonly IField<String> LidType =
			new Field<String>(Keyword.Intern(Namespace, "LidType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Cooler type.
		/// </summary>
		public static readonly IField<String> CoolerType =
			new Field<String>(Keyword.Intern(Namespace, "CoolerType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether to leave cooler on between runs (only for intracooler).
		/// </summary>
		public static readonly IField<Boolean> LeaveCoolerOnBetweenRuns =
			new Field<Boolean>(Keyword.Intern(Namespace, "LeaveCoolerOnBetweenRuns"));
			
		/// <summary>
		/// MATERIALS:  
		/// Selected gas type.
		/// </summary>
		public static readonly IField<String> SelectedGas =
			new Field<String>(Keyword.Intern(Namespace, "SelectedGas"));
			
		/// <summary>
		/// MATERIALS:  
		/// Flow rate in mL/min.
		/// </summary>
		public static readonly IField<Double> FlowRate =
			new Field<Double>(Keyword.Intern(Namespace, "FlowRate"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether secondary purge when lid is open.
		/// </summary>
		public static readonly IField<Boolean> SecondaryPurgeWhenLidOpen =
			new Field<Boolean>(Keyword.Intern(Namespace, "SecondaryPurgeWhenLidOpen"));
			
		/// <summary>
		/// MATERIALS:  
		/// Licensed heat flow type.
		/// </summary>
		public static readonly IField<String> LicensedHeatFlow =
			new Field<String>(Keyword.Intern(Namespace, "LicensedHeatFlow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether modulation is licensed.
		/// </summary>
		public static readonly IField<Boolean> ModulationLicensed =
			new Field<Boolean>(Keyword.Intern(Namespace, "ModulationLicensed"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether high resolution modulation is licensed.
		/// </summary>
		public static readonly IField<Boolean> HighResolutionModulationLicensed =
			new Field<Boolean>(Keyword.Intern(Namespace, "HighResolutionModulationLicensed"));
			
		/// <summary>
		/// MATERIALS:  
		/// Bulb kit.
		/// </summary>
		public static readonly IField<String> BulbKit =
			new Field<String>(Keyword.Intern(Namespace, "BulbKit"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether auto weight range is enabled.
		/// </summary>
		public static readonly IField<Boolean> AutoWeightRangeEnabled =
			new Field<Boolean>(Keyword.Intern(Namespace, "AutoWeightRangeEnabled"));
			
		/// <summary>
		/// MATERIALS:  
		/// Range type.
		/// </summary>
		public static readonly IField<String> RangeType =
			new Field<String>(Keyword.Intern(Namespace, "RangeType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Makeup pump counter (total pumping time in seconds).
		/// </summary>
		public static readonly IField<UInt32> MakeupPumpCounter =
			new Field<UInt32>(Keyword.Intern(Namespace, "MakeupPumpCounter"));
			
		/// <summary>
		/// MATERIALS:  
		/// Procedure wear counter (number of runs).
		/// </summary>
		public static readonly IField<UInt32> ProcedureWearCounter =
			new Field<UInt32>(Keyword.Intern(Namespace, "ProcedureWearCounter"));
			
		/// <summary>
		/// MATERIALS:  
		/// Makeup pump life counter (total lifetime hours).
		/// </summary>
		public static readonly IField<UInt32> MakeupPumpLifeCounter =
			new Field<UInt32>(Keyword.Intern(Namespace, "MakeupPumpLifeCounter"));
			
		/// <summary>
		/// MATERIALS:  
		/// Drying pump life counter (total lifetime hours).
		/// </summary>
		public static readonly IField<UInt32> DryingPumpLifeCounter =
			new Field<UInt32>(Keyword.Intern(Namespace, "DryingPumpLifeCounter"));
			
		/// <summary>
		/// MATERIALS:  
		/// Total sample flow (mL/min).
		/// </summary>
		public static readonly IField<Single> TotalSampleFlow =
			new Field<Single>(Keyword.Intern(Namespace, "TotalSampleFlow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Channel B gas percentage.
		/// </summary>
		public static readonly IField<Single> ChannelBGasPercentage =
			new Field<Single>(Keyword.Intern(Namespace, "ChannelBGasPercentage"));
			
		/// <summary>
		/// MATERIALS:  
		/// Channel A selected gas.
		/// </summary>
		public static readonly IField<String> ChannelASelectedGas =
			new Field<String>(Keyword.Intern(Namespace, "ChannelASelectedGas"));
			
		/// <summary>
		/// MATERIALS:  
		/// Channel B selected gas.
		/// </summary>
		public static readonly IField<String> ChannelBSelectedGas =
			new Field<String>(Keyword.Intern(Namespace, "ChannelBSelectedGas"));
			
		/// <summary>
		/// MATERIALS:  
		/// Selected gas channel (A or B).
		/// </summary>
		public static readonly IField<String> SelectedGasChannel =
			new Field<String>(Keyword.Intern(Namespace, "SelectedGasChannel"));
			
		/// <summary>
		/// MATERIALS:  
		/// Type of thermocouple used.
		/// </summary>
		public static readonly IField<String> ThermocoupleType =
			new Field<String>(Keyword.Intern(Namespace, "ThermocoupleType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Sampling mode (Dynamic or Per Interval).
		/// </summary>
		public static readonly IField<String> SamplingMode =
			new Field<String>(Keyword.Intern(Namespace, "SamplingMode"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby temperature in degrees Celsius.
		/// </summary>
		public static readonly IField<Single> StandByTemperature =
			new Field<Single>(Keyword.Intern(Namespace, "StandByTemperature"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby pressure in kPa.
		/// </summary>
		public static readonly IField<Single> StandByPressure =
			new Field<Single>(Keyword.Intern(Namespace, "StandByPressure"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby flow in mL/min.
		/// </summary>
		public static readonly IField<Single> StandByFlow =
			new Field<Single>(Keyword.Intern(Namespace, "StandByFlow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference temperature in degrees Celsius.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferenceTemperature =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferenceTemperature"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference pressure in kPa.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferencePressure =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferencePressure"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference flow in mL/min.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferenceFlow =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferenceFlow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby gas line 2 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> StandByGasLine2Flow =
			new Field<Single>(Keyword.Intern(Namespace, "StandByGasLine2Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby gas line 3 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> StandByGasLine3Flow =
			new Field<Single>(Keyword.Intern(Namespace, "StandByGasLine3Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Standby gas line 4 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> StandByGasLine4Flow =
			new Field<Single>(Keyword.Intern(Namespace, "StandByGasLine4Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference gas line 2 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferenceGasLine2Flow =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferenceGasLine2Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference gas line 3 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferenceGasLine3Flow =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferenceGasLine3Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Buoyancy reference gas line 4 flow in mL/min.
		/// </summary>
		public static readonly IField<Single> BuoyancyReferenceGasLine4Flow =
			new Field<Single>(Keyword.Intern(Namespace, "BuoyancyReferenceGasLine4Flow"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether to stop on gas flow error.
		/// </summary>
		public static readonly IField<Boolean> StopOnGasFlowError =
			new Field<Boolean>(Keyword.Intern(Namespace, "StopOnGasFlowError"));
			
		/// <summary>
		/// MATERIALS:  
		/// Furnace bias percentage.
		/// </summary>
		public static readonly IField<Single> FurnaceBias =
			new Field<Single>(Keyword.Intern(Namespace, "FurnaceBias"));
			
		/// <summary>
		/// MATERIALS:  
		/// Heater bias percentage.
		/// </summary>
		public static readonly IField<Single> HeaterBias =
			new Field<Single>(Keyword.Intern(Namespace, "HeaterBias"));
			
		/// <summary>
		/// MATERIALS:  
		/// Sample bias percentage.
		/// </summary>
		public static readonly IField<Single> SampleBias =
			new Field<Single>(Keyword.Intern(Namespace, "SampleBias"));
			
		/// <summary>
		/// MATERIALS:  
		/// EM mode (Off or On).
		/// </summary>
		public static readonly IField<String> EMMode =
			new Field<String>(Keyword.Intern(Namespace, "EMMode"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether event 1 is on.
		/// </summary>
		public static readonly IField<Boolean> Event1On =
			new Field<Boolean>(Keyword.Intern(Namespace, "Event1On"));
			
		/// <summary>
		/// MATERIALS:  
		/// Initial length in millimeters.
		/// </summary>
		public static readonly IField<Single> InitialLength =
			new Field<Single>(Keyword.Intern(Namespace, "InitialLength"));
			
		/// <summary>
		/// MATERIALS:  
		/// Probe type.
		/// </summary>
		public static readonly IField<String> ProbeType =
			new Field<String>(Keyword.Intern(Namespace, "ProbeType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Poisson ratio used for volumetric thermal expansion calculation.
		/// </summary>
		public static readonly IField<Single> PoissonRatio =
			new Field<Single>(Keyword.Intern(Namespace, "PoissonRatio"));
			
		/// <summary>
		/// MATERIALS:  
		/// Film/Fiber offset in millimeters.
		/// </summary>
		public static readonly IField<Double> FilmFiberOffset =
			new Field<Double>(Keyword.Intern(Namespace, "FilmFiberOffset"));
			
		/// <summary>
		/// MATERIALS:  
		/// Friction value.
		/// </summary>
		public static readonly IField<Double> Friction =
			new Field<Double>(Keyword.Intern(Namespace, "Friction"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether friction correction is enabled.
		/// </summary>
		public static readonly IField<Boolean> FrictionCorrectionEnabled =
			new Field<Boolean>(Keyword.Intern(Namespace, "FrictionCorrectionEnabled"));
			
		/// <summary>
		/// MATERIALS:  
		/// Rotational mapping date and time.
		/// </summary>
		public static readonly IField<DateTime> RotationalMappingDate =
			new Field<DateTime>(Keyword.Intern(Namespace, "RotationalMappingDate"));
			
		/// <summary>
		/// MATERIALS:  
		/// Rotational mapping geometry.
		/// </summary>
		public static readonly IField<String> RotationalMappingGeometry =
			new Field<String>(Keyword.Intern(Namespace, "RotationalMappingGeometry"));
			
		/// <summary>
		/// MATERIALS:  
		/// Rotational mapping number of iterations.
		/// </summary>
		public static readonly IField<Int32> RotationalMappingNumberOfIterations =
			new Field<Int32>(Keyword.Intern(Namespace, "RotationalMappingNumberOfIterations"));
			
		/// <summary>
		/// MATERIALS:  
		/// Rotational mapping type.
		/// </summary>
		public static readonly IField<String> RotationalMappingType =
			new Field<String>(Keyword.Intern(Namespace, "RotationalMappingType"));
			
		/// <summary>
		/// MATERIALS:  
		/// Whether smart swap is disabled
		/// </summary>
		public static readonly IField<Boolean> SmartSwapDisabled =
			new Field<Boolean>(Keyword.Intern(Namespace, "SmartSwapDisabled"));
			
		/// <summary>
		/// MATERIALS:  
		/// Bearing mode
		/// </summary>
		public static readonly IField<String> BearingMode =
			new Field<String>(Keyword.Intern(Namespace, "BearingMode"));
			
		/// <summary>
		/// MATERIALS:  
		/// Bearing offset
		/// </summary>
		public static readonly IField<Double> BearingOffset =
			new Field<Double>(Keyword.Intern(Namespace, "BearingOffset"));
			
		/// <summary>
		/// MATERIALS:  
		/// Friction calibration date
		/// </summary>
		public static readonly IField<DateTime> FrictionCalibrationDate =
			new Field<DateTime>(Keyword.Intern(Namespace, "FrictionCalibrationDate"));
			
		/// <summary>
		/// MATERIALS:  
		/// The firmware PCB number.
		/// </summary>
		public static readonly IField<String> FirmwarePCBNumber =
			new Field<String>(Keyword.Intern(Namespace, "FirmwarePCBNumber"));
			
		/// <summary>
		/// MATERIALS:  
		/// Temperature limit setting.
		/// </summary>
		public static readonly IField<Double> TemperatureLimit =
			new Field<Double>(Keyword.Intern(Namespace, "TemperatureLimit"));
			
		/// <summary>
		///  Unused attribute - AccessoryOptions.
		/// </summary>
		public static readonly Keyword AccessoryOptions =
			Keyword.Intern(Namespace, "AccessoryOptions");

		/// <summary>
		///  Unused attribute - AxialForceControlOptions.
		/// </summary>
		public static readonly Keyword AxialForceControlOptions =
			Keyword.Intern(Namespace, "AxialForceControlOptions");

		/// <summary>
		///  Unused attribute - ConditioningOptions.
		/// </summary>
		public static readonly Keyword ConditioningOptions =
			Keyword.Intern(Namespace, "ConditioningOptions");

		/// <summary>
		///  Unused attribute - ExperimentOptions.
		/// </summary>
		public static readonly Keyword ExperimentOptions =
			Keyword.Intern(Namespace, "ExperimentOptions");

		/// <summary>
		///  Unused attribute - FlowOptions.
		/// </summary>
		public static readonly Keyword FlowOptions =
			Keyword.Intern(Namespace, "FlowOptions");

		/// <summary>
		///  Unused attribute - GapOptions.
		/// </summary>
		public static readonly Keyword GapOptions =
			Keyword.Intern(Namespace, "GapOptions");

		/// <summary>
		///  Unused attribute - InertiaOptions.
		/// </summary>
		public static readonly Keyword InertiaOptions =
			Keyword.Intern(Namespace, "InertiaOptions");

		/// <summary>
		///  Unused attribute - OscillationOptions.
		/// </summary>
		public static readonly Keyword OscillationOptions =
			Keyword.Intern(Namespace, "OscillationOptions");

		/// <summary>
		///  Unused attribute - TemperatureOptions.
		/// </summary>
		public static readonly Keyword TemperatureOptions =
			Keyword.Intern(Namespace, "TemperatureOptions");

		/// <summary>
		///  Unused attribute - Versions.
		/// </summary>
		public static readonly Keyword Versions =
			Keyword.Intern(Namespace, "Versions");

		/// <summary>
		///  Unused attribute - Geometry.
		/// </summary>
		public static readonly Keyword Geometry =
			Keyword.Intern(Namespace, "Geometry");

		/// <summary>
		///  Unused attribute - Calibrations.
		/// </summary>
		public static readonly Keyword Calibrations =
			Keyword.Intern(Namespace, "Calibrations");

		/// <summary>
		/// Maps a fixed scalar identifier to the field it stands for, so a caller holding only the
		/// Guid can find the typed field. Only the thirteen fields listed here can be found this
		/// way. Every other field in this class has no entry, so a lookup by its identifier finds
		/// nothing.
		/// </summary>
		public static readonly IImmutableDictionary<Guid, IField> FieldByScalarId =
			ImmutableDictionary<Guid, IField>.Create(new object[] {
				Guid.Parse("39703657-7101-43b3-aab7-377b10b8240b"), ETCCameraAvailable,
				Guid.Parse("f3195d5d-155a-431f-8148-f810bb0afb75"), Friction,
				Guid.Parse("64efd00b-01f9-4dff-b708-d7da32fc2f4f"), FrictionCorrectionEnabled,
				Guid.Parse("b4c4db1e-5a0f-4205-955d-57c22e1df475"), RotationalMappingDate,
				Guid.Parse("82b0760c-89d0-4cf7-b849-8b9c7df6445b"), RotationalMappingGeometry,
				Guid.Parse("57c200c5-e54a-4e32-8514-86ca38a9a333"), RotationalMappingNumberOfIterations,
				Guid.Parse("f528dbc1-8cc8-47ce-a3a7-a7b928d4fc71"), RotationalMappingType,
				Guid.Parse("6fe32a4a-c95d-4e2d-8770-5232865c7c3e"), SmartSwapDisabled,
				Guid.Parse("9a347034-7457-4530-8bd0-1bf11e5e9024"), BearingMode,
				Guid.Parse("33a69754-2b27-4ee1-adac-84d73565aebc"), BearingOffset,
				Guid.Parse("ef145aa9-aeaa-49e7-953d-ef984c6acd6d"), FrictionCalibrationDate,
				Guid.Parse("93474dcc-7850-40bb-9be2-b70def449dc6"), FirmwarePCBNumber,
				Guid.Parse("ef16ba67-4b0f-4efd-ab1c-7fd37e01ee73"), TemperatureLimit
		});
	}
}
