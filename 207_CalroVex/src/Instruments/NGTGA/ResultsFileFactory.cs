namespace CalroVex.Instruments.NGTGA
{
    using System;
    using System.IO;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.TextImport;
    using CalroVex.ThermalCommon;
    using CalroVex.ThermalCommon.Legacy;
    using CalroVex.ThermalCommonUI;
    using CalroVex.ThermalGeneral;
    using CalroVex.ElsaFen.NGTGA;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;

    /// <summary>
    /// Results file factory class for instrument type TGA.
    /// </summary>
    public class ResultsFileFactory : IResultsFileLoader, IResultsFileFactory, IResultsFileSaver
    {
        /// <summary>
        /// Loads the results file (runs a pre-pass through the file and loads subclass according to the basic file
        /// format identification contained in the meta data part).
        /// This method is used when loading any results file type without prior knowledge of the type of file being
        /// loaded.
        /// </summary>
        /// <param name="filename">Name of file to load.</param>
        /// <param name="log">IFastSerializationLog interface to log results.</param>
        /// <returns>A results file. The file is not part of the application.</returns>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            // The order of the checks matters: the first detector that matches decides the format,
            // and later detectors are never tried.
            IResultsFile results;
            short thisVersion;
            // Punch force and the first mass-spec format are recognised from the first line, so
            // they are tested before the looser text checks.
            if (ResultsFileLoaderTGAPunchForce.IsPunchForceFile(filename, out thisVersion))
            {
                results = ResultsFileLoaderTGAPunchForce.LoadFile(filename, log);
                return results;
            }

            if (ResultsFileLoaderTGAMassSpec.IsMassSpecFile(filename, out thisVersion))
            {
                results = ResultsFileLoaderTGAMassSpec.LoadFile(filename, log);
                return results;
            }

            // check for MassSpec file before other text files, as before Gemini files are often tab delimited
            // need to have this check before check for NG instruments since they are also tab delimited
            if (ResultsFileLoaderTGAMassSpecPfeiffer.IsMassSpecFile(filename))
            {
                // This format reports errors through out parameters rather than the log, so they
                // are copied into the log here.
                ResultsFileLoaderTGAMassSpecPfeiffer.ErrorCondition error;
                string errorText;
                // Null is returned when the file marker or data header is missing; it is still
                // returned to the caller, with the reason logged.
                results = ResultsFileLoaderTGAMassSpecPfeiffer.LoadFile(filename, CalroVex.Utils.MainApp.App as IVariablesApp, out error, out errorText);
                if (error != ResultsFileLoaderTGAMassSpecPfeiffer.ErrorCondition.None)
                {
                    log.Add(errorText, FastSerializationLogEventType.Error, this, errorText);
                }

                return results;
            }

            // Infrared export is checked before the generic text loader, which would otherwise
            // accept it.
            if (ResultsFileLoaderTGAFTIR.IsFTIRFile(filename, out thisVersion))
            {
                results = ResultsFileLoaderTGAFTIR.LoadFile(filename, log);
                return results;
            }

            // check for text files prior to checking for other binary files
            if (ResultsFileLoaderText.IsTextFile(filename))
            {
                // Anything the text loader accepts never reaches the binary instrument detection
                // below.
                results = ResultsFileLoaderText.LoadFile(filename, log);
                return results;
            }

            // Load the file either legacy or NG TGA
            int thermalVersion;
            bool ecRelaxFormat;
            NGDataFileInfo info = new NGDataFileInfo();
            // Files not recognised as an NG instrument fall back to the legacy loader.
            if (info.GetFileInstrumentType(filename, out thermalVersion, out ecRelaxFormat) == InstrumentType.NoInstrument)
            {
                var loader = new ResultsFileLoaderThermalQS();
                // Both loaders forward progress through this class, so subscribers to
                // LoadProgressChanged see either path.
                loader.ProgressChanged += this.loader_ProgressChanged;
                results = loader.LoadFile(filename, log);
            }
            else
            {
                var loader = new ResultsFileLoaderThermalNG();
                loader.ProgressChanged += this.loader_ProgressChanged;
                results = loader.LoadFile(filename, log);

                // NG instruments can dynamically add variables so process appropriately
                var pntResults = results as ResultsFileThermalNG;
                if (pntResults != null)
                {
                    // Must run after LoadFile, because it reads variables the loader discovered
                    // while reading.
                    ResultsFileThermalNG.FillAdditionalDataPoints(loader, pntResults, true);
                }
            }

            return results;
        }

        /// <summary>
        /// Event fired as the results are loaded.
        /// </summary>
        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        /// <summary>
        /// Event fired when the loader class reports progress
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Information about the event.</param>
        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            // Copied to a local so an unsubscribe between the check and the call cannot cause a
            // null invocation.
            var handler = this.LoadProgressChanged;
            if (handler != null)
            {
                // simply forward notification when client requests notification
                handler(sender, e);
            }
        }

        /// <summary>
        /// Factory function for creation of results file class.
        /// </summary>
        /// <param name="objectTypeId">Object type id.</param>
        /// <param name="requiresInstrumentForResultsLoad">Requires the instrument for results load.</param>
        /// <param name="instrumentType">Type of the instrument.</param>
        /// <returns>The results file class as results file interface.</returns>
        public IResultsFile CreateResultsFile(
            short objectTypeId,
            out bool requiresInstrumentForResultsLoad,
            out InstrumentType instrumentType)
        {
            // Out values are set first so every path, including the null return, leaves them
            // defined.
            requiresInstrumentForResultsLoad = false;
            instrumentType = InstrumentType.NoInstrument;

            // The ThermalQS id maps to the NG results class, and the legacy id maps to
            // ResultsFileThermalQS; the two are not interchangeable.
            if (objectTypeId == (short)ObjectType.ResultsFileThermalQS)
            {
                return new ResultsFileThermalNG(InstrumentType.TGA);
            }

            if (objectTypeId == (short)ObjectType.ResultsFileTGAPunchForce)
            {
                return new ResultsFileTGAPunchForce();
            }

            if (objectTypeId == (short)ObjectType.ResultsFileTGAMassSpec)
            {
                return new ResultsFileTGAMassSpec();
            }

            if (objectTypeId == (short)ObjectType.ResultsFileThermalQSLegacy)
            {
                return new ResultsFileThermalQS();
            }

            if (objectTypeId == (short)ObjectType.ResultsFileDataImport)
            {
                return new ResultsFileDataImport(
                    InstrumentRange.TGA,
                    InstrumentType.TGA,
                    (short)ObjectType.ResultsFileDataImport);
            }

            if (objectTypeId == (short)ObjectType.ResultsFileTGAFTIR)
            {
                return new ResultsFileTGAFTIR();
            }

            // Unknown ids give null, so callers must handle it.
            return null;
        }

        /// <summary>
        /// Function to save a results file.
        /// </summary>
        /// <param name="document">The results document.</param>
        /// <param name="filename">Full path and filename of the results file</param>
        /// <param name="log">Results save log</param>
        /// <returns>Always false; save errors are reported through the log.</returns>
        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            // Stops the save before any file is touched and tells the user through a dialog
            // instead of the log.
            if (!document.Results.CanSaveAsUA)
            {
                // notify user that only ng files can be saved
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1159, String.Format(Resources.ResultsFileFactory_SaveResultsFile_The_file__0__is_not_a_thermal_results_file_and_cannot_be_saved_to_UA_format_, document.DisplayFileName()));
                return false;
            }

            // note file save time, before modifying UA file which is helpful for QA testing
            var file = new FileInfo(document.FileName);
            // Timestamp of the document's own file, taken before writing, so the saver can carry
            // it into the new file.
            DateTime fileTime = file.LastWriteTime;

            // Save the file
            ResultsFileSaverUA saver = new ResultsFileSaverUA(filename, document.Results, document.VariablePreferences, ".tga" == Path.GetExtension(filename).ToLower()) { FileTime = fileTime };

            string error = saver.Save();
            if (!string.IsNullOrEmpty(error))
            {
                log.Add(string.Format(Resources.FailSaveQSFile, document.DisplayFileName(), filename, error), FastSerializationLogEventType.Warning, this);
            }

            // Returns false on success too; failures appear only as log warnings.
            return false;
        }
    }
}
