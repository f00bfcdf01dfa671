/*
 * Describes what an AR2000EX instrument can do, built on ArVariant. The constructor fixes the
 * instrument type, installs a SmartSwapHandlerNoSupport and loads scalar defaults from XML, and
 * LoadLimits reads a separate limits file. Two checks are open rather than whitelisted:
 * IsGeometryTypeSupported rejects only geometries GeometryArHelper classifies as electro-rheology,
 * and SupportsTestType accepts every procedure and ramp pair. Oscillatory mapping uses a
 * FullOscillatoryMapHandler. Parameters, configuration parameters and temperature systems are
 * whitelisted by switch, and commands by a two-entry blacklist.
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
    internal class Ar2000ExVariant : ArVariant
    {
        /// <summary>
        /// Both firmware constants are 838, so the minimum and desired versions reported below are
        /// equal.
        /// </summary>
        private const int InstrumentMinimumFirmwareVersion = 838;
        protected const int InstrumentDesiredFirmwareVersion = 838;

        /// <summary>
        /// Nothing in this class reads these values beyond the protected overrides below, because
        /// it has no SetGeometryDefaults override of its own.
        /// </summary>
        private const double ParallelPlateCompliance = 0.00179;
        private const double EtcParallelPlateCompliance = 0.00313;
        
        /// <summary>
        /// Eighteen capabilities answered by Supports; anything not listed returns false.
        /// </summary>
        private static readonly List<InstrumentCapability> Capabilities = new List<InstrumentCapability>
        {
            InstrumentCapability.Lock, 
            InstrumentCapability.SolidSampleBreakProtection,
            InstrumentCapability.ContinuousOscillation,
            InstrumentCapability.Camera, 
            InstrumentCapability.OvenCamera,
            InstrumentCapability.AsphaltFillDrain,
            InstrumentCapability.CreepBraking,
            InstrumentCapability.Multiwave,
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.FastOscillation,
            InstrumentCapability.GapZeroSettingMode,
            InstrumentCapability.Laser,
            InstrumentCapability.CanClampSpindle, 
            InstrumentCapability.HasNormalForceTransducer, 
            InstrumentCapability.TransientDataAcquisition, 
            InstrumentCapability.ZeroGapUserMovement, 
            InstrumentCapability.AdditionalHarmonics
        };

        /// <summary>
        /// The instrument argument is used only for the SmartSwapHandlerNoSupport. Scalar defaults
        /// come from Ar2000ExScalarDefaults.xml before the constructor returns.
        /// </summary>
        public Ar2000ExVariant(ArInstrument instrument) : base(InstrumentType.AR2000EX)
        {
            SmartSwapHandler = new SmartSwapHandlerNoSupport(instrument);
            LoadScalarDefaults("Ar2000ExScalarDefaults.xml");
        }

        public override int MinumumFirmwareVersion
        {
            get { return InstrumentMinimumFirmwareVersion; }
        }

        public override int DesiredFirmwareVersion
        {
            get { return InstrumentDesiredFirmwareVersion; }
        }

        /// <summary>
        /// Takes MaxAdditionalHarmonic from ArVariant, alongside the AdditionalHarmonics capability
        /// listed above.
        /// </summary>
        public override int MaxHarmonic
        {
            get { return MaxAdditionalHarmonic; }
        }

        /// <summary>
        /// Returns 1250 for this model, whose CreateOscillatoryMapHandler returns a
        /// FullOscillatoryMapHandler.
        /// </summary>
        public override int DefaultOscillatoryMapSlotNumber
        {
            get { return 1250; }
        }

        /// <summary>
        /// Fixed factor of 1 exposed to callers; nothing in this class reads it.
        /// </summary>
        public override double WaveformDisplacementFactor => 1;

        protected override double DefaultParallelPlateCompliance
        {
            get { return ParallelPlateCompliance; }
        }

        protected override double DefaultEtcParallelPlateCompliance
        {
            get { return EtcParallelPlateCompliance; }
        }

        /// <summary>
        /// Delegates to the base overload, which fills the given LimitsPool from
        /// Ar2000exLimits.xml.
        /// </summary>
        public override void LoadLimits(LimitsPool limits)
        {
            LoadLimits(limits, "Ar2000exLimits.xml");
        }

        public override bool IsValidInstrumentId(string instrumentId)
        {
            return IsValidArInstrumentId(instrumentId);
        }

        public override OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument)
        {
		    return new FullOscillatoryMapHandler(instrument);
        }

        /// <summary>
        /// Whitelist of 25 parameters; every other ParameterConstant returns false.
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
        /// Nine temperature systems are accepted, including Ehc; every other value returns false.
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
                case TemperatureSystem.Ehc:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Fixed estimates per mapping type: Fast gives 90, Precision 280, and any other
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

        /// <summary>
        /// Inverted check: a GeometryType is accepted unless GeometryArHelper classifies it as
        /// electro-rheology, so a type missing from that classification counts as supported here.
        /// </summary>
        public override bool IsGeometryTypeSupported(GeometryType type)
        {
            return !GeometryArHelper.IsElectroRheologyGeometry(type);
        }

        /// <summary>
        /// Accepts every combination without inspecting either argument, so rampType is never cast
        /// or checked for this model.
        /// </summary>
        public override bool SupportsTestType(ProcedureType procedureType, int rampType)
        {
            return true;
        }

        /// <summary>
        /// Blacklist: every string except the two named commands returns true, including null and
        /// unknown names, and the comparison is exact and case-sensitive.
        /// </summary>
        public override bool SupportsCommand([Localizable(false)] string command)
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
