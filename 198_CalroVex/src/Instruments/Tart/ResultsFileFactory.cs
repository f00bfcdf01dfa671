namespace CalroVex.Instruments.Tart
{
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.TartUI;
    using CalroVex.CommonComponents.InstrumentAresG2;
    using IRExperimentObjectTypeIds = CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds;

    /// <summary>
    /// Factory to create the correct results file for a stored object type.
    /// </summary>
    public class ResultsFileFactory : IResultsFileFactory
    {
        /// <summary>
        /// Create the results file matching the given object type id.
        /// </summary>
        /// <param name="objectTypeId">object type ID to create</param>
        /// <param name="requiresInstrumentForResultsLoad">True if the instrument is needed</param>
        /// <param name="instrumentType">Type of the instrument we are connected to</param>
        /// <returns>IResultsFile, or null if the object type is not supported</returns>
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            // Out parameters must be assigned on every path, including unsupported ids.
            IResultsFile resultsFile = null;
            requiresInstrumentForResultsLoad = false;
            // Both out values stay at their defaults for every type here, so no supported type
            // asks for an instrument at load time.
            instrumentType = InstrumentType.Undefined;

            if (objectTypeId == (short)IRExperimentObjectTypeIds.ARES)
            {
                // ARES experiments use the AresG2 reader.
                resultsFile = new ResultsFileAresG2();
            }
            else if (objectTypeId == (short)IRExperimentObjectTypeIds.Tart)
            {
                // Tart experiments are read with the DMA reader.
                resultsFile = new ResultsFileDMAQS();
            }

            // this returns a datafile rather than a results file
            // this is ok because data imports need to be able to be processed
            // just like native data
            else if (objectTypeId == (short)IRExperimentObjectTypeIds.IMPORT)
            {
                // Returns early, so the shared return below never sees imports; imported data is
                // always tagged as ARES with an undefined range.
                return new ResultsFileDataImport(InstrumentRange.Undefined, InstrumentType.AresG2, (short)IRExperimentObjectTypeIds.IMPORT);
            }

            // Null when the id matches none of the known types.
            return resultsFile;
        }
    }
}
