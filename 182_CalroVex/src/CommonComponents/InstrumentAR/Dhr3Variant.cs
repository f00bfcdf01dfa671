/*
 * Describes the DHR-3 model, with the same capabilities as Dhr2Variant, its own scalar defaults
 * and limits files, and DhrTypeNumber 3, so DhrVariant formats its serial numbers with a 5333-
 * prefix. It accepts every instrument id. It does not set CheckRunMinimumValuePercent to 30 as the
 * DHR-1 and DHR-2 classes do, so the inherited value applies.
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

	internal class Dhr3Variant : DhrVariant
	{
        public Dhr3Variant(ArInstrument instrument)
            : base(instrument, InstrumentType.DHR3)
        {
            // Loaded after DHRScalarDefaults.xml, which the DhrVariant constructor reads first.
            LoadScalarDefaults("DHR3ScalarDefaults.xml");
        }

        /// <summary>
        /// Used by GetSerialNumberFromInstrumentId; for example, id 42 becomes 5333-0042.
        /// </summary>
        public override int DhrTypeNumber => 3;

        /// <summary>
        /// Same entries as the Dhr2Variant list, in the same order.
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
			LoadLimits(limits, "DHR3Limits.xml");
		}

		/// <summary>
		/// Skips the serial-range check used by the DHR-1 and DHR-2 classes and returns true for
		/// any string, empty or null included.
		/// </summary>
		public override bool IsValidInstrumentId(string instrumentId)
		{
			return true;
		}

		public override bool Supports(InstrumentCapability capability)
		{
			// Linear lookup; anything not in the list is reported as unsupported.
			return Capabilities.Contains(capability);
		}
	}
}
