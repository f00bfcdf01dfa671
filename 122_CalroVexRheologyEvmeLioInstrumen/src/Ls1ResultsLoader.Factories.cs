/*
 * Supplies LS1 results loaders and savers. The loader factory returns a new Ls1ResultsLoader on
 * each call. The saver factory returns a new ResultsFileLs1Factory, a class that implements both
 * the loader and the saver interface.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
    {
        public IResultsFileLoader CreateResultsFileLoader()
        {
            return new Ls1ResultsLoader();
        }
    }

    public partial class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        public IResultsFileSaver CreateResultsFileSaver()
        {
            return new ResultsFileLs1Factory();
        }
    }


    public class ResultsFileLs1Factory : IResultsFileLoader, IResultsFileSaver
    {
        /// <summary>
        /// Raised once, with all-zero progress values, at the start of LoadResultsFile; the
        /// null-conditional call skips it when no handler is subscribed.
        /// </summary>
        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            LoadProgressChanged?.Invoke(this, new ProgressChangeEventArgs(0, 0, 0));
            
            /* The existing bop should not call this function*/
            return null;
        }

        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            return true;
        }
    }
}
