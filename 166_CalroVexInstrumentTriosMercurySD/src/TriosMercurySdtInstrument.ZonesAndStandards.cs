/*
 * Builds the SDT instrument's results zones, autocalibration objects, default sample tray and
 * real-time tool window, and keeps tray pans and heat-capacity standards in step with the
 * instrument and disk. InitializeZone picks a zone type and RampType from the test's procedure
 * type. ContinueSequence reuses or replaces the autocalibration object in _autoCal through
 * CreateAutoCalFromProcedureType. Going online hooks the transducer, so that each change of its
 * tare items is copied onto the matching tray pans. Heat-capacity standards are read from and
 * written to one binary file, and history actions load result files and send their tests to the
 * run or design queue.
 */
namespace CalroVex.InstrumentTriosMercurySDT
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.General.ModalDialogSentinel;
    using CalroVex.InstrumentMercury;
    using CalroVex.InstrumentMercurySdt;
    using System.Linq;
    using CalroVex.InstrumentMercuryTypesSdt;
    using AddDefaultVariables = CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables;
    using CalroVex.InstrumentTriosMercurySDT.AutoCalClasses;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.MercuryCommonTestService.Model;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Mercury.GeneralUI;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.Utils;
    using System.Windows.Forms;
    using CalroVex.Mercury.General.AutoCalClasses;
    using CalroVex.Mercury.General;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using System.IO;
    using System.ComponentModel;
    using CalroVex.MercuryCommonHistoryService;
    using HeatCapacityAutoCal = CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses.HeatCapacityAutoCal;
    using CalroVex.MercurySDTTestService;

    public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        #region Methods
        #region Loading Results

        /// <summary>
        /// Adds one zone to resultsFile and sets its RampType from the procedure's template type.
        /// Calibration procedures, and the six types in EmbededTempConditioning, get a
        /// TempCalibration zone. Other types get a StdTempSdt, StdWeightSdt or StdTempPureSdt zone.
        /// For example, StdHeatFlow yields a StdWeightSdt zone with RampType 5, while StdTempPower
        /// yields a StdTempSdt zone with RampType 103.
        /// </summary>
        protected override IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
        {
            //Try to get the instrument type of the test
            MercuryProcedureType procedureType = procedure.TemplateType;
            // These types take the calibration branch even when procedure.IsCalibration is false,
            // and the switch below has a case for each of them.
            List<MercuryProcedureType> EmbededTempConditioning = new List<MercuryProcedureType>() { MercuryProcedureType.CalibrationWeightCalibration, MercuryProcedureType.CalibrationRevHeatCapacity, MercuryProcedureType.CalibrationTemperature, MercuryProcedureType.TempConditioningCool, MercuryProcedureType.CalibrationHeatFlow, MercuryProcedureType.CalibrationDeltaTBaseline };

            IResultsZone zone = null;

            //EmbededTempConditioning
            if (procedure.IsCalibration || EmbededTempConditioning.Contains(procedure.TemplateType))
            {
                zone = resultsFile.AddZone(ProcedureType.TempCalibration, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);

                // Any calibration type reaches this switch. A calibration procedure whose type is
                // not one of the six cases falls to the default and throws, after the zone has
                // already been added to resultsFile.
                switch (procedureType)
                {
                    case MercuryProcedureType.CalibrationWeightCalibration:
                        {
                            zone.RampType = 1;
                            break;
                        }

                    case MercuryProcedureType.CalibrationTemperature:
                        {
                            // The hard cast requires the current test's Standard to be a
                            // MercuryTemperatureKCellStandard. IsCurie selects RampType 15, and
                            // any other standard of that type gets 4.
                            if (((MercuryTemperatureKCellStandard)TheExecutionService.CurrentTest.Standard).IsCurie)
                            {
                                zone.RampType = 15;
                            }
                            else
                            {
                                zone.RampType = 4;
                            }

                            break;
                        }

                    case MercuryProcedureType.TempConditioningCool:
                        {
                            zone.RampType = 5;
                            break;
                        }

                    case MercuryProcedureType.CalibrationHeatFlow:
                        {
                            zone.RampType = 2;
                            break;
                        }

                    case MercuryProcedureType.CalibrationDeltaTBaseline:
                        {
                            zone.RampType = 3;
                            break;
                        }

                    case MercuryProcedureType.CalibrationRevHeatCapacity:
                        {
                            zone.RampType = 13;
                            break;
                        }

                    default:
                        {
                            throw new ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
                        }
                }
            }
            else
            {
                // For non-calibration types each case picks both the zone's ProcedureType and its
                // RampType. The same RampType number can therefore appear under different zone
                // types, for example 100 under StdTempSdt, StdWeightSdt and StdTempPureSdt.
                switch (procedureType)
                {
                    case MercuryProcedureType.StandardVerifyTemperature:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdTempSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);

                            var test = TheExecutionService.CurrentTest;

                            // With no current test the ramp type is 100. With a test whose
                            // Standard is not a MercuryTemperatureKCellStandard, RampType is not
                            // assigned here and stays as AddZone left it.
                            if (test != null)
                            {
                                var curieStandard = test.Standard as MercuryTemperatureKCellStandard;

                                if (curieStandard != null)
                                {
                                    if (curieStandard.IsCurie)
                                    {
                                        zone.RampType = 101;
                                    }
                                    else
                                    {
                                        zone.RampType = 102;
                                    }
                                }
                            }
                            else
                            {
                                zone.RampType = 100;
                            }

                            break;
                        }

                    case MercuryProcedureType.StdTempPower:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdTempSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 103;
                            break;
                        }

                    // The three weight procedure variants share one zone type and RampType 100.
                    case MercuryProcedureType.StdWeightManual:
                    case MercuryProcedureType.StdWeight:
                    case MercuryProcedureType.StdWeightAuto:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdWeightSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 100;
                            break;
                        }

                    case MercuryProcedureType.StdSampleMass:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdWeightSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 2;
                            break;
                        }

                    case MercuryProcedureType.StdBaseline:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdWeightSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 4;
                            break;
                        }

                    case MercuryProcedureType.StdHeatFlow:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdWeightSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 5;
                            break;
                        }

                    case MercuryProcedureType.StdHeatCp:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdWeightSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 3;
                            break;
                        }

                    // Pure and coating temperature standards both use the StdTempPureSdt zone.
                    case MercuryProcedureType.StdTempPure:
                    case MercuryProcedureType.StdTempCoating:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdTempPureSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 100;
                            break;
                        }

                    // Unmatched types still get a StdTempSdt zone with RampType 100 instead of
                    // failing. Only types ordered at or after StdTGA in the enum are logged as
                    // unknown, so lower unmatched values pass without a message.
                    default:
                        {
                            zone = resultsFile.AddZone(ProcedureType.StdTempSdt, AddDefaultVariables.Always, FromExperiment.Yes, false, false, false, false);
                            zone.RampType = 100;
                            if (procedureType >= MercuryProcedureType.StdTGA)
                            {
                                TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + procedureType, false);
                            }

                            break;
                        }
                }
            }

            return zone;
        }
        #endregion //end of Loading Results

        /// <summary>
        /// Plain accessor over _variablesToHideFromUser that makes no copy, so callers share the
        /// same list instance.
        /// </summary>
        protected override List<Guid> VariablesToHideFromUser
        {
            get
            {
                return _variablesToHideFromUser;
            }

            set
            {
                _variablesToHideFromUser = value;
            }
        }

        /// <summary>
        /// Returns false without touching _autoCal when the base check fails. Otherwise the
        /// autocalibration object is replaced only when the test's AutoCalibrationGuid calls for
        /// it. An empty Guid gives a fresh EmptyAutoCal, and a different Guid builds a new object
        /// from the test type. A matching Guid reuses the existing object together with its state.
        /// The final decision is then delegated to that object.
        /// </summary>
        public override bool ContinueSequence(ITest test)
        {
            //First verify the test matches with what's in the Instrument
            if (!base.ContinueSequence(test))
            {
                return false;
            }

            //if no current autocal
            //if the existing autocal doesn't match the test,
            //create an autocal from the guid.
            if (test.AutoCalibrationGuid == Guid.Empty)
            {
                _autoCal = new EmptyAutoCal(TheExecutionService, test.AutoCalibrationGuid);
            }
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
            {
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
            }

            return (_autoCal.ContinueSequence(test));
        }

        public override int TriosInstrumentProtocolVersion
        {
            get { return 4; }
        }

        /// <summary>
        /// Runs the base handling first. Only an Online state goes on to sync the tray and hook the
        /// transducer's PropertyChanged event.
        /// </summary>
        public override void Connected(InstrumentConnectionState state)
        {
            base.Connected(state);
            if (state == InstrumentConnectionState.Online)
            {
                // The tray is synced once here. The handler is removed before it is added, so
                // repeated Online notifications leave a single subscription instead of running
                // UpdateTrayTareItems several times per change.
                UpdateTrayTareItems();
                ((MercuryInstrument)(TheMercuryInstrument as SDTInstrument)).Transducer.PropertyChanged -= TransducerOnPropertyChanged;
                ((MercuryInstrument)(TheMercuryInstrument as SDTInstrument)).Transducer.PropertyChanged += TransducerOnPropertyChanged;
            }
        }

        /// <summary>
        /// Reacts only to changes of the TareItems property and ignores every other property name.
        /// </summary>
        private void TransducerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "TareItems")
            {
                UpdateTrayTareItems();
            }
        }

        /// <summary>
        /// Copies each transducer tare item's state, tare value, sensor location, pan type and tare
        /// selection onto the tray pan whose PanNumber equals the item's TrayLocation. Items with
        /// no matching pan, or whose match is not an ITareablePan, are skipped. IgnorePanChanges is
        /// set on the test service for the duration of the copy and cleared afterward.
        /// </summary>
        private void UpdateTrayTareItems()
        {
            TheNotificationService.LogDebugMessage("Syncing Tray to Tare Items: ");
            ((ISdtTestService)TheTestService).IgnorePanChanges = true;
            foreach (var tareItem in ((MercuryInstrument)(TheMercuryInstrument as SDTInstrument)).Transducer.TareItems)
            {
                ITareablePan pan = TheTestService.Tray.Find(x => x.PanNumber == tareItem.TrayLocation) as ITareablePan;
                if (pan != null)
                {
                    pan.TareState = tareItem.TareState;
                    pan.Tare = tareItem.Tare;
                    pan.SensorPosition = tareItem.SensorLocation;
                    pan.PanType = tareItem.PanType;
                    pan.SelectedForTare = tareItem.SelectForTare;
                }
            }

            ((ISdtTestService)TheTestService).IgnorePanChanges = false;
        }

        /// <summary>
        /// Adds every SdtSignalIds value to the command except RTUNKNOWN and SCSAMPLEMASSERROR, in
        /// the order Enum.GetValues returns them. A member added to the enum is therefore requested
        /// without changing this method.
        /// </summary>
        private void PopulateRealTimeSignals(MercurySetRealTimeSignalsCommand setRealTimeSignalsCommand)
        {
            foreach (var item in Enum.GetValues(typeof(SdtSignalIds)))
            {
                if ((SdtSignalIds)item != SdtSignalIds.RTUNKNOWN && (SdtSignalIds)item != SdtSignalIds.SCSAMPLEMASSERROR)
                {
                    setRealTimeSignalsCommand.Add((int)item);
                }
            }
        }

        /// <summary>
        /// Maps the three heat-flow types to their resource strings. Any other value gives the
        /// Unknown string.
        /// </summary>
        public string HeatFlowEnumToUserString(MercuryHeatFlowType value)
        {
            switch (value)
            {
                case MercuryHeatFlowType.T1: { return Resources.HeatFlowT1; }
                case MercuryHeatFlowType.T4: { return Resources.HeatFlowT4; }
                case MercuryHeatFlowType.T4P: { return Resources.HeatFlowT4P; }
                default: { return Resources.Unknown; }
            }
        }

        /// <summary>
        /// Builds a 32-pan tray. It starts with two pans numbered 0 of undefined pan type, one for
        /// each sensor location. Then come sample pans 1 to 25 on the sample sensor and 26 to 30 on
        /// the reference sensor, all of type CV. Every pan starts with an undefined tare state, is
        /// not selected for tare and gets a final argument of 0.
        /// </summary>
        public override List<IThermalPan> GetDefaultTray()
        {
            var trayList = new List<IThermalPan>();
            const MercuryPanTypesEnum panTypes = MercuryPanTypesEnum.CV;

            //reference pan on the far hand side of the tray
            trayList.Add(new TareablePan(0, MercuryPanTypesEnum.Undefined, MercurySensorLocation.SampleSensor, MercuryTareState.Undefined, false, 0));

            //reference pan on the near hand side of the tray
            trayList.Add(new TareablePan(0, MercuryPanTypesEnum.Undefined, MercurySensorLocation.ReferenceSensor, MercuryTareState.Undefined, false, 0));

            //sample pan on the far hand side of the tray
            for (var i = 1; i <= 25; ++i)
            {
                trayList.Add(new TareablePan(i, panTypes, MercurySensorLocation.SampleSensor, MercuryTareState.Undefined, false, 0));
            }

            //sample pan on the near hand side of the tray
            for (var i = 1; i <= 5; ++i)
            {
                // The offset of 25 continues the numbering after the first loop, so i = 1 gives
                // pan 26 and i = 5 gives pan 30.
                trayList.Add(new TareablePan(i + 25, panTypes, MercurySensorLocation.ReferenceSensor, MercuryTareState.Undefined, false, 0));
            }

            return trayList;
        }

        /// <summary>
        /// Chooses the autocalibration class for a procedure type. The four temperature-related
        /// types listed together share TempAutoCal. Any type without a case gets an EmptyAutoCal
        /// carrying the same Guid.
        /// </summary>
        protected override IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
        {
            switch (procedureType)
            {
                case MercuryProcedureType.CalibrationWeightCalibration:
                    {
                        return new WeightAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                case MercuryProcedureType.CalibrationDeltaTBaseline:
                    {
                        return new BaselineAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                case MercuryProcedureType.CalibrationHeatFlow:
                    {
                        return new HeatFlowAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    {
                        return new HeatCapacityAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                case MercuryProcedureType.StandardVerifyTemperature:
                case MercuryProcedureType.StdTempPower:
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.TempConditioningCool:
                    {
                        return new TempAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                default:
                    {
                        return new EmptyAutoCal(TheExecutionService, guid);
                    }
            }
        }

        /// <summary>
        /// Resets the SDT-specific sample fields of the test, and the cast requires test to
        /// implement ISdtTest. The reference pan number is zeroed both on the test and on its
        /// ReferencePan. The pan type goes back to the instrument's default pan type instead of
        /// being cleared.
        /// </summary>
        protected override void ClearTestsSampleInfo(ITest test)
        {
            var sdttest = (ISdtTest)test;

            sdttest.SkipWeightStabilization = false;

            sdttest.ReferencePanNumber = 0;
            sdttest.ReferencePan.PanNumber = 0;
            sdttest.ReferencePan.PanMass.DoubleValue = 0;
            sdttest.ReferencePan.SampleMass.DoubleValue = 0;
            sdttest.ReferencePan.PanType = TheMercuryInstrument.GetDefaultPanType().PanType;
            sdttest.ReferenceMassCal.DoubleValue = 0;
            sdttest.SampleMassCal.DoubleValue = 0;
            sdttest.SampleBName = "";
        }

        /// <summary>
        /// Returns a TareablePan, so pans built this way can be matched as ITareablePan by
        /// UpdateTrayTareItems.
        /// </summary>
        protected override IThermalPan CreateThermalPan() 
        {
            return new TareablePan();
        }

        /// <summary>
        /// Reads the heat-capacity standards file. Its layout is an Int32 count followed by that
        /// many records, each read by MercuryHeatCpStandard.ReadFromBinary with 0. On success the
        /// list is also stored in HeatCpStandardsList. When the file is missing or reading fails,
        /// the method returns a new list copied from DefaultHeatCpStandards and leaves
        /// HeatCpStandardsList as it was.
        /// </summary>
        private List<MercuryHeatCpStandard> GetHeatCpStandardsList()
        {
            var standards = new List<MercuryHeatCpStandard>();

            if (File.Exists(TheApplicationService.AllUsersInstrumentPath + @"\Misc\HeatCpStandards.std"))
            {
                try
                {
                    using (var fs = new FileStream(TheApplicationService.AllUsersInstrumentPath + @"\Misc\HeatCpStandards.std", FileMode.Open, FileAccess.Read))
                    {
                        var binReader = new BinaryReader(fs);

                        // The count comes straight from the file. A read that fails partway
                        // discards the records already read, because the catch falls through to
                        // the default list.
                        var count = binReader.ReadInt32();
                        for (var i = 0; i < count; ++i)
                        {
                            var standard = new MercuryHeatCpStandard();
                            standard.ReadFromBinary(binReader, 0);
                            standards.Add(standard);
                        }

                        binReader.Close();

                        fs.Close();
                    }

                    HeatCpStandardsList = standards;
                    return standards;
                }
                catch (Exception)
                {
                    // The failure is reported without a dialog, and execution continues to the
                    // default list below.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Critical, 1174, Resources.FailedToLoadTempStandards, null, false);
                }
            }

            standards = new List<MercuryHeatCpStandard>(DefaultHeatCpStandards);
            return standards;
        }

        /// <summary>
        /// Writes HeatCpStandardsList in the layout GetHeatCpStandardsList reads: an Int32 count,
        /// then each standard through WriteToBinary with 0. Returns true on success. Any exception
        /// is reported as notification 1176 with the file path and yields false.
        /// </summary>
        public bool SaveHeatCpStandardTableToFile()
        {
            var success = true;
            try
            {
                // Creates the Misc folder when needed; the call does nothing when the folder
                // already exists.
                Directory.CreateDirectory(TheApplicationService.AllUsersInstrumentPath + @"\Misc");

                // File.Create replaces the contents of any existing file at this path.
                using (var fs = File.Create(TheApplicationService.AllUsersInstrumentPath + @"\Misc\HeatCpStandards.std"))
                {
                    var binWriter = new BinaryWriter(fs);

                    binWriter.Write(HeatCpStandardsList.Count);
                    foreach (var item in HeatCpStandardsList)
                    {
                        item.WriteToBinary(binWriter, 0);
                    }

                    binWriter.Close();

                    fs.Close();
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Critical, 1176, string.Format(Resources.FailedToSaveHeatCpStandards, TheApplicationService.AllUsersInstrumentPath + @"\Misc\HeatCpStandards.std"), null, false);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Helper function to refactor logic to send a test from history to either run or design queue.
        /// Optionally populates the experiment sample info panel with the first test checked.
        /// </summary>
        /// <param name="queue">Either run or design queue</param>
        /// <param name="filenames">files to be handled</param>
        /// <param name="populateSample">Whether or not the sample info should be populated</param>
        private void HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
        {
            // Only the run and design queues are handled. Any other status returns before anything
            // is loaded.
            if (queue != MercuryTestStatus.RunQueue && queue != MercuryTestStatus.DesignQueue)
            {
                return;
            }

            // The list stays empty when the application does not implement IDocViewApp. In that
            // case nothing is sent and no prompt is shown.
            var appDocs = new List<IAppDoc>();

            //only do the Application notification, if IDocViewApp is supported by application
            if (MainApp.App is IDocViewApp)
            {
                appDocs = (MainApp.App as IDocViewApp).LoadFilesSynchronous(DocumentType.Results, filenames.ToArray());
            }

            //adding all the tests are unselected, so the first test has to be selected again
            TheTestService.UnselectAll();

            // Only documents whose results are a ResultsFileMercurySDT are sent, and only while
            // InstrumentType is DiscoveryDSC, the value this class's override returns.
            // populateSample is passed through to SendTestFromResultsFileToQueue.
            foreach (var appDoc in appDocs)
            {
                var results = appDoc as IResults;
                if (results != null)
                {
                    var resultsFileMercurySdt = results.Results as ResultsFileMercurySDT;
                    if (resultsFileMercurySdt != null)
                    {
                        if (InstrumentType == InstrumentType.DiscoveryDSC)
                        {
                            SendTestFromResultsFileToQueue(queue, resultsFileMercurySdt, populateSample);
                        }
                    }
                }
            }

            // Raised once after all tests are queued, not once per test.
            TheTestService.NotifyCurrent();

            // The prompt counts every loaded document, including any that were not SDT results and
            // so were not sent.
            if (appDocs.Count > 0)
            {
                // Each resource holds two '|'-separated texts. The first is used for a single
                // document and the second for several, formatted with the count. For example,
                // three documents select message[1] with 3 as the argument.
                string[] message;
                switch (queue)
                {
                    case MercuryTestStatus.DesignQueue:
                        {
                            message = Resources.SendProcedureToDesignView.Split('|');
                            break;
                        }

                    case MercuryTestStatus.RunQueue:
                        {
                            message = Resources.SendProcedureToRunningQueue.Split('|');
                            break;
                        }

                    default:
                        {
                            return;
                        }
                }

                // The last argument supplies the dialog's result from the registered modal-dialog
                // default-result provider. Answering Yes switches the document view to the
                // Experiments context.
                if (TAMessageBox.Show(MainApp.App.MainForm, Resources.SendHistoryTitle,
                    string.Format(appDocs.Count == 1 ? message[0] : message[1], appDocs.Count),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider>().InstrumentTriosMercurySDT_TriosMercurySdtInstrument_PromptSendHistory()) == DialogResult.Yes)
                {
                    if (MainApp.App is IDocViewApp)
                    {
                        (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                    }
                }
            }
        }

        /// <summary>
        /// Handles the history event.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="records">The records.</param>
        public override void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
        {
            // Collects each record's ItemPath, in record order, as the files to load.
            var filesFromHistory = new List<string>();
            foreach (var record in records)
            {
                filesFromHistory.Add(record.ItemPath);
            }

            bool handledHistoryEvent = false;
            // The four copy actions each map to a queue and to whether sample info is populated,
            // and the AndEditSample variants pass true. Any other action is left to the base
            // handler.
            switch (action)
            {
                case Actions.CopyToRunQueue:
                    {
                        HandleHistoryEvent(MercuryTestStatus.RunQueue, filesFromHistory, false);
                        handledHistoryEvent = true;
                        break;
                    }

                case Actions.CopyToRunQueueAndEditSample:
                    {
                        HandleHistoryEvent(MercuryTestStatus.RunQueue, filesFromHistory, true);
                        handledHistoryEvent = true;
                        break;
                    }

                case Actions.CopyToDesignQueue:
                    {
                        HandleHistoryEvent(MercuryTestStatus.DesignQueue, filesFromHistory, false);
                        handledHistoryEvent = true;
                        break;
                    }

                case Actions.CopyToDesignQueueAndEditSample:
                    {
                        HandleHistoryEvent(MercuryTestStatus.DesignQueue, filesFromHistory, true);
                        handledHistoryEvent = true;
                        break;
                    }
            }

            if (!handledHistoryEvent)
            {
                base.TheHistoryService_HistoryEvent(action, records);
            }
        }

        /// <summary>
        /// Gets the type of the instrument.
        /// </summary>
        public override InstrumentType InstrumentType
        {
            // HandleHistoryEvent compares against this value before sending tests to a queue.
            get { return InstrumentType.DiscoveryDSC; }
        }

        /// <summary>
        /// Overridden <See cref="CalroVex.Utils.IToolWindowProvider"/>
        /// </summary>
        /// <param name="key">Determines which tool window to create.</param>
        /// <returns>The tool window.</returns>
        public override IDockCntrl CreateToolWindow(string key)
        {
            IDockCntrl tw = null;
            // The real-time panel is created once, cached in _panel, and only while the instrument
            // is not offline. If it was never created, this key returns null. Each request resets
            // the cached panel's width, and any other key goes to the base class.
            if (key == nameof(MercuryRealTimePanel))
            {
                if (_panel == null && !InstAccess.offline)
                {
                    // The bootstrapper is cast to the SDT bootstrapper and then to the common one
                    // to reach the control panel that the new panel is given.
                    _panel = new MercuryRealTimePanel(((CalroVex.MercuryCommonBootstrapper.Bootstrapper)(Bootstrapper as CalroVex.MercurySdtBootstrapper.Bootstrapper)).ControlPanel)
                    {
                        InitialWidth = 275
                    };
                }

                _panel?.ResetWidth();
                tw = _panel;
            }
            else
            {
                tw = base.CreateToolWindow(key);
            }

            return tw;
        }

        /// <summary>
        /// Determines whether this instance [can create tool window] the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can create tool window] the specified key; otherwise, <c>false</c>.
        /// </returns>
        public override bool HandlesToolWindow(string key)
        {
            // Adds the real-time panel key to the keys the base class handles, matching the key
            // tested in CreateToolWindow.
            return base.HandlesToolWindow(key) || (key == nameof(MercuryRealTimePanel));
        }

        #endregion //end of methods
    }
}
