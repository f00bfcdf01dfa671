/*
 * Follows a live thermal run into a results document and handles related pan and sequence
 * settings. During the run, a handler for streamed results reads newly written binary rows from
 * the receiver's shared file stream and appends them to the loaded document. The open methods
 * resolve or copy the data file, open it, subscribe that handler and start the live file thread.
 * When the run ends, UpdateLiveDataFile stops the live thread and hands the document to a
 * background thread, which completes the data, saves on the UI thread and may run post-run tasks
 * or restart the queue. Static state (liveData, liveDoc, ClosingLiveDoc, refSettings) is shared
 * across these paths, and clearing liveData makes the handler return at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Data.OleDb;

using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalGeneral;
using CalroVex.Common.General;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.XmlRpc;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
    public partial class iiAccessor : IDisposable
    {
       /// <summary>
       /// <para>This event is being fired when live results are being streamed from the instrument</para> 
       /// </summary>
       private static void DataReceiver_ThermalRunningResultsReady(object sender, RunningResultsEventArgs e)
        {
            // The handler exits while the live document is closing or when no live run state
            // exists, because both flags are static and are cleared by the closing path.
            if(ClosingLiveDoc )  return;
            if (liveData == null) return;

            {

                // The procedure id is read by reflection and compared with ProcGuid, so a cached
                // file name is reused only if it was resolved for this same procedure.
                string pId = GetObjectProperty("Id", liveData.Procedure) as string;
                string docTRIOSFileName;


                // Without a valid cache, the location table is queried and the result is cached on
                // LiveData. An empty result is cached too, but the IsNullOrEmpty test sends the
                // next event back to the lookup.
                if (LiveData != null && liveData.ProcGuid == pId && !string.IsNullOrEmpty(LiveData.ResulvedDataFileName))
                {
                    docTRIOSFileName = LiveData.ResulvedDataFileName;
                }
                else
                {
                    docTRIOSFileName = ProcedureHistoryAccessor.GetPathFromLocationTable(pId);
                    if (LiveData != null)
                    {
                        LiveData.ResulvedDataFileName = docTRIOSFileName;
                    }
                }

                // If no location is recorded, the name is rebuilt from the procedure and run start
                // time, the same way OpenLiveDataFileInresultsPane names the copied file.
                if (string.IsNullOrEmpty(docTRIOSFileName))
                {
                    docTRIOSFileName = FileNamingHelper.GetDestFileName(liveData.Procedure, liveData.ExperimentStartTime);
                }


                // Until the document is open in the Results pane, each event is dropped; rows are
                // not lost, because later events read from the last loaded position in the file.
                if (!IsDocumentLoaded(docTRIOSFileName, out IAppDoc doc))
                    return;

                // A null liveDoc marks the first event that finds the document, so autosave
                // scheduling and the RUNNING state are applied once per live document.
                if (liveDoc == null)
                {
                    ScheduleAutoSave(doc);
                    SetResultsDocRunningState(doc, RunningState.RUNNING);
                }
                liveDoc = doc;

                // Results is read by reflection; a document without thermal results ends this
                // event.
                ResultsFileThermalNG results = GetObjectProperty("Results", liveDoc) as ResultsFileThermalNG;
                if (results is null)
                    return;
                // A BinaryDataPosition of -1 means the binary section has not been located yet, so
                // the data file is first loaded from the receiver stream's path.
                if (results.BinaryDataPosition == -1 && results.DatafileInfo != null)
                    results.DatafileInfo.LoadDataFile(
                        NGDataFileInfo.DataReceiver.fs.Name,
                        true);
                if (results.DatafileInfo == null)
                    return;

                // The stream and reader belong to the data receiver and are shared; this handler
                // moves their position, so it depends on no other reader seeking them at the same
                // time.
                FileStream fs = NGDataFileInfo.DataReceiver.fs;
                BinaryReader reader = NGDataFileInfo.DataReceiver.reader;

                if (fs == null || reader == null)
                    return;


                // Each row holds NumOfColumns four-byte values; for example, 5 columns give
                // 20-byte rows.
                int rowSize = results.DatafileInfo.NumOfColumns * 4;
                ResultsFileLoaderThermalNG loader = new ResultsFileLoaderThermalNG()
                {
                    resultsFile = results,
                    fs = fs,
                    reader = reader
                };

                // HeaderSizeChanged latches: once set, it is never cleared here, and the append
                // block below is skipped for this results file from then on. A file that shrank,
                // or whose header cannot be fully read, is treated as a header change.
                if (!results.DatafileInfo.HeaderSizeChanged)
                {
                    if (e.FileLength < e.PreviousFileLength)
                    {
                        results.DatafileInfo.HeaderSizeChanged = true;
                    }
                    else
                    {
                        NGDataFileInfo dataInfo = new NGDataFileInfo();
                        try
                        {
                            // The header is re-read from offset 0 to find the current header size;
                            // a size different from the one recorded when the file was loaded
                            // means stored offsets no longer match.
                            reader.BaseStream.Position = 0;
                            dataInfo.GetFileInstrumentType(fs, out int headerSize, out bool isOld);

                            if (headerSize != results.DatafileInfo.HeaderSize)
                            {
                                results.DatafileInfo.HeaderSizeChanged = true;
                                Trace.WriteLine("Header size changed " + results.DatafileInfo.HeaderSize.ToString() + " new " + headerSize.ToString() + " old binary pos " + results.BinaryDataPosition.ToString());
                            }
                        }
                        catch (EndOfStreamException)
                        {
                            results.DatafileInfo.HeaderSizeChanged = true;
                        }
                    }
                }

                if (!results.DatafileInfo.HeaderSizeChanged)
                {
                    // The loader receives the column mapping and units from the loaded file info,
                    // so new rows are decoded the same way as the rows already shown.
                    loader.variables = results.DatafileInfo.variables;
                    loader.unitsSettings = results.DatafileInfo.unitsSettings;
                    loader.columnMap = results.DatafileInfo.columnMap;
                    // For version "1.0" files, the reader is placed past the already-loaded data
                    // size and the V1 reader is used; the document is marked dirty whether or not
                    // rows were read.
                    if (results.DatafileInfo.Version == "1.0")
                    {
                        loader.reader.BaseStream.Position = results.BinaryDataPosition + results.TRIOSDataSizeV1;

                        loader.ReadNGDataExV1(reader, results);

                        ((IDirty)doc).Dirty = true;
                    }
                    else
                    {
                        // For other versions, the read position is the binary start plus loaded
                        // points times row size; for example, a start of 1000 with 50 points of 20
                        // bytes gives 2000. On the first event, DataFileLength and NumOfDataPoints
                        // still hold -1 and are set from that position and count.
                        loader.reader.BaseStream.Position = results.BinaryDataPosition + ResultsFileThermalNG.GetThermalPointCount(results) * rowSize;
                        if (results.DatafileInfo.DataFileLength == -1)
                            results.DatafileInfo.DataFileLength = loader.reader.BaseStream.Position;
                        if (results.DatafileInfo.NumOfDataPoints == -1)
                            results.DatafileInfo.NumOfDataPoints = ResultsFileThermalNG.GetThermalPointCount(results);
                        int morePoints;
                        // New rows are counted from the event's file length when it is given (0 or
                        // more), otherwise from the stream length. For example, 2110 bytes against
                        // a loaded length of 2000 with 20-byte rows gives 5 rows; the 10 leftover
                        // bytes are a partial row and wait for a later event.
                        if (e.FileLength >= 0)
                        {
                            morePoints = (int)(e.FileLength - results.DatafileInfo.DataFileLength) / rowSize;
                        }
                        else
                        {
                            morePoints = (int)(reader.BaseStream.Length - results.DatafileInfo.DataFileLength) / rowSize;
                        }
                        if (morePoints > 0)
                        {
                            // ReadNGDataEx returns the new total point count. Setting
                            // DataFileLength from the reader position makes the next event start
                            // right after the last row read.
                            results.DatafileInfo.NumOfDataPoints = loader.ReadNGDataEx(reader, results.DatafileInfo, results.DatafileInfo.NumOfDataPoints, morePoints, true);
                            results.DatafileInfo.DataFileLength = reader.BaseStream.Position;
                            ((IDirty)doc).Dirty = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Copies the instrument data file to its destination. If that gives no name, it looks up
        /// the instrument file by procedure id, copies it to a name built from procedure and start
        /// time, and records that name in ResulvedDataFileName for the streaming handler to reuse.
        /// </summary>
        public static void OpenLiveDataFileInresultsPane(object procedure)
        {
            OleDbConnection conLocal = ProcedureHistoryAccessor.ConLocal;
            var destFileName = ProcedureHistoryAccessor.TransferDataFile(procedure, liveData.ExperimentStartTime, MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning));

            if (string.IsNullOrEmpty(destFileName))
            {
                string procId = GetObjectField("id", procedure) as string;
                string locationFileName = ProcedureHistoryAccessor.GetInstDataFileName(procId, "");

                if (!string.IsNullOrEmpty(locationFileName))
                {
                    liveData.ResulvedDataFileName = FileNamingHelper.GetDestFileName(procedure, liveData.ExperimentStartTime);
                    destFileName = liveData.ResulvedDataFileName;
                    ProcedureHistoryAccessor.transferDataFile(locationFileName, liveData.ResulvedDataFileName, MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning));
                }
            }

            // When the receiver reports it is loading the data file, this waits five seconds and
            // clears the flag before opening; otherwise it only traces the load.
            if (LiveDataReceiver.LiveDataReceiverLoadingDataFile)
            {
                Thread.Sleep(5000);
                LiveDataReceiver.LiveDataReceiverLoadingDataFile = false;
            }
            else
            {
                Trace.WriteLine(string.Format(">>>> iiAccessor Loads file {0}({1}).", destFileName, DateTime.Now.Ticks));
            }

            OpenLiveDataFileInresultsPane(destFileName);
        }

        /// <summary>
        /// Opens the live data file in the Results pane and connects streaming. Under GUID file
        /// versioning, the document is opened under the guardian temp name, so every later lookup
        /// must use that name too.
        /// </summary>
        public static void OpenLiveDataFileInresultsPane(string destFileName)
        {
            if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid))
            {
                destFileName = GetGuardianTmpFileName(destFileName);
            }

            if(liveData == null)
                return;
            IAppDoc _doc;
            // Nothing happens if the document is already open. Removing the handler before adding
            // it keeps it subscribed once even if this branch runs again for another file.
            if( null != destFileName  && !IsDocumentLoaded(destFileName, out _doc))
            {
                OpenDataFilesInResultsPane(new string[] { destFileName }, 1, MainApp.App.MainForm);
                NGDataFileInfo.DataReceiver.ThermalRunningResultsReady -= DataReceiver_ThermalRunningResultsReady;
                NGDataFileInfo.DataReceiver.ThermalRunningResultsReady += DataReceiver_ThermalRunningResultsReady;
                ResultsFileLoaderThermalNG.StartLiveDataFileThread();
            }
        }


        #region a general codes
        /// <summary>
        /// Opens one or more result data files in the Results Pane.
        /// </summary>
        /// <param name="numOfFiles"> number of files passed in, in case any of them are invalid</param>
        static public void OpenDataFilesInResultsPane(string[] fileNames, int numOfFiles, Form form)
        {
           
            // An empty list shows an error. If some files were dropped (the length differs from
            // numOfFiles), a Yes/No prompt asks whether to load the rest, and the lambda supplies
            // the answer from the registered modal-dialog default result provider.
            if (fileNames == null || fileNames.Length == 0)
            {
                TAMessageBox.Show((IWin32Window)form,
                    Resources.FileNotFoundTitle,
                    Resources.SourceDataFileNotFound,
                    MessageBoxIcon.Error);
            }
            else
            {
                // The inner if has no braces, so files load only when the counts match or the
                // answer is Yes, and only when the application is a doc-view app.
                if (fileNames.Length == numOfFiles ||
                    TAMessageBox.Show((IWin32Window)form,
                      Resources.FileNotFoundTitle,
                      Resources.SomeOfSourceDataFileNotFound,
                      MessageBoxButtons.YesNo,
                      MessageBoxIcon.Warning,
                      () =>
                      {
                          return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_iiAccessor_PromptSomeOfSourceDataFileNotFound();
                      }) == DialogResult.Yes)

                    if (MainApp.App is IDocViewApp)
                    {
                        (MainApp.App as IDocViewApp).LoadFiles(DocumentType.Thermal, fileNames);
                    }
            }
        }

        /// <summary>
        /// Unlike the other helpers, this one throws when the application is not a doc-view app
        /// instead of silently doing nothing.
        /// </summary>
        public static void OpenAndCloseFile(string fileName)
        {
            if (MainApp.App is IDocViewApp)
            {
                (MainApp.App as IDocViewApp).LoadAndCloseThermalFiles(DocumentType.Thermal, fileName);
               
            }
            else
                throw new Exception("OpenDataFilesInResultsPane: ");
        } 

        /// <summary>
        /// Get the opened <see cref="IAppDoc"/> by a data file which bacome to an opened document
        /// in Results Pane
        /// </summary>
        public static bool IsDocumentLoaded(string fileName, out IAppDoc openedDoc)
        {
            // openedDoc stays null and false is returned when the application has no document
            // view, so callers treat that the same as a file that is not open.
            openedDoc = null;

            if (MainApp.App is IDocViewApp)
            {
                return (MainApp.App as IDocViewApp).IsDocumentLoaded(DocumentType.Thermal, fileName, out openedDoc);
               
            }
            return false;

        }

        /// <summary>
        /// Sets the RunningState property on a Results doc.
        /// Note that this will only work if assemblies are in sync.
        /// This removes the need to use a shared public interface assembly, but also removes compile-time type checking
        /// CR5946, TAP140602-199041
        /// </summary>
        /// <param name="appDoc">document whose RunningState to set</param>
        /// <param name="StateToSet">RunningState value to set</param>
        public static void SetResultsDocRunningState(IAppDoc appDoc, RunningState StateToSet)
        {
            // The document type must expose a RunningState property of type RunningState;
            // otherwise p is null and the next line throws. The setter is called only when the
            // value actually changes.
            PropertyInfo p = appDoc.GetType().GetProperty("RunningState");
            RunningState currentRunningState = (RunningState)p.GetValue(appDoc, null);
            if (StateToSet != currentRunningState)
            {
                p.SetValue(appDoc, StateToSet, null);
            }
        }

        /// <summary>
        /// Asks the doc-view app to schedule an autosave with the value 60; nothing happens for
        /// other application types.
        /// </summary>
        public static void ScheduleAutoSave(IAppDoc appDoc)
        {
            if (MainApp.App is IDocViewApp)
            {
                (MainApp.App as IDocViewApp).ScheduleAutoSave(60);
            }
        }

        /// triggers an automatic thermal session data regeneration and save it as TRIOS data file
        /// regenreated file will be in its original path and name 
        public static void SaveDataFileAsTriosFormat(string fileName)
        {
            // This saves only when the document is found as loaded in the Results pane.
            if (IsDocumentLoaded(fileName, out IAppDoc appDoc))
            {
                // Nothing is saved unless the file is open as a document and the application is a
                // doc-view app.
                if (MainApp.App is IDocViewApp)
                {
                    (MainApp.App as IDocViewApp).SaveThermalFile(appDoc);
                }
            }
        }

        /// <summary>
        /// Close LiveData File and Complete the partial thermal data, savesvthe file eventually
        /// </summary>
        private static void CloseLiveDataThread()
        {          
            {
                // With no live data or no data file name, it only logs a technical notification
                // and leaves the live thread untouched.
                if (liveData == null || string.IsNullOrEmpty(liveData.DataFileName))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.TechnicalInfo, 1004, Resources.iiAccessor_CloseLiveDataThread_CloseLiveDataThread_liveData_null_or_filename_empty, null, false);
                    return;
                }
                liveData.StopLiveThread();
            }
        }

        /// <summary>
        /// Update LiveData File and hence the contents of associated document
        /// </summary>
        private static void UpdateLiveDataFile()
        {
            // Finishes a live run. It stops the live thread, finds the open document, and hands it
            // to a completion thread. The live thread is stopped first, so the file no longer
            // grows while it is completed.
            if (liveData == null || string.IsNullOrEmpty(liveData.DataFileName)) return;

            CloseLiveDataThread();
            string procId = GetObjectField("id", liveData.Procedure) as string;
            if (!string.IsNullOrEmpty(procId))
            {
                string[] docTRIOSFileName = new string[0];
                // Under GUID versioning, the document was opened under the guardian temp name, so
                // that name is used; otherwise the path comes from the location table for this
                // procedure id.
                if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid) && liveData.ResulvedDataFileName != null)
                {
                    docTRIOSFileName = new string[1] { GetGuardianTmpFileName(liveData.ResulvedDataFileName)};
                }
                else
                {
                    docTRIOSFileName = ProcedureHistoryAccessor.GetPathFromLocationTable(new string[] { procId  });
                }


                // If no path is found, it returns here and liveData is not cleared.
                if (docTRIOSFileName.Length == 0)
                {
                    return;
                }


                // The boolean result is ignored; doc is null when the file is not open, which
                // makes liveDoc null and skips completion.
                IsDocumentLoaded(docTRIOSFileName[0], out IAppDoc doc);

                liveDoc = doc;
                if (liveDoc != null)
                {
                    // Under GUID versioning, the document is renamed back to the resolved data
                    // file name and MustSaveAs is cleared, so the later save targets that name.
                    if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid))
                    {
                        ((IAppDocMain)liveDoc).FileName = liveData.ResulvedDataFileName;
                        ((IAppDocEx)liveDoc).MustSaveAs = false;
                    }
                    // Each completion thread gets a unique name from a running counter, such as
                    // LiveDataComplete0 and then LiveDataComplete1.
                    Thread thread = new Thread(new ParameterizedThreadStart(CompleteLiveDataFile))
                    {
                        Name = "LiveDataComplete" + completeThreadCount.ToString(CultureInfo.InvariantCulture)
                    };
                    completeThreadCount++;
                    thread.Start(new object[] { liveDoc, procId });
                }

                // Clearing liveData makes the streaming handler return at once for any events
                // still arriving.
                liveData = null;

            }
        }


 
        /// <summary>
        /// <para>Complete the partial data collected from live instrument</para>
        /// </summary>
        /// <param name="paramObj">liveDoc and procedure id</param>
        private static void CompleteLiveDataFile(object paramObj)
        {
            // param[0] is the live document and param[1] is the procedure id string, matching the
            // array built in UpdateLiveDataFile.
            object[] param = paramObj as object[];
            IResultsDoc appDoc = param[0] as IResultsDoc;
            if (appDoc != null)
            {
                var results = (appDoc.Results as ResultsFileThermalNG);
                if (results != null)
                {
                    // PreventEndRun is set before the remaining points are filled in; the document
                    // is then marked NOT_RUNNING and the save is marshalled to the UI thread.
                    results.PreventEndRun = true;
                    ResultsFileLoaderThermalNG loader = new ResultsFileLoaderThermalNG();
                    ResultsFileThermalNG.FillAdditionalDataPoints(loader, results, false);
                    appDoc.RunningState = RunningState.NOT_RUNNING;
                    MainApp.App.InvokeForUI(new SaveFileDelegate(SaveLiveDataFile), new object[] { appDoc });

                    // Post-run handling runs only when a post action is expected. If no post
                    // action is active for this procedure, the experiment queue is restarted
                    // remotely, but only when the new accessor lists any procedures; otherwise the
                    // post-run tasks for this procedure are executed.
                    if (!string.IsNullOrEmpty(PostRunAction.ExpectPostActionGuid))
                    {
                      
                        // Because it is no guarantee an instcontrol will make a sequence and procedure for this accessor instance
                        // safer to request a new instContrl in this stage.
                        // This is also safe sync for both local and remote connection / event.
                        iiAccessor accessor = GetInstAccessor(null);
                        if (PostRunAction.GetActivePostActionRun(param[1] as string) == null)
                        {
                            if (accessor.procedureGUIDs.Length > 0)
                            {
                                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.Start", typeof(bool), accessor.Startup);
                            }
                        }
                        else
                        {
                            PostRunAction.ExecutePostRunTasks(param[1] as string);
                        }
                    }
                }
            }
        }

        private delegate void SaveFileDelegate(IResultsDoc doc);

        /// <summary>
        /// Runs EndRun(false) and the save while PreventEndRun is true, then clears the flag and
        /// runs EndRun(true), so the final end-of-run step happens only after the file is saved.
        /// </summary>
        private static void SaveLiveDataFile(IResultsDoc doc)
        {
            var results = doc.Results as ResultsFileThermalNG;
            if (results != null)
            {
                results.PreventEndRun = true;
            }
            doc.EndRun(false);

            if (MainApp.App is IDocViewApp)
            {
                // OriginalFileName is set to the save-as name before saving, so the saved results
                // refer to their new file.
                doc.Results.OriginalFileName = doc.SaveAsFileName;
                (MainApp.App as IDocViewApp).SaveFile(doc, true);
                // The temp file has the save-as name without its extension; for example,
                // "D:\runs\run1.dat" maps to "run1" in the temp folder. Failures while deleting it
                // are ignored.
                string tempFile = Path.Combine(
                                          Path.GetTempPath(),
                                          Path.GetFileNameWithoutExtension(doc.SaveAsFileName));
                try
                {
                    if (File.Exists(tempFile))
                        File.Delete(tempFile);
                }
                catch
                { }
            }

            if (results != null)
            {
                results.PreventEndRun = false;
            }
            doc.EndRun(true);
        }

        /// <summary>
        /// Saves the contents of the results file as currently viewed in AppShell
        /// </summary>
        /// <param name="resultsFile">results file to save</param>
        public static void SaveResultsFile(IResultsFile resultsFile)
        {
            // A results file that is not attached to a document is not saved, and neither is one
            // in a non doc-view application.
            if (resultsFile.Doc != null)
            {
                IDocViewApp app = MainApp.App as IDocViewApp;
                if (app != null)
                {
                    app.SaveFile(resultsFile.Doc, true);
                }
            }
        }

        #endregion // general ending

        #region TAC specific
        /// <summary>
        /// The colour depends on the sequence's index in sequenceGUIDs, and white is returned for
        /// an empty or unknown guid. Each earlier index takes 8 from red, green and blue in turn;
        /// for example, index 4 gives (239, 247, 247).
        /// </summary>
        public Color GetBackgrounColorBySeqGuid(string seqGuid)
        {
            if (string.IsNullOrEmpty(seqGuid) || this.sequenceGUIDs.Length == 0)
                return Color.White;
            int seqIndex = -1;
            for (int i = 0; i < this.sequenceGUIDs.Length; i++)
            {
                if (seqGuid == this.sequenceGUIDs[i])
                {
                    seqIndex = i;
                    break;
                }
            }

            if (seqIndex < 0) return Color.White;
            int[] backRGB = new int[] { 255, 255, 255 };
            for (int j = 0; j < seqIndex; j++)
                backRGB[j % 3] -= 8;
            Color backColor = System.Drawing.Color.FromArgb(255, backRGB[0], backRGB[1], backRGB[2]);
            return backColor;
        }

        #endregion


        #region Set Run Reference Pan
        /// <summary>
        /// Applies the reference pan settings to every procedure of the accessor, then restores the
        /// selection. The grid rows are rebuilt first when they no longer match the procedure list
        /// or the selected row's Tag is not the selected guid, because setPanRefToAProcedure fills
        /// cells by procedure index.
        /// </summary>
        public static void setPanRefToAllProcedures(ReferenceData panParams, iiAccessor accessor, string sequenceGuid)
        {
            MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            int idSelected = GetIndexFromStringArray(accessor.procedureGUIDs, accessor.selectedProcedureGuid);
            TATableViewForm tableViewForm = accessor.linkedTableView;

            if (
                !IsTwoListsSame(accessor.procedureGUIDs, tableViewForm.UltraGrid1.Rows) ||
                 (tableViewForm.UltraGrid1.DisplayLayout.Rows.Count > 0 &&
                  idSelected >= 0 &&
                  tableViewForm.UltraGrid1.DisplayLayout.Rows[idSelected].Tag as string != accessor.selectedProcedureGuid
                 )
            )
            {
                tableViewForm.UpdateDataRows(tableViewForm.UltraGrid1, accessor.procedureGUIDs);
            }

            // Layout is suspended and validation blocked while cells are rewritten, and both are
            // restored after the loop.
            accessor.linkedTableView.SuspendLayout();
            accessor.linkedTableView.BlockValidating = true;
            for (int i = 0; i < accessor.procedureGUIDs.Length; i++)
            {
                string procedureGuid = accessor.procedureGUIDs[i];
                setPanRefToAProcedure(panParams, accessor, i, sequenceGuid, procedureGuid);
            }

            accessor.linkedTableView.BlockValidating = false;
            accessor.linkedTableView.ResumeLayout();
            accessor.linkedTableView.PerformLayout();


            #region 2013-07-29 Considering the following scenario. All included
            // Step1 Make a select in a List or sequence in a Sequence view.
            // Step2 Apply Calibration or Reference Pan (anything set in accessor instance)
            // Step3 wait some time until spinner stop
            // Given some odd reason, user back to Sequence view no select in the prior selected sequence/process
            // Actually there is no selected row in SequenceView of TopDockableGroup dockingWindows. 
            // Current result: the sequence the process does not show which one is active.
            // Future result, use the selected process to locak the Process List View and Sequence View

            bool accessorSaysSelected = idSelected >= 0;

            TASequenceViewForm sequenceView = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
            string activeSequenceGuid = sequenceGuid;
            // When the sequence view shows the incomplete view or the experiment queue, that view
            // name replaces the sequence guid as the key into DicSequenceForms.
            if (sequenceView != null && (sequenceView.ActiveSeqName == "IncompleteView" || sequenceView.ActiveSeqName == "ExperimentQueue"))
                activeSequenceGuid = sequenceView.ActiveSeqName;

            if (activeSequenceGuid != null)
            {
                TAProcedureListForm activeProcList;
                TASequenceViewForm.DicSequenceForms.TryGetValue(activeSequenceGuid, out activeProcList);
                // The selection is restored by index in both the procedure list and the grid, with
                // each index checked against its own item count, and only when the accessor's
                // selected procedure was found.
                if (accessorSaysSelected)
                {
                    if (activeProcList != null)
                    {
                        activeProcList.LvProcedures.SelectedItems.Clear();
                        if (idSelected < activeProcList.LvProcedures.Items.Count)
                        {
                            activeProcList.LvProcedures.Items[idSelected].Selected = true;
                        }
                    }

                    accessor.linkedTableView.UltraGrid1.Selected.Rows.Clear();
                    if (idSelected < accessor.linkedTableView.UltraGrid1.Rows.Count)
                        accessor.linkedTableView.UltraGrid1.Rows[idSelected].Selected = true;
                }
            }

            #endregion



            MainApp.App.MainForm.Cursor = System.Windows.Forms.Cursors.Default;

        }

        /// <summary>
        /// Writes the reference size, pan mass and pan type to one procedure when its current
        /// reference pan number equals the one in panParams. Each value is written remotely, then
        /// stored locally and its grid cell refreshed, but only when the remote call returns a
        /// value.
        /// </summary>
        public static void setPanRefToAProcedure(ReferenceData panParams, iiAccessor accessor, int procIndex, string sequenceGuid, string procedureGuid)
        {
            #region Init
            TATableViewForm tableViewForm = accessor.linkedTableView;
            object procedure = accessor.GetProcedureByGuid(procedureGuid);
            // While the instrument is online and not READY, only the procedure at index 0 is
            // skipped; the others are still updated.
            if (false == accessor.startup.InstOffline && accessor.startup.InstrumentState != ProcedureState.READY && procIndex == 0) return;

            object sampInfo = GetObjectField("SampleInfo", procedure);
            #endregion


            TAIntSet curPanNumber = GetObjectField("ReferencePanNumber", sampInfo) as TAIntSet;
            // A procedure without a ReferencePanNumber counts as pan 0.
            int panNumber = curPanNumber != null ? curPanNumber.value : 0;
            if (panParams.ReferencePanNumber == panNumber)
            {
                //Set new parameters
                try
                {
                    // The remote path has the form
                    // Instrument.Sequences.{sequence}.Procedures.{procedure}.SampleInfo.ReferenceSize.
                    // A new TADoubleSet is built from the current set and the new size, and
                    // nothing is written when the procedure has no current size.
                    TADoubleSet curSize = GetObjectField("ReferenceSize", sampInfo) as TADoubleSet;
                    string remoteSizeTemplate = string.Format("Instrument.Sequences.{0}.Procedures.{1}.SampleInfo.ReferenceSize", sequenceGuid, procedureGuid);
                    TADoubleSet outTASize;

                    if (null != curSize)
                    {
                        outTASize = TAXmlRpcProxyBase.CallRemoteMethod(
                                           remoteSizeTemplate,
                                           typeof(TADoubleSet),
                                           accessor.Startup,
                                           TACommandType.Write,
                                           new TADoubleSet(curSize, panParams.ReferenceSize)) as TADoubleSet;

                        if (null != outTASize)
                        {
                            SetObjectField("ReferenceSize", sampInfo, new object[] { outTASize });
                            if (tableViewForm.Table.Rows != null && procIndex < tableViewForm.Table.Rows.Count)
                                tableViewForm.FillACell(tableViewForm.Table.Rows[procIndex], procIndex, accessor.procedureGUIDs[procIndex], "Procedure.SampleInfo.ReferenceSize");
                        }
                    }

                    // Pan mass follows the same rule as size: it is written only when a current
                    // value exists, and is stored back from the remote result.
                    curSize = GetObjectField("ReferencePanMass", sampInfo) as TADoubleSet;

                    if (null != curSize)
                    {
                        remoteSizeTemplate = string.Format("Instrument.Sequences.{0}.Procedures.{1}.SampleInfo.ReferencePanMass", sequenceGuid, procedureGuid);
                        outTASize = TAXmlRpcProxyBase.CallRemoteMethod(
                                           remoteSizeTemplate,
                                           typeof(TADoubleSet),
                                           accessor.Startup,
                                           TACommandType.Write,
                                           new TADoubleSet(curSize, panParams.ReferencePanMass)) as TADoubleSet;

                        if (null != outTASize)
                        {
                            SetObjectField("ReferencePanMass", sampInfo, new object[] { outTASize });
                            if (tableViewForm.Table.Rows != null && procIndex < tableViewForm.Table.Rows.Count)
                                tableViewForm.FillACell(tableViewForm.Table.Rows[procIndex], procIndex, accessor.procedureGUIDs[procIndex], "Procedure.SampleInfo.ReferencePanMass");
                        }
                    }

                    Type ltype;
                    // The single selection is changed on the local pan type set before the write.
                    // The remote write is attempted even when no pan type set was found.
                    TAListSet<string> panType = GetData(sampInfo, "PanType", out ltype) as TAListSet<string>;

                    if (null != panType)
                    {
                        panType.SetSingleSelection(panParams.PanType);
                    }

                    remoteSizeTemplate = string.Format("Instrument.Sequences.{0}.Procedures.{1}.SampleInfo.PanType", sequenceGuid, procedureGuid);
                    object obj = TAXmlRpcProxyBase.CallRemoteMethod(
                                       remoteSizeTemplate,
                                       typeof(TAListSet<string>),
                                       accessor.Startup,
                                       TACommandType.Write,
                                       panType) as TAListSet<string>;

                    if (obj != null)
                    {
                        SetObjectField("PanType", sampInfo, new object[] { obj });
                        if (tableViewForm.Table.Rows != null && procIndex < tableViewForm.Table.Rows.Count)
                            tableViewForm.FillACell(tableViewForm.Table.Rows[procIndex], procIndex, accessor.procedureGUIDs[procIndex], "Procedure.SampleInfo.PanType");
                    }
                }
                catch (Exception exp)
                {
                    // Any failure is logged, and the remaining fields for this procedure are
                    // skipped; the other procedures are still processed by the caller's loop.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.JustLog, (ushort)1053, "setPanRefToAProcedure: " + exp.Message, exp, false);
                }
            }

        }

        #endregion  Set Run Reference Pan

        #region Pan reference Table in General folder

        /// <summary>
        /// Reads the Reference table and returns the object otherwise creates a new and 
        /// reference table object
        /// </summary>
        /// <remarks>It contain the default, user and factory entries</remarks>
        public static ReferenceSettings GetReferenceSettings(iiAccessor accessor)
        {
            // The settings are cached in a static field after the first call, so later calls
            // return them without reading the file, whichever accessor is passed.
            if (refSettings != null)
                return refSettings;

            // The file is InstMiscPath\ReferenceTable_<serial>.xml; for example, serial "A1" gives
            // ReferenceTable_A1.xml.
            string xmlFileName = string.Format("{0}\\ReferenceTable_{1}.xml", InstMiscPath, accessor.startup.InstSerial);
            if (File.Exists(xmlFileName))
            {
                StreamReader reader = null;
                try
                {

                    reader = new StreamReader(xmlFileName);

                    string record = reader.ReadToEnd();

                    // Read or parse errors are only logged; refSettings then stays null and the
                    // default object below is created.
                    refSettings = DeserializeXmlStringToObject(typeof(ReferenceSettings), record, accessor.Startup.InstType, accessor.IsDataFileAccessor()) as ReferenceSettings;
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.JustLog, (ushort)1054, "GetReferenceSettings: " + ex.Message, ex, false);
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
            }

            // Defaults are built when the file is missing or unreadable. Each entry's pan type is
            // set to the first item of the current sample's pan type list, and the defaults are
            // written straight to the file.
            if (refSettings == null)
            {
                refSettings = new ReferenceSettings();
                Type ltype;
                TAListSet<string> panType = CastTo<TAListSet<string>>.From(GetData(accessor.CurrentSampleInfo, "PanType", out ltype));
               
                if (panType != null)
                {
                    foreach (var item in refSettings.Array)
                    {
                        item.PanType = panType.items[0];
                    }
                }
                SetReferenceSettings(refSettings, accessor);
            }

            return refSettings;
        }

        /// <summary>
        /// Stores the <see cref="ReferenceSettings"/>
        /// </summary>
        public static void SetReferenceSettings(ReferenceSettings refSettingsIn, iiAccessor accessor)
        {
            // The file is written to the same per-serial path that GetReferenceSettings reads and
            // is replaced completely; write errors are only logged.
            string xmlFileName = string.Format("{0}\\ReferenceTable_{1}.xml", InstMiscPath, accessor.startup.InstSerial);
            StreamWriter sw = null;

            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(ReferenceSettings));
                sw = new StreamWriter(xmlFileName);
                xs.Serialize(sw, refSettingsIn);

            }
            catch(Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.JustLog, (ushort)1055, "SetReferenceSettings: " + ex.Message, ex, false);
            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }

      
        /// <summary>
        /// Returns the reference pan table and fills it first when it is empty.
        /// </summary>
        public static ReferenceData[] GetReferncePanInfoArray(iiAccessor accessor)
        {
            ReferenceSettings refSettings = GetReferenceSettings(accessor);

            if (refSettings.Array.Length == 0)
            {
                Type ltype;
                TAListSet<string> panType = CastTo<TAListSet<string>>.From(GetData(accessor.CurrentSampleInfo, "PanType", out ltype));

                // An empty table is filled with 6 entries. Entry 0 is the "None" pan, and entries
                // 1 to 5 use the first available pan type, or Tzero aluminum as in the defaults.
                refSettings.Array = new ReferenceData[6];
                // Entry 0 is given pan number 0 and the "None" pan type. Entries 1 to 5 get their
                // index as pan number, and the filled table is saved.
                refSettings.Array[0] = new ReferenceData(0, "DSC.PanType.None");

                for (int i = 1; i < refSettings.Array.Length; i++)
                    refSettings.Array[i] = new ReferenceData(i, panType != null ? panType.items[0] : "DSC.PanType.TzeroAluminum");

                SetReferenceSettings(refSettings, accessor);
            }

            return refSettings.Array;
        }

        /// <summary>
        /// Returns the array position of the first entry with a matching pan type, or -1 when none
        /// match.
        /// </summary>
        public static int GetRefPanNumberByTypeID(string panTypeID, iiAccessor accessor)
        {
            ReferenceSettings refSettings = GetReferenceSettings(accessor);

            for (int i = 0; i < refSettings.Array.Length; i++)
            {
                if (refSettings.Array[i].PanType == panTypeID)
                    return i;
            }

            return -1;

        }

        /// <summary>
        /// Replaces the cached array in place and writes the file, so later GetReferenceSettings
        /// calls return the new array.
        /// </summary>
        public static void SetReferncePanInfoArray(iiAccessor accessor, ReferenceData[] array)
        {

            ReferenceSettings refSettings = GetReferenceSettings(accessor);
            refSettings.Array = array;
            SetReferenceSettings(refSettings, accessor);
        }
        #endregion

        #region Sequence settings
        /// <summary>
        /// looks for the settings under "Description" property for a sequence
        /// </summary>
        /// <param name="accessor">accessor</param>
        /// <param name="sequenceID">the UID of specified sequence</param>
        public static SequenceSettings GetSequenceSettings(iiAccessor accessor, string sequenceID)
        {
            // Sequence settings are stored as XML in the sequence's Description string set; any
            // other kind of description is treated as empty.
            SequenceSettings settingObj = null;
            string descriptionValue = "";

            object obj = accessor.GetSequenceByGuid(sequenceID);

            if (obj == null) System.Diagnostics.Debugger.Break();

            object objDescription = GetObjectField("Description", obj);

            if (objDescription != null)
            {
                if (objDescription is TAStringSet)
                {
                    descriptionValue = (objDescription as TAStringSet).ValueText;
                }
            }

            if (!string.IsNullOrEmpty(descriptionValue))
                settingObj = DeserializeXmlStringToObject(typeof(SequenceSettings), descriptionValue, accessor.Startup.InstType, accessor.IsDataFileAccessor()) as SequenceSettings;


            // If the description is empty or does not parse, a default object is created and
            // written back to the sequence, so the next call finds settings.
            if (settingObj == null)
            {
                settingObj = new SequenceSettings();
                SetSequenceSettings(accessor, sequenceID, settingObj);
            }

            return settingObj;
        }
        #endregion

    }

}
