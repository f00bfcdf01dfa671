/*
 * Describes the DHR3 model. The constructor passes InstrumentType.DiscoveryHR3 to HrVariant and
 * loads DHR3ScalarDefaults.xml, and LoadLimits reads HR30Limits.xml. Supports and SupportsByKey
 * each check one static list. Unlike Hr10Variant, ContinuousOscillation, FastOscillation and
 * TransientDataAcquisition are in the general list here, so Supports returns true for them, and
 * only Owch needs SupportsByKey.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
   internal class Hr30Variant : HrVariant
   {
      public Hr30Variant(ArInstrument instrument)
         : base(instrument, InstrumentType.DiscoveryHR3)
      {
         LoadScalarDefaults("DHR3ScalarDefaults.xml");
      }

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
         InstrumentCapability.Oven,
     };

      /// <summary>
      /// Owch is the only keyed capability, and because it is absent from Capabilities, Supports
      /// returns false for it.
      /// </summary>
      private static readonly List<InstrumentCapability> InstKeyedCapabilities = new List<InstrumentCapability>()
      {
         InstrumentCapability.Owch,
     };

      public override int DhrTypeNumber
      {
         get
         {
            // HrVariant formats serial numbers with this, so a parsed id of 42 becomes 5343-0042.
            return 3;
         }
      }

      public override void LoadLimits(LimitsPool limits)
      {
         LoadLimits(limits, "HR30Limits.xml");
      }

      /// <summary>
      /// Accepts every id, including null or empty, so no id is rejected as belonging to another
      /// model.
      /// </summary>
      public override bool IsValidInstrumentId(string instrumentId)
      {
         // There are no leading characters specific to HR3 instrument ids
         return true;
      }

      public override bool Supports(InstrumentCapability capability)
      {
         // Membership in the static list is the only test; any capability not listed returns
         // false.
         return Capabilities.Contains(capability);
      }

      public override bool SupportsByKey(InstrumentCapability capability)
      {
         return InstKeyedCapabilities.Contains(capability);
      }
   }
}
