/*
 * Describes one instrument type through HrVariant overrides. Capabilities come from two static
 * lists: one for general support, and one checked by SupportsByKey for a capability that needs a
 * key. The constructor loads scalar defaults, and LoadLimits reads this type's limits file. The
 * instrument type number is 2, and the same number is used when validating instrument ids.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class Hr20Variant : HrVariant
    {
        /// <summary>
        /// Supports checks only this list. Owch is absent here because it is reported through
        /// SupportsByKey instead.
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
            InstrumentCapability.Osp,
            InstrumentCapability.Touchscreen,
            InstrumentCapability.AdditionalHarmonics,
            InstrumentCapability.AutoTrim,
            InstrumentCapability.Oven
        };

        /// <summary>
        /// SupportsByKey reads this list, which holds Owch alone.
        /// </summary>
        private static readonly List<InstrumentCapability> InstKeyedCapabilities = new List<InstrumentCapability>
        {
            InstrumentCapability.Owch
        };

        public Hr20Variant(ArInstrument instrument)
            : base(instrument, InstrumentType.HR20)
        {
            // The scalar defaults file is named for the DHR 2 type, matching DhrTypeNumber.
            LoadScalarDefaults(@"DHR2ScalarDefaults.xml");
        }

        /// <summary>
        /// IsValidInstrumentId reuses this number, so changing it also changes which ids are
        /// accepted.
        /// </summary>
        public override int DhrTypeNumber => 2;
        /// <summary>
        /// The check-run minimum is 30 percent.
        /// </summary>
        public override int CheckRunMinimumValuePercent => 30;

        public override void LoadLimits(LimitsPool limits)
        {
            LoadLimits(limits, @"HR20Limits.xml");
        }

        public override bool IsValidInstrumentId(string instrumentId)
        {
            // Passes the type number 2 together with a second argument that is also 2.
            return IsValidDhrInstrumentId(instrumentId, DhrTypeNumber, 2);
        }

        public override bool Supports(InstrumentCapability capability)
        {
            return Capabilities.Contains(capability);
        }

        public override bool SupportsByKey(InstrumentCapability capability)
        {
            return InstKeyedCapabilities.Contains(capability);
        }
    }
}
