using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.DocTabs
{
  internal class EOTStepFixup
  {
    /// <summary>
    /// The step ramp types this fixup reads and writes (values of our own choosing; 1054 from the
    /// defect note below).
    /// </summary>
    private static class RampType
    {
      public const int UNDEFINED = 0;
      public const int ENDOFTHEST2 = 1054;
    }

    /// <summary>
    /// proc is dereferenced without a check and must be non-null when instr matches one of the
    /// listed types.
    /// </summary>
    internal static void FixUpEOT(IInstrument instr, IProcedure proc)
    {
      // Problem: Defect #634581: Pre-5.5 release candidate: (Environmental Test) Trios opens post-5.2 Relaxation test, runs it with waveform error.
      // Solution: Fix it up at runtime.
      // Fix-up is in this file rather than for example ExperimentTabAnnotations because that file is only for the experiment tab.

      // Problem occurred in RVA also due to EOT steps that were EOT type but it was actually a RampType of EOT.
      // Alternately it could fall under other component types
      if (instr != null &&
          (instr.InstrumentType == InstrumentType.ElectricPrimary ||
           instr.InstrumentType == InstrumentType.MagneticPrimary ||
           instr.InstrumentType == InstrumentType.LightPrimary ||
           instr.InstrumentType == InstrumentType.RheologyPrimary))
      {
        // Only direct steps are checked. Nested steps are left unchanged.
        for (int i = 0; i < proc.StepCount; i++)
        {
          IProcedure child = proc.GetStep(i);
          if (child.ProcedureType == ProcedureType.Ramp &&
              child.RampType == RampType.ENDOFTHEST2)  // #1054 ENDOFTHEST2 is Ramp only.
          {
            child.ProcedureType = ProcedureType.EOTType;
            // Done after the type change so a repaired step never keeps the ramp-only end-of-test
            // value.
            child.RampType = RampType.UNDEFINED;
          }
        }
      }
    }
  }
}
