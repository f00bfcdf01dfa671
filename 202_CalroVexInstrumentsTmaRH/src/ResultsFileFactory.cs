/*
 * Creates and loads result files by forwarding each call to one ResultsFileFactoryRH that it
 * builds in its constructor and keeps for its lifetime. It also exposes a LoadProgressChanged
 * event, which a private handler relays.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.TextImport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Instruments.TmaRH
{
    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
    {
        private readonly ResultsFileFactoryRH _internalFactory;

        public ResultsFileFactory()
        {
            _internalFactory = new ResultsFileFactoryRH();
        }

        /// <summary>
        /// The out values are set even when an unrecognized object type id gives a null result.
        /// </summary>
        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            return _internalFactory.CreateResultsFile(objectTypeId, out requiresInstrumentForResultsLoad, out instrumentType);
        }

        public event EventHandler<CalroVex.Utils.ProgressChangeEventArgs> LoadProgressChanged;
        private void loader_ProgressChanged(object sender, CalroVex.Utils.ProgressChangeEventArgs e)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a null invocation.
            EventHandler<CalroVex.Utils.ProgressChangeEventArgs> eh = LoadProgressChanged;
            if (eh != null) eh(sender, e);
        }

        /// <summary>
        /// Returns null unless the inner loader recognizes a text file.
        /// </summary>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            return _internalFactory.LoadResultsFile(filename, log);
        }
    }
}
