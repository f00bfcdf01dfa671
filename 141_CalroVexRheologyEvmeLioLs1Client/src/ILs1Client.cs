/*
 * Defines a disposable client whose polling call takes a factory from a long and Guid to
 * IExperimentContext, a completion callback and a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms {
   public interface ILs1Client : IDisposable {
      Task<DataRetrievalStatus> PollForActiveExperimentAsync(Func<long, Guid, IExperimentContext> onTestDiscovered, Action onRunCompleted, CancellationToken cancellationToken);
   }
}
