/*
 * Loads, creates and saves DSC results files. LoadResultsFile tries the Seiko and text formats
 * first, then asks NGDataFileInfo for the file's instrument type. An undefined type is read by the
 * legacy QS loader; any other type is read by the NG loader and then passed to
 * FillAdditionalDataPoints. Progress from the QS and NG loaders is forwarded through
 * LoadProgressChanged. SaveResultsFile writes the UA format, and CreateResultsFile returns empty
 * results objects keyed by stored object type id.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalGeneral;
using CalroVex.ElsaFen.NGDSC;
using CalroVex.ThermalResources.Properties;
using CalroVex.TextImport;
using CalroVex.Utils;

namespace CalroVex.Instruments.NGDSC
{
    public class ResultsFileFactory : IResultsFileLoader, IResultsFileFactory, IResultsFileSaver
    {
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            IResultsFile resultsFile;
            short fileVersion;

            // Seiko and text files are recognised before the instrument-type probe, and their
            // static loaders report no progress through this class.
            if (ResultsFileLoaderDSCSeiko.IsSeikoFile(filename, out fileVersion))
            {
                return ResultsFileLoaderDSCSeiko.LoadFile(filename, log);
            }

            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                return ResultsFileLoaderText.LoadFile(filename, log);
            }

            int instrType;
            bool moduleWarming;
            NGDataFileInfo dataFileInfo = new NGDataFileInfo();
            // An Undefined result sends the file to the legacy QS loader, while any recognised
            // type goes to the NG loader below.
            if (dataFileInfo.GetFileInstrumentType(filename, out instrType, out moduleWarming) ==
                InstrumentType.Undefined)
            {
                ResultsFileLoaderThermalQS loader = new ResultsFileLoaderThermalQS();
                loader.ProgressChanged += loader_ProgressChanged;
                resultsFile = loader.LoadFile(filename, log);
                return resultsFile;
            }

            ResultsFileLoaderThermalNG loader2 = new ResultsFileLoaderThermalNG();
            loader2.ProgressChanged += loader_ProgressChanged;
            resultsFile = loader2.LoadFile(filename, log);

            // call the below routine to update the data in the results file.
            ResultsFileThermalNG threadResultsFile = resultsFile as ResultsFileThermalNG;
            // The loaded results are post-processed with the loader passed along. The as cast
            // gives null if the loader returned some other results type.
            ResultsFileThermalNG.FillAdditionalDataPoints(loader2, threadResultsFile, true);

            return resultsFile;
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list, and the original loader stays the sender.
            EventHandler<ProgressChangeEventArgs> evt = LoadProgressChanged;
            if (evt != null)
            {
                evt(sender, e);
            }
        }

        public IResultsFile CreateResultsFile(short objectTypeId, out bool requiresInstrumentForResultsLoad,
            out InstrumentType instrumentType)
        {
            // Both out values are fixed for every id, and an unknown id returns null with them
            // still set.
            requiresInstrumentForResultsLoad = false;
            instrumentType = InstrumentType.Undefined;
            switch (objectTypeId)
            {
                case (short) ObjectTypeIds.ResultsFileNGDSC: // backwards compatible load of results file for DSC QStar
                    return new ResultsFileThermalNG(InstrumentType.DiscoveryDSC);
                case (short) ObjectTypeIds.ResultsFileThermalQS:
                    return new CalroVex.ThermalCommon.Legacy.ResultsFileThermalQS();
                case (short) ObjectTypeIds.DSCSeiko:
                    return new ResultsFileDSCSeiko();
                case (short) ObjectTypeIds.ResultsFileNGDSCDataImport: // Text Data from Text Import.
                    return new ResultsFileDataImport(InstrumentRange.DiscoveryDSC, InstrumentType.DiscoveryDSC,
                        (short) ObjectTypeIds.ResultsFileNGDSCDataImport);
            }
            return null;
        }

        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            // Results that cannot be saved as UA raise error notification 1159, naming the file,
            // and the method returns false without writing anything.
            if(document.Results.CanSaveAsUA == false)
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1159, 
                    string.Format(Resources.ResultsFileFactory_SaveResultsFile_The_file__0__is_not_a_thermal_results_file_and_cannot_be_saved_to_UA_format_, document.DisplayFileName()), 
                    null, false);
                return false;
            }

            bool result = false;
            FileInfo fileInfo = new FileInfo(document.FileName);
            // The saved file is stamped with the source file's last write time through FileTime.
            DateTime dateTime = fileInfo.LastWriteTime;

            // The last argument is true only for a .tga target, matched case-insensitively through
            // ToLower, so "run.TGA" also counts.
            ResultsFileSaverUA saver = new ResultsFileSaverUA(filename, document.Results, document.VariablePreferences, Path.GetExtension(filename).ToLower() == ".tga")
                                   {
                                       FileTime = dateTime
                                   };
            
            string err = saver.Save();
            // Save reports failure as a non-empty message, which is logged at Debug3 level and
            // leaves the result false.
            if (!string.IsNullOrEmpty(err))
            {
                log.Add(string.Format(Resources.FailSaveQSFile, document.DisplayFileName(), filename, err),
                    FastSerializationLogEventType.Debug3, this);
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
