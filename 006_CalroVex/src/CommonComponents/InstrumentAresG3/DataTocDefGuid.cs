using System;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  /// <summary>
  /// Data TOCID to Atom ID
  /// </summary>
  public class DataTocDefGuid
  {
    public static readonly TocGuidDef[] TartGuidID = new TocGuidDef[]
    {
      new TocGuidDef (TocDef.OscFrequency,	VariableConstants.AngularFrequency),
      new TocGuidDef (TocDef.Temperature,	VariableConstants.Temperature),
			new TocGuidDef (TocDef.Dynamic_RPM,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TimeSeconds,	VariableConstants.TimeSeconds),
			new TocGuidDef (TocDef.Gap_Stress,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Gap_Strain,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cone_Stress,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Taper_Strain,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DeltaLength,	VariableConstants.DeltaLength),
			new TocGuidDef (TocDef.NormalForce,	VariableConstants.NormalForce),
			new TocGuidDef (TocDef.CalculatedAlpha,	VariableConstants.CalculateAlpha),
      new TocGuidDef (TocDef.CalculatedTextcorr,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.MeasuredTextcorr,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AttitudeAngle,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.ShearRateLnearD,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.CummStrainD,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxialDisplacement, VariableConstants.Displacement),
			new TocGuidDef (TocDef.ERVoltage,	VariableConstants.ERVoltage),
			new TocGuidDef (TocDef.ERCurrent,	VariableConstants.ERCurrent),
			new TocGuidDef (TocDef.TraceRef,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TraceMat,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TraceCorr,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TraceBal,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TraceFail,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Gap,	VariableConstants.Gap),
			new TocGuidDef (TocDef.Matl,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Eqipment,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Frequency,	VariableConstants.DEFrequency),
			new TocGuidDef (TocDef.Capacitance,	VariableConstants.Capacitance),
			new TocGuidDef (TocDef.Tan,	VariableConstants.DELossTangent),
			new TocGuidDef (TocDef.Corr,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Masl,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Muti,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Asse,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Rheo_Opt_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Rheo_Ctrl_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Rheo_Status_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AresG2_InstrStatBits, TartVariableConstants.AresG2InstrumentStatusBits),
			new TocGuidDef (TocDef.PosSetup,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Speed,	VariableConstants.Velocity),
			new TocGuidDef (TocDef.OscUnitConversionTable,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TransUnitConversionTable,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AresG2_InstrumentInfo,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDisplacementCommanded,	VariableConstants.OscillatoryDisplacementCommanded),
			new TocGuidDef (TocDef.OscTorqueCommanded,	VariableConstants.OscillatoryTorqueCommanded),
			new TocGuidDef (TocDef.OscTorque,	VariableConstants.OscillatoryTorque),
			new TocGuidDef (TocDef.RawPhase,	RheologyVariableConstants.RawPhaseTorque),
			new TocGuidDef (TocDef.OscDisplacement,	VariableConstants.OscillatoryDisplacement),
			new TocGuidDef (TocDef.RawPhaseDisplacement,	RheologyVariableConstants.RawPhaseDisplacement),
			new TocGuidDef (TocDef.RheologySetup,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscCtrl,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.VelocityCommanded,	VariableConstants.VelocityCommanded),
			new TocGuidDef (TocDef.TorqueCommanded,	VariableConstants.TorqueCommanded),
			new TocGuidDef (TocDef.ContTorque,	VariableConstants.Torque),
			new TocGuidDef (TocDef.RawTorque,	VariableConstants.Torque),
			new TocGuidDef (TocDef.RawVelocity,	VariableConstants.Velocity),
			new TocGuidDef (TocDef.RawDisplacement,	VariableConstants.Displacement),
			new TocGuidDef (TocDef.BoardStatus,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TraceAdvancedData,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TransduInfo,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TransducerCompliance,	TartVariableConstants.XducerCompliance),
			new TocGuidDef (TocDef.TransducerComplianceAngle,	TartVariableConstants.XducerCompliancePhase),
			new TocGuidDef (TocDef.OscTorque2,	RheologyVariableConstants.OscillatoryTorque2),
			new TocGuidDef (TocDef.RawPhaseTorque2,	RheologyVariableConstants.RawPhaseTorque2),
			new TocGuidDef (TocDef.OscDisplacement2,	RheologyVariableConstants.OscillatoryDisplacement2),
			new TocGuidDef (TocDef.RawPhaseDisplacement2,	RheologyVariableConstants.RawPhaseDisplacement2),
			new TocGuidDef (TocDef.TransducerCompliance2,	TartVariableConstants.XducerCompliance2),
			new TocGuidDef (TocDef.TransducerComplianceAngle2,	TartVariableConstants.XducerCompliancePhase2),
			new TocGuidDef (TocDef.OscTorque3,	RheologyVariableConstants.OscillatoryTorque3),
			new TocGuidDef (TocDef.RawPhaseTorque3,	RheologyVariableConstants.RawPhaseTorque3),
			new TocGuidDef (TocDef.OscDisplacement3,	RheologyVariableConstants.OscillatoryDisplacement3),
			new TocGuidDef (TocDef.RawPhaseDisplacement3,	RheologyVariableConstants.RawPhaseDisplacement3),
			new TocGuidDef (TocDef.TransducerCompliance3,	TartVariableConstants.XducerCompliance3),
			new TocGuidDef (TocDef.TransducerComplianceAngle3,	TartVariableConstants.XducerCompliancePhase3),
			new TocGuidDef (TocDef.OscTorque4,	RheologyVariableConstants.OscillatoryTorque4),
			new TocGuidDef (TocDef.RawPhaseTorque4,	RheologyVariableConstants.RawPhaseTorque4),
			new TocGuidDef (TocDef.OscDisplacement4,	RheologyVariableConstants.OscillatoryDisplacement4),
			new TocGuidDef (TocDef.RawPhaseDisplacement4,	RheologyVariableConstants.RawPhaseDisplacement4),
			new TocGuidDef (TocDef.TransducerCompliance4,	TartVariableConstants.XducerCompliance4),
			new TocGuidDef (TocDef.TransducerComplianceAngle4,	TartVariableConstants.XducerCompliancePhase4),
			new TocGuidDef (TocDef.OscTorque5,	RheologyVariableConstants.OscillatoryTorque5),
			new TocGuidDef (TocDef.RawPhaseTorque5,	RheologyVariableConstants.RawPhaseTorque5),
			new TocGuidDef (TocDef.OscDisplacement5,	RheologyVariableConstants.OscillatoryDisplacement5),
			new TocGuidDef (TocDef.RawPhaseDisplacement5,	RheologyVariableConstants.RawPhaseDisplacement5),
			new TocGuidDef (TocDef.TransducerCompliance5,	TartVariableConstants.XducerCompliance5),
			new TocGuidDef (TocDef.TransducerComplianceAngle5,	TartVariableConstants.XducerCompliancePhase5),
			new TocGuidDef (TocDef.OscTorque6,	RheologyVariableConstants.OscillatoryTorque6),
			new TocGuidDef (TocDef.RawPhaseTorque6,	RheologyVariableConstants.RawPhaseTorque6),
			new TocGuidDef (TocDef.OscDisplacement6,	RheologyVariableConstants.OscillatoryDisplacement6),
			new TocGuidDef (TocDef.RawPhaseDisplacement6,	RheologyVariableConstants.RawPhaseDisplacement6),
			new TocGuidDef (TocDef.TransducerCompliance6,	TartVariableConstants.XducerCompliance6),
			new TocGuidDef (TocDef.TransducerComplianceAngle6,	TartVariableConstants.XducerCompliancePhase6),
			new TocGuidDef (TocDef.OscTorque7,	RheologyVariableConstants.OscillatoryTorque7),
			new TocGuidDef (TocDef.RawPhaseTorque7,	RheologyVariableConstants.RawPhaseTorque7),
			new TocGuidDef (TocDef.OscDisplacement7,	RheologyVariableConstants.OscillatoryDisplacement7),
			new TocGuidDef (TocDef.RawPhaseDisplacement7,	RheologyVariableConstants.RawPhaseDisplacement7),
			new TocGuidDef (TocDef.TransducerCompliance7,	TartVariableConstants.XducerCompliance7),
			new TocGuidDef (TocDef.TransducerComplianceAngle7,	TartVariableConstants.XducerCompliancePhase7),
			new TocGuidDef (TocDef.OscTorque8,	RheologyVariableConstants.OscillatoryTorque8),
			new TocGuidDef (TocDef.RawPhaseTorque8,	RheologyVariableConstants.RawPhaseTorque8),
			new TocGuidDef (TocDef.OscDisplacement8,	RheologyVariableConstants.OscillatoryDisplacement8),
			new TocGuidDef (TocDef.RawPhaseDisplacement8,	RheologyVariableConstants.RawPhaseDisplacement8),
			new TocGuidDef (TocDef.TransducerCompliance8,	TartVariableConstants.XducerCompliance8),
			new TocGuidDef (TocDef.TransducerComplianceAngle8,	TartVariableConstants.XducerCompliancePhase8),
			new TocGuidDef (TocDef.OscTorque9,	RheologyVariableConstants.OscillatoryTorque9),
			new TocGuidDef (TocDef.RawPhaseTorque9,	RheologyVariableConstants.RawPhaseTorque9),
			new TocGuidDef (TocDef.OscDisplacement9,	RheologyVariableConstants.OscillatoryDisplacement9),
			new TocGuidDef (TocDef.RawPhaseDisplacement9,	RheologyVariableConstants.RawPhaseDisplacement9),
			new TocGuidDef (TocDef.TransducerCompliance9,	TartVariableConstants.XducerCompliance9),
			new TocGuidDef (TocDef.TransducerComplianceAngle9,	TartVariableConstants.XducerCompliancePhase9),
			new TocGuidDef (TocDef.OscDamperConfig1,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig2,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig3,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig4,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig5,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig6,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig7,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig8,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.OscDamperConfig9,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.ComputedForce,	VariableConstants.StdyNormalForce),
			new TocGuidDef (TocDef.STDY_NORMAL_FORCE,	VariableConstants.StdyNormalForce),
			new TocGuidDef (TocDef.DYN_NORMAL_FORCE,	VariableConstants.DynNormalForce),
			new TocGuidDef (TocDef.Axt_Op_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Opt_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.LookupTemperature,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Sample_Side_Temp,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.FurnaceActualPower,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtPosition,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtVelocity,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtForce,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtForceCommanded,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtPositionCommanded,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtVelocityCommanded,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtLimitBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtStatusBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtCtrlBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtFaultBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.AxtZeroPoint,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Ctrl_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Status_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Fault_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Setpoint,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Power,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Temp,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Gas_Flow,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Opt_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Ctrl_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Status_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Fault_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Setpoint,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Power,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Temp,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Serial_Number,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Opt_Env_Capability_Struct,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Status_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Fault_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Setpoint,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Power,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Temp,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DynNormalCtrlBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DynNormalStatusBits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DynNormalMagDataCont,	VariableConstants.DynNormalMagDat),
			new TocGuidDef (TocDef.DynNormalPhaseDataCont,	VariableConstants.DynNormalPhaseData),
			new TocGuidDef (TocDef.Heater_Opt_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Cntrl_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Specific_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Serial_Number,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Capability_Struct,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Pri_Env_Info,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Oscillation_Force,	RheologyVariableConstants.OscForce),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force,	RheologyVariableConstants.RawPhaseOscForce),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement,	RheologyVariableConstants.OscAxialDisp),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement,	RheologyVariableConstants.RawPhaseAxialDisp),
			new TocGuidDef (TocDef.TransNormTransducerCompliance,	TartVariableConstants.NXducerCompliance),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle,	TartVariableConstants.NXducerCompliancePhase),
			new TocGuidDef (TocDef.Oscillation_Force_2,	RheologyVariableConstants.OscForce2),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_2,	RheologyVariableConstants.RawPhaseOscForce2),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_2,	RheologyVariableConstants.OscAxialDisp2),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_2,	RheologyVariableConstants.RawPhaseAxialDisp2),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_2,	TartVariableConstants.NXducerCompliance2),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_2,	TartVariableConstants.NXducerCompliancePhase2),
			new TocGuidDef (TocDef.Oscillation_Force_3,	RheologyVariableConstants.OscForce3),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_3,	RheologyVariableConstants.RawPhaseOscForce3),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_3,	RheologyVariableConstants.OscAxialDisp3),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_3,	RheologyVariableConstants.RawPhaseAxialDisp3),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_3,	TartVariableConstants.NXducerCompliance3),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_3,	TartVariableConstants.NXducerCompliancePhase3),
			new TocGuidDef (TocDef.Oscillation_Force_4,	RheologyVariableConstants.OscForce4),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_4,	RheologyVariableConstants.RawPhaseOscForce4),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_4,	RheologyVariableConstants.OscAxialDisp4),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_4,	RheologyVariableConstants.RawPhaseAxialDisp4),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_4,	TartVariableConstants.NXducerCompliance4),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_4,	TartVariableConstants.NXducerCompliancePhase4),
			new TocGuidDef (TocDef.Oscillation_Force_5,	RheologyVariableConstants.OscForce5),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_5,	RheologyVariableConstants.RawPhaseOscForce5),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_5,	RheologyVariableConstants.OscAxialDisp5),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_5,	RheologyVariableConstants.RawPhaseAxialDisp5),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_5,	TartVariableConstants.NXducerCompliance5),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_5,	TartVariableConstants.NXducerCompliancePhase5),
			new TocGuidDef (TocDef.Oscillation_Force_6,	RheologyVariableConstants.OscForce6),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_6,	RheologyVariableConstants.RawPhaseOscForce6),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_6,	RheologyVariableConstants.OscAxialDisp6),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_6,	RheologyVariableConstants.RawPhaseAxialDisp6),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_6,	TartVariableConstants.NXducerCompliance6),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_6,	TartVariableConstants.NXducerCompliancePhase6),
			new TocGuidDef (TocDef.Oscillation_Force_7,	RheologyVariableConstants.OscForce7),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_7,	RheologyVariableConstants.RawPhaseOscForce7),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_7,	RheologyVariableConstants.OscAxialDisp7),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_7,	RheologyVariableConstants.RawPhaseAxialDisp7),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_7,	TartVariableConstants.NXducerCompliance7),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_7,	TartVariableConstants.NXducerCompliancePhase7),
			new TocGuidDef (TocDef.Oscillation_Force_8,	RheologyVariableConstants.OscForce8),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_8,	RheologyVariableConstants.RawPhaseOscForce8),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_8,	RheologyVariableConstants.OscAxialDisp8),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_8,	RheologyVariableConstants.RawPhaseAxialDisp8),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_8,	TartVariableConstants.NXducerCompliance8),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_8,	TartVariableConstants.NXducerCompliancePhase8),
			new TocGuidDef (TocDef.Oscillation_Force_9,	RheologyVariableConstants.OscForce9),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Force_9,	RheologyVariableConstants.RawPhaseOscForce9),
			new TocGuidDef (TocDef.Oscillation_Axial_Displacement_9,	RheologyVariableConstants.OscAxialDisp9),
			new TocGuidDef (TocDef.Raw_Phase_Oscillation_Axial_Displacement_9,	RheologyVariableConstants.RawPhaseAxialDisp9),
			new TocGuidDef (TocDef.TransNormTransducerCompliance_9,	TartVariableConstants.NXducerCompliance9),
			new TocGuidDef (TocDef.TransNormTransducerComplianceAngle_9,	TartVariableConstants.NXducerCompliancePhase9),
			new TocGuidDef (TocDef.Oscillation_Conversion_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_1,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_2,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_3,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_4,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_5,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_6,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_7,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_8,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Cond_Input_9,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.StdyNormalForceCont,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TransStdyNormForce,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TransDynNormForce,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Optional_Environment_Status,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Alarm_Code,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axt_Fault_Alarm_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Priority_Environment_Alarms,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Optional_Environment_Alam,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Optional_Heater_Alarms,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Optional_Environment_Fault_Alarms,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Optional_Heater_Fault_Alarms,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Priority_Heater_Control_Bits,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.INST_Motor_Temp_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.INST_Motor_Voltage_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Fast_Env_Temp_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Medium_Env_Temp_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_Fault_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_Position_Commanded_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_zero_point_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_position_count_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_Position_Reached_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Axial_Control_Fault_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Temp_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Power_Commanded_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Heater_Power_Read_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Sample_Side_Temp_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Transducer_Configuration_NVRAM,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Transducer_Configuration_NVRAM_ID,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Environment_Configuration_NVRAM,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Environment_Configuration_NVRAM_ID,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcTransGap,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcTransAngle,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcCompliance,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcCompliancePhase,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcInertiaCalc,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcTimeAcceleration,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcTimeDeceleration,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcDynamicFriction,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcFitCoeff,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.DcTransduGeomInertia,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.TRANS_TORQUE_MAG_DATA,	TartVariableConstants.TransForceMagData),
			new TocGuidDef (TocDef.TRANS_DISP_RATE_DATA,	TartVariableConstants.TransDispRateData),
			new TocGuidDef (TocDef.TRANS_DISP_MAG_DATA,	TartVariableConstants.TransDispMagData),
			new TocGuidDef (TocDef.TRANS_RSACPL_DATA,	TartVariableConstants.TransRsaCplData),
			new TocGuidDef (TocDef.Angular_Frequency,	VariableConstants.AngularFrequency),
			new TocGuidDef (TocDef.Fast_Env_Setpoint_2_Data,	Guid.Empty), // Not supported by database - See regenerator!
			new TocGuidDef (TocDef.Velocity_Program,	VariableConstants.Velocity),
			new TocGuidDef (TocDef.INST_Motor_temp,	TartVariableConstants.MotorTemp),
			new TocGuidDef (TocDef.DE_Optional_Configuration_Bits,	TartVariableConstants.DEOptBits),
			new TocGuidDef (TocDef.DE_voltage_commanded,	VariableConstants.DEVoltage),
			new TocGuidDef (TocDef.Detector_Configuration,	RheologyVariableConstants.DetaSetupBits),
			new TocGuidDef (TocDef.UV_Optional_Configuration_Bits,	TartVariableConstants.UVOptBits),
			new TocGuidDef (TocDef.UV_power_commanded,	TartVariableConstants.UVPowerCmd),
			new TocGuidDef (TocDef.Correlation_Start,	TartVariableConstants.CorrelationStart),
			new TocGuidDef (TocDef.Correlation_End,	TartVariableConstants.CorrelationEnd)
    };


    #region Constructors
    /// <summary>
    /// Initializer
    /// </summary>
    public DataTocDefGuid()
    {
    }

    #endregion
  }
}
