/*
 * Creates SA results files from an object type id, loads results only from text files, and passes
 * load progress on to LoadProgressChanged subscribers.
 */
namespace CalroVex.Instruments.MercurySa
{
    using System;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using InstrumentTriosSa;
    using TextImport;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Utils;

    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
    {
        #region IResultsFileFactory Members

        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            IResultsFile resultsFile = null;
            requiresInstrumentForResultsLoad = true;
            instrumentType = InstrumentType.MercuryTriosSA;
            // Only id 13602 gives a ResultsFileSa. Any other id returns null, yet the out values
            // still say that an instrument is needed and that the type is MercuryTriosSA.
            if (objectTypeId == 13602)
                resultsFile = new ResultsFileSa();

            return resultsFile;
        }
        #endregion

        #region IResultsFileLoader Members
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            // A file the text loader does not recognise gives null rather than an exception.
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }
            return null;
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // The handler is read into a local once, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<ProgressChangeEventArgs> handler = LoadProgressChanged;
            if (handler != null)
                handler(sender, e);
        }

        #endregion
    }
}
