using System;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Implementation of IResultsFileFactory specific to LS1 instruments
    /// </summary>
    public class ResultsFileFactory : IResultsFileFactory
    {
        /// <summary>
        /// Creates a new ResultsFile based on the object type id passed in
        /// </summary>
        /// <param name="objectTypeId">The object type id</param>
        /// <param name="requiresInstrumentForResultsLoad">Does the file require the instrument in order to get the results from it. I.E mod plots request data from the instrument</param>
        /// <param name="instrumentType">Instrument Type for this results file</param>
        /// <returns>The IResultsFile</returns>
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            // The out values are fixed and do not depend on the type id.
            requiresInstrumentForResultsLoad = false;
            instrumentType = InstrumentType.Undefined;
            if (objectTypeId == (short) ObjectTypeIds.ResultsFileLS1)
            {
                return new ResultsFileLS1((INotifyable2)MainApp.App);
            }
            // Below is for when we move to import archived experiments
            else if (objectTypeId == (short)ObjectTypeIds.ResultsFileLS1Import)
            {
                return new ResultsFileDataImport(InstrumentRange.RheologyLs1,
                                                 InstrumentType.RheologyLS1COMM, (short)ObjectTypeIds.ResultsFileLS1Import);
            }

            // Unknown type ids give null instead of an exception, so callers have to check the
            // result.
            return null;
        }
    }
}
