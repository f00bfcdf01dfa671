#region NameSpaces

using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using CalroVex;
using CalroVex.AppCommonContainer;
using CalroVex.Common.Analysis;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Common;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.MercuryCommonHistoryService;

using CalroVex.Common.PyThunk;
using CalroVex.Common.PrismUtility;

using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.Variables;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using SettingConstants = CalroVex.Common.PublicInterfaces.Guardian.SettingConstants;

#endregion NameSpaces

namespace CalroVex.Mercury.General
{
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument, INavigationProvider, IExecutionServiceErrorDelegate,
                                                             IExecutionServiceInstrumentDelegate, ITestServiceTriosPluginDelegate, IApplicationServiceTriosPluginDelegate,
                                                             ICalibrationServiceTriosPluginDelegate
    {
        #region Misc Methods

        /// <summary>
        /// Process an instrument records.
        /// </summary>
        /// <param name="r">The record to process.</param>
        /// <param name="resultsFile">The results file that we will be adding to.</param>
        protected virtual void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            IResultsFile resFile = Results as IResultsFile;

            if (resultsFile != null)
            {
                resFile = resultsFile;
            }

            // Every non-DATA record (SGMT, EVNT and any other tag) is appended to the results file
            // as a raw record; DATA records are stored only as matrix points. A results file that
            // is not a ResultsFileMercury makes this cast yield null and the call throw.
            if (r.Tag != "DATA")
            {
                (resFile as ResultsFileMercury).AddRecord(r);
            }

            switch (r.Tag)
            {
                //We should get a SGMT record before a datarecord.  This record tells us the parameters used
                case "SGMT":
                    var sgmtRecord = r as MercurySgmtRecord;

                    if (!NewResultsEventRaised)
                    {
                        RaiseNewResultsEvent();
                    }

                    if (_zone == null)
                    {
                        // The point counter restarts at -1 because it is incremented before each
                        // point is written, so the first DATA record of a zone lands at row 0.
                        _dataCount = -1;
                        _zone      = AddZone(_procedure, sgmtRecord, resFile);
                    }
                    else
                    {
                        // A SGMT record with the same unique tag as the current zone reuses that
                        // zone and only refreshes its scalars and name, so a repeated segment
                        // header does not split one segment into two zones.
                        if (sgmtRecord.UniqueTag != _zoneToUniqueTag[_zone])
                        {
                            // An empty current zone is replaced only when AddEmptyZones allows it;
                            // otherwise the new segment's scalars and name are written onto the
                            // existing empty zone.
                            if (_zone.Matrix.PointCount > 0)
                            {
                                _dataCount = -1;
                                _zone      = AddZone(_procedure, sgmtRecord, resFile);
                            }
                            else if (AddEmptyZones(resFile))
                            {
                                _dataCount = -1;
                                _zone      = AddZone(_procedure, sgmtRecord, resFile);
                            }
                        }
                    }

                    // The map is updated on every SGMT record, including one that reuses the
                    // current zone, so the next comparison always sees the latest tag for that
                    // zone.
                    _zoneToUniqueTag[_zone] = sgmtRecord.UniqueTag;

                    _zone.ScalarPool[ThermalScalarIds.SegmentUniqueTag].SetValue(sgmtRecord.UniqueTag);
                    _zone.ScalarPool[ThermalScalarIds.SegmentId].SetValue(sgmtRecord.SegmentId);

                    var seg = TheExecutionService.SegmentForInstrumentSegmentId(sgmtRecord, TheMercurySegmentFactory);

                    _zone.Name = GetStringForNewZone(seg, sgmtRecord);


                    break;

                case "DATA":
                    // DATA records that arrive before any SGMT record are dropped, because there
                    // is no zone or column layout to put them in. They still advance the file
                    // offset below.
                    if (_zone != null)
                    {
                        if (!NewResultsEventRaised)
                        {
                            RaiseNewResultsEvent();
                        }

                        var dataRecord = r as MercuryDataRecord;
                        _dataCount++;
                        _zone.Matrix.AddPoint();

                        //Add the data to ALL the columns in the matrix, hidden ones and the right ones
                        for (var i = 0; i < _procedure.SignalSection.Count; i++)
                        {
                            // Column i of the data record pairs with entry i of the procedure's
                            // signal section, so both must keep the same order. Signals with no
                            // variable leave their cell unset, but later columns keep their
                            // positions.
                            var index = _procedure.SignalSection[i];
                            //get the signal voice it's double word.
                            var iVar = _theSignalsService.Find(TheMercuryInstrument.GetInstrumentType, index);

                            //EXP-1264 - Don't assert if there wasn't a variable found, maybe we just aren't supporting it
                            if (iVar != null)
                            {
                                var value = dataRecord[i];

                                //Display to Results storage
                                ResultsValueStoredFlags flags = _theSignalsService.Converter.FromDisplay(iVar, ref value);
                                
                                // Values are converted from display units to storage units in
                                // place before storing. Any flag other than OK is recorded against
                                // the same cell so that the point can be marked.
                                _zone.Matrix.SetValue(iVar.VariableDisplay.Id, _dataCount, value, FromExperiment.StorageToMatrix);
                                if (((flags & ~ResultsValueStoredFlags.OK) != 0))
                                {
                                    _zone.Matrix.SetValueFlag(iVar.VariableDisplay.Id, _dataCount, flags);
                                }
                            }
                        }


                        // This must run after the first point's values are set, because it reads
                        // the experiment time from row 0.
                        StoreRunTimeIfRequired();

                        if (backupPoint)
                        {
                            // The backup uses the same row index as the values just written, so it
                            // must come after the column loop.
                            _zone.BackupPoint(_dataCount);
                        }

                        // Only the most recent event is taken. Any older events stacked since the
                        // previous DATA record are discarded by the Clear, and only event type 1
                        // attaches an image to this point.
                        if (_eventRecordStack.Count > 0)
                        {
                            var e = _eventRecordStack.Pop();
                            if (e.EventType == 1)
                            {
                                //1.So TMS does the conversion and stores the jpeg to the data file as follows:
                                //a.Load Bitmap from data file
                                //b.At post run, Save the bitmap (which is in memory)as jpeg to the results file to keep its original state.
                                //c.Convert the bitmap to metafile and put it in document list
                                //d.The  bitmap object is then added as point attachment

                                var attachment = ImageHelper.MakeAttachment(_images[(int)e.EventData], System.Drawing.Imaging.ImageFormat.Jpeg);
                                // The event data is used as an index into the image collection.
                                // The image is attached to the point just added, which ties the
                                // picture to the sample at that moment.
                                _zone.Matrix.AddPointAttachment(_dataCount, attachment);
                            }

                            _eventRecordStack.Clear();
                        }

                    }

                    break;

                case "EVNT":
                    var ev = r as MercuryEventRecord;
                    _eventRecordStack.Push(ev);

                    break;
            }


            // The offset grows by the length of every record of any tag, including dropped DATA
            // records. It is stored on the results file after each record, so it always marks how
            // far the instrument data has been consumed.
            _offset += r.Length;
            resFile.ScalarPool[ThermalScalarIds.InstrumentDataFileOffset].SetValue(_offset);
        }

        protected virtual string GetStringForNewZone(ISegment uiSegment, MercurySgmtRecord instrumentSegment)
        {
            if (uiSegment == null)
            {
                // When the execution service finds no matching procedure segment, the zone name is
                // taken from a segment rebuilt from the instrument record.
                return instrumentSegment.CreateSegment(TheMercurySegmentFactory).Name;
            }

            return uiSegment.ToString();
        }

        private void StoreRunTimeIfRequired()
        {
            // The start time is captured only on the first point, and only once per zone, even if
            // the zone is written to again later.
            if (_zone.Matrix.PointCount == 1)
            {
                if (!_zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart))
                {
                    double exptime = _zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0);
                    _zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(exptime);
                }
            }
        }

        /// <summary>
        /// This callback is invoked after the instrument digs out the just completed procedure.
        /// </summary>
        /// <param name="file">The just completed procedure</param>
        protected virtual void Ready(IMercuryFile file)
        {

        }

        /// <summary>
        /// Invoked when a procedure stops for whatever reason. It would be a good idea to stop the procedure on our side here,
        /// </summary>
        /// <param name="file">The file containing the procedure</param>
        /// <param name="status">The status of stopping</param>
        protected virtual void ProcedureEnd(IMercuryFile file, MercuryProcedureStatus status)
        {
            _resuming = false;

            if (TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DMA)
            {
                // The video capture runs only for DMA instruments, so only they have a capture to
                // stop.
                _cameraForm.VideoCaptureControl.StopVideoCapture();
            }

            TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) begin");
            if (Results != null)
            {
                // The stop status is kept on the results metadata so that it is saved with the
                // file below.
                Results.MetadataEx["MercuryProcedureStatus"] = status;
            }

            // Clearing the zone and its tag map means the next run's first SGMT record always
            // starts a new zone rather than comparing against a stale tag.
            _procedurePreamble = null;
            _procedure         = null;
            _zone              = null;
            _zoneToUniqueTag.Clear();


            TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) about to move RunState to idle");
            // The run state is moved to Idle before the save, so listeners see the run as finished
            // even if the save later fails.
            RunState = RunState.Idle;

            // The file is saved only while connected, and only when the host is a document/view
            // application.
            if (TheMercuryInstrument.ConnectedAs != default(ConnectAs))
            {
                if (MainApp.App is IDocViewApp)
                {
                    if (MainApp.App.InvokeRequiredForUI)
                    {
                        // When called off the UI thread, the save is posted to the UI thread and
                        // this method returns without waiting for it. On that path the save is
                        // skipped while file versioning is enforced for the current user; the
                        // direct path below has no such check.
                        MainApp.App.BeginInvokeForUI(new MethodInvoker(
                            () =>
                            {
                                try
                                {
                                    //stop and resave the results file
                                    TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) save file begin");
                                    if (Results != null && Results.Doc != null && !Results.Doc.IsDisposed &&
                                        !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning))
                                    {
                                        (MainApp.App as IDocViewApp).SaveFile(Results.Doc, true);
                                    }
                                    TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) save file end");
                                }
                                catch (Exception ex)
                                {
                                    // Save failures are logged without a dialog and are not
                                    // rethrown, so the end of the procedure always completes.
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "CAUGHT EXCEPTION IN PROCEDUREEND SAVING FILE!", ex);
                                }
                            }));
                    }
                    else
                    {
                        try
                        {
                            if (Results != null && Results.Doc != null && !Results.Doc.IsDisposed)
                            {
                                TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) saving the data file");
                                (MainApp.App as IDocViewApp).SaveFile(Results.Doc, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "CAUGHT EXCEPTION IN PROCEDUREEND SAVING FILE!", ex);
                        }
                    }
                }
            }

            TheNotificationService.LogDebugMessage("ProcedureEnd(plugin) end");
        }

        /// <summary>
        /// Add a zone.
        /// </summary>
        /// <param name="procedure">The procedure been run</param>
        /// <param name="segmentRecord">The current instrument segment reading the procedure</param>
        /// <param name="resultsFile">The results file to add the zone to</param>
        /// <returns>The new zone</returns>
        protected IResultsZone AddZone(IMercuryProcedure procedure, MercurySgmtRecord segmentRecord, IResultsFile resultsFile)
        {
            var sample = resultsFile.Sample;

            //create a data zone
            var zone = InitializeZone(procedure, resultsFile);

            // The step index is the position of the record's segment within the procedure.
            zone.StepIndex = procedure.IndexOf(segmentRecord.CreateSegment(TheMercurySegmentFactory));

            //for every data item add a matrix column
            foreach (var index in _procedure.SignalSection)
            {
                //get the signal voice it's double word.

                var iVar = _theSignalsService.Find(TheMercuryInstrument.GetInstrumentType, index);
                if (iVar != null)
                {
                    // A column is added only once per variable, even if the signal section lists
                    // the same signal twice.
                    if (!zone.Matrix.ContainsVariable(iVar.VariableDisplay.Id))
                    {
                        zone.Matrix.AddVariable(iVar.VariableDisplay.Id);
                    }

                    if (VariablesToHideFromUser.Contains(iVar.VariableDisplay.Id))
                    {
                        zone.Matrix.SetColumnHiddenFromUser(iVar.VariableDisplay.Id, true);
                    }
                }
            }

            // Calculated variables are added after all measured columns exist, because the
            // calculator is initialized against the matrix columns.
            if (zone.Matrix.CalculatorPresent)
            {
                var calculator = zone.Matrix.Calculator as ResultsMatrixCalculatorThermal;

                if (calculator != null)
                {
                    calculator.InitCalculator();
                }

                zone.Matrix.AddAvailableCalculatedVariables();
            }

            return zone;
        }

        #endregion Misc Methods

        #region InstrumentBase Members

        public override IResultsFile Results
        {
            get => _resultsFile as IResultsFile;
            set
            {
                if (value == null)
                {
                    TheNotificationService.LogDebugMessage("Results Property in Plugin being set to null");
                }
                else
                {
                    TheNotificationService.LogDebugMessage("Results Property in Plugin being set to:" + value.Id);
                }

                _resultsFile = value as ResultsFileMercury;
                // Each new results object re-arms the new-results event, so it fires once on the
                // first SGMT or DATA record for that file. A value that is not a
                // ResultsFileMercury is stored as null.
                NewResultsEventRaised = false;
            }
        }

        protected override void RaiseNewResultsEvent()
        {
            NewResultsEventRaised = true;
            base.RaiseNewResultsEvent();
        }

        // Instrument type name as known to Mercury.

        public override string InstrumentTypeName
        {
            get
            {
                //If we haven't (re)loaded our options for determining the type of instrument, return the TypeName directly
                //from config file attributes
                if (TheMercuryInstrument.Cortex.Model == MercuryInstrumentModels.Invalid)
                {
#pragma warning disable 618
                    return InstAccess.type;
#pragma warning restore 618
                }
                return TheMercuryInstrument.Cortex.Model.ToString();
            }
        }

        /// <summary>
        /// The name to display to the user, this can be empty because the app will
        /// construct its own from the connection type if this property is empty.
        /// </summary>
        public override string Name
        {
            get
            {
                string namep = TheMercuryInstrument.Cortex.Name;

                if (string.IsNullOrEmpty(namep))
                {
#pragma warning disable 618
                    namep = InstAccess.name;
#pragma warning restore 618
                }

#pragma warning disable 618
                // The result always has the form "name (address)", even when the name falls back
                // to the access settings.
                return string.Format("{0} ({1})", namep, InstAccess.dotIP);
#pragma warning restore 618
            }
        }

        public override string SerialNumber
        {
            get => (TheMercuryInstrument != null ? TheMercuryInstrument.SerialNumber : string.Empty);
        }

        public override string ConnectionPoint
        {
            get
            {
#pragma warning disable 618
                return InstAccess.dotIP;
#pragma warning restore 618
            }
        }

        /// <summary>
        /// Allowed to create experiments
        /// </summary>
        public override bool CanCreateExperiments
        {
            get { return true; }
        }

        /// <summary>
        /// The view factory this instrument uses
        /// </summary>
        public override IAppViewFactory AppViewFactory
        {
            get { return UIHandler.AppViewFactory; }
        }

        /// <summary>
        /// The instrument is currently marked for running.
        /// </summary>
        public override bool CanRun
        {
            get { return TheExecutionService.CanRun(); }
        }

        /// <summary>
        /// Indicates if the instrument is currently running.
        /// </summary>
        public override bool IsRunning
        {
            // The instrument counts as running exactly when the stop command can execute.
            get { return (TheExecutionService == null ? false : TheExecutionService.Stop.CanExecute(null)); }
        }

        /// <summary>
        /// The instrument is online.
        /// </summary>
        public override bool IsOnline
        {
            get { return (TheMercuryInstrument != null ? TheMercuryInstrument.IsConnected : false); }
        }

        public override bool IsMaster
        {
            get { return (TheMercuryInstrument != null ? TheMercuryInstrument.ConnectedAs == ConnectAs.Master : false); }
        }

        /// <summary>
        /// Mercury user level.
        /// </summary>
        public override UserLevels UserLevel { get; set; }

        public override RunState RunState
        {
            get => _runState;
            set
            {
                RunState oldState = _runState;
                _runState = value;

                // The change event is raised on every set, even when the new state equals the old
                // one.
                RaiseRunStateChangedEvent(oldState, _runState);
            }
        }

        /// <summary>
        /// Busy is always reported as false, and setting it has no effect.
        /// </summary>
        public override bool IsBusy { get => false; set { } }

        #endregion InstrumentBase Members

        #region AppCommonInstrument Members

        public override bool SingleInstanceOnly
        {
            //For Mercury we can really only be the instrument/owner of a single instance
            get { return true; }
        }

        /// <summary>
        /// The controls the instrument user interface with the app.
        /// </summary>
        /// <returns>The babel interface</returns>
        public override object GetUIRequest()
        {
            object babel = null;

            // The first UI request creates the documents, adds the status bar items when online,
            // and jumps to the running document if a run is in progress.
            if (!_firstInitialized)
            {
                CreateExperimentDocuments();

#pragma warning disable 618
                if (!InstAccess.offline)
                {
                    StatusBarAdditions();
                }                
#pragma warning restore 618

                if (IsRunning && (MainApp.App as IDocViewApp).RunningDoc != null)
                {
                    (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("GotoActiveDocument"));
                }
                _firstInitialized = true;
            }
            else if (!_seenSecondTime)
            {
                //Right after the first UI call we are going to set the process state.
                _seenSecondTime = true;


                // The application service is marked initialized only on the second UI request,
                // after the first request has done its setup. A failure is logged and then
                // rethrown to the caller.
                try
                {
                    TheApplicationService.ApplicationInitialized = true;
                }
                catch (Exception ex)
                {
                    _logger.Debug("EXCEPTION ENCOUNTERED WHEN SETTING APPLICATIONINITIALIZED" + ex.StackTrace, false, ex);
                    throw;
                }
            }

            // With no UI handler the method returns null, but the initialization steps above still
            // run.
            if (UIHandler != null)
            {
                babel = UIHandler.GetUIRequest();
            }

            return babel;
        }
        #endregion AppCommonInstrument Members
    }
}
