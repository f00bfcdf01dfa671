namespace Trios
{
   /// <summary>
   /// Bits of a keyed-options value: each set bit enables one licensed option. The values are the
   /// ones the option checks across the program test (for example 16777216 for powder analysis,
   /// 0x200000000 for REST API access).
   /// </summary>
   [System.Flags]
   public enum OptionalKeyBits : long
   {
      MolecularWeightDistribution = 0x1L,
      FTRheology = 0x2L,
      Guardian = 0x4L,
      Kinetics = 0x8L,
      Sollia = 0x10L,
      BendingDHRDMA = 0x8000L,
      AdvancedKinetics = 0x10000L,
      Scripting = 0x80000L,
      AutopilotPython = 0x40000L,
      ContinuousOscillation = 0x400000L,
      DHRAxial = 0x800000L,
      PowderAnalysis = 0x1000000L,
      DHROwch = 0x4000000L,
      DHRFastSampling = 0x8000000L,
      TransientDataAcquisition = 0x10000000L,
      ArbitraryWaveform = 0x20000000L,
      AresHighRateTransient = 0x40000000L,
      AresSimultaneousDataAcq = 0x80000000L,
      AresDMA_OSP = 0x100000000L,
      RestApiAccess = 0x200000000L,
   }
}
