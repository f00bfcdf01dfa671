/*
 * Turns a stored results object type id into a new, empty Mercury DSC results file object, and
 * loads results from text files through the shared text loader. CreateResultsFile reports that an
 * instrument is required and that the type is MercuryDSC for every id, including ids it does not
 * recognize. Load progress reaches subscribers through a private handler that re-raises
 * LoadProgressChanged.
 */
namespace CalroVex.Instruments.MercuryDsc
{
    using System;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.PublicInterfaces;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.InstrumentTriosMercuryDSC;
    using CalroVex.TextImport;
    using CalroVex.Utils;
    using CalroVex.Mercury.DSCUI;
    using CalroVex.CommonComponents.General;
    using CalroVex.ThermalCommon;

    public class ResultsFileFactory : IResultsFileFactory, IResultsFileLoader
    {
        #region IResultsFileFactory Members

        public virtual IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad, out InstrumentType instrumentType)
        {
            IResultsFile resultsFile = null;
            // Both out parameters are set before the id checks, so they hold these values even
            // when null is returned.
            requiresInstrumentForResultsLoad = true;
            instrumentType = InstrumentType.MercuryDSC;

            if (objectTypeId == UID.RESULTS_FILE_MERCURY_DSC_OBJECT_TYPE_ID)        // 13568
            {
                resultsFile = new ResultsFileMercuryDSC();
            }
            else if (objectTypeId == 13617)        // calibration analysis results
            {
                resultsFile = new ResultsFileMercuryDscCalAnalysis();
            }
            else if (objectTypeId == UID.RESULTS_DATA_IMPORT_DSC_MERCURY)        // 13571
            {
                // The import file is tagged with the Mercury DSC type and its own id narrowed to
                // short.
                resultsFile = new ResultsFileDataImportThermal(InstrumentType.MercuryDSC, (short)UID.RESULTS_DATA_IMPORT_DSC_MERCURY);
            }

            // Any id not matched above gives null, so callers must check the result.
            return resultsFile;
        }

        #endregion  //#region IResultsFileFactory Members

        #region IResultsFileLoader Members

        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            // if the file is NOT a text file, then do not load it as a text file
            if (!ResultsFileLoaderText.IsTextFile(filename)) 
            {
                return null;
            }

            return ResultsFileLoaderText.LoadFile(filename, log);
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // Copies the delegate into a local so that an unsubscribe between the null check and
            // the call cannot leave a null invoke.
            EventHandler<ProgressChangeEventArgs> tempHandler = LoadProgressChanged;
            if (tempHandler != null)
            {
                tempHandler(sender, e);
            }
        }

        #endregion  //#region IResultsFileLoader Members
    }
}
