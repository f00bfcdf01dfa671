namespace CalroVex.Instruments.MercuryDscCoinCell
{
    using System;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentTriosMercuryDSCCoinCell;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.TextImport;
    using CalroVex.ThermalCommon;
    using CalroVex.Utils;


    /// <summary>
    /// Factory pattern to create the desired results file object.  
    /// </summary>
    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
    {
        #region IResultsFileFactory Members

        /// <summary>
        /// Creates the specific results file object.
        /// </summary>
        public virtual IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            // Unknown object type ids leave this null, which tells the caller the id is not
            // handled here.
            IResultsFile filefirst = null;
            // Both out values are set before any branch, so they hold for every id, including
            // unknown ones.
            requiresInstrumentForResultsLoad = true;
            instrumentType = InstrumentType.DSC_CoinCell;

            // The ids here must match the ids the results file classes write, or saved files will
            // not reopen.
            if (objectTypeId == 13822)
            {
                filefirst = new ResultsFileMercuryDscCoinCell();
            }
            else if (objectTypeId == 13622)
            {
                filefirst = new ResultsFileMercuryDscCoinCellCalAnalysis();
            }
            else if (objectTypeId == 13571)
            {
                // This version can load any thermal format
                return new ResultsFileDataImportThermal(InstrumentType.DSC_CoinCell, 13571);
            }

            return filefirst;
        }

        #endregion


        #region IResultsFileLoader Members

        /// <summary>
        /// Run the loader. Returns if the file is a text data import and not a native results file.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            // Text files are handled here; binary files fall through so the host can route them by
            // object type id to CreateResultsFile.
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }

            // Not a text file, so a binary one, so return null so system loads it with our ResultsFileFactory (see above), if it is ours.
            return null;
        }

        /// <summary>
        /// When loading, if things take a while, this event will be raised, (see ProgressEventArgs
        /// class for more details).
        /// </summary>
        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        //
        // The loader object raised an event, send it up to the client who wants to know
        //
        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // The null check keeps raising safe when no client has subscribed.
            if (LoadProgressChanged != null)
            {
                LoadProgressChanged(sender, e);
            }
        }

        #endregion
    }
}
