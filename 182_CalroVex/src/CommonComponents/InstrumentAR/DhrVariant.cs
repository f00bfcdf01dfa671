/*
 * Holds the behaviour common to the DHR-1, DHR-2 and DHR-3 classes: firmware requirements,
 * compliance and oscillation defaults, and whitelists of parameters, configuration parameters and
 * temperature systems. Its constructor creates the smart-swap handler and loads the shared
 * DHRScalarDefaults.xml before any derived constructor body runs, so each model's own defaults
 * file is loaded after it. Derived classes supply DhrTypeNumber, which drives serial number
 * formatting, and a capability list, which SupportsTestType consults through Supports.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
	using RheologyGeneral;
	using General;
	using Geometries;
    using Oscillation;
	using InstrumentARComms;
	using ResultsHandler.InstrumentGeneral;

    internal abstract class DhrVariant : ArVariant
	{
		#region "DHR Specific Fields & Properties"

		/// <summary>
		/// Gets the DHR Type number of this instrument variant (1-3).
		/// </summary>
		public abstract int DhrTypeNumber { get; }

		/// <summary>
		/// Gets the minimum firmware version the DHR supports.
		/// </summary>
		protected const int InstrumentMinimumFirmwareVersion = 953;

		/// <summary>
		/// Gets the desired firmware version the DHR supports.
		/// </summary>
		protected const int InstrumentDesiredFirmwareVersion = 953;

		#endregion

		#region "DHR Default Constant Assignments"

		/// <summary>
		/// Returned unchanged by the DefaultParallelPlateCompliance,
		/// DefaultEtcParallelPlateCompliance and DefaultUppParallelPlateCompliance overrides below.
		/// </summary>
		protected const double ParallelPlateCompliance = 0.00103;
		protected const double EtcParallelPlateCompliance = 0.00202;
		protected const double UppParallelPlateCompliance = 0.0016;

		#endregion

		#region "Constructor"

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instrument">Instrument</param>
		/// <param name="type">Instrument Type.</param>
		protected DhrVariant(ArInstrument instrument, InstrumentType type)
			: base(type)
		{
			// The instrument argument is used only here, to bind the swap handler.
			this.SmartSwapHandler = new Arg2SmartSwapHandler(instrument);
			// Runs before the derived constructors call LoadScalarDefaults with their model file,
			// which fixes the loading order.
			this.LoadScalarDefaults("DHRScalarDefaults.xml");
		}

		#endregion

		#region "Instrument Properties"

		/// <summary>
		/// Minimum and desired firmware are the same value, 953, for every DHR model.
		/// </summary>
		public override int MinumumFirmwareVersion => InstrumentMinimumFirmwareVersion;

        public override int DesiredFirmwareVersion => InstrumentDesiredFirmwareVersion;

        public override int MaxHarmonic => 100;

        public override int DefaultOscillatoryMapSlotNumber => 512;

        public override double WaveformDisplacementFactor => 1.0;

		public override double MinBearingFriction => 2e-07;

        public override bool IsDhrInstrument => true;

        protected override double DefaultParallelPlateCompliance => ParallelPlateCompliance;

        protected override double DefaultEtcParallelPlateCompliance => EtcParallelPlateCompliance;

        protected override double DefaultUppParallelPlateCompliance => UppParallelPlateCompliance;

        /// <summary>
        /// Each call returns a new FullOscillatoryMapHandler bound to the given instrument.
        /// </summary>
        public override OscillatoryMapHandler CreateOscillatoryMapHandler(ArInstrument instrument)
		{
			return new FullOscillatoryMapHandler(instrument);
		}

		#endregion

		public override bool SupportsParameter(ParameterConstant parameter)
		{
			// Whitelist: only the listed control parameters are supported, and any other enum
			// value returns false.
			switch (parameter)
			{
				case ParameterConstant.ConstantTorque:
				case ParameterConstant.ConstantNormalForce:
				case ParameterConstant.ConstantSpeed:
				case ParameterConstant.OscillatoryTorque:
				case ParameterConstant.OscillatoryAngularDisplacement:
				case ParameterConstant.OscillatoryAngularVelocity:
				case ParameterConstant.OscillatoryStrain:
				case ParameterConstant.MagnetoRheologyCoilCurrent:
				case ParameterConstant.MagnetoRheologyCoilOffsetCurrent:
				case ParameterConstant.MagnetoRheologyCoilFieldStrength:
				case ParameterConstant.MagnetoRheologyCoilFluxDensity:
				case ParameterConstant.ElectroRheologyHighVoltage:
				case ParameterConstant.ElectroRheologyLowVoltage:
				case ParameterConstant.ElectroRheologyFrequency:
				case ParameterConstant.ElectroRheologyElectricField:
				case ParameterConstant.ElectroRheologyPulseWidth:
				case ParameterConstant.Pvar:
				case ParameterConstant.ExternalAmplitude:
				case ParameterConstant.ExternalPhase:
				case ParameterConstant.MagnetoRheologyCoilHighConstantCurrent:
				case ParameterConstant.MagnetoRheologyCoilLowConstantCurrent:
				case ParameterConstant.MagnetoRheologyCoilConstantCurrent:
				case ParameterConstant.MagnetoRheologyExternalCoilHighCurrent:
				case ParameterConstant.MagnetoRheologyExternalCoilLowCurrent:
				case ParameterConstant.MagnetoRheologyExternalCoilCurrent:
				case ParameterConstant.InterfacialPumpPumpSpeed:
					return true;

				default:
					return false;
			}
		}

		public override bool SupportsConfigurationParameter(ConfigurationParameterConstant parameter)
		{
			// Same whitelist pattern for configuration parameters; unlisted values give false.
			switch (parameter)
			{
				case ConfigurationParameterConstant.MaximumTorqueLimit:
                case ConfigurationParameterConstant.InstrumentSerialNumber:
				case ConfigurationParameterConstant.Dhr3TransducerCheckOverride:
                case ConfigurationParameterConstant.AutoTrimParametersPresent:
                case ConfigurationParameterConstant.AutoTrimParametersPresent2:
				case ConfigurationParameterConstant.SufficientDataForAutoTrim:
				case ConfigurationParameterConstant.OscillationMapsNeeded:
				case ConfigurationParameterConstant.MaximumNormalForceLimit:
				case ConfigurationParameterConstant.MinimumRunAmplitude:
				case ConfigurationParameterConstant.MaximumDirectStrain:
				case ConfigurationParameterConstant.MaximumOscillationFrequency:
				case ConfigurationParameterConstant.TorqueTransducerUsage:
				case ConfigurationParameterConstant.NormalForceTransducerUsage:
				case ConfigurationParameterConstant.FullOscillationMapResponseId:
				case ConfigurationParameterConstant.FullOscillationMapResponseTotal:
                case ConfigurationParameterConstant.StationControl:
                    return true;
				default:
					return false;
			}
		}

		public override bool SupportsTemperatureSystem(TemperatureSystem temperatureSystem)
		{
			// Any temperature system not named here is reported as unsupported.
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
                case TemperatureSystem.Magneto:
                case TemperatureSystem.Ehc:
                case TemperatureSystem.HumidityChamber:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the normalized time it should take to map the bearing
		/// </summary>
		/// <param name="mappingType"></param>
		/// <returns></returns>
		public override int GetRotationalMappingTimeEstimate(BearingMappingType mappingType)
		{
			// Fixed estimates in the same normalized unit: Fast gives 90, Precision gives 280, and
			// every other mapping type falls to 150.
			const int extremeFast = 90;
			const int extremePrecise = 280;
			const int normal = 150;
			int retVal;

			switch (mappingType)
			{
				case BearingMappingType.Fast:
					retVal = extremeFast;
					break;

				case BearingMappingType.Precision:
					retVal = extremePrecise;
					break;

				default:
					retVal = normal;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Checks to see if specified geometry is supported.
		/// </summary>
		/// <remarks>
		/// As more DHRs are come out this method may be overridden to check for specific shape and sizes.
		/// </remarks>
		/// <param name="type">Geometry type.</param>
		/// <returns>True if supported.</returns>
		public override bool IsGeometryTypeSupported(GeometryType type)
		{
			// Accepts every geometry type; Dhr1Variant overrides this to reject SurfaceZero.
			return true;
		}

		public override bool SupportsTestType(ProcedureType procedureType, int rampType)
		{
			// Defaults to supported, so any procedure type other than oscillation passes.
			bool retVal = true;

			// Only oscillation with ramp type 7 is conditional. It needs the FastOscillation
			// capability, which the DHR-2 and DHR-3 lists contain and the DHR-1 list does not.
			if (procedureType == ProcedureType.Oscillation)
			{
				if (rampType == 7)
				{
					retVal = this.Supports(InstrumentCapability.FastOscillation);
				}
			}

			return retVal;
		}

		public override string GetSerialNumberFromInstrumentId(string instrumentId)
		{
			// A non-numeric id, or null, fails the parse and is returned unchanged.
			if (int.TryParse(instrumentId, out int configIntValue))
			{
				// Keeps only the last four digits; for example, 1234567 becomes 4567.
				configIntValue %= 10000;

				// D4 zero-pads, so for DHR-3 an id of 42 yields 5333-0042, while DHR-1 and DHR-2
				// both yield the 5332 prefix.
				return string.Format("533{0}-{1:D4}", this.DhrTypeNumber, configIntValue);
			}
			else
			{
				return instrumentId;
			}
		}
	}
}
