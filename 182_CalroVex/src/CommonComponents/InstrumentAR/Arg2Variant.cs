namespace CalroVex.CommonComponents.InstrumentAR
{
    using Geometries;
    using InstrumentARComms;
    using Oscillation;
    using ResultsHandler.InstrumentGeneral;

    /// <summary>Class containing the instrument specific (but not serial number specific) data for ARG2</summary>
    internal class Arg2Variant : ArVariant
    {
        /// <summary>Lowest firmware version for ARG2</summary>
        private const int InstrumentMinimumFirmwareVersion = 838;

        /// <summary>Desired firmware version for ARG2</summary>
        protected const int InstrumentDesiredFirmwareVersion = 838;

        /// <summary><para>Parallel plate compliance specific to ARG2.</para>
        /// <para>Current value determined by experimental determination</para></summary>
        private const double ParallelPlateCompliance = .00158;

        /// <summary><para>ETC parallel plate compliance specific to ARG2.</para>
        /// <para>Current value determined by experimental determination</para></summary>
        private const double EtcParallelPlateCompliance = .00202;

        /// <summary>Initializes a new instance of the <see cref="Arg2Variant"/> class.</summary>
        /// <param name="instrument">Instrument instance to get specific information from</param>
        public Arg2Variant(ArInstrument instrument)
            : base(InstrumentType.ARG2)
        {
            // The smart swap handler is set up before scalar defaults are loaded from the ArG2
            // file.
            this.SmartSwapHandler = new Arg2SmartSwapHandler(instrument);
            this.LoadScalarDefaults("ArG2ScalarDefaults.xml");
        }

        /// <summary>Gets the minimum firmware version that is allowed</summary>
        public override int MinumumFirmwareVersion => InstrumentMinimumFirmwareVersion;

        /// <summary>Gets the desired firmware version for this instrument</summary>
        public override int DesiredFirmwareVersion => InstrumentDesiredFirmwareVersion;

        /// <summary>Gets the maximum harmonic</summary>
        public override int MaxHarmonic => 100;

        /// <summary>Gets the default slot number for the scalar oscillatory map</summary>
        public override int DefaultOscillatoryMapSlotNumber => 512;

        /// <summary>Gets the waveform displacement factor (this number will eventually appear in the files this instrument generates)</summary>
        public override double WaveformDisplacementFactor => 1;

        /// <summary>Gets the minimum friction damping factor allowed (derived from min bearing scaling factor)</summary>
        public override double MinBearingFriction => 2.0e-7d;

        /// <summary>Gets the parallel plate compliance for this instrument</summary>
        protected override double DefaultParallelPlateCompliance => ParallelPlateCompliance;

        /// <summary>Gets the environmental test chamber parallel plate compliance for this instrument</summary>
        protected override double DefaultEtcParallelPlateCompliance => EtcParallelPlateCompliance;

        /// <summary>Loads the limits relevant to this particular instrument from the given file, double checking which file to use</summary>
        /// <param name="limits">Instrument limits</param>
        public override void LoadLimits(LimitsPool limits)
        {
            // The base overload loads limits from the ArG2 limits file, so that file has to ship
            // with this variant.
            this.LoadLimits(limits, "ArG2Limits.xml");
        }

        /// <summary>Determines if the id matches the pattern of this instrument</summary>
        /// <param name="instrumentId">Instrument id</param>
        /// <returns>True if the id matches a supported pattern</returns>
        public override bool IsValidInstrumentId(string instrumentId)
        {
            // ARG2 accepts the same instrument id pattern as the other AR instruments.
            return IsValidArInstrumentId(instrumentId);
        }

        /// <summary>Creates an oscillatory map handler appropriate to this instrument</summary>
        /// <param name="instrument">Instrument instance</param>
        /// <returns>An oscillatory map handler appropriate to this instrument</returns>
        public override OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument)
        {
            // ARG2 gets the full oscillatory map handler, not a reduced one.
            return new FullOscillatoryMapHandler(instrument);
        }

        /// <summary>Determines if the parameter given is supported</summary>
        /// <param name="parameter">Parameter enum to check in relation to this instrument type</param>
        /// <returns>True if the instrument supports the given parameter type</returns>
        public override bool SupportsParameter(ParameterConstant parameter)
        {
            // Only the parameters listed here count as supported; any other value, including one
            // added to the enum later, returns false until it is listed.
            switch (parameter)
            {
                case ParameterConstant.GapPosition:
                case ParameterConstant.GeometryInertia:
                case ParameterConstant.FrictionDampingFactor:
                case ParameterConstant.AirPressure:
                case ParameterConstant.GeometryInertiaFactor:
                case ParameterConstant.SampleCompliance:
                case ParameterConstant.RelaxationTime:
                case ParameterConstant.AmplitudeSweepNumberOfDecades:
                case ParameterConstant.AmplitudeSweepNumberOfPointsPerDecade:
                case ParameterConstant.PhaseAngle:
                case ParameterConstant.StepRateNumberOfDecades:
                case ParameterConstant.StepRateNumberOfPointsPerDecade:
                case ParameterConstant.FrequencyNumberOfDecades:
                case ParameterConstant.FrequencyNumberOfPointsPerDecade:
                case ParameterConstant.FrequencyLogNumberOfSteps:
                // The oscillatory normal force limits are listed next to the steady normal force
                // tolerance and gap limits, so both control modes can be set on this instrument.
                case ParameterConstant.OscillatoryNormalForceDownLimit:
                case ParameterConstant.OscillatoryNormalForceUpLimit:
                case ParameterConstant.OperatingGap:
                case ParameterConstant.StressControlLimitModulus:
                case ParameterConstant.StressControlLimitViscosity:
                case ParameterConstant.NormalForceTolerance:
                case ParameterConstant.NormalForceGapChangeLimitDown:
                case ParameterConstant.NormalForceGapChangeLimitUp:
                case ParameterConstant.DifferentialStrain:
                case ParameterConstant.NormalForceControlSetInitial:
                    return true;
            }

            return false;
        }

        /// <summary>Determines if the configuration parameter given is supported</summary>
        /// <param name="parameter">Configuration parameter enum to check in relation to this instrument type</param>
        /// <returns>True if the instrument supports the given configuration parameter type</returns>
        public override bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter)
        {
            // This list is separate from SupportsParameter. A setting such as ControllerGain is
            // only allowed here, so a new item has to be added to each list that needs it.
            switch (parameter)
            {
                case ConfigurationParameterConstant.GapPosition:
                case ConfigurationParameterConstant.GeometryInertia:
                case ConfigurationParameterConstant.FrictionDampingFactor:
                case ConfigurationParameterConstant.ControllerGain:
                case ConfigurationParameterConstant.LongExperimentCorrectionEnabled:
                case ConfigurationParameterConstant.SampleCompliance:
                case ConfigurationParameterConstant.RelaxationTime:
                case ConfigurationParameterConstant.ContactSwitchEnabled:
                case ConfigurationParameterConstant.NormalForceUsesLimits:
                case ConfigurationParameterConstant.VideoFrameGrabEnabled:
                case ConfigurationParameterConstant.NormalForceTolerance:
                case ConfigurationParameterConstant.SecondaryThermocoupleCompensationEnabled:
                case ConfigurationParameterConstant.SecondaryThermocoupleCompensationIncludeInFile:
                case ConfigurationParameterConstant.OperatingGap:
                    return true;
            }

            return false;
        }

        /// <summary>Determines if the temperature system given is supported</summary>
        /// <param name="temperatureSystem">Temperature system</param>
        /// <returns>True if the interface given is supported, false if not</returns>
        public override bool SupportsTemperatureSystem(TemperatureSystem temperatureSystem)
        {
            // Any temperature system not named here, including a new enum value, is reported as
            // unsupported.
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

        /// <summary>Gets the rotational mapping time estimate for the given bearing mapping type</summary>
        /// <param name="mappingType">Mapping type</param>
        /// <returns>The given bearing mapping type converted into the appropriate time (in seconds)</returns>
        public override int GetRotationalMappingTimeEstimate(BearingMappingType mappingType)
        {
            // The estimates are in seconds: 90 for Fast, 280 for Precision, and 150 for any other
            // mapping type.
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

        /// <summary>Determines if the giving geometry type is supported on this instrument</summary>
        /// <param name="type">Geometry type</param>
        /// <returns>True if the given geometry type is supported</returns>
        public override bool IsGeometryTypeSupported(GeometryType type)
        {
            // Every geometry type is accepted except electro-rheology geometries.
            return !GeometryArHelper.IsElectroRheologyGeometry(type);
        }

        /// <summary>
        /// Determines if the given procedure type and ramp type is an appropriate type for this instrument
        /// </summary>
        /// <param name="procedureType">Procedure type</param>
        /// <param name="rampType">Required ramp type for the given procedure type</param>
        /// <returns>True if the procedure of the given type, with the given ramp is supported by the instrument</returns>
        public override bool SupportsTestType(ProcedureType procedureType, int rampType)
        {
            // Every procedure and ramp combination is accepted; the arguments are not checked.
            return true;
        }

        /// <summary>Determines if the given command is supported by the instrument type</summary>
        /// <param name="command">Command to check</param>
        /// <returns>True if the command is supported, False if it is not supported</returns>
        public override bool SupportsCommand([System.ComponentModel.Localizable(false)] string command)
        {
            // These two names are the only commands reported as unsupported; every other string,
            // including an unknown one, returns true.
            return command != "GoToDefaultMotorPosition" && command != "GoToHeadAlignmentPosition";
        }

        /// <summary>Determines if the specified capability is supported</summary>
        /// <param name="capability">Instrument capability</param>
        /// <returns>True if the capability is supported, False if not.</returns>
        public override bool Supports(InstrumentCapability capability)
        {
            // The check is a linear search of a small static list, and a capability is supported
            // only if it appears there.
            return Capabilities.Contains(capability);
        }

        /// <summary>Array containing the instrument capabilities that this variant supports</summary>
        private static readonly System.Collections.Generic.List<InstrumentCapability> Capabilities = new System.Collections.Generic.List<InstrumentCapability>
        {
            InstrumentCapability.Lock,
            InstrumentCapability.SolidSampleBreakProtection,
            InstrumentCapability.ContinuousOscillation,
            InstrumentCapability.Camera,
            InstrumentCapability.OvenCamera,
            InstrumentCapability.InstrumentStartButton,
            InstrumentCapability.AsphaltFillDrain,
            InstrumentCapability.CreepBraking,
            InstrumentCapability.Multiwave,
            InstrumentCapability.BearingMode,
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.FastOscillation,
            InstrumentCapability.UpperTemperatureSystem,
            InstrumentCapability.Laser,
            InstrumentCapability.CanClampSpindle,
            InstrumentCapability.HasNormalForceTransducer,
            InstrumentCapability.TransientDataAcquisition,
            InstrumentCapability.AdditionalHarmonics
        };
    }
}
