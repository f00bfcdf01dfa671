/*
 * Exposes an experiment's Id, InstrumentId and Offset, two bool-returning data processing calls,
 * and the state calls MarkMissing, Fail, Finish and Cancel.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public interface IExperimentContext {
      Guid Id {
         get;
      }

      long InstrumentId {
         get;
      }

      long Offset {
         get;
      }

      bool ProcessData(ExperimentDataResult data);
      void MarkMissing();
      void Fail();
      void Finish();
      void Cancel();

      bool ProcessDataTest(ExperimentDataResult data);
   }
}
