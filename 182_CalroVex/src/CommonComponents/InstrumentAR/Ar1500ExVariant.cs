/*
 * Describes what an AR1500EX instrument can do, as an ArVariant subclass that other code queries
 * rather than drives. The constructor fixes the instrument type, installs a
 * SmartSwapHandlerNoSupport and loads scalar defaults from an XML file, and LoadLimits fills a
 * LimitsPool from a second XML file. Most other members answer yes/no questions from fixed data.
 * Static lists cover geometries and capabilities, and whitelisting switch statements cover
 * parameters, configuration parameters, temperature systems and test types. Commands are checked
 * against a two-entry blacklist. SetGeometryDefaults is the only member that changes an object: it
 * adjusts parallel-plate compliance after the base defaults are applied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class Ar1500ExVariant : ArVariant
    {
        /// <summary>
        /// Both firmware constants are 829, so the minimum and desired versions reported by the
        /// overrides below are equal. The minimum is private, while the desired value is protected
        /// and so also visible to subclasses.
        /// </summary>
        private const int InstrumentMinimumFirmwareVersion = 829;
        protected const int InstrumentDesiredFirmwareVersion = 829;

        /// <summary>
        /// These are returned by the two protected compliance overrides and written by
        /// SetGeometryDefaults. The first is for ordinary parallel plates, the second for a
        /// geometry in an environmental test chamber.
        /// </summary>
        private const double ParallelPlateCompliance = 0.00179;
        private const double EtcParallelPlateCompliance = 0.00313;

        /// <summary>
        /// Whitelist read by IsGeometryTypeSupported; any GeometryType not among these eight is
        /// reported unsupported.
        /// </summary>
        private static readonly List<GeometryType> SupportedGeometryTypes = new List<GeometryType>
        {
            GeometryType.Couette,
            GeometryType.ParallelPlate,
            GeometryType.ConeAndPlate,
            GeometryType.DtaFixture,
            GeometryType.SolidSampleRectangular,
            GeometryType.TensionClamp,
            GeometryType.BridgeShear,
            GeometryType.FilterPressCell
        };

        /// <summary>
        /// Ten capabilities answered by Supports through a linear Contains search; any capability
        /// absent here returns false.
        /// </summary>
        private static readonly List<InstrumentCapability> Capabilities = new List<InstrumentCapability>
        {
            InstrumentCapability.Camera, 
            InstrumentCapability.AsphaltFillDrain,
            InstrumentCapability.CreepBraking,
            InstrumentCapability.Multiwave,
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.GapZeroSettingMode,
            InstrumentCapability.ZeroGapUserMovement,
            InstrumentCapability.CanClampSpindle,
            InstrumentCapability.AdditionalHarmonics
        };

        /// <summary>
        /// The instrument argument is used only to build the SmartSwapHandlerNoSupport. Scalar
        /// defaults are loaded from Ar1500ExScalarDefaults.xml before the constructor returns.
        /// </summary>
        public Ar1500ExVariant(ArInstrument instrument) : base(InstrumentType.AR1500EX)
		{
            SmartSwapHandler = new SmartSwapHandlerNoSupport(instrument);
            LoadScalarDefaults("Ar1500ExScalarDefaults.xml");
        }

        public override int MinumumFirmwareVersion
        {
            get
            {
                return InstrumentMinimumFirmwareVersion;
            }
        }

        public override int DesiredFirmwareVersion
        {
            get
            {
                return InstrumentDesiredFirmwareVersion;
            }
        }

        /// <summary>
        /// Takes MaxAdditionalHarmonic from ArVariant rather than a value of its own, alongside the
        /// AdditionalHarmonics entry in Capabilities.
        /// </summary>
        public override int MaxHarmonic
        {
            get
            {
                return MaxAdditionalHarmonic;
            }
        }

        /// <summary>
        /// Returns 0 for this model, whose CreateOscillatoryMapHandler returns a
        /// NoOscillatoryMapHandler.
        /// </summary>
        public override int DefaultOscillatoryMapSlotNumber
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Fixed factor of 16 exposed to callers; nothing in this class reads it.
        /// </summary>
        public override double WaveformDisplacementFactor => 16;

        protected override double DefaultParallelPlateCompliance
        {
            get { return ParallelPlateCompliance; }
        }

        protected override double DefaultEtcParallelPlateCompliance
        {
            get { return EtcParallelPlateCompliance; }
        }

        /// <summary>
        /// Delegates to the base overload with this model's limits file name, and that overload
        /// fills the LimitsPool passed in.
        /// </summary>
        public override void LoadLimits(LimitsPool limits)
        {
            LoadLimits(limits, "Ar1500exLimits.xml");
        }

        public override bool IsValidInstrumentId(string instrumentId)
        {
            return IsValidArInstrumentId(instrumentId);
        }

        public override OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument)
        {
            return new NoOscillatoryMapHandler(instrument);
        }

        /// <summary>
        /// Whitelist: only the 25 parameters listed return true, and every other ParameterConstant
        /// falls to default and returns false.
        /// </summary>
        public override bool SupportsParameter(ParameterConstant parameter)
        {
            switch (parameter)
            {
                case ParameterConstant.ExplicitGap:
                case ParameterConstant.ExplicitGapVelocity:
                case ParameterConstant.ExplicitGapPosition:
                case ParameterConstant.ExplicitAngularVelocity:
                case ParameterConstant.ExplicitAngle:
                case ParameterConstant.ExplicitAngularPosition:
                case ParameterConstant.ExplicitAxialForce:
                case ParameterConstant.ActuatorAxialForce:
                case ParameterConstant.ActuatorNormalPosition:
                case ParameterConstant.SampleAxialStress:
                case ParameterConstant.ReferenceTemperature:
                case ParameterConstant.SamplePoissonsRatio:
                case ParameterConstant.ReferenceForce:
                case ParameterConstant.ReferenceAngle:
                case ParameterConstant.ReferenceGap:
                case ParameterConstant.BridgeCurrent:
                case ParameterConstant.BridgeTemperature:
                case ParameterConstant.HeaterPowerOutput:
                case ParameterConstant.ControlPower:
                case ParameterConstant.FlowRate:
                case ParameterConstant.BridgeVoltage:
                case ParameterConstant.ActuatorAngle:
                case ParameterConstant.ActuatorGap:
                case ParameterConstant.Offset1:
                case ParameterConstant.ExplicitRadianFrequency:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Whitelist of 13 configuration parameters; any other value returns false.
        /// </summary>
        public override bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter)
        {
            switch (parameter)
            {
                case ConfigurationParameterConstant.StrainLimitControlSetZeroOnDirectionReverse:
                case ConfigurationParameterConstant.LimitControl:
                case ConfigurationParameterConstant.TestMode:
                case ConfigurationParameterConstant.SampleGeometryType:
                case ConfigurationParameterConstant.SampleGeometryDetails:
                case ConfigurationParameterConstant.InstrumentLimitMode:
                case ConfigurationParameterConstant.ArgumentAbscissa:
                case ConfigurationParameterConstant.OvenEnabled:
                case ConfigurationParameterConstant.GeometryCompliance:
                case ConfigurationParameterConstant.PositiveStressLimit:
                case ConfigurationParameterConstant.NegativeStressLimit:
                case ConfigurationParameterConstant.PositiveFlowLimit:
                case ConfigurationParameterConstant.NegativeFlowLimit:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Eight temperature systems are accepted; every other TemperatureSystem returns false.
        /// </summary>
        public override bool SupportsTemperatureSystem(TemperatureSystem temperatureSystem)
        {
            switch (temperatureSystem)
            {
                case TemperatureSystem.Peltier:
                case TemperatureSystem.Julabo:
                case TemperatureSystem.OvenPlateMode:
                case TemperatureSystem.OvenSolidSampleMode:
                case TemperatureSystem.PeltierConcentricCylinders:
                case TemperatureSystem.StarchCell:
                case TemperatureSystem.Uhp:
                case TemperatureSystem.Ehp:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Base defaults are applied first, so the compliance chosen below is the last value
        /// written. Only ParallelPlate geometries that are also RheologyGeometry instances are
        /// touched; the as-cast yields null for other IGeometry implementations, which keep what
        /// the base set. Example: a parallel plate whose environmental system is
        /// EnvironmentalTestChamber gets 0.00313, and any other system gets 0.00179.
        /// </summary>
        public override void SetGeometryDefaults(IGeometry geometry)
        {
            base.SetGeometryDefaults(geometry);

            if (geometry.Type == GeometryType.ParallelPlate)
            {
                var rheologyGeometry = geometry as RheologyGeometry;
                if (rheologyGeometry != null)
                {
                    // InstrumentEnvironmentalSystem holds an int, so the enum is cast for the
                    // comparison.
                    if (rheologyGeometry.InstrumentEnvironmentalSystem ==
                        (int) EnvironmentalSystemType.EnvironmentalTestChamber)
                    {
                        rheologyGeometry.Compliance = DefaultEtcParallelPlateCompliance;
                    }
                    else
                    {
                        rheologyGeometry.Compliance = DefaultParallelPlateCompliance;
                    }
                }
            }
        }

        /// <summary>
        /// Fixed estimates per mapping type: Fast gives 90, Precision 280, and every other
        /// BearingMappingType 150.
        /// </summary>
        public override int GetRotationalMappingTimeEstimate(BearingMappingType mappingType)
		{
            switch (mappingType)
            {
                case BearingMappingType.Fast:
                    return 90;
                case BearingMappingType.Precision:
                    return 280;
                default:
                    return 150;
            }
		}

        public override bool IsGeometryTypeSupported(GeometryType type)
        {
            return SupportedGeometryTypes.Contains(type);
        }

        /// <summary>
        /// rampType is a bare int whose meaning depends on procedureType: it is cast to
        /// ConditioningCntrlType, OscillationRampType or OtherRampType depending on the branch.
        /// supports starts false, so an unlisted ramp value returns false, as does any procedure
        /// type outside Conditioning, Step, Rotational, Oscillation and Other. Example:
        /// (Oscillation, Frequency) returns true, while Conditioning with a ramp outside the three
        /// listed returns false.
        /// </summary>
        public override bool SupportsTestType(ProcedureType procedureType, int rampType)
        {
            var supports = false;
            	
	        switch (procedureType)
	        {
	            case ProcedureType.Conditioning:
	                switch ((ConditioningCntrlType) rampType)
	                {
	                    case ConditioningCntrlType.CntrlConditioningNormalForce:
	                    case ConditioningCntrlType.ConditioningNormalForce:
	                    case ConditioningCntrlType.ConditioningAxialStretch:
	                        supports = true;
	                        break;
	                }

	                break;

	            // Step and Rotational ignore rampType entirely, so every ramp value is accepted
	            // for them.
	            case ProcedureType.Step:
	            case ProcedureType.Rotational:
	                supports = true;
	                break;

	            case ProcedureType.Oscillation:
	                switch ((OscillationRampType) rampType)
	                {
	                    case OscillationRampType.Stress:
	                    case OscillationRampType.Strain:
	                    case OscillationRampType.Flow:
	                    case OscillationRampType.Deformation:
	                    case OscillationRampType.Frequency:
	                    case OscillationRampType.FastMultiwaveOscillation:
	                        supports = true;
	                        break;
	                }

	                break;

	            case ProcedureType.Other:
	                switch ((OtherRampType) rampType)
	                {
	                    case OtherRampType.FlowRate:
	                    case OtherRampType.TemperatureRamp:
	                        supports = true;
	                        break;
	                }

	                break;
	        }

	        return supports;
        }
        /// <summary>
        /// Blacklist rather than whitelist: every string other than the two named commands returns
        /// true, including null and unknown names. The string != comparison is exact and
        /// case-sensitive.
        /// </summary>
        [Localizable(false)]
        public override bool SupportsCommand(string command)
        {
            return command != "GoToDefaultMotorPosition" &&
                   command != "GoToHeadAlignmentPosition";
        }

        public override bool Supports(InstrumentCapability capability)
        {
            return Capabilities.Contains(capability);
        }
    }
}
