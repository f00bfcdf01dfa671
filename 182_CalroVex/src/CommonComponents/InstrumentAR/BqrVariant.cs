/*
 * Describes one instrument type to the shared ArVariant machinery. It does this by overriding
 * fixed answers: firmware and touchscreen versions, compliance defaults, calibration ranges, and
 * which parameters, temperature systems, geometries and test types are supported. The constructor
 * sets up a smart-swap handler and loads scalar defaults from an XML resource. LoadLimits reads a
 * second XML file into the given pool. Capability checks look values up in one static list. The
 * class also turns raw numeric instrument ids into a prefixed, four-digit serial number that keeps
 * any trailing letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class BqrVariant : ArVariant, ITouchscreenArVariant
    {
        /// <summary>
        /// Supports answers from this list alone. Adding or removing an entry here is the only way
        /// to change which capabilities this variant reports.
        /// </summary>
        private static readonly List<InstrumentCapability> Capabilities = new List<InstrumentCapability>
        {
            InstrumentCapability.Lock,
            InstrumentCapability.SolidSampleBreakProtection,
            InstrumentCapability.InstrumentStartButton,
            InstrumentCapability.AsphaltFillDrain,
            InstrumentCapability.CreepBraking,
            InstrumentCapability.Multiwave,
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.CanClampSpindle,
            InstrumentCapability.InstrumentState,
            InstrumentCapability.Touchscreen
        };

        /// <summary>
        /// The instrument is used only for the smart-swap handler. The base class receives only the
        /// instrument type.
        /// </summary>
        public BqrVariant(ArInstrument instrument)
            : base(InstrumentType.BqrDhr)
        {
            SmartSwapHandler = new Arg2SmartSwapHandler(instrument);

            // Scalar defaults load during construction, so they are in place before any caller can
            // query the variant.
            LoadScalarDefaults("BQRScalarDefaults.xml");
        }

        /// <summary>
        /// Both firmware properties return the same number, as do both touchscreen properties, so
        /// the minimum and desired versions are identical.
        /// </summary>
        public override int MinumumFirmwareVersion => 1420;
        public override int DesiredFirmwareVersion => 1420;
        public Version MinimumTouchscreenVersion => new Version(1, 0, 4, 155);
        public Version DesiredTouchscreenVersion => new Version(1, 0, 4, 155);
        public override int MaxHarmonic => 100;
        public override int DefaultOscillatoryMapSlotNumber => 512;
        public override double WaveformDisplacementFactor => 1.0;
        /// <summary>
        /// The minimum bearing friction value is 2e-7.
        /// </summary>
        public override double MinBearingFriction => 0.0000002;
        public override bool IsDhrInstrument => true;

        protected override double DefaultParallelPlateCompliance => 0.0009888;

        /// <summary>
        /// The environmental test chamber compliance of the DHR instruments, which this one is.
        /// </summary>
        protected override double DefaultEtcParallelPlateCompliance => 0.00202;

        /// <summary>
        /// A measured torque calibration value is accepted when it falls between 67000 and 77000.
        /// The tuple gives the lower and upper bounds in that order.
        /// </summary>
        public override (double min, double max) TorqueCalibrationValidationRange =>
            (67000.0, 77000.0);

        /// <summary>
        /// Every instance builds a FullOscillatoryMapHandler for the instrument it is given.
        /// </summary>
        public override OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument) =>
            new FullOscillatoryMapHandler(instrument);

        /// <summary>
        /// Only the sixteen listed parameters are supported. Every other ParameterConstant value
        /// falls to default and returns false.
        /// </summary>
        public override bool SupportsParameter(ParameterConstant parameter)
        {
            switch (parameter)
            {
                case ParameterConstant.StressControl:
                case ParameterConstant.StrainControl:
                case ParameterConstant.StrainLimit:
                case ParameterConstant.PaPerLsb:
                case ParameterConstant.RadPerLsb:
                case ParameterConstant.NrPerLsb:
                case ParameterConstant.RadPerMicroRad:
                case ParameterConstant.AxialStressControl:
                case ParameterConstant.AxialLimitVelocity:
                case ParameterConstant.AxialPaPerLsb:
                case ParameterConstant.AxialLimitStrain:
                case ParameterConstant.AxialNrPerLsb:
                case ParameterConstant.AxialDistancePerLsb:
                case ParameterConstant.AxialVelocityPerLsb:
                case ParameterConstant.AxialStrainPerLsb:
                case ParameterConstant.TimeScalingFactor:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The ten listed configuration parameters return true. Every other value returns false.
        /// </summary>
        public override bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter)
        {
            switch (parameter)
            {
                case ConfigurationParameterConstant.CircularSampleDiameter:
                case ConfigurationParameterConstant.RectangularSampleWidth:
                case ConfigurationParameterConstant.RectangularSampleTorsionalCompliance:
                case ConfigurationParameterConstant.SwappedInertia:
                case ConfigurationParameterConstant.SwappedMass:
                case ConfigurationParameterConstant.SwappedMotorOxidation:
                case ConfigurationParameterConstant.ParallelPlateCompliance:
                case ConfigurationParameterConstant.UppParallelPlateCompliance:
                case ConfigurationParameterConstant.EtcParallelPlateCompliance:
                case ConfigurationParameterConstant.AxialCompliance:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Peltier, the two VTC systems and EHC are accepted. Any other temperature system returns
        /// false.
        /// </summary>
        public override bool SupportsTemperatureSystem(TemperatureSystem temperatureSystem)
        {
            switch(temperatureSystem)
            {
                case TemperatureSystem.Peltier:
                case TemperatureSystem.Vtc1:
                case TemperatureSystem.Vtc2:
                case TemperatureSystem.Ehc:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The estimate is 90 for Fast and 280 for Precision. Standard, and any value not listed,
        /// falls through to 150.
        /// </summary>
        public override int GetRotationalMappingTimeEstimate(BearingMappingType mappingType)
        {
            switch (mappingType)
            {
                case BearingMappingType.Fast:
                    return 90;
                case BearingMappingType.Precision:
                    return 280;
                case BearingMappingType.Standard:
                default:
                    return 150;
            }
        }

        /// <summary>
        /// Five geometry types are accepted. Every other type, including any added to the enum
        /// later, is rejected.
        /// </summary>
        public override bool IsGeometryTypeSupported(GeometryType type)
        {
            if (type == GeometryType.ConeAndPlate ||
                type == GeometryType.ParallelPlate ||
                type == GeometryType.Couette ||
                type == GeometryType.Etc ||
                type == GeometryType.UppParallelPlate)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Step accepts every ramp type except variable stress and repeated creep recovery. Ace and
        /// Oscillation each accept only three ramp types. Ace2D and flow activation energy accept
        /// every ramp type. ExperimentalDesign and any procedure not listed return false.
        /// </summary>
        public override bool SupportsTestType(ProcedureType procedureType, int rampType)
        {
            switch (procedureType)
            {
                case ProcedureType.Step:
                    return rampType != (int)CreepType.VariableStress &&
                           rampType != (int)CreepType.RepeatedCreepRecovery;

                case ProcedureType.Ace:
                    return rampType == (int)AceType.StepStrainRamp ||
                           rampType == (int)AceType.VariableStressRamp ||
                           rampType == (int)AceType.Transient;

                case ProcedureType.Ace2D:
                case ProcedureType.FlowActivationEnergy:
                    return true;

                case ProcedureType.Oscillation:
                    return rampType == (int)OscillationType.FrequencyTime ||
                           rampType == (int)OscillationType.TimeSweeping ||
                           rampType == (int)OscillationType.Displacement;

                case ProcedureType.ExperimentalDesign:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Trace for "12345b": the last character 'b' lies in a–x, so it is removed and kept. The
        /// remaining "12345" parses to 12345, which % 10000 reduces to 2345, giving "5361-2345b".
        /// An id of "7" gives "5361-0007". A final 'y' or 'z' is not treated as a suffix. When the
        /// digits do not parse, the method returns the id with any suffix already removed. An empty
        /// id makes Last throw.
        /// </summary>
        public override string GetSerialNumberFromInstrumentId(string instrumentId)
        {
            char motorOxidation = instrumentId.Last();

            string oxidationLevel = string.Empty;
            if (motorOxidation >= 'a' && motorOxidation <= 'x' || motorOxidation >= 'A' && motorOxidation <= 'X')
            {
                instrumentId = instrumentId.Remove(instrumentId.Length - 1);
                oxidationLevel = motorOxidation.ToString();
            }

            int existingid;
            if (int.TryParse(instrumentId, out existingid))
            {
                existingid %= 10000;
                return $"5361-{existingid:D4}{oxidationLevel}";

            }

            return instrumentId;
        }

        /// <summary>
        /// Every id string is accepted, including empty ones.
        /// </summary>
        public override bool IsValidInstrumentId(string instrumentId)
        {
            return true;
        }

        public override void LoadLimits(LimitsPool limits)
        {
            LoadLimits(limits, @"BQRLimits.xml");
        }

        /// <summary>
        /// This is a linear search of the static list. With eleven entries the cost is negligible.
        /// </summary>
        public override bool Supports(InstrumentCapability capability)
        {
            return Capabilities.Contains(capability);
        }
    }
}
