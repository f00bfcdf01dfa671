/*
 * Creates empty TMA results-file objects from an object type id and loads results from text files.
 * CreateResultsFile reports TMA and requires an instrument for results load for every id. It
 * returns one of two results-file types for its two known ids, and null for any other id.
 * LoadResultsFile handles only files that ResultsFileLoaderText recognizes as text, and returns
 * null otherwise. ResultsFileLoaderFactory exposes this same class as the loader.
 */
#region

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosTma;
using CalroVex.TextImport;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System;

#endregion

namespace CalroVex.Instruments.Tma
{
    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
    {
        #region IResultsFileFactory Members

        //Create ResultsFile for special instrument.
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad,
                                              out InstrumentType instrumentType)
        {
            // Both out parameters are assigned before the id checks, so callers get TMA and true
            // even when the result is null.
            IResultsFile resultsfile = null;
            instrumentType = InstrumentType.TMA;
            requiresInstrumentForResultsLoad = true;

            // The two ids are distinct, so at most one branch assigns a results file.
            if (objectTypeId == 13816)
            {
                resultsfile = new ResultsFileMercuryTMA();
            }
            if (objectTypeId == 13817)
            {
                resultsfile = new ResultsFileTmaCalAnalysis();
            }

            return resultsfile;
        }

        #endregion IResultsFileFactory Members

        #region IResultsFileLoader Members

        /// <summary>
        /// Notifies listener about project loading progress (e.g. to display load progress bar).
        /// </summary>
        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // The handler is copied to a local before it is invoked, so an unsubscribe between the
            // null check and the call cannot make it null.
            EventHandler<ProgressChangeEventArgs> handler = LoadProgressChanged;
            handler?.Invoke(sender, e);
        }

        /// <summary>
        /// A null return means this loader does not handle the file, not that loading failed.
        /// </summary>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }

            return null;
        }

        #endregion IResultsFileLoader Members
    }

    /// <summary>
    /// Loader factory creating TMA loaders.
    /// </summary>
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        #region IResultsFileLoaderFactory Members

        /// <summary>
        /// Each call returns a new instance, so separate loaders do not share LoadProgressChanged
        /// subscribers.
        /// </summary>
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new ResultsFileFactory();
        }

        #endregion IResultsFileLoaderFactory Members
    }
}
