/*
 * Maps a stored results object type id to a results file object for ARES-G3 data.
 */
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Instruments.Tart.G3
{
  public class ResultsFileFactory : IResultsFileFactory
  {
    public IResultsFile CreateResultsFile(
      short objectTypeId,
      out bool requiresInstrumentForResultsLoad,
      out InstrumentType instrumentType)
    {
      IResultsFile resultsFile = (IResultsFile) null;
      requiresInstrumentForResultsLoad = false;
      instrumentType = InstrumentType.Invalid;
      // Only id 11070 yields a ResultsFileAresG3, and any other id returns null. In every case the
      // out values stay false and Invalid.
      if (objectTypeId == (short) 11070)
        resultsFile = (IResultsFile) new ResultsFileAresG3();
      return resultsFile;
    }
  }
}
