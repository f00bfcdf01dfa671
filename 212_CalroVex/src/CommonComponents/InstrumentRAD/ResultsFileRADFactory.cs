/*
 * Connects RAD loading and saving to the results handler. Loading creates a fresh
 * ResultsFileLoaderRAD per call and forwards its progress events through LoadProgressChanged.
 * Saving finds a zone and the displayed variables from the document's active view, writes them in
 * the RAD type 2 layout to a temporary ASCII file, and copies that file to the target only if the
 * write succeeded. Failures are logged and reported as false rather than thrown.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// Rad type results docLoader
    /// </summary>
    public class ResultsFileRADFactory : IResultsFileLoader, IResultsFileSaver
    {
        #region IResultsDocLoader Members

        /// <summary>
        /// Each call uses a new loader, so progress events come only from this load.
        /// </summary>
        public IResultsFile LoadResultsFile(string filename, IFastSerializationLog log)
        {
            ResultsFileLoaderRAD loader = new ResultsFileLoaderRAD();
            loader.ProgressChanged += loader_ProgressChanged;
            IResultsFile resultsDoc = loader.LoadFile(filename, log);
            return resultsDoc;
        }

        public event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;
        /// <summary>
        /// Re-raises the loader's event with the loader as sender.
        /// </summary>
        private void loader_ProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            EventHandler<ProgressChangeEventArgs> handler = LoadProgressChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #endregion

        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            bool returnValue = false;
            IResultsZone zone = null;

            IAppViewSettings viewSettings = ((IViewableDoc)document).ActiveView;
            // Both settings must have these interface types; otherwise nothing is written and
            // false is returned.
            if (viewSettings.DataSettings is IAppViewZoneSettings &&
                viewSettings.DataProcedureSettings is IAppViewVariableDataProcedureSettings)
            {
                IAppViewZoneSettings zoneSettings = viewSettings.DataSettings as IAppViewZoneSettings;
                // Takes the first zone listed in the view that the document contains. If none
                // match, zone stays null and is passed to the saver as null.
                for (int zoneIndex = 0; zoneIndex < zoneSettings.ZoneCount; zoneIndex++)
                {
                    if (document.ContainsZone(zoneSettings.GetZone(zoneIndex)))
                    {
                        zone = document.GetZone(zoneSettings.GetZone(zoneIndex));
                        break;
                    }
                }

                IAppViewVariableDataProcedureSettings dataProcedureSettings = viewSettings.DataProcedureSettings as IAppViewVariableDataProcedureSettings;
                System.Collections.Generic.List<Guid> variables = dataProcedureSettings.DisplayedVariables;
                // Writing to a temporary file first means the target is only replaced after a
                // complete write.
                string tempFileName = System.IO.Path.GetTempFileName();
                try
                {
                    using (var save = new System.IO.StreamWriter(tempFileName, false, System.Text.Encoding.ASCII))
                    {
                        ResultsFileSaverRAD saver = new ResultsFileSaverRAD(save, document.Results, document.VariablePreferences);
                        saver.Save(ResultsFileSaverRAD.RadType.RadTwo, zone, variables);
                        returnValue = true;
                    }
                }
                catch (Exception ex)
                {
                    // The log entry carries the document's display name, the target name and the
                    // exception message. The temporary file is then deleted.
                    log.Add(string.Format(Properties.Resources.ResultsFileRADFactory_SaveResultsFile_Failed_to_save_document__0__as_RAD_file__1____2_,
                        ((IAppDocEx)document).DisplayFileName(), filename, ex.Message), FastSerializationLogEventType.Error, this);
                    System.IO.File.Delete(tempFileName);
                }

                if (returnValue)
                {
                    // Copies the temporary file to the target only after the write succeeded.
                    FileUtils.CopyTemporarySavedFileToTarget(tempFileName, filename, false);
                }
            }

            return returnValue;
        }
    }
}
