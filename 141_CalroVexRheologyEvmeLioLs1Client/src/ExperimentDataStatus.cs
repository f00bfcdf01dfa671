/*
 * Enumerates three experiment data outcomes; Success comes first, so it is the default value.
 */
namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public enum ExperimentDataStatus { Success, NoExperimentFound, InvalidResponse }
}
