/*
 * Describes the DHR1 model for the AR instrument layer. The constructor passes
 * InstrumentType.DiscoveryHR1 to HrVariant and loads scalar defaults from DHR1ScalarDefaults.xml,
 * and LoadLimits reads HR10Limits.xml. Capability queries use two static lists: Supports checks
 * the general list and SupportsByKey checks the keyed list. DhrTypeNumber 1 feeds both instrument
 * id validation here and the serial number format built in HrVariant.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
   internal class Hr10Variant : HrVariant
   {
      public Hr10Variant(ArInstrument instrument)
         : base(instrument, InstrumentType.DiscoveryHR1)
      {
         LoadScalarDefaults("DHR1ScalarDefaults.xml");
      }

      /// <summary>
      /// HrVariant puts this number after the 534 prefix, so a parsed id of 2345 becomes 5341-2345.
      /// </summary>
      public override int DhrTypeNumber
      {
         get
         {
            return 1;
         }
      }

      public override int CheckRunMinimumValuePercent
      {
         get
         {
            return 30;
         }
      }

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
         InstrumentCapability.ArbitraryWave,
         InstrumentCapability.TmaSteps,
         InstrumentCapability.Touchscreen,
         InstrumentCapability.AdditionalHarmonics,
         InstrumentCapability.AutoTrim,
         InstrumentCapability.Oven,
         InstrumentCapability.Humidity,
         InstrumentCapability.InterfacialPump,
         InstrumentCapability.Extensional,
         InstrumentCapability.Osp,
         InstrumentCapability.Raman,
         InstrumentCapability.Microscope
     };

      /// <summary>
      /// None of these four capabilities is in Capabilities, so Supports returns false for them and
      /// only SupportsByKey reports them.
      /// </summary>
      private static readonly List<InstrumentCapability> InstKeyedCapabilities = new List<InstrumentCapability>
      {
         InstrumentCapability.Owch,
         InstrumentCapability.FastOscillation,
         InstrumentCapability.TransientDataAcquisition,
         InstrumentCapability.ContinuousOscillation,
     };

      public override void LoadLimits(LimitsPool limits)
      {
         LoadLimits(limits, "HR10Limits.xml");
      }

      public override bool IsValidInstrumentId(string instrumentId)
      {
         // Delegates to the shared DHR id check, passing this variant's type number 1 and the
         // fixed argument 1.
         return IsValidDhrInstrumentId(instrumentId, DhrTypeNumber, 1);
      }

      public override bool Supports(InstrumentCapability capability)
      {
         // Membership in the static list is the only test; any capability not listed returns
         // false.
         return Capabilities.Contains(capability);
      }

      public override bool IsGeometrySupported(IGeometry geometry)
      {
         // Only the geometry's Type is consulted; Hr30Variant has no override of this member.
         return IsGeometryTypeSupported(geometry.Type);
      }

      public override bool SupportsByKey(InstrumentCapability capability)
      {
         return InstKeyedCapabilities.Contains(capability);
      }
   }
}
