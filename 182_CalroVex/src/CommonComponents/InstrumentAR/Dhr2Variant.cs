/*
 * Describes the DHR-2 model. Its constructor adds DHR2ScalarDefaults.xml after the DhrVariant
 * constructor has loaded the shared DHR defaults, LoadLimits reads DHR2Limits.xml, and Supports
 * answers from a fixed capability list. Unlike Dhr1Variant it keeps the inherited
 * IsGeometryTypeSupported, which accepts every type, and adds no interfacial bob check.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR
{
	using ResultsHandler;
	using ResultsHandler.InstrumentGeneral;
	using Geometries;
	using InstrumentARComms;
	using RheologyGeneral;
    using Oscillation;

	internal class Dhr2Variant : DhrVariant
	{
		public Dhr2Variant(ArInstrument instrument)
			: base(instrument, InstrumentType.DHR2)
		{
			LoadScalarDefaults("DHR2ScalarDefaults.xml");
		}

        /// <summary>
        /// Shared with Dhr1Variant; GetSerialNumberFromInstrumentId turns id 20815 into 5332-0815.
        /// </summary>
        public override int DhrTypeNumber => 2;

        public override int CheckRunMinimumValuePercent => 30;


        /// <summary>
        /// Includes FastOscillation, so DhrVariant.SupportsTestType allows oscillation ramp type 7
        /// on this model.
        /// </summary>
        private static readonly List<InstrumentCapability> Capabilities = new List<InstrumentCapability>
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
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.FastOscillation,
            InstrumentCapability.UpperTemperatureSystem,
            InstrumentCapability.Laser,
            InstrumentCapability.CanClampSpindle,
            InstrumentCapability.HasNormalForceTransducer,
            InstrumentCapability.InstrumentState,
            InstrumentCapability.TransientDataAcquisition,
            InstrumentCapability.Dielectric,
            InstrumentCapability.ElectroRheology,
            InstrumentCapability.MagnetoRheology,
            InstrumentCapability.GapZeroSettingMode,
            InstrumentCapability.Bending,
            InstrumentCapability.Microscope,
            InstrumentCapability.ArbitraryWave,
            InstrumentCapability.TmaSteps,
            InstrumentCapability.Humidity,
            InstrumentCapability.InterfacialPump,
            InstrumentCapability.Raman,
            InstrumentCapability.Extensional,
            InstrumentCapability.AdditionalHarmonics,
            InstrumentCapability.AutoTrim,
            InstrumentCapability.Oven
        };

        public override void LoadLimits(LimitsPool limits)
		{
			// Delegates to the inherited overload with this model's limits file name.
			LoadLimits(limits, "DHR2Limits.xml");
		}

		/// <summary>
		/// Passes the type number as both of the last two arguments, where Dhr1Variant passes 1 as
		/// the last one.
		/// </summary>
		public override bool IsValidInstrumentId(string instrumentId)
		{
			// DHR-2 and DHR-1 share the same hardware so use the 2 as the type since DHR-2 is in that serial number range
			return IsValidDhrInstrumentId(instrumentId, DhrTypeNumber, DhrTypeNumber);
		}

		public override bool Supports(InstrumentCapability capability)
		{
			// Linear lookup in the static list; unlisted capabilities give false.
			return Capabilities.Contains(capability);
		}
	}
}
