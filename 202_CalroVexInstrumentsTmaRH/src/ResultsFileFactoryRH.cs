using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.TextImport;

namespace CalroVex.Instruments.TmaRH
{
    public class ResultsFileFactoryRH : CalroVex.CommonComponents.ResultsHandler.IResultsFileFactory, CalroVex.CommonComponents.ResultsHandler.IResultsFileLoader
    {
        /// <summary>
        /// Create a new result file
        /// </summary>
        /// <param name="objectTypeId">The type of result file class to create</param>
        /// <param name="requiresInstrumentForResultsLoad">Does the result file need instrument connection to reinitialize before reading results</param>
        /// <param name="instrumentType">The type of instrument for this result file</param>
        /// <returns>The newly created results file; null if result type unrecognized</returns>
        public virtual CalroVex.CommonComponents.ResultsHandler.IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            // Stays null for any type id other than the two handled below, and callers must check
            // for that.
            var resultsFile = (CalroVex.CommonComponents.ResultsHandler.IResultsFile)null;
            // Both out values are set before the id checks, so they hold these values even when
            // null is returned.
            instrumentType = InstrumentType.TriosTMARH;
            requiresInstrumentForResultsLoad = true;
            // Each id maps to one result class; an id matching neither leaves the result null.
            if (objectTypeId == 13605)
                resultsFile = new ResultsFileMercuryTMARH();
            if (objectTypeId == 13606)
                resultsFile = new ResultsFileTmaRHCalAnalysis();

            return resultsFile;
        }

        /// <summary>
        /// Load a result file
        /// </summary>
        /// <param name="filename">The filename to load</param>
        /// <param name="log">Any logging to do</param>
        /// <returns>The loaded result file</returns>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            // Only text files are handled; any other file yields null instead of an exception.
            if (ResultsFileLoaderText.IsTextFile(filename))
                return ResultsFileLoaderText.LoadFile(filename, log);
            return null;
        }

        public event EventHandler<CalroVex.Utils.ProgressChangeEventArgs> LoadProgressChanged;
        private void loader_ProgressChanged(object sender, CalroVex.Utils.ProgressChangeEventArgs e)
        {
            // Taking a local copy keeps the null check and the call on the same delegate.
            var eh = LoadProgressChanged;
            if (eh != null) eh(sender, e);
        }
    }
}
