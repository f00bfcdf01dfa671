/*
 * Declares which stored inputs each derived result variable is computed from, by calling
 * PopulateVariablesRequiredBy once per target with the target first and its inputs after it.
 * Inputs are data columns, other derived variables, or file-level objects: geometry, sample,
 * procedure, zone scalars and file scalars. The calculator's mode flags pick which channels feed a
 * target. Strain, shear stress and Delta can be wired to rotational, transverse or axial channels
 * depending on the sandwich, axial, interfacial, linear, RSA/DMA, DMA and pressure-cell settings.
 * The OSP section also branches on procedure type, ramp type and the runtime type of the geometry
 * object. Once all of these entries are in place, the base rheology calculator's own map
 * population runs.
 */
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using GeometryType=CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.SimpleStepGeomType;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Summary description for ResultsMatrixCalculatorAresG2.
	/// </summary>
	public partial class ResultsMatrixCalculatorAresG2 : CalroVex.CommonComponents.RheologyGeneral.ResultsMatrixCalculatorRheologyGeneral
	{


        #region Overridden Methods
        /// <summary>
        /// Builds the dependency map only and computes no values. Every branch reads
        /// isShearSandwich, isAxial, isInterfacial, IsLinear, isRSAOrDMA, isDMA, isPressureCell,
        /// ProcedureType, RampType, geometry and Matrix.File.InstrumentType at the moment of the
        /// call. The map therefore reflects whatever those members hold then, and they need their
        /// settled values before this runs. Entries are listed without regard to dependency order:
        /// a target may be registered before the variables it draws on.
        /// </summary>
        protected override void PopulateVariableMaps()
		{
			#region ARES-G2 match overrides
			#region core variables

			// Splits shear strain and stress sourcing in two. Outside sandwich mode, strain comes
			// from rotational Displacement scaled by StrainConstant, and stress from torque with
			// the geometry. In sandwich mode (the else branch), the same shear targets are fed
			// from transverse and axial force and displacement channels with the geometry.
			if (!isShearSandwich)
			{
				// Strain needs only the displacement column and the strain constant; no geometry
				// object is listed, so any geometry-specific factor must already be carried by
				// StrainConstant.
				PopulateVariablesRequiredBy(VariableConstants.Strain, VariableConstants.Displacement, RheologyVariableConstants.StrainConstant);
				// The zone variant adds ZoneScalars to the inputs used for Strain, so it can be
				// computed relative to per-zone values.
				PopulateVariablesRequiredBy(VariableConstants.StrainZone, VariableConstants.Displacement, RheologyVariableConstants.StrainConstant, ResultsFileMonitorableObjects.ZoneScalars);
				PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain, VariableConstants.OscillatoryDisplacement, RheologyVariableConstants.StrainConstant);
				// Commanded oscillatory strain mirrors the measured one but reads the commanded
				// displacement column. Both use the same StrainConstant.
				PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainCommanded, VariableConstants.OscillatoryDisplacementCommanded, RheologyVariableConstants.StrainConstant);
				// Extensional strain sourcing depends on isAxial. Axial mode uses only the gap and
				// geometry. Otherwise the transverse displacement magnitude is added for
				// ExtensionalStrain, while the non-axial zone variant lists transverse
				// displacement and geometry but not Gap.
				if (isAxial)
				{
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, VariableConstants.Gap, ResultsFileMonitorableObjects.Geometry);
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone, VariableConstants.Gap, ResultsFileMonitorableObjects.Geometry);
				}
				else
				{
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrain, TartVariableConstants.TransDispMagData, VariableConstants.Gap, ResultsFileMonitorableObjects.Geometry);
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStrainZone, TartVariableConstants.TransDispMagData, ResultsFileMonitorableObjects.Geometry);
				}
				// These three extensional oscillatory entries are registered only outside sandwich
				// mode. In sandwich mode, the same axial displacement, commanded displacement and
				// oscillating force columns feed the shear OscillatoryStrain,
				// OscillatoryStrainCommanded and OscillatoryStress instead.
				PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.OscAxialDisp, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStrainCommanded, RheologyVariableConstants.DynDispStrainCmdData, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.ExtensionalOscillatoryStress, RheologyVariableConstants.OscForce, ResultsFileMonitorableObjects.Geometry);
				// Non-interfacial runs get torque-based OscillatoryStress and ShearStress here.
				// Interfacial runs register the separate ...Interfacial stress targets in the
				// block below rather than these.
				if (!isInterfacial)
				{
					PopulateVariablesRequiredBy(VariableConstants.OscillatoryStress, VariableConstants.OscillatoryTorque, ResultsFileMonitorableObjects.Geometry);
					PopulateVariablesRequiredBy(VariableConstants.ShearStress, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry); 
				}
			}
			else
			{
				// In sandwich mode, shear strain and its zone variant come from the transverse
				// displacement magnitude and the geometry, with no StrainConstant.
				PopulateVariablesRequiredBy(VariableConstants.Strain, TartVariableConstants.TransDispMagData, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.StrainZone, TartVariableConstants.TransDispMagData, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrain, RheologyVariableConstants.OscAxialDisp, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainCommanded, RheologyVariableConstants.DynDispStrainCmdData, ResultsFileMonitorableObjects.Geometry);
				PopulateVariablesRequiredBy(VariableConstants.OscillatoryStress, RheologyVariableConstants.OscForce, ResultsFileMonitorableObjects.Geometry);
				// Sandwich shear stress is taken from the transverse force magnitude rather than
				// torque.
				PopulateVariablesRequiredBy(VariableConstants.ShearStress, TartVariableConstants.TransForceMagData, ResultsFileMonitorableObjects.Geometry);
			}

			// Interfacial runs get a parallel family of interfacial stress, modulus, compliance
			// and viscosity targets, all built on torque and the interfacial stresses. The
			// non-interfacial branch instead registers the ordinary zone stress, EtaStar and
			// recoverable compliance.
			if (isInterfacial)
			{
				PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressInterfacial, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry);
				// Same inputs as ShearStressInterfacial, plus ZoneScalars for the per-zone form.
				PopulateVariablesRequiredBy(RheologyVariableConstants.ShearStressZoneInterfacial, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry, ResultsFileMonitorableObjects.ZoneScalars);
				PopulateVariablesRequiredBy(RheologyVariableConstants.OscillatoryStressInterfacial, VariableConstants.OscillatoryTorque, ResultsFileMonitorableObjects.Geometry);
				// The interfacial modulus chain starts from EtaStarInterfacial, which is
				// registered a few entries later. Storage and loss moduli come from
				// EtaStarInterfacial, Delta and angular frequency. GStar then combines those two
				// moduli, JStar derives from GStar, and the J and Eta components derive from JStar
				// or the moduli as listed.
				PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrimeInterfacial, RheologyVariableConstants.EtaStarInterfacial, VariableConstants.Delta, VariableConstants.AngularFrequency);
				PopulateVariablesRequiredBy(RheologyVariableConstants.GPrimeInterfacial, RheologyVariableConstants.EtaStarInterfacial, VariableConstants.Delta, VariableConstants.AngularFrequency);
				PopulateVariablesRequiredBy(RheologyVariableConstants.GStarInterfacial, RheologyVariableConstants.GPrimeInterfacial, RheologyVariableConstants.GDoublePrimeInterfacial);
				// ModulusInterfacial pairs the interfacial stress with the ordinary Strain.
				// Strain's own source was chosen by the sandwich branch above.
				PopulateVariablesRequiredBy(RheologyVariableConstants.ModulusInterfacial, RheologyVariableConstants.ShearStressInterfacial, VariableConstants.Strain);
				PopulateVariablesRequiredBy(RheologyVariableConstants.JStarInterfacial, RheologyVariableConstants.GStarInterfacial);
				PopulateVariablesRequiredBy(RheologyVariableConstants.JPrimeInterfacial, RheologyVariableConstants.JStarInterfacial, VariableConstants.Delta);
				PopulateVariablesRequiredBy(RheologyVariableConstants.JDoublePrimeInterfacial, RheologyVariableConstants.JStarInterfacial, VariableConstants.Delta);
				PopulateVariablesRequiredBy(RheologyVariableConstants.EtaPrimeInterfacial, RheologyVariableConstants.GDoublePrimeInterfacial, VariableConstants.AngularFrequency);
				PopulateVariablesRequiredBy(RheologyVariableConstants.EtaDoublePrimeInterfacial, RheologyVariableConstants.GPrimeInterfacial, VariableConstants.AngularFrequency);

				// Same input set as the non-interfacial EtaStar entry further down, except that
				// the interfacial oscillatory stress replaces OscillatoryStress.
				PopulateVariablesRequiredBy(RheologyVariableConstants.EtaStarInterfacial, 
					ResultsFileMonitorableObjects.Geometry, 
					VariableConstants.AngularFrequency, 
					RheologyVariableConstants.OscillatoryStressInterfacial, 
					VariableConstants.OscillatoryStrain, 
					VariableConstants.Gap, 
					ResultsFileMonitorableObjects.Sample, 
					ResultsFileMonitorableObjects.ZoneScalars);

				// Steady and transient interfacial viscosity share the same two inputs: shear rate
				// and interfacial shear stress.
				PopulateVariablesRequiredBy(RheologyVariableConstants.ViscosityInterfacial, VariableConstants.ShearRate, RheologyVariableConstants.ShearStressInterfacial);
				PopulateVariablesRequiredBy(RheologyVariableConstants.TransientViscosityInterfacial, VariableConstants.ShearRate, RheologyVariableConstants.ShearStressInterfacial);
				PopulateVariablesRequiredBy(RheologyVariableConstants.ComplianceInterfacial, VariableConstants.Strain, RheologyVariableConstants.ShearStressInterfacial);
				// RecoverableStrain, used here, is itself registered later from Strain and
				// ZoneScalars.
				PopulateVariablesRequiredBy(RheologyVariableConstants.RecoverableComplianceInterfacial, VariableConstants.RecoverableStrain, ResultsFileMonitorableObjects.ZoneScalars);
				// Interfacial runs register Delta from raw displacement and torque phases plus the
				// interfacial oscillatory stress. The non-linear block below skips its own Delta
				// entry when isInterfacial is set. The linear block further down registers Delta
				// from axial phases regardless of this flag.
				PopulateVariablesRequiredBy(VariableConstants.Delta, 
					RheologyVariableConstants.RawPhaseDisplacement,
					RheologyVariableConstants.RawPhaseTorque,
					VariableConstants.AngularFrequency,
					RheologyVariableConstants.OscillatoryStressInterfacial, 
					VariableConstants.OscillatoryStrain,
					VariableConstants.Gap, 
					ResultsFileMonitorableObjects.Sample, 
					ResultsFileMonitorableObjects.ZoneScalars );
			}
			else
			{
				// Non-interfacial zone shear stress: torque and geometry, plus ZoneScalars.
				PopulateVariablesRequiredBy(VariableConstants.ShearStressZone, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry, ResultsFileMonitorableObjects.ZoneScalars);
				// EtaStar needs the oscillatory stress and strain, gap, angular frequency,
				// geometry, sample and zone scalars. The stress and strain sources were chosen by
				// the sandwich and interfacial branches above.
				PopulateVariablesRequiredBy(VariableConstants.EtaStar, ResultsFileMonitorableObjects.Geometry, VariableConstants.AngularFrequency, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Gap, ResultsFileMonitorableObjects.Sample, ResultsFileMonitorableObjects.ZoneScalars);
				PopulateVariablesRequiredBy(VariableConstants.RecoverableCompliance, VariableConstants.RecoverableStrain, ResultsFileMonitorableObjects.ZoneScalars);
			}

			// Zone time and experiment time both derive from TimeSeconds. They differ only in the
			// scalar object they read: zone scalars versus file scalars.
			PopulateVariablesRequiredBy(VariableConstants.ZoneTimeSeconds, VariableConstants.TimeSeconds, ResultsFileMonitorableObjects.ZoneScalars);
			PopulateVariablesRequiredBy(VariableConstants.ExperimentTimeSeconds, VariableConstants.TimeSeconds, ResultsFileMonitorableObjects.FileScalars);
			// Shear rate and commanded shear rate use the same StrainConstant as Strain, applied
			// to velocity instead of displacement.
			PopulateVariablesRequiredBy(VariableConstants.ShearRate, VariableConstants.Velocity, RheologyVariableConstants.StrainConstant);
			PopulateVariablesRequiredBy(VariableConstants.ShearRateCommanded, VariableConstants.VelocityCommanded, RheologyVariableConstants.StrainConstant);
			// Each normal stress reads a different force column: AxialNormalStress from
			// NormalForce, NormalStress from the steady normal force, and the oscillatory form
			// from the dynamic normal magnitude. All three use the geometry.
			PopulateVariablesRequiredBy(VariableConstants.ShearStressCommanded, VariableConstants.TorqueCommanded, ResultsFileMonitorableObjects.Geometry);
			PopulateVariablesRequiredBy(VariableConstants.AxialNormalStress, VariableConstants.NormalForce, ResultsFileMonitorableObjects.Geometry);
			PopulateVariablesRequiredBy(VariableConstants.NormalStress, VariableConstants.StdyNormalForce, ResultsFileMonitorableObjects.Geometry);
			PopulateVariablesRequiredBy(VariableConstants.OscillatoryNormalStress, VariableConstants.DynNormalMagDat, ResultsFileMonitorableObjects.Geometry);

			#endregion
			#region harmonic analysis "variables"
			// these variables are only defined when there are active harmonics in the FT/FB data streams

			if (!IsLinear)
			{
				// Non-linear Delta for non-interfacial runs uses raw displacement and torque
				// phases with the ordinary oscillatory stress. Interfacial runs already received
				// their Delta entry above.
				if(!isInterfacial)
					PopulateVariablesRequiredBy(VariableConstants.Delta, RheologyVariableConstants.RawPhaseDisplacement, RheologyVariableConstants.RawPhaseTorque, VariableConstants.AngularFrequency, VariableConstants.OscillatoryStress, VariableConstants.OscillatoryStrain, VariableConstants.Gap, ResultsFileMonitorableObjects.Sample, ResultsFileMonitorableObjects.ZoneScalars );

				// In non-linear mode, each harmonic phase angle n (2 to 9) pairs the fundamental
				// raw torque phase with the nth harmonic raw torque phase. The linear block
				// further down maps the same eight targets to oscillating force phases instead.
				// IsLinear selects exactly one of the two sets.
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle2, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque2);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle3, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque3);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle4, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque4);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle5, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque5);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle6, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque6);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle7, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque7);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle8, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque8);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle9, RheologyVariableConstants.RawPhaseTorque, RheologyVariableConstants.RawPhaseTorque9);
			}
			#endregion
			#region ARES-G2 match overrides pt 2
			// Every status text, transducer text, gain index, transducer range and steady
			// averaging entry decodes from the instrument status bits column. The Bitflags2 text
			// and the displacement gain index use Bitflags2Data instead.
			PopulateVariablesRequiredBy(TartVariableConstants.AresG2InstrumentStatusText, TartVariableConstants.AresG2InstrumentStatusBits);
			PopulateVariablesRequiredBy(TartVariableConstants.Bitflags2DataText, TartVariableConstants.Bitflags2Data);
			PopulateVariablesRequiredBy(TartVariableConstants.AresG2TorqueTransducerText, TartVariableConstants.AresG2InstrumentStatusBits);
			PopulateVariablesRequiredBy(TartVariableConstants.AresG2NormalTransducerText, TartVariableConstants.AresG2InstrumentStatusBits);
			PopulateVariablesRequiredBy(TartVariableConstants.ADGainIndex, TartVariableConstants.AresG2InstrumentStatusBits); 
			// The displacement gain index is registered only when the file's instrument type is
			// RSAG2. For other instrument types this target has no entry here.
			if(Matrix.File.InstrumentType == InstrumentType.RSAG2 )
				PopulateVariablesRequiredBy(TartVariableConstants.ADDispGainIndex, TartVariableConstants.Bitflags2Data); 
			PopulateVariablesRequiredBy(TartVariableConstants.AresG2TransducerRange, TartVariableConstants.AresG2InstrumentStatusBits);
			PopulateVariablesRequiredBy(TartVariableConstants.AresG2StdyAverging, TartVariableConstants.AresG2InstrumentStatusBits);
			// Torque ratios n = 2 to 9 each need the fundamental oscillatory torque and the nth
			// harmonic torque. They are registered in every mode, unlike the harmonic phase
			// angles.
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque2Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque2);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque3Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque3);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque4Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque4);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque5Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque5);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque6Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque6);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque7Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque7);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque8Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque8);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscTorque9Ratio, VariableConstants.OscillatoryTorque, RheologyVariableConstants.OscillatoryTorque9);
			// Harmonic storage moduli n = 2 to 9, registered in every mode. Each needs the nth
			// harmonic torque and its raw phase, the geometry, the fundamental oscillatory strain
			// and the raw displacement phase.
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime2, RheologyVariableConstants.OscillatoryTorque2, RheologyVariableConstants.RawPhaseTorque2, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime3, RheologyVariableConstants.OscillatoryTorque3, RheologyVariableConstants.RawPhaseTorque3, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime4, RheologyVariableConstants.OscillatoryTorque4, RheologyVariableConstants.RawPhaseTorque4, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime5, RheologyVariableConstants.OscillatoryTorque5, RheologyVariableConstants.RawPhaseTorque5, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime6, RheologyVariableConstants.OscillatoryTorque6, RheologyVariableConstants.RawPhaseTorque6, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime7, RheologyVariableConstants.OscillatoryTorque7, RheologyVariableConstants.RawPhaseTorque7, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime8, RheologyVariableConstants.OscillatoryTorque8, RheologyVariableConstants.RawPhaseTorque8, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GPrime9, RheologyVariableConstants.OscillatoryTorque9, RheologyVariableConstants.RawPhaseTorque9, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			// Harmonic loss moduli n = 2 to 9 take exactly the same inputs as the matching storage
			// modulus entries above.
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime2, RheologyVariableConstants.OscillatoryTorque2, RheologyVariableConstants.RawPhaseTorque2, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime3, RheologyVariableConstants.OscillatoryTorque3, RheologyVariableConstants.RawPhaseTorque3, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime4, RheologyVariableConstants.OscillatoryTorque4, RheologyVariableConstants.RawPhaseTorque4, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime5, RheologyVariableConstants.OscillatoryTorque5, RheologyVariableConstants.RawPhaseTorque5, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime6, RheologyVariableConstants.OscillatoryTorque6, RheologyVariableConstants.RawPhaseTorque6, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime7, RheologyVariableConstants.OscillatoryTorque7, RheologyVariableConstants.RawPhaseTorque7, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime8, RheologyVariableConstants.OscillatoryTorque8, RheologyVariableConstants.RawPhaseTorque8, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);
			PopulateVariablesRequiredBy(RheologyVariableConstants.GDoublePrime9, RheologyVariableConstants.OscillatoryTorque9, RheologyVariableConstants.RawPhaseTorque9, ResultsFileMonitorableObjects.Geometry, VariableConstants.OscillatoryStrain, RheologyVariableConstants.RawPhaseDisplacement);


			// Advanced Extensional variables
			PopulateVariablesRequiredBy(VariableConstants.HenckyStrain, VariableConstants.Displacement, RheologyVariableConstants.StrainConstant);
			// HenckyRate mirrors ShearRate: velocity with the StrainConstant. HenckyStrain
			// likewise mirrors Strain.
			PopulateVariablesRequiredBy(VariableConstants.HenckyRate, VariableConstants.Velocity, RheologyVariableConstants.StrainConstant);

			// Extensional stress takes its source from the mode. Axial tests use the steady normal
			// force. Non-linear tests use torque together with the procedure and Hencky strain. RSA or
			// DMA tests use the transverse force, except sandwich fixtures. In any other
			// combination no source is registered here.
			if(!isRSAOrDMA)
			{
				if (isAxial)
				{
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.StdyNormalForce, ResultsFileMonitorableObjects.Geometry);
				}
				else if (!IsLinear)
				{
					// Only this non-linear source lists Procedure and HenckyStrain among its
					// inputs. This ties extensional stress to the Hencky strain registered just
					// above.
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry, ResultsFileMonitorableObjects.Procedure, VariableConstants.HenckyStrain);
				}
			}
			else
			{
				// For the RSA/DMA case, this entry is skipped when isShearSandwich is set. With
				// both flags true, ExtensionalStress gets no entry from this method.
				if(!isShearSandwich)
					PopulateVariablesRequiredBy(VariableConstants.ExtensionalStress, TartVariableConstants.TransForceMagData, ResultsFileMonitorableObjects.Geometry);
			}
			// ExtensionalViscosity is registered in every mode, but it depends on
			// ExtensionalStress. In the combinations described above, ExtensionalStress has no
			// source here.
			PopulateVariablesRequiredBy(VariableConstants.ExtensionalViscosity, VariableConstants.ExtensionalStress, VariableConstants.HenckyRate);
			// ExtensionalForce is taken from torque and geometry in every mode. It does not follow
			// the mode-dependent source chosen for ExtensionalStress.
			PopulateVariablesRequiredBy(VariableConstants.ExtensionalForce, VariableConstants.Torque, ResultsFileMonitorableObjects.Geometry);
			// The recoverable chain: RecoverableStrain from Strain, RecoverableExtensionalStrain
			// from ExtensionalStrain, and RecoverableExtensionalCompliance from the latter. Each
			// also needs ZoneScalars. Their underlying sources follow the sandwich and axial
			// branches above.
			PopulateVariablesRequiredBy(VariableConstants.RecoverableStrain, VariableConstants.Strain, ResultsFileMonitorableObjects.ZoneScalars);
			PopulateVariablesRequiredBy(VariableConstants.RecoverableExtensionalStrain, VariableConstants.ExtensionalStrain, ResultsFileMonitorableObjects.ZoneScalars);
			PopulateVariablesRequiredBy(VariableConstants.RecoverableExtensionalCompliance, VariableConstants.RecoverableExtensionalStrain, ResultsFileMonitorableObjects.ZoneScalars);

			// Extensional harmonic variable matches
			PopulateVariablesRequiredBy(VariableConstants.EPrime, VariableConstants.ExtensionalOscillatoryStress, VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);
			// EPrime and EDoublePrime share the same inputs: extensional oscillatory stress and
			// strain plus Delta. Delta's source depends on IsLinear and isInterfacial, as
			// registered elsewhere in this method.
			PopulateVariablesRequiredBy(VariableConstants.EDoublePrime, VariableConstants.ExtensionalOscillatoryStress, VariableConstants.ExtensionalOscillatoryStrain, VariableConstants.Delta);
			if (IsLinear)
			{
				// In linear mode, Delta is taken from the raw phases of axial displacement and
				// oscillating force. The eight harmonic phase angles likewise pair the fundamental
				// force phase with each harmonic force phase.
				PopulateVariablesRequiredBy(VariableConstants.Delta, RheologyVariableConstants.RawPhaseAxialDisp, RheologyVariableConstants.RawPhaseOscForce);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle2, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce2);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle3, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce3);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle4, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce4);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle5, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce5);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle6, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce6);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle7, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce7);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle8, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce8);
				PopulateVariablesRequiredBy(RheologyVariableConstants.HarmonicPhaseAngle9, RheologyVariableConstants.RawPhaseOscForce, RheologyVariableConstants.RawPhaseOscForce9);
			}
			// The linear strain ratio compares measured axial oscillating displacement with the
			// commanded displacement. The pretension ratio compares normal force with oscillating
			// force.
			PopulateVariablesRequiredBy(TartVariableConstants.StrainRatioLinear, RheologyVariableConstants.OscAxialDisp,RheologyVariableConstants.DynDispStrainCmdData);
			PopulateVariablesRequiredBy(TartVariableConstants.PretensionRatio,VariableConstants.NormalForce,RheologyVariableConstants.OscForce);
			// Normal and torque transducer stiffness pair each oscillating signal with its
			// transducer compliance. Extensional stiffness uses axial displacement and oscillating
			// force.
			PopulateVariablesRequiredBy(TartVariableConstants.NXducerStiffness,RheologyVariableConstants.OscForce,TartVariableConstants.NXducerCompliance);
			PopulateVariablesRequiredBy(TartVariableConstants.XducerStiffness,VariableConstants.OscillatoryTorque,TartVariableConstants.XducerCompliance);
			PopulateVariablesRequiredBy(VariableConstants.ExtensionalStiffness,RheologyVariableConstants.OscAxialDisp,RheologyVariableConstants.OscForce);
			// Force ratios n = 2 to 9 mirror the torque ratios, using the fundamental and nth
			// harmonic oscillating force.
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce2Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce2);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce3Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce3);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce4Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce4);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce5Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce5);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce6Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce6);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce7Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce7);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce8Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce8);
			PopulateVariablesRequiredBy(RheologyVariableConstants.OscForce9Ratio, RheologyVariableConstants.OscForce, RheologyVariableConstants.OscForce9);
			// Harmonic extensional storage moduli n = 2 to 9. Each needs the nth harmonic force
			// and its raw phase, the geometry, the extensional oscillatory strain and the raw
			// axial displacement phase.
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime2, RheologyVariableConstants.OscForce2, RheologyVariableConstants.RawPhaseOscForce2, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime3, RheologyVariableConstants.OscForce3, RheologyVariableConstants.RawPhaseOscForce3, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime4, RheologyVariableConstants.OscForce4, RheologyVariableConstants.RawPhaseOscForce4, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime5, RheologyVariableConstants.OscForce5, RheologyVariableConstants.RawPhaseOscForce5, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime6, RheologyVariableConstants.OscForce6, RheologyVariableConstants.RawPhaseOscForce6, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime7, RheologyVariableConstants.OscForce7, RheologyVariableConstants.RawPhaseOscForce7, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime8, RheologyVariableConstants.OscForce8, RheologyVariableConstants.RawPhaseOscForce8, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EPrime9, RheologyVariableConstants.OscForce9, RheologyVariableConstants.RawPhaseOscForce9, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			// Harmonic extensional loss moduli n = 2 to 9 use the same inputs as the matching
			// EPrime entries.
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime2, RheologyVariableConstants.OscForce2, RheologyVariableConstants.RawPhaseOscForce2, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime3, RheologyVariableConstants.OscForce3, RheologyVariableConstants.RawPhaseOscForce3, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime4, RheologyVariableConstants.OscForce4, RheologyVariableConstants.RawPhaseOscForce4, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime5, RheologyVariableConstants.OscForce5, RheologyVariableConstants.RawPhaseOscForce5, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime6, RheologyVariableConstants.OscForce6, RheologyVariableConstants.RawPhaseOscForce6, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime7, RheologyVariableConstants.OscForce7, RheologyVariableConstants.RawPhaseOscForce7, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime8, RheologyVariableConstants.OscForce8, RheologyVariableConstants.RawPhaseOscForce8, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);
			PopulateVariablesRequiredBy(RheologyVariableConstants.EDoublePrime9, RheologyVariableConstants.OscForce9, RheologyVariableConstants.RawPhaseOscForce9, ResultsFileMonitorableObjects.Geometry, VariableConstants.ExtensionalOscillatoryStrain, RheologyVariableConstants.RawPhaseAxialDisp);

			// PDE/UV variables
			PopulateVariablesRequiredBy(TartVariableConstants.UVIntensity, TartVariableConstants.UVPowerCmd, ResultsFileMonitorableObjects.ZoneScalars);
			// UV power and UV intensity both derive from the commanded UV power and zone scalars.
			PopulateVariablesRequiredBy(TartVariableConstants.UVPower, TartVariableConstants.UVPowerCmd, ResultsFileMonitorableObjects.ZoneScalars);

			// Fatigue Variables
			PopulateVariablesRequiredBy(TartVariableConstants.FatigueCycles, VariableConstants.Frequency, VariableConstants.ZoneTimeSeconds);
			#endregion

			#region OSP variables

			// OSP targets are registered only for the Oscillation_2 procedure type. Inside it, the
			// geometry's runtime type and RampType choose which set applies.
			if (ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.Oscillation_2)
			{
				// A three-point bending fixture with RampType 7 gets only the OSP phase angle and
				// its tangent. With any other RampType, the same fixture is tested against the
				// geometry list in the else-if.
				if( geometry is ThreePointBendingFixture && RampType == 7 )
				{
					
					PopulateVariablesRequiredBy(TartVariableConstants.OspDelta, TartVariableConstants.OspDynForcePhaseData, TartVariableConstants.OspDynDispPhaseData );
					PopulateVariablesRequiredBy(TartVariableConstants.OspTanDelta, TartVariableConstants.OspDelta );
				}
				else
				if ( geometry is AresG2OSPDblWallCouette || geometry is AresG2ParallelPlate || geometry is TorsionFixture || geometry is AresG2ManualGeometry )
				{
					// Double-wall Couette geometry gets shear-form OSP targets: strain, stress,
					// GStar, EtaStar and its moduli. Parallel plate, torsion and manual geometries
					// get the extensional-form equivalents from the same dynamic displacement and
					// force columns.
					if(geometry is AresG2OSPDblWallCouette)
					{
						PopulateVariablesRequiredBy(TartVariableConstants.OspOscillatoryStrain, TartVariableConstants.OspDynDispMagData, ResultsFileMonitorableObjects.Geometry );
						PopulateVariablesRequiredBy(TartVariableConstants.OspOscillatoryStress, TartVariableConstants.OspDynForceMagData, ResultsFileMonitorableObjects.Geometry );
						// GStar combines the OSP strain and stress. EtaStar divides down from
						// GStar with angular frequency. The two moduli split GStar using OspDelta,
						// which is registered after this if/else.
						PopulateVariablesRequiredBy(TartVariableConstants.OspGStar, TartVariableConstants.OspOscillatoryStrain, TartVariableConstants.OspOscillatoryStress );
						PopulateVariablesRequiredBy(TartVariableConstants.OspEtaStar, TartVariableConstants.OspGStar, VariableConstants.AngularFrequency );
						PopulateVariablesRequiredBy(TartVariableConstants.OspGPrime, TartVariableConstants.OspGStar, TartVariableConstants.OspDelta );	
						PopulateVariablesRequiredBy(TartVariableConstants.OspGDoublePrime, TartVariableConstants.OspGStar, TartVariableConstants.OspDelta );	
					}
					else
					{
						PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalOscillatoryStrain, TartVariableConstants.OspDynDispMagData, ResultsFileMonitorableObjects.Geometry );
						PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalOscillatoryStress, TartVariableConstants.OspDynForceMagData, ResultsFileMonitorableObjects.Geometry );
						PopulateVariablesRequiredBy(TartVariableConstants.OspEStar, TartVariableConstants.OspExtensionalOscillatoryStrain, TartVariableConstants.OspExtensionalOscillatoryStress );
						PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalEtaStar, TartVariableConstants.OspEStar, VariableConstants.AngularFrequency );
						PopulateVariablesRequiredBy(TartVariableConstants.OspEPrime, TartVariableConstants.OspEStar, TartVariableConstants.OspDelta );	
						PopulateVariablesRequiredBy(TartVariableConstants.OspEDoublePrime, TartVariableConstants.OspEStar, TartVariableConstants.OspDelta );	
					}

					// OspDelta and its tangent are registered for every geometry that reaches this
					// else-if branch, whichever form was chosen above.
					PopulateVariablesRequiredBy(TartVariableConstants.OspDelta, TartVariableConstants.OspDynForcePhaseData, TartVariableConstants.OspDynDispPhaseData );
					PopulateVariablesRequiredBy(TartVariableConstants.OspTanDelta, TartVariableConstants.OspDelta );

					
				}
				// This check is independent of the if/else-if above. A double-wall Couette run
				// with RampType 1, 2 or 3 gets both the single OSP set and these 2D targets. With
				// RampType 3, for example, OspGPrime is registered above and then consumed by
				// OspGPrime2D here. With RampType 7 or any value outside 1 to 3, no 2D targets are
				// registered.
				if(geometry is AresG2OSPDblWallCouette && ( ( RampType == 2 
					||RampType == 3 ) 
					|| RampType == 1 ))
				{
					PopulateVariablesRequiredBy(TartVariableConstants.OspOscillatoryStrain2D, TartVariableConstants.OspOscillatoryStrain, VariableConstants.OscillatoryStrain );
					PopulateVariablesRequiredBy(TartVariableConstants.OspOscillatoryStress2D, TartVariableConstants.OspOscillatoryStress, VariableConstants.OscillatoryStress );
					PopulateVariablesRequiredBy(TartVariableConstants.OspOrientationAngle, TartVariableConstants.OspOscillatoryStrain, VariableConstants.OscillatoryStrain );		
					// The 2D chain: Delta2D from TanDelta2D, TanDelta2D and GStar2D from the two
					// 2D moduli, and EtaStar2D from GStar2D. The 2D moduli combine the ordinary
					// oscillatory strain and modulus with their OSP counterparts and the 2D
					// strain.
					PopulateVariablesRequiredBy(TartVariableConstants.OspDelta2D, TartVariableConstants.OspTanDelta2D );
					PopulateVariablesRequiredBy(TartVariableConstants.OspTanDelta2D, TartVariableConstants.OspGPrime2D, TartVariableConstants.OspGDoublePrime2D );
					PopulateVariablesRequiredBy(TartVariableConstants.OspGStar2D, TartVariableConstants.OspGPrime2D, TartVariableConstants.OspGDoublePrime2D );
					PopulateVariablesRequiredBy(TartVariableConstants.OspEtaStar2D, TartVariableConstants.OspGStar2D, VariableConstants.AngularFrequency );
					PopulateVariablesRequiredBy(TartVariableConstants.OspGPrime2D, VariableConstants.OscillatoryStrain, VariableConstants.GPrime, TartVariableConstants.OspOscillatoryStrain, TartVariableConstants.OspGPrime, TartVariableConstants.OspOscillatoryStrain2D );	
					PopulateVariablesRequiredBy(TartVariableConstants.OspGDoublePrime2D, VariableConstants.OscillatoryStrain, VariableConstants.GDoublePrime, TartVariableConstants.OspOscillatoryStrain, TartVariableConstants.OspGDoublePrime, TartVariableConstants.OspOscillatoryStrain2D );		

				}
			}

			// Stress relaxation OSP targets require RampType 7 or 8 and one of three geometries.
			// Unlike the oscillation branch, the manual geometry type is not in this list.
			if (ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.StressRelaxation)
			{
				if((RampType == 7 || RampType == 8) &&
					(geometry is AresG2OSPDblWallCouette || geometry is AresG2ParallelPlate || geometry is TorsionFixture))
				{
					// Couette uses shear-form OSP strain and stress; plate and torsion use
					// extensional-form ones. Both read the OSP transverse displacement magnitude
					// and the steady normal force.
					if(geometry is AresG2OSPDblWallCouette)
					{
						PopulateVariablesRequiredBy(TartVariableConstants.OspStrain, TartVariableConstants.OspTransDispMagData,  ResultsFileMonitorableObjects.Geometry );
						PopulateVariablesRequiredBy(TartVariableConstants.OspStress, VariableConstants.StdyNormalForce, ResultsFileMonitorableObjects.Geometry );
					}
					else
					{
						PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalStrain, TartVariableConstants.OspTransDispMagData, ResultsFileMonitorableObjects.Geometry );
						PopulateVariablesRequiredBy(TartVariableConstants.OspExtensionalStress, VariableConstants.StdyNormalForce, ResultsFileMonitorableObjects.Geometry );
					}
	
				}
			}
            #endregion

			// Registered in every mode. The oscillating displacement drive combines axial
			// displacement amplitude and phase with the normal transducer compliance and its
			// phase.
			PopulateVariablesRequiredBy(TartVariableConstants.OscDisplDrive, RheologyVariableConstants.OscAxialDisp, RheologyVariableConstants.RawPhaseAxialDisp, TartVariableConstants.NXducerCompliance, TartVariableConstants.NXducerCompliancePhase );

			#region DMA Variables
			
			// DMA-only targets. Position, total displacement, step displacement and total force
			// map directly to single columns, and total stress is built from total force and
			// geometry.
			if( isDMA )
			{
				PopulateVariablesRequiredBy(TartVariableConstants.DMAPosition, VariableConstants.Gap);
		
				PopulateVariablesRequiredBy(TartVariableConstants.DMATotalDisplacement, TartVariableConstants.TransDispMagData);
		
				PopulateVariablesRequiredBy(TartVariableConstants.DMAStepDisplacement, TartVariableConstants.TransDispMagData);

				PopulateVariablesRequiredBy(TartVariableConstants.DMATotalForce, TartVariableConstants.TransForceMagData);

				PopulateVariablesRequiredBy(TartVariableConstants.DMATotalStress, TartVariableConstants.DMATotalForce, ResultsFileMonitorableObjects.Geometry);


				// Thickness or length are registered only when the geometry implements IDmaClamp.
				// Sandwich clamp types map thickness to Gap, and three-point bending types map
				// length to Gap. Any other clamp type gets neither entry.
				if( geometry is IDmaClamp )
				{
					GeometryType geoType = (geometry as IDmaClamp).GeomType;
					if( geoType == GeometryType.DMA_SAND || geoType == GeometryType.DMA_SAND_OSP )
					{
						PopulateVariablesRequiredBy(TartVariableConstants.DMAThickness, VariableConstants.Gap);
					}
					else
						if( geoType == GeometryType.THREE_POINT_BEND || geoType == GeometryType.RSA_THREE_POINT_BENDING )
					{
						PopulateVariablesRequiredBy(TartVariableConstants.DMALength, VariableConstants.Gap);
					}

				}


				// RelativeExtensionalStress is added only when the DMA run is also a stress
				// relaxation procedure.
				if(ProcedureType == ResultsHandler.InstrumentGeneral.ProcedureType.StressRelaxation)
				{
					// add requirement to create extensional stress
					PopulateVariablesRequiredBy(TartVariableConstants.RelativeExtensionalStress, VariableConstants.ExtensionalStress);

				}
				

				// The steady recoverable strain calculation depends on
				// RecoverableExtensionalStrain, which is registered outside the DMA block.
				PopulateVariablesRequiredBy(TartVariableConstants.StdyRecvStrainCalc, VariableConstants.RecoverableExtensionalStrain );

			}
			#endregion	

			#region Pressure Cell
			// Cell pressure is registered only for pressure cell runs, sourced from normal force.
			if( isPressureCell )
			{
				PopulateVariablesRequiredBy(RheologyVariableConstants.CellPressure, VariableConstants.NormalForce);
			}
			#endregion

			#endregion
			// The base calculator populates its maps after every entry above has been registered.
			base.PopulateVariableMaps();

		}
		#endregion


	}
}
