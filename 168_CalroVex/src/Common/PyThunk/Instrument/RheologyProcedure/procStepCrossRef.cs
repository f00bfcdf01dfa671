/*
 * Converts between the step types scripts use and the pair of procedure type and ramp type that a
 * procedure step stores, using one static table for both directions. ToProcRampType looks a step
 * type up by key, while FromProcRampType scans the table's values for a matching pair, so the two
 * directions agree as long as each pair appears under one step type only.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Common.PyThunk.Instrument.RheologyProcedure
{
   /// <summary>
   /// Cross reference between the script step types and the procedure type plus ramp type of a
   /// procedure step.
   /// </summary>
   public static class procStepCrossRef
   {
      /// <summary>
      /// Each value pairs a procedure type with a ramp type kept as int, because oscillation, flow
      /// and step procedures each number their ramps with their own enum. The int has meaning only
      /// together with its procedure type; for example Creep maps to (Step,
      /// (int)StepRampType.Creep).
      /// </summary>
      private static readonly Dictionary<RheologyStepType, KeyValuePair<ProcedureType, int>> map =
         new Dictionary<RheologyStepType, KeyValuePair<ProcedureType, int>>
      {
         { RheologyStepType.None,             Entry(ProcedureType.None, 0) },
         { RheologyStepType.Frequency,        Entry(ProcedureType.Oscillation, (int)OscillationRampType.Frequency) },
         { RheologyStepType.TempRamp,         Entry(ProcedureType.Oscillation, (int)OscillationRampType.TemperatureRamp) },
         { RheologyStepType.TempSweep,        Entry(ProcedureType.Oscillation, (int)OscillationRampType.TemperatureSweep) },
         { RheologyStepType.Amplitude,        Entry(ProcedureType.Oscillation, (int)OscillationRampType.Amplitude) },
         { RheologyStepType.Time,             Entry(ProcedureType.Oscillation, (int)OscillationRampType.Time) },
         { RheologyStepType.Multiwave,        Entry(ProcedureType.Oscillation, (int)OscillationRampType.Multiwave) },
         { RheologyStepType.FastRamp,         Entry(ProcedureType.Oscillation, (int)OscillationRampType.FastRamp) },
         { RheologyStepType.DMAFrequency,     Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMAFrequency) },
         { RheologyStepType.DMATempRamp,      Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMATemperatureRamp) },
         { RheologyStepType.DMATempSweep,     Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMATemperatureSweep) },
         { RheologyStepType.DMATempFreqSweep, Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMATempFreqSweep) },
         { RheologyStepType.DMAStrainSweep,   Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMAStrainSweep) },
         { RheologyStepType.DMAStressSweep,   Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMAStressSweep) },
         { RheologyStepType.DMATime,          Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMATime) },
         { RheologyStepType.DMAFatigue,       Entry(ProcedureType.Oscillation, (int)OscillationRampType.DMAFatigue) },
         { RheologyStepType.FlowSweep,        Entry(ProcedureType.Flow, (int)FlowRampType.Sweep) },
         { RheologyStepType.StepRate,         Entry(ProcedureType.Step, (int)StepRampType.StressGrowth) },
         { RheologyStepType.FlowRamp,         Entry(ProcedureType.Flow, (int)FlowRampType.Ramp) },
         { RheologyStepType.Creep,            Entry(ProcedureType.Step, (int)StepRampType.Creep) },
         { RheologyStepType.StressRelax,      Entry(ProcedureType.Step, (int)StepRampType.StressRelaxation) },
      };

      /// <summary>
      /// Builds one table value and keeps the initializer rows short.
      /// </summary>
      private static KeyValuePair<ProcedureType, int> Entry(ProcedureType procType, int rampType)
      {
         return new KeyValuePair<ProcedureType, int>(procType, rampType);
      }

      /// <summary>
      /// The step type of a procedure type and ramp type; None when no step type matches.
      /// </summary>
      public static RheologyStepType FromProcRampType(ProcedureType procType, int rampType)
      {
         // A linear scan that returns the first entry whose pair matches. A pair listed under two
         // step types would resolve to whichever one the dictionary yields first.
         foreach (var item in map)
         {
            if (item.Value.Key == procType && item.Value.Value == rampType)
               return item.Key;
         }
         // Reached for any pair not in the table, e.g. a Flow procedure whose ramp number is
         // neither Sweep nor Ramp. None is also what the (None, 0) entry maps back to.
         return RheologyStepType.None;
      }

      /// <summary>
      /// The procedure type and ramp type of a step type; false when it has none.
      /// </summary>
      public static bool ToProcRampType(RheologyStepType stepType, out ProcedureType procType, out int rampType)
      {
         // Out parameters must be assigned on every path. A step type missing from the table
         // therefore returns false with (None, 0), the same pair the None entry holds.
         procType = ProcedureType.None;
         rampType = 0;
         KeyValuePair<ProcedureType, int> entry;
         if (!map.TryGetValue(stepType, out entry))
            return false;
         procType = entry.Key;
         rampType = entry.Value;
         return true;
      }
   }
}
