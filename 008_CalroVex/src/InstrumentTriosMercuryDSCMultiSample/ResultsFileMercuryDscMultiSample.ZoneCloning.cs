/*
 * Builds a new multi-sample results file that holds only the listed zones of this one, copying
 * them while holding the lock on Key.
 */
using CalroVex.InstrumentMercuryTypesDsc;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
 public partial class ResultsFileMercuryDscMultiSample : CalroVex.InstrumentTriosMercuryDSC.ResultsFileMercuryDSC
    {
      public override object CloneSelectedZones(System.Collections.Generic.List<int> zoneIndices)
      {
        // Any other code locking Key waits until the copy finishes.
        lock( Key)
        {
          ResultsFileMercuryDscMultiSample destProxy = new ResultsFileMercuryDscMultiSample();
          destProxy.CopyFromSelectedZones(this, zoneIndices);
          // Returned as object, so callers must cast it back.
          return destProxy;
        }
      }
    }
}
