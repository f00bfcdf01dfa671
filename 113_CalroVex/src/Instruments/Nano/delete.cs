/*
 * Plugs Nano results into the loader, saver and object-type factory interfaces. Both small
 * factories hand out a fresh ResultsFileFactory. That class loads a .dsc file through
 * ResultsFileNano.Load. It creates an empty ResultsFileNano only for the ResultsFileNanoDSC type
 * id. It returns false for every save without writing anything.
 */
using System;

namespace CalroVex.Instruments.Nano
{
    public class ResultsFileLoaderFactory : CommonComponents.ResultsHandler.IResultsFileLoaderFactory
    {
        public CommonComponents.ResultsHandler.IResultsFileLoader CreateResultsFileLoader()
        {
            // Each call returns a new ResultsFileFactory, which holds no state of its own.
            return (new ResultsFileFactory());
        }
    }

    public class ResultsFileSaverFactory : CommonComponents.ResultsHandler.IResultsFileSaverFactory
    {
        public CommonComponents.ResultsHandler.IResultsFileSaver CreateResultsFileSaver()
        {
            // The saver returned is the same class, whose SaveResultsFile only ever reports false.
            return (new ResultsFileFactory());
        }
    }

    public class ResultsFileFactory : CommonComponents.ResultsHandler.IResultsFileLoader, CommonComponents.ResultsHandler.IResultsFileFactory, CommonComponents.ResultsHandler.IResultsFileSaver
    {
        #region "IResultsFileLoader Interface"
        public CommonComponents.ResultsHandler.IResultsFile LoadResultsFile(string filename, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
        {
            // This instance only supplies the Load method. Load builds and returns its own
            // document, or null with the error logged.
            CalroVex.CommonComponents.InstrumentNano.ResultsFileNano newResultsFile = new CalroVex.CommonComponents.InstrumentNano.ResultsFileNano(CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Q5000IR);
            return (newResultsFile.Load(filename, log));
        }

        // Just for completeness.  This does not change in the loaders.
        public event EventHandler<CalroVex.Utils.ProgressChangeEventArgs> LoadProgressChanged;
        #endregion

        #region "IResultsFileFactory Interface"
        /// <summary>
        /// Create results file based on object type id.
        /// </summary>
        /// <param name="objectTypeId"></param>
        public CommonComponents.ResultsHandler.IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrumentType)
        {
            // Both out values are assigned before the id test, so they hold on every path. Callers
            // are told no instrument is needed and the type is Unknown, even though the returned
            // document is constructed as Q5000IR.
            requiresInstrumentForResultsLoad = false;
            instrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Unknown;

            if (objectTypeId == (short)CalroVex.CommonComponents.InstrumentNano.ObjectTypeIds.ResultsFileNanoDSC)
            {
                return (new CalroVex.CommonComponents.InstrumentNano.ResultsFileNano(CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Q5000IR));
            }
            else
            {
                // Any id other than ResultsFileNanoDSC yields null.
                return (null);
            }
        }
        #endregion

        #region "IResultsFileSaver"
        /// <summary>
        /// Always returns false and never touches the document, the file or the log.
        /// </summary>
        public bool SaveResultsFile(CommonComponents.ResultsHandler.IResultsDoc document, string filename, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log)
        {
            // Not needed.  
            return false;
        }
        #endregion
    }
}
