/*
 * Geometry contract with a single asynchronous zero-gap operation that takes a head-raise action,
 * a millisecond timeout and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Trios.Bqr.TouchscreenLink.Handlers.ZeroGap;
using CalroVex.CommonComponents.InstrumentAR;

namespace Trios.Bqr.Instrument.Geometry
{
  public interface IBqrGeometry
  {
    Task<ZeroGapResponse> ZeroGapAsync(ZeroGapRaiseHeadAction zeroGapRaiseHeadAction, int timeoutMs, CancellationToken cancellation);
    
  }
}
