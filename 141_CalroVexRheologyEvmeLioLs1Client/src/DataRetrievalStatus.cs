/*
 * Enumerates seven data retrieval outcomes; FailedToGetExperiment comes first, so it is the
 * default value.
 */
namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public enum DataRetrievalStatus {
      FailedToGetExperiment,
      FailedToTransferData,
      Succeeded,
      Canceled,
      Missing,
      ExperimentClosed,
      Error
   }
}
