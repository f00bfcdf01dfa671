using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.PrismUtility;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.CommonComponents.General;
using MessageBox = CalroVex.Utils.TAMessageBox;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
#pragma warning disable CS0067
#pragma warning disable CS1998

namespace CalroVex.Mercury.General
{
    // Mercury and Trios instrument base class
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument, IInstrumentDocumentSupport, IExecutionServiceErrorDelegate, IExecutionServiceInstrumentDelegate, ITestServiceTriosPluginDelegate, IApplicationServiceTriosPluginDelegate, IInstrumentInitialization
    {
        #region Public/Internal Methods

        /// <summary>
        /// Applies the whole list or stops at the first failure. Calibrations sent before a failure
        /// stay applied and summarized, but the default set and the saved summaries are only
        /// updated when every one succeeds. An empty list skips straight to updating and saving.
        /// </summary>
        public virtual bool ApplyCalibration(List<ICalibrationSummaryBase> summaries, bool displayError = true)
        {
            // If the instrument is busy send an error
            if (TheMercuryInstrument.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.RQ_PRS_IDLE)
            {
                string errorMessage = Resources.InstrumentNotIdle;
                if (displayError)
                {
                    // The dialog is raised on a worker task so the caller gets false back at once
                    // without waiting on the UI.
                    Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(NotificationLevel.Error,
                        (ushort)SystemLogEventId.FailedToSetCalibration, errorMessage));
                }

                return false;
            }

            // Some checks to make sure we are updating everything
            if (summaries.Any(x => !((IMercuryCalibration)x.InstrumentResponse).IsValid))
            {
                string errorMessage = Resources.CalibrationContainsBadData;
                // Unlike the busy check, bad data always shows a dialog, whatever displayError
                // says.
                Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(NotificationLevel.Error,
                   (ushort)SystemLogEventId.FailedToSetCalibration, errorMessage));

                return false;
            }

            // Apply the calibration
            foreach (var summary in summaries)
            {
                // Each summary gets its own timestamp, which is also copied to the instrument
                // response as the time applied.
                summary.Date = DateTime.Now;

                ((ISupportTimeApplied)summary.InstrumentResponse).TimeApplied = summary.Date;

                // Send it
                bool succeeded;

                // The magnet calibration goes to the transducer, all other calibrations to the cortex
                if (((IMercuryCalibration)summary.InstrumentResponse).CalibrationType == CalibrationTypes.MagnetTemperature)
                    succeeded = _theMercuryInstrument.Transducer.SetCalibration(summary.InstrumentResponse);
                else
                    succeeded = _theMercuryInstrument.Cortex.SetCalibration(summary.InstrumentResponse);

                if (succeeded)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort)SystemLogEventId.CalibrationAppliedSuccessfully,
                        string.Format(Resources.CalibrationSentToInstrumentSuccessfully, summary.LocalizedType));

                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)SystemLogEventId.CalibrationData,
                        ((IMercuryCalibration)summary.InstrumentResponse).CalibrationType.ToString() +
                        " calibration GUID " + ((IMercuryCalibration)summary.InstrumentResponse).GUID.ToString() + " applied to the instrument");
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)SystemLogEventId.CalibrationData,
                        "Calibration info: " + summary.InstrumentResponse?.ToString());
                }
                else
                {
                    var message = string.Format(Resources.FailedToSendCalibrationToInstrument, summary.LocalizedType);
                    if (displayError)
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)SystemLogEventId.FailedToSetCalibration, message);
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)SystemLogEventId.FailedToSetCalibration, message);
                    }

                    return false;
                }

                // This runs only after the instrument has accepted the calibration, so the local
                // summaries never record a calibration the instrument rejected.
                UpdateCalSummaries(summary);
            }

            TheCalibrationService.UpdateDefaultSet();

            SaveCalibrationSummaries(this.TheCalibrationService.AllCalibrations, "");

            return true;
        }

        public bool ApplyCalibration(ICalibrationSummaryBase summary, bool displayError = true)
        {
            List<ICalibrationSummaryBase> summaries = new List<ICalibrationSummaryBase> { summary };

            return this.ApplyCalibration(summaries, displayError);
        }

        public virtual void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Only managed cleanup runs when disposing is true. The disposed flag makes repeated calls
        /// do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    AppDomain.CurrentDomain.FirstChanceException -= _firstChanceExceptionHandler;

                    _firstChanceExceptionHandler = null;

                    if (_theMercuryInstrument != null)
                    {
                        _theMercuryInstrument.ConnectionStateChanged -= OnConnectionStateChanged;
                    }

                    foreach (var nodeStatusBarItem in _nodeStatusBarItemMap)
                    {
                        // Item 0 of each node status bar menu is assumed to be the one that was
                        // wired to OnMenuClick.
                        nodeStatusBarItem.Value.ContextMenu.MenuItems[0].Click -= OnMenuClick;
                    }
                }
                _logger = null;
                disposed = true;
            }
        }

        public virtual bool Connect()
        {
            var result = true;
            // Testing bootstrapping with no connection to an instrument
            if (InstAccess.offline)
            {
                // Offline mode always returns false, even after a successful setup, so the caller
                // treats the plugin as not connected to hardware.
                InitializeServices();

                if (_theMercuryInstrument.GetInstrumentType != TheTestService.InstrumentService.GetInstrumentType)
                {
                    return false;
                }

                // These checks turn down offline setups where the configured plugin type and the
                // cortex model disagree. Multi-sample DSC cannot use single-cell models, plain DSC
                // cannot use Multi models, and TMARH cannot use the listed eQuartz or TMA/DMA
                // models. The first comparison is case-sensitive and the other two are not.
                if (InstAccess.type == "MercuryDSCMultiSample")
                {
                    if (TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryDSCHR ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryDSC250 ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.TriosDSCStandard ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.TriosDSC250 ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.TriosDSC310)
                    {
                        return false;
                    }
                }

                if (InstAccess.type.ToUpper() == "MERCURYDSC")
                {
                    if (TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryDSCMulti ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryDSCMultiHR ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryDSCMultiUHR)
                    {
                        return false;
                    }
                }

                if (InstAccess.type.ToUpper() == "TMARH")
                {
                    if (TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryEQuartz ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryTMADMA400 ||
                        TheTestService.InstrumentService.Cortex.Model == MercuryInstrumentModels.MercuryTMADMA440)
                    {
                        return false;
                    }
                }

                // Setup event connections
                InitializeNotifications();

                var tray = GetDefaultTray();
                TheTestService.Tray = tray;

                // Turn off the fake autosampler when offline
                if (TheMercuryInstrument.AutoSampler != null)
                {
                    TheMercuryInstrument.AutoSampler.OverrideIsAvailable = OverrideAutosamplerAvailableWhenOffline();
                }

                // Set it using the module model..
                var convertedModel = MercuryInstrumentModels.MercuryUnknown;
                try
                {
                    // The plugin Model name has to match a MercuryInstrumentModels member exactly.
                    // Otherwise the model stays MercuryUnknown and the failure is only logged.
                    convertedModel = (MercuryInstrumentModels)Enum.Parse(typeof(MercuryInstrumentModels), Model.ToString());
                }
                catch (Exception ex)
                {
                    _logger.Debug($"Failed to convert Plugin Model to instrument model{ex.Message}");
                }

                TheMercuryInstrument.Cortex.Model = convertedModel;

                return false;
            }

            // Connect..
            var server = ConnectionPoint;
            // A localhost connection point is refused rather than connected.
            if (server == "localhost")
                return false;

            var connectResult = TheMercuryInstrument.Connect(server, ConnectAs.Normal, out _, out var rascoException, true,WindowsIdentity.GetCurrent().Name);
            if (rascoException != null) result = false;
            // Any rasco exception counts as failure even when the connect result is Ok.
            if (connectResult != InstrumentConnectResult.Ok || !result) return false;

            InitializeBootstrapper();

            // Connected is called once here for the current state, because the handler added below
            // only sees later changes.
            Connected(TheMercuryInstrument.ConnectionState);
            // Each handler is removed before it is added, so repeated Connect calls on the same
            // instance keep a single subscription.
            _theMercuryInstrument.ConnectionStateChanged -= OnConnectionStateChanged;
            _theMercuryInstrument.ConnectionStateChanged += OnConnectionStateChanged;

            _theMercuryInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            _theMercuryInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;

            return result;
        }

        private void OnConnectionStateChanged(InstrumentConnectionState state)
        {
                switch (state)
                {
                    case InstrumentConnectionState.Connected:
                    case InstrumentConnectionState.Simulated:
                        Connected(TheMercuryInstrument.ConnectionState);

                        break;

                    case InstrumentConnectionState.Disconnecting:
                        MainAppNotify.NotifyDialog(NotificationLevel.Warning, (ushort)SystemLogEventId.FailedToCommunicateWithInstrument,
                            Resources.DisconnectWarning);
                        break;

                    case InstrumentConnectionState.Faulted:
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)SystemLogEventId.InstrumentCommunicationsError,
                            Resources.DisconnetError);
                        break;
                }
        }

        protected virtual void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // While a test runs, status changes belong to the execution service, and reacting here
            // would start a second resume.
            if (TheExecutionService.Started)
            {
                // we are running a test so this really should not change, but if it changes for some unknow reason do nothing. 
                return;
            }
            if (args.PropertyName == nameof(IMercuryCortex.ProcedureRunStatus))
            {
                // RQ_PRS_IDLE_BUSY seen outside a running execution means a procedure was started
                // from the instrument side, so the test is rebuilt from the instrument's procedure
                // and preamble.
                if (_theMercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE_BUSY)
                {
                    TheNotificationService.LogDebugMessage("plugin: REMOTE START!");

                    _theMercuryInstrument.Cortex.GetProcedure((procedureAvailable, procedure) =>
                    {
                        if (procedure != null)
                        {
                            var file = new MercuryFile("UiEndProcedure.dat");
                            // when resuming we can set the Results to null to force creation of a new ResultsFileMercury
                            // otherwise we may get a "Run another test" prompt from the UI.
                            Results = null;
                            // The resume cannot know which type of file was used for the acquisiton, so we need to read the preamble here
                            if (_theMercuryInstrument.Cortex.ReadFile(file) == false)
                            {
                                // The offset is reset before both resume paths, so a remote start
                                // always reads the data file from its beginning.
                                this._offset = 0;
                                TheNotificationService.LogDebugMessage("ERROR READING PREAMBLE DRUING REMOTE START, CONSTRUCTING TEST FROM PROCEDURE!");

                                TheExecutionService.ResumeProcedure(procedure, null, this._offset);
                                return;
                            }

                            this._offset = 0;

                            var memStr = new MemoryStream(file.Data.ToArray());
                            var binRdr = new BinaryReader(memStr, Encoding.UTF8);

                            var preamble = CreateProcedurePreamble();
                            preamble.ReadFromBinary(binRdr, this.TheMercuryInstrument.InstrumentProtocolVersion,
                                () => TheTestService.CreateNew());
                            // An empty preamble passes a null test, which leaves the execution
                            // service to build the test from the procedure alone, as in the
                            // failed-read path above.
                            TheExecutionService.ResumeProcedure(procedure, preamble.IsEmpty ? null : preamble.Test, this._offset);
                        }
                    });
                }
            }
        }

        public virtual void Connected(InstrumentConnectionState state)
        {
            if (state == InstrumentConnectionState.Connected)
            {
                // If the autosampler exists set the override to false
                if (TheMercuryInstrument.AutoSampler != null)
                {
                    TheMercuryInstrument.AutoSampler.OverrideIsAvailable = false;
                }

                // Grab our data from the instrument 
                List<IThermalPan> tray;
                // Autosampler and TMA instruments have no text-driven tray file, so they always
                // get the default tray.
                if (TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.Autosampler ||
                    TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.Tma)
                {
                    // No text driven tray for the Autosampler or TMA
                    tray = GetDefaultTray();
                }
                else
                {
                    var loaded = LoadTray(out tray);
                    if (!loaded)
                    {
                        // Something bad happened load the default
                        tray = GetDefaultTray();
                    }
                    else
                    {
                        _logger.Debug("Successfully loaded Tray file from instrument.  Number of Items: " + tray.Count);
                    }
                }

                TheTestService.Tray = tray;

                // Set up notifications
                TheApplicationService.PropertyChanged -= TheApplicationServiceOnPropertyChanged;
                TheApplicationService.PropertyChanged += TheApplicationServiceOnPropertyChanged;

                // A view-only connection ends the application for every user level except
                // UserLevel0, and that level only gets a warning.
                if (MainApp.App.UserLevel != UserLevels.UserLevel0 &&
                    TheMercuryInstrument.ConnectedAs == ConnectAs.ViewOnly)
                {
                    MessageBox.Show(MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.iiAccessor_ConnectToInstrument_Failed_to_connect_to_the_instrument_,
                        CalroVex.ThermalResources.Properties.Resources.AnotherUserIsConnectedToTheInstrument,
                        MessageBoxIcon.Error);
                    System.Windows.Forms.Application.Exit();
                }
                if (MainApp.App.UserLevel == UserLevels.UserLevel0 &&
                    TheMercuryInstrument.ConnectedAs == ConnectAs.ViewOnly)
                {
                    MessageBox.Show(MainApp.App.MainForm, "WARNING!",
                        "Connected as VIEWER! Set messages are faked successful and in log",
                        MessageBoxIcon.Error);
                }
                TheMercuryInstrument.StatusChanged -= TheMercuryInstrumentOnStatusChanged;
                TheMercuryInstrument.StatusChanged += TheMercuryInstrumentOnStatusChanged;

                // Now load the cal summaries from any previous runs
                this.TheCalibrationService.AllCalibrations = LoadCalibrationSummaries("") ?? new List<ICalibrationSummaryBase>();

                // Compare to calibrations from instrument and add any that aren't in our list
                List<ICalibrationSummaryBase> list = new List<ICalibrationSummaryBase>(this.TheCalibrationService.AllCalibrations);
                // A calibration on the instrument counts as known when both its GUID and its type
                // match a local summary. Unmatched ones are turned into summaries when possible
                // and appended to a copy of the list.
                foreach (var calibration in TheMercuryInstrument.Cortex.Calibrations)
                {
                    bool add = false;
                    foreach (var summary in list)
                    {
                        if (summary.InstrumentResponse != null &&
                            ((IMercuryCalibration)summary.InstrumentResponse).GUID ==
                            ((IMercuryCalibration)calibration.Value).GUID &&
                            ((IMercuryCalibration)summary.InstrumentResponse).CalibrationType ==
                            ((IMercuryCalibration)calibration.Value).CalibrationType)
                        {
                            add = true;
                        }
                    }

                    if (!add)
                    {
                        // In this case we found a calibraiton on the instrutment that we don't have in our list, so we need to add it.
                        TheNotificationService.LogDebugMessage(string.Format("{0} Calibration found on instrument that is not in our list of cal summarries", calibration.Key));

                        var calSum = this.CreateCalSummaryFromInstrument(calibration.Key);
                        if (calSum != null)
                        {
                            TheNotificationService.LogDebugMessage("Created a " + calSum.LocalizedType + " cal summary from the instrument and added to our list");;

                            // CalSummaries are added to the instrument in PostApplicationLoaded.  By that time the list will have been updated and this calibraiton should get applied
                            // again.  That may be a good thing so that we are sure the instrument is update with all cals.  Should be harmless to apply them anyway.
                            list.Add(calSum);
                        }


                    }
                                        
                }

                // The log reports the new total count of the list, not just the number that were
                // added.
                if (list.Count != this.TheCalibrationService.AllCalibrations.Count)
                {
                    TheNotificationService.LogDebugMessage("Added " + (list.Count).ToString() + " Cal summaries from the instrument");

                    this.TheCalibrationService.AllCalibrations = list;
                }

                // The applied flags are refreshed after the merge so that summaries taken from the
                // instrument are included.
                UpdateCalibrationSummaryAppliedFlags();

                // The factory set is loaded before the user set.
                this.TheCalibrationService.LoadCalibrationSetFile(CalSetType.Factory);
                this.TheCalibrationService.LoadCalibrationSetFile(CalSetType.User);
            }
        }

        private void TheApplicationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != nameof(TheApplicationService.ApplicationInitialized))
            {
                return;
            }
            if (!TheApplicationService.ApplicationInitialized)
            {
                return;
            }
            // The handler stays subscribed after the first resume, and Connected re-subscribes it
            // on every reconnect, so this flag keeps the resume to once per instance.
            if (_resumed)
            {
                return;
            }

            var status = new MercuryProcedureStatus();
            status.ProcedureRunStatus = TheMercuryInstrument.Cortex.ProcedureRunStatus.Value;
            status.ProcedureEndStatus = TheMercuryInstrument.Cortex.ProcedureEndStatus.Value;

            // A run that is still busy is resumed without the fetch flag, so the
            // finished-procedure handling is never triggered for it. If the run status is neither
            // busy state and the end status is RQ_PES_UNSET, nothing is resumed, but _resumed and
            // ResumeCompleted are still set below.
            if (status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE_BUSY || status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_BUSY)
            {
                // While the procedure is still busy, trying to handle the outcome as we do when it would have finished is detrimental and can lead to unwanted side effects
                // Hence the different call where we steer clear from that..
                ResumeProcedure(status);
            }
            else if (status.ProcedureEndStatus != MercuryProcedureEndStatus.RQ_PES_UNSET)
            {
                // Disable successful procedure documents to not have final parts accidentally saved with RCMS-6325
                // and to allow resumed procedures (successful or not) to be prompted when they should run another test
                // The acquisiton type has to be passed since this may be server side when reestablishing guis, in which case we dont have that info.Unimportant parameters (like snapshot interval) could cause trouble..
                // For additional context, the latest implementation (efected with explicit code for TMA) will read the outcome from the instrument and if a file exists with that filename, load it.
                ResumeProcedure(status,
                   status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE ||
                   status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE_BUSY_DE_BUSY);
            }

            // This must be set before ResumeCompleted is raised, so that another
            // ApplicationInitialized notification during the UI start-up cannot resume a second
            // time.
            _resumed = true;

            // Signal that resume completed, from here on out we can expect the UI to start up..
            TheApplicationService.ResumeCompleted = true;

            TheTestService.NotifyFirstScheduledIfPresent();
        }

        private void OpenResultsFileForResume(string filename, ManualResetEvent done = null)
        {
            // Re-enters on the UI thread because loading a document touches forms. The done event,
            // when given, is set in finally so a waiter is released even if loading throws.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(() => OpenResultsFileForResume(filename, done));
                return;
            }

            try
            {
                // Only an IDocViewApp can load documents, and a result that is not an IResultsDoc
                // leaves Results unchanged. Load failures are swallowed, so a resume goes on
                // without a results file.
                var resultsDoc = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).LoadFileSynchronous(DocumentType.Results, filename) : null;
                if (resultsDoc is IResultsDoc)
                {
                    // MustSaveAs is turned off so the resumed file is saved back under its
                    // existing path without a Save As prompt.
                    Results = ((IResultsDoc)resultsDoc).Results as ResultsFileMercury;
                    ((IResultsFileMain)Results).Doc.MustSaveAs = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                done?.Set();
            }
        }

        public virtual void ResumeProcedure(MercuryProcedureStatus status, bool fetch = false)
        {
            _resuming = true;
            var cortex = _theMercuryInstrument.Cortex;
            var procedure = _theMercuryInstrument.Cortex.GetProcedure();
            if (procedure == null)
            {
                TheNotificationService.LogDebugMessage("RESUME PROCEDURE FAILED, INSTRUMENT DID NOT RETURN PROCEDURE!");
                return;
            }

            var file = new MercuryFile("UiEndProcedure.dat");
            if (cortex.ReadFile(file) == false)
            {
                TheNotificationService.LogDebugMessage("TriosMercuryCommonInstrument.ResumeProcedure failed!  Unable to read preamble from instrument.");
                return;
            }
            var memStr = new MemoryStream(file.Data.ToArray());
            var binRdr = new BinaryReader(memStr, Encoding.UTF8);

            var preamble = CreateProcedurePreamble();
            preamble.ReadFromBinary(binRdr, this.TheMercuryInstrument.InstrumentProtocolVersion, () => this.TheTestService.CreateNew());

            if (!preamble.IsEmpty)
            {
                // The results file is opened synchronously on the UI thread before the offset is
                // read below, because the offset comes from the scalar pool of that file.
                OpenResultsFileForResume(preamble.AbsoluteFilePath);
                procedure.TemplateType = preamble.Test_TestType;
            }

            // With no results file open, the offset stays 0 and the whole data file is read again.
            int offset = 0;
            if (this._resultsFile != null)
                offset = ((ResultsFileMercury)this._resultsFile).ScalarPool[ThermalScalarIds.InstrumentDataFileOffset].GetInt();

            // The field keeps the offset for later use after the resume, while the local value is
            // what is passed on.
            this._offset = offset;

            // Compare offset against the number of bytes in the file. If offset is less than the number
            // of bytes, we haven't finished reading the file, and we need to call ResumeProcedure even if
            // the procedure is finished. If the offset is equal to the number of bytes, and the status is 
            // 2, we need to call resume also because the data buffers are empty but the final bytes
            // are in the process of being flushed to the data files.
            CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryDataFileStatus dataFileStatus = null;
            dataFileStatus = TheMercuryInstrument.Cortex.DataFileStatus as CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryDataFileStatus;

            // Resume when unread bytes remain (offset below FileLength), when all bytes are read
            // but the run is still RQ_PRS_BUSY, or when the data file is still empty during
            // RQ_PRS_IDLE_BUSY. For example, offset 4096 with FileLength 8192 resumes, and offset
            // 8192 with FileLength 8192 while idle does not. dataFileStatus is dereferenced
            // without a null check, so Cortex.DataFileStatus must be a MercuryDataFileStatus here.
            if (offset < dataFileStatus.FileLength || (offset == dataFileStatus.FileLength && status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_BUSY) || (dataFileStatus.FileLength == 0 && status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE_BUSY))
            {
                // Keep logging the preamble we used when resuming the procedure (results file is viewed live)
                this._procedurePreamble = preamble.IsEmpty ? null : preamble;

                TheExecutionService.ResumeProcedure(procedure, preamble.IsEmpty ? null : preamble.Test, offset, fetch);
            }
            else
            {
                // The preamble is cleared here so a finished procedure that was not resumed does
                // not keep its preamble written.
                this._procedurePreamble = null; // Disable writing the preamble file since we dont resume..

                // When the run is at RQ_PRS_IDLE_BUSY_DE_BUSY and all data is already in the file,
                // the resumed document, if any, is marked clean and the run is treated as stopped.
                if (status.ProcedureRunStatus == MercuryProcedureRunStatus.RQ_PRS_IDLE_BUSY_DE_BUSY)
                {
                    if (Results != null)
                        ((IDirty)((IResultsFileMain)Results).Doc).Dirty = false;

                    this.RunState = RunState.Stopped;
                }
            }
        }

        // Handle instrument status updates
        private void TheMercuryInstrumentOnStatusChanged(IInstrumentItem status)
        {
            // Only camera and syslog notification statuses are handled, and they are processed off
            // the event thread so the instrument callback is not blocked.
            if (status is CameraStatus || status is MercurySyslogNotificationStatus)
            {
                // Note here we push the processing of the status to something off the event..we do
                // not know what kind of impact handling this notification has..so let's not block the instrument!
                Task.Factory.StartNew(() => TheMercuryInstrumentOnPropertyChangedImpl(status));
            }
        }

        #endregion
    }
}
