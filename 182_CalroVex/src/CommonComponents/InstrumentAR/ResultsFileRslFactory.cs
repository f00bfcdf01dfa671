/*
 * Loads a results file for the format id given in the attribute. A file recognised as text goes to
 * the text loader, and anything else goes to a new RSL loader. Only the RSL path reports progress,
 * which is re-raised through LoadProgressChanged with the loader as sender.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage;
using CalroVex.TextImport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    [Serializable, ResultsFileFormatId("756A2408-A100-4A7B-A542-8FF87169C2A2")]
    public class ResultsFileRslFactory : IResultsFileLoader
    {
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }

            var loader = new ResultsFileLoaderRsl();
            // Subscribed before LoadFile, so progress from the whole load is forwarded.
            loader.ProgressChanged += LoaderProgressChanged;
            var file = loader.LoadFile(filename, log);
            return file;
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        void LoaderProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            EventHandler<ProgressChangeEventArgs> copy = LoadProgressChanged;
            if (copy != null)
            {
                copy(sender, e);
            }
        }
    }
}
