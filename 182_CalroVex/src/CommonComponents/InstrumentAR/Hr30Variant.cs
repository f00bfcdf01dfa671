using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
   /// <summary>
   /// Variant for the HR3 instrument type; it has a wider unkeyed feature set than HR1.
   /// </summary>
   internal class Hr30Variant : HrVariant
   {
      public Hr30Variant(ArInstrument instrument)
         : base(instrument, InstrumentType.DiscoveryHR3)
      {
         LoadScalarDefaults("DHR3ScalarDefaults.xml");
      }

      private static readonly List<InstrumentAr.InstrumentCapability> Capabilities = new List<InstrumentAr.InstrumentCapability>
      {
         InstrumentAr.InstrumentCapability.Lock,
         InstrumentAr.InstrumentCapability.SolidSampleBreakProtection,
         InstrumentAr.InstrumentCapability.ContinuousOscillation,
         InstrumentAr.InstrumentCapability.Camera,
         InstrumentAr.InstrumentCapability.OvenCamera,
         InstrumentAr.InstrumentCapability.InstrumentStartButton,
         InstrumentAr.InstrumentCapability.AsphaltFillDrain,
         InstrumentAr.InstrumentCapability.CreepBraking,
         InstrumentAr.InstrumentCapability.Multiwave,
         InstrumentAr.InstrumentCapability.DirectFirmwareUpdate,
         InstrumentAr.InstrumentCapability.CascadingRepeatedCreep,
         InstrumentAr.InstrumentCapability.FastOscillation,
         InstrumentAr.InstrumentCapability.UpperTemperatureSystem,
         InstrumentAr.InstrumentCapability.Laser,
         InstrumentAr.InstrumentCapability.CanClampSpindle,
         InstrumentAr.InstrumentCapability.HasNormalForceTransducer,
         InstrumentAr.InstrumentCapability.InstrumentState,
         InstrumentAr.InstrumentCapability.TransientDataAcquisition,
         InstrumentAr.InstrumentCapability.Dielectric,
         InstrumentAr.InstrumentCapability.ElectroRheology,
         InstrumentAr.InstrumentCapability.MagnetoRheology,
         InstrumentAr.InstrumentCapability.GapZeroSettingMode,
         InstrumentAr.InstrumentCapability.Bending,
         InstrumentAr.InstrumentCapability.Microscope,
         InstrumentAr.InstrumentCapability.ArbitraryWave,
         InstrumentAr.InstrumentCapability.TmaSteps,
         InstrumentAr.InstrumentCapability.Humidity,
         InstrumentAr.InstrumentCapability.InterfacialPump,
         InstrumentAr.InstrumentCapability.Raman,
         InstrumentAr.InstrumentCapability.Extensional,
         InstrumentAr.InstrumentCapability.Osp,
         InstrumentAr.InstrumentCapability.Touchscreen,
         InstrumentAr.InstrumentCapability.AdditionalHarmonics,
         InstrumentAr.InstrumentCapability.AutoTrim,
         InstrumentAr.InstrumentCapability.Oven,
     };

      /// <summary>
      /// Only Owch needs a key here; fast oscillation, transient acquisition and continuous
      /// oscillation are unkeyed on this model.
      /// </summary>
      private static readonly List<InstrumentAr.InstrumentCapability> InstKeyedCapabilities = new List<InstrumentAr.InstrumentCapability>()
      {
         InstrumentAr.InstrumentCapability.Owch,
     };

      public override int DhrTypeNumber
      {
         get
         {
            return 3;
         }
      }

      public override void LoadLimits(LimitsPool limits)
      {
         LoadLimits(limits, "HR30Limits.xml");
      }

      /// <summary>
      /// Every id is accepted, so this model never rejects an instrument by its id.
      /// </summary>
      public override bool IsValidInstrumentId(string instrumentId)
      {
         // There are no leading characters specific to HR3 instrument ids
         return true;
      }

      public override bool Supports(InstrumentAr.InstrumentCapability capability)
      {
         return Capabilities.Contains(capability);
      }

      public override bool SupportsByKey(InstrumentAr.InstrumentCapability capability)
      {
         return InstKeyedCapabilities.Contains(capability);
      }
   }
}
