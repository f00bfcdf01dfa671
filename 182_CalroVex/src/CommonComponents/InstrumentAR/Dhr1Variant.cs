/*
 * Describes the DHR-1 model to the shared DHR code. It layers DHR1-specific scalar defaults and
 * limits over what DhrVariant loads, answers capability checks from a fixed list, and narrows
 * which geometries are accepted. Because its DhrTypeNumber is 2, serial numbers built by
 * DhrVariant.GetSerialNumberFromInstrumentId use the same prefix as DHR-2; for example, id 1234567
 * becomes 5332-4567.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR
{
	using General;
	using ResultsHandler;
	using ResultsHandler.InstrumentGeneral;
	using Geometries;
	using InstrumentARComms;
	using RheologyGeneral;
	using RheologyGeneral.Geometries;
    using Oscillation;

	internal class Dhr1Variant : DhrVariant
	{
		public Dhr1Variant(ArInstrument instrument)
			: base(instrument, InstrumentType.DHR1)
		{
			// Runs after the base constructor has already loaded DHRScalarDefaults.xml, so this
			// model file is read second.
			LoadScalarDefaults("DHR1ScalarDefaults.xml");
		}

        public override int DhrTypeNumber => 2;

        public override int CheckRunMinimumValuePercent => 30;

        /// <summary>
        /// Compared with the DHR-2 list this one lacks ContinuousOscillation, FastOscillation,
        /// TransientDataAcquisition, Humidity, InterfacialPump and Raman, so
        /// DhrVariant.SupportsTestType rejects oscillation with ramp type 7 on this model.
        /// </summary>
        private static readonly List<InstrumentCapability> Capabilities = new List<InstrumentCapability>
        {
            InstrumentCapability.Lock,
            InstrumentCapability.SolidSampleBreakProtection,
            InstrumentCapability.Camera,
            InstrumentCapability.OvenCamera,
            InstrumentCapability.InstrumentStartButton,
            InstrumentCapability.AsphaltFillDrain,
            InstrumentCapability.CreepBraking,
            InstrumentCapability.Multiwave,
            InstrumentCapability.DirectFirmwareUpdate,
            InstrumentCapability.CascadingRepeatedCreep,
            InstrumentCapability.UpperTemperatureSystem,
            InstrumentCapability.Laser,
            InstrumentCapability.CanClampSpindle,
            InstrumentCapability.HasNormalForceTransducer,
            InstrumentCapability.InstrumentState,
            InstrumentCapability.Dielectric,
            InstrumentCapability.ElectroRheology,
            InstrumentCapability.MagnetoRheology,
            InstrumentCapability.GapZeroSettingMode,
            InstrumentCapability.Bending,
            InstrumentCapability.Microscope,
            InstrumentCapability.ArbitraryWave,
            InstrumentCapability.TmaSteps,
            InstrumentCapability.Extensional,
            InstrumentCapability.AdditionalHarmonics,
            InstrumentCapability.AutoTrim,
            InstrumentCapability.Oven
        };

        public override void LoadLimits(LimitsPool limits)
		{
			LoadLimits(limits, "DHR1Limits.xml");
		}

		public override bool IsValidInstrumentId(string instrumentId)
		{
			// DHR-2 and DHR-1 share the same hardware so use the 2 as the type since DHR-2 is in that serial number range
			return IsValidDhrInstrumentId(instrumentId, DhrTypeNumber, 1);
		}

		public override bool Supports(InstrumentCapability capability)
		{
			// A linear search of the static list; any capability not listed gives false.
			return Capabilities.Contains(capability);
		}

		public override bool IsGeometrySupported(IGeometry geometry)
		{
			bool retVal = true;

			// Only interfacial geometries are restricted; every other geometry returns true from
			// this method.
			if (geometry.Type == GeometryType.Interfacial) // Interfacial
			{
				var interfacial = geometry as ArInterfacialGeometry;
				// If the object is not an ArInterfacialGeometry the bob check is skipped and true
				// is returned.
				if (interfacial != null)
				{
					retVal = (int)interfacial.GetDimension(RheologyScalarIds.InterfacialBobType) == 0; // 6 bladed vane (No Shape Number)
				}
			}

			return retVal;
		}

		public override bool IsGeometryTypeSupported(GeometryType type)
		{
			// Surface zero not supported
			return type != GeometryType.SurfaceZero;
		}
	}
}
