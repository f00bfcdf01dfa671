/*
 * Enumerates four completion outcomes; Unknown comes first, so it is the default value.
 */
namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public enum CompletionStatus {
      Unknown,
      Success,
      TestStillRunning,
      NoExperimentFound
   }
}
