using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
   /// <summary>
   /// Variant for the HR1 instrument type: defaults, limits and capability lists are fixed for this
   /// model.
   /// </summary>
   internal class Hr10Variant : HrVariant
   {
      public Hr10Variant(ArInstrument instrument)
         : base(instrument, InstrumentType.DiscoveryHR1)
      {
         LoadScalarDefaults("DHR1ScalarDefaults.xml");
      }

      public override int DhrTypeNumber
      {
         get
         {
            return 1;
         }
      }

      /// <summary>
      /// Fixed at 30 percent for this model.
      /// </summary>
      public override int CheckRunMinimumValuePercent
      {
         get
         {
            return 30;
         }
      }

      /// <summary>
      /// Features available without a licence key; Supports answers only from this list.
      /// </summary>
      private static readonly List<InstrumentAr.InstrumentCapability> Capabilities = new List<InstrumentAr.InstrumentCapability>
      {
         InstrumentAr.InstrumentCapability.Lock,
         InstrumentAr.InstrumentCapability.SolidSampleBreakProtection,
         InstrumentAr.InstrumentCapability.Camera,
         InstrumentAr.InstrumentCapability.OvenCamera,
         InstrumentAr.InstrumentCapability.InstrumentStartButton,
         InstrumentAr.InstrumentCapability.AsphaltFillDrain,
         InstrumentAr.InstrumentCapability.CreepBraking,
         InstrumentAr.InstrumentCapability.Multiwave,
         InstrumentAr.InstrumentCapability.DirectFirmwareUpdate,
         InstrumentAr.InstrumentCapability.CascadingRepeatedCreep,
         InstrumentAr.InstrumentCapability.UpperTemperatureSystem,
         InstrumentAr.InstrumentCapability.Laser,
         InstrumentAr.InstrumentCapability.CanClampSpindle,
         InstrumentAr.InstrumentCapability.HasNormalForceTransducer,
         InstrumentAr.InstrumentCapability.InstrumentState,
         InstrumentAr.InstrumentCapability.Dielectric,
         InstrumentAr.InstrumentCapability.ElectroRheology,
         InstrumentAr.InstrumentCapability.MagnetoRheology,
         InstrumentAr.InstrumentCapability.GapZeroSettingMode,
         InstrumentAr.InstrumentCapability.Bending,
         InstrumentAr.InstrumentCapability.ArbitraryWave,
         InstrumentAr.InstrumentCapability.TmaSteps,
         InstrumentAr.InstrumentCapability.Touchscreen,
         InstrumentAr.InstrumentCapability.AdditionalHarmonics,
         InstrumentAr.InstrumentCapability.AutoTrim,
         InstrumentAr.InstrumentCapability.Oven,
         InstrumentAr.InstrumentCapability.Humidity,
         InstrumentAr.InstrumentCapability.InterfacialPump,
         InstrumentAr.InstrumentCapability.Extensional,
         InstrumentAr.InstrumentCapability.Osp,
         InstrumentAr.InstrumentCapability.Raman,
         InstrumentAr.InstrumentCapability.Microscope
     };

      /// <summary>
      /// Features this model offers only with an instrument key; none of them is in the unkeyed
      /// list, so they are reported by SupportsByKey alone.
      /// </summary>
      private static readonly List<InstrumentAr.InstrumentCapability> InstKeyedCapabilities = new List<InstrumentAr.InstrumentCapability>
      {
         InstrumentAr.InstrumentCapability.Owch,
         InstrumentAr.InstrumentCapability.FastOscillation,
         InstrumentAr.InstrumentCapability.TransientDataAcquisition,
         InstrumentAr.InstrumentCapability.ContinuousOscillation,
     };

      public override void LoadLimits(LimitsPool limits)
      {
         LoadLimits(limits, "HR10Limits.xml");
      }

      public override bool IsValidInstrumentId(string instrumentId)
      {
         // The id must carry this model's type number 1.
         return IsValidDhrInstrumentId(instrumentId, DhrTypeNumber, 1);
      }

      public override bool Supports(InstrumentAr.InstrumentCapability capability)
      {
         return Capabilities.Contains(capability);
      }

      /// <summary>
      /// Checks the geometry type only; a null geometry throws here.
      /// </summary>
      public override bool IsGeometrySupported(IGeometry geometry)
      {
         return IsGeometryTypeSupported(geometry.Type);
      }

      public override bool SupportsByKey(InstrumentAr.InstrumentCapability capability)
      {
         return InstKeyedCapabilities.Contains(capability);
      }
   }
}
