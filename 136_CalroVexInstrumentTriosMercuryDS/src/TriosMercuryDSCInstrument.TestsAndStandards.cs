/*
 * Supplies the DSC-specific behaviour of the TRIOS Mercury instrument: the signal lists offered to
 * the user, the test and mode lists, the default pan tray, the display strings for cooler,
 * heat-flow and exotherm settings, and the choice of the auto-calibration object that drives each
 * test in a sequence. ContinueSequence keeps one _autoCal instance alive across calls and replaces
 * it only when a test names a different calibration Guid, using CreateAutoCalFromProcedureType as
 * the factory. Connect queues camera setup on the UI thread, and CortexOnPropertyChanged later
 * starts or stops that same camera control. Heat capacity standards are loaded from and saved to
 * one binary file under the all-users instrument path, and they fall back to the defaults when
 * that file is missing or unreadable. History-service actions that send stored results back to the
 * instrument or queue are handled here, and any other action goes to the base class.
 */
using System.ComponentModel;
using System.IO;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using General;
    using MercuryDeviceSupport;
    using Utils;
    using CommonComponents.Analysis;
    using InstrumentMercuryDsc;
    using InstrumentMercuryDsc.Nodes;
    using InstrumentMercuryDsc.ProcedureClasses;
    using InstrumentMercuryDSC;
    using InstrumentMercuryTypesDsc;
    using InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using InstrumentMercuryTypesDsc.Actions.Commands.FEP;
    using MercuryCommonTestService;
    using MercuryCommonTestService.Model;
    using MercuryDSCTestService;
    using Mercury.General;
    using Mercury.General.AutoCalClasses;
    using AutoCalClasses;
    using CalroVex.Common.ResultsHandler;
    using CalroVex.Common.MercuryDeviceSupport;
    using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
    using CalroVex.Common.General;
    using System.Runtime.InteropServices;
    using Thermal.Mercury.InstrumentSupport;
    using Thermal.Mercury.InstrumentSupport.TrayAndPans;

    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, Utils.IToolWindowProvider, CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDataImportSupport, IHasAutoPilotEnvironmentSettings, CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrumentSupportsConnectedBalance, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Runs the base checks first and stops if they fail. It then makes sure _autoCal matches
        /// the test's calibration Guid before letting that object decide whether the sequence
        /// continues. The current _autoCal must already exist when the Guid is non-empty, because
        /// its Guid is read for the comparison.
        /// </summary>
        public override bool ContinueSequence(MercuryCommonTestService.ITest test)
        {
            if (!base.ContinueSequence(test))
                return false;

            // An empty Guid means the test has no calibration, so a do-nothing EmptyAutoCal is
            // installed. When the Guid equals the current one, the existing object is reused and
            // keeps its state from earlier tests in the sequence.
            if (test.AutoCalibrationGuid == Guid.Empty)
            {
                _autoCal = new EmptyAutoCal(TheExecutionService, test.AutoCalibrationGuid);
            }
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
            {
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
            }
            return _autoCal.ContinueSequence(test);
        }

        public override int TriosInstrumentProtocolVersion => 11;

        /// <summary>
        /// Builds a new empty DSC results file with fresh procedure, preamble and epilogue objects.
        /// </summary>
        public override CommonComponents.ResultsHandler.IResultsFile CreateExperiment()
        {
            var experiment = new ResultsFileMercuryDSC
            {
                InstrumentLayerProcedure = new DSCCmdSetProcedureAction(false),
                OriginalInstrumentLayerProcedure = new DSCCmdSetProcedureAction(false),
                ProcedurePreamble = new MercuryProcedurePreamble(false),
                ProcedureEpilogue = new MercuryProcedureEpilogue(),
            };
            // The preamble is blanked so the new experiment carries no file path, test name,
            // sample name or procedure name, and has test id 0, until a real test fills them in.
            experiment.ProcedurePreamble.AbsoluteFilePath = "";
            experiment.ProcedurePreamble.Test_Name = "";
            experiment.ProcedurePreamble.Test_SampleName = "";
            experiment.ProcedurePreamble.Test_ProcedureName = "";
            experiment.ProcedurePreamble.Test_Id = 0;
            return experiment;
        }

        public override IInstrumentItemBinaryWritable ProcedurePreamble
        {
            get { return _procedurePreamble; }
        }

        public override IInstrumentItemBinaryWritable ProcedureEpilogue
        {
            get { return _procedurePreamble; }
        }


        /// <summary>
        /// Builds the map from signal id to display text of signals the user may add. Any user
        /// level other than the exact string "Normal" gets every known DSC signal. Normal users get
        /// the Cortex's extended list, adjusted for cell type, heat-flow type and modulation.
        /// Either way, a signal is kept only when the signals service knows it for this instrument
        /// type.
        /// </summary>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            var allSignals = new Dictionary<int, string>();
            if (InstAccess.userLevel != "Normal")
            {
                // Each value here is a boxed enum, so its ToString gives the enum member name,
                // whereas the Normal-user path below uses the number itself as text. Ids 0 and 620
                // are always left out.
                foreach (var each in Enum.GetValues(typeof(DSCSignalIds)))
                {
                    if ((int)each == 0 || (int)each == 620)
                        continue;
                    if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, (int)each))
                        allSignals.Add((int)each, each.ToString());
                }
                return allSignals;
            }

            // The extended list from the Cortex is edited in place below, with entries removed for
            // a Standard cell and entries appended for heat-flow type and modulation.
            var extendedList = TheMercuryInstrument.Cortex.GetExtendedSignals();

            // can remove for standard cell
            if (((DSCFEPNode)TheMercuryInstrument.FEP).CellType == CellTypes.Standard)
            {
                // Each removal is guarded by Contains, and List.Remove drops only the first
                // matching entry.
                if (extendedList.Contains((int)DSCSignalIds.RawHeatFlow))
                    extendedList.Remove((int)DSCSignalIds.RawHeatFlow);
                if (extendedList.Contains((int)DSCSignalIds.RawHeatFlowExo))
                    extendedList.Remove((int)DSCSignalIds.RawHeatFlowExo);
                // 265 dH Standard Cp Time used by old software need to remove
                if (extendedList.Contains((int)DSCSignalIds.HeatCpTime))
                    extendedList.Remove((int)DSCSignalIds.HeatCpTime);
            }

            // Only single-sample instruments get the extra signals for their heat-flow type. T4
            // and T4P have their own lists, and every other type, T1 included, gets the T1 list.
            if (!(TheMercuryInstrument as DSCInstrument).IsMultiSample)
            {
                switch ((TheMercuryInstrument.Cortex as DSCCortexNode).HeatFlowType)
                {
                    case MercuryHeatFlowType.T4:
                        // AddRange does not skip ids already present, but duplicates do no harm
                        // because the final loop checks ContainsKey before adding.
                        extendedList.AddRange(SignalLists.ExtendedT4Signals);
                        break;
                    case MercuryHeatFlowType.T4P:
                        extendedList.AddRange(SignalLists.ExtendedT4PSignals);
                        break;
                    default:
                        extendedList.AddRange(SignalLists.ExtendedT1Signals);
                        break;
                }
            }

            // Modulated runs add the modulated extras, skipping ids already in the list.
            // Multi-sample instruments also add their own modulated set on top of that.
            if (modulated)
            {
                foreach (var signal in SignalLists.ModulatedExtendedSignals.Where(signal => !extendedList.Contains(signal)))
                {
                    extendedList.Add(signal);
                }
                if ((TheMercuryInstrument as DSCInstrument).IsMultiSample)
                {
                    foreach (var signal in SignalLists.MsModulatedExtendedSignals.Where(signal => !extendedList.Contains(signal)))
                    {
                        extendedList.Add(signal);
                    }
                }
            }

            // Final filter: an id survives only if the signals service knows it for this
            // instrument type, and each id is added once. The display value is the id written as a
            // decimal number, for example 265 becomes "265".
            foreach (var each in extendedList)
            {
                if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, each))
                    if (!allSignals.ContainsKey(each))
                        allSignals.Add(each, each.ToString());
            }
            return allSignals;
        }

        public override List<int> AllKnownSignals()
        {
            // Lists every signal id the signals service holds for this instrument type, with no
            // user-level or cell-type filtering.
            return _theSignalsService.Keys(TheMercuryInstrument.GetInstrumentType).ToList();
        }

        public override List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
        {
            return TemperatureStandardsList;
        }

        public override List<MercuryHeatCpStandard> GetHeatCpStandards()
        {
            return HeatCpStandardsList;
        }

        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.AnalyzerHighPerf)
        {
            // On a T1 heat flow cell, a request for the Calibration mode is answered with the
            // T1Calibration list, so callers asking for calibration tests on T1 receive that set.
            if (testMode == MercuryTestMode.Calibration && ((IDSCCortexNode)TheMercuryInstrument.Cortex).HeatFlowType == MercuryHeatFlowType.T1)
            {
                return DscTestTypes.GetFilteredList(MercuryTestMode.T1Calibration, userLevel);
            }

            // Every mode other than Calibration, and Calibration on a T4 or T4P cell, is filtered
            // by the requested mode and user level unchanged.
            return DscTestTypes.GetFilteredList(testMode, userLevel);
        }

        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            // Returns every DSC test type with no mode or user-level filter, unlike the overload
            // above.
            return DscTestTypes.GetAllTypes();
        }

        public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.AnalyzerHighPerf)
        {
            // The modes offered depend on both the user level and the Cortex's heat-flow type.
            return DscTestModes.GetModeList(userLevel, ((IDSCInstrument)TheMercuryInstrument).DscCortex.HeatFlowType);
        }


        public override string GetTestTypeName(MercuryProcedureType testType)
        {
            return DscTestTypes.GetName(testType);
        }

        public override void Connected(InstrumentConnectionState state)
        {
            base.Connected(state);
        }

        /// <summary>
        /// The connection result comes from the base class and is returned at once. The camera
        /// setup is only queued with BeginInvokeForUI, so it may run after this method has
        /// returned.
        /// </summary>
        public override bool Connect()
        {
            bool connResult = base.Connect();
            App.BeginInvokeForUI(new MethodInvoker(() =>
            {
                // Only T1Dsc instruments get a camera control and panel. On other types both
                // fields stay as they were, which is why later uses check them for null.
                if (TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.T1Dsc)
                {
                    IPreferences prefs = App.Prefs;

                    prefs.SetUserSetting("ExclusiveOpen", "No");
                    var lastCamera = (string)prefs.GetUserSetting("CameraName");
                    // A missing resolution setting becomes -1, and a missing camera name stays
                    // null, when the control is built.
                    var lastResolution = ((int?)prefs.GetUserSetting("CameraResolutionIndex")) ?? -1;
                    // If the Cortex reports the camera as enabled, the last camera and resolution
                    // are reused. Otherwise the live view is collapsed and the control is built
                    // with no camera (null, -1), so a panel exists in both cases.
                    if ((TheMercuryInstrument.Cortex as IDSCCortexNode).CameraEnabled)
                    {
                        _videoCaptureControlEx = new CalroVex.VideoCapture.VideoCaptureControlEx(lastCamera, lastResolution);
                        _cameraForm = new CameraPanel(_videoCaptureControlEx);
                    }
                    else
                    {
                        prefs.SetUserSetting("CollapseLiveView", "Yes");
                        _videoCaptureControlEx = new CalroVex.VideoCapture.VideoCaptureControlEx(null, -1);
                        _cameraForm = new CameraPanel(_videoCaptureControlEx);
                    }
                }
            }));
            return connResult;
        }

        /// <summary>
        /// Lets the base handle the change, then reacts only to CameraEnabled by selecting a camera
        /// or stopping capture. The null-conditional calls cover the time before Connect's UI
        /// callback has run, and instruments that never create a control.
        /// </summary>
        protected override void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.CortexOnPropertyChanged(sender, args);
            if (args.PropertyName == "CameraEnabled")
            {
                if ((TheMercuryInstrument.Cortex as IDSCCortexNode).CameraEnabled)
                {
                    _videoCaptureControlEx?.SelectCamera();
                }
                else
                {
                    _videoCaptureControlEx?.Stop();
                }
            }
        }

        /// <summary>
        /// Reads the cooler type straight from the FEP node each time, which must be a DSCFEPNode
        /// or the cast throws.
        /// </summary>
        public MercuryCoolerTypeEnum CoolerType => ((DSCFEPNode)TheMercuryInstrument.FEP).CoolerType;

        /// <summary>
        /// Maps a cooler type to its localized display name. Any value not listed, including values
        /// added to the enum later, shows the Unknown text.
        /// </summary>
        public string CoolerTypeEnumToUserString(MercuryCoolerTypeEnum value)
        {
            switch (value)
            {
                case MercuryCoolerTypeEnum.FinnedCooler:
                    return CalroVex.ThermalResources.Properties.Resources.FinnedAirCooler;
                case MercuryCoolerTypeEnum.RCS90:
                    return CalroVex.ThermalResources.Properties.Resources.RCS90;
                case MercuryCoolerTypeEnum.RCS40:
                    return CalroVex.ThermalResources.Properties.Resources.RCS40;
                case MercuryCoolerTypeEnum.LNPCooler:
                    return CalroVex.ThermalResources.Properties.Resources.LNPCooler;
                case MercuryCoolerTypeEnum.Quench:
                    return CalroVex.ThermalResources.Properties.Resources.QuenchCooler;
                case MercuryCoolerTypeEnum.RCS120:
                    return CalroVex.ThermalResources.Properties.Resources.RCS120;
                case MercuryCoolerTypeEnum.RCS80L:
                    return CalroVex.ThermalResources.Properties.Resources.RCS_80L;
                case MercuryCoolerTypeEnum.CC_FAC:
                    return CalroVex.ThermalResources.Properties.Resources.CC_FAC;
                default:
                    return CalroVex.ThermalResources.Properties.Resources.Unknown;
            }
        }

        /// <summary>
        /// Read live from the Cortex, which must implement IDSCCortexNode.
        /// </summary>
        public MercuryExothermDirectionEnum ExoDirection => ((IDSCCortexNode)TheMercuryInstrument.Cortex).ExothermDirection;

        /// <summary>
        /// Converts the exotherm direction to localized text. Anything other than Down or Up is
        /// shown as unset.
        /// </summary>
        public static string ExoDirectionAsDisplayText(MercuryExothermDirectionEnum direction)
        {
            switch (direction)
            {
                case MercuryExothermDirectionEnum.ExothermDown:
                    return CalroVex.ThermalResources.Properties.Resources.ExoDirectionDown;
                case MercuryExothermDirectionEnum.ExothermUp:
                    return CalroVex.ThermalResources.Properties.Resources.ExoDirectionUp;
                default:
                    return CalroVex.ThermalResources.Properties.Resources.ExoDirectionUnset;
            }
        }

        /// <summary>
        /// False when the instrument has no autosampler object, otherwise whatever that autosampler
        /// reports.
        /// </summary>
        private bool AutoSamplerAvailable
        {
            get 
            {
                var autoSampler = TheMercuryInstrument.AutoSampler;
                if (autoSampler == null) return false;

                return autoSampler.IsAvailable;
            }
        }

        /// <summary>
        /// Scripting callers receive availability as the text "1" or "0" rather than a boolean.
        /// </summary>
        public static string AutoSamplerAvailableAsScriptingReturnValue(bool available)
        {
            return available ? "1" : "0";
        }

        /// <summary>
        /// Converts the heat-flow type to display text. T4PIsoconversional has no resource of its
        /// own, so it reuses the T4P text with "X" appended. Unlisted values show Unknown.
        /// </summary>
        public string HeatFlowEnumToUserString(MercuryHeatFlowType value)
        {
            switch (value)
            {
                case MercuryHeatFlowType.T1:
                    return CalroVex.ThermalResources.Properties.Resources.HeatFlowT1;
                case MercuryHeatFlowType.T4:
                    return CalroVex.ThermalResources.Properties.Resources.HeatFlowT4;
                case MercuryHeatFlowType.T4P:
                    return CalroVex.ThermalResources.Properties.Resources.HeatFlowT4P;
                case MercuryHeatFlowType.T4PIsoconversional:
                    return CalroVex.ThermalResources.Properties.Resources.HeatFlowT4P + "X";
                default:
                    return CalroVex.ThermalResources.Properties.Resources.Unknown;
            }
        }


        /// <summary>
        /// Builds the 56-entry default tray in a fixed order. First come two pan-number-0 entries
        /// of Unknown type, for the sample and reference sensors at the FEP. Next are 49 sample
        /// positions numbered 1 to 49, then 5 reference positions numbered 50 to 54. The numbered
        /// positions take the instrument's default pan type, which is fetched again for each entry,
        /// and all masses start at 0.
        /// </summary>
        public override List<IThermalPan> GetDefaultTray()
        {
            var defaultTray = new List<IThermalPan>();
            defaultTray.Add(new ThermalPan(0, MercuryPanTypesEnum.Unknown, MercurySensorLocation.SampleAtFEP, 0, 0));
            defaultTray.Add(new ThermalPan(0, MercuryPanTypesEnum.Unknown, MercurySensorLocation.ReferenceAtFEP, 0, 0));

            for (int i = 1; i <= 49; i++)
            {
                defaultTray.Add(new ThermalPan(i, _theMercuryInstrument.GetDefaultPanType().PanType, MercurySensorLocation.SampleAtFEP, 0, 0));
            }

            for (int i = 50; i <= 54; i++)
            {
                defaultTray.Add(new ThermalPan(i, _theMercuryInstrument.GetDefaultPanType().PanType, MercurySensorLocation.ReferenceAtFEP, 0, 0));
            }
            return defaultTray;
        }
        #region AutoCal
        /// <summary>
        /// Factory used by ContinueSequence to pick the calibration object for a procedure type.
        /// Tzero and temperature procedures go through the virtual GetTzeroAutoCal and
        /// GetTempAutoCal, so a derived class can substitute its own. AutoInHouseCalibration builds
        /// a TZeroAutoCal directly and does not pass through that override. TestApparatus and every
        /// unlisted type get an EmptyAutoCal.
        /// </summary>
        protected override IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
        {
            switch (procedureType)
            {
                case MercuryProcedureType.CalibrationT1:
                    return new T1AutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                case MercuryProcedureType.AutoInHouseCalibration:
                    return new TZeroAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                case MercuryProcedureType.Tzcal1:
                case MercuryProcedureType.TriosAutoTzero:
                case MercuryProcedureType.CalibrationTzero:
                    return GetTzeroAutoCal(guid);
                case MercuryProcedureType.TCal1:
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.LowTempCal:
                case MercuryProcedureType.HightTempCal:
                    return GetTempAutoCal(guid);
                case MercuryProcedureType.TestApparatus:
                    return new EmptyAutoCal(TheExecutionService, guid);
                case MercuryProcedureType.CalibrationStdHeatCapacity:
                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    return new HeatCapacityAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                case MercuryProcedureType.MfgStabilization:
                    return new StabilityAutoCal(_theMercuryInstrument, TheExecutionService, guid);
                default:
                    return new EmptyAutoCal(TheExecutionService, guid);
            }
        }

        protected virtual IAutoCalInterface GetTempAutoCal(Guid guid)
        {
            return new TempAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
        }

        /// <summary>
        /// Resets only the reference-pan data of a test: number 0 on both the test and the pan,
        /// zero pan and sample mass, and the default pan type. The cast throws if the test is not
        /// an IDscTest.
        /// </summary>
        protected override void ClearTestsSampleInfo(ITest test)
        {
            var dscTest = (IDscTest)test;
            dscTest.ReferencePanNumber = 0;
            dscTest.ReferencePan.PanNumber = 0;
            dscTest.ReferencePan.PanMass.DoubleValue = 0;
            dscTest.ReferencePan.SampleMass.DoubleValue = 0;
            dscTest.ReferencePan.PanType = TheMercuryInstrument.GetDefaultPanType().PanType;
        }

        protected virtual IAutoCalInterface GetTzeroAutoCal(Guid guid)
        {
            return new TZeroAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
        }

        #endregion AutoCal

        protected override IThermalPan CreateThermalPan()
        {
            return new ThermalPan();
        }

        /// <summary>
        /// CTE standards belong to expansion measurements, which a DSC does not make.
        /// </summary>
        public override List<MercuryCTEStandard> CTEStandardList
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException whenever it is read, just as CTEStandardList does.
        /// </summary>
        public override List<MercuryCTEStandard> DefaultCTEStandards => throw new NotSupportedException();

        #region HeatCpStandards

        /// <summary>
        /// Reads the heat capacity standards file, which holds an Int32 count followed by that many
        /// records in MercuryHeatCpStandard binary form. A successful read also stores the list in
        /// HeatCpStandardsList. A missing file, or any exception while reading, returns a copy of
        /// DefaultHeatCpStandards and leaves HeatCpStandardsList untouched. Standards read before
        /// an exception are thrown away.
        /// </summary>
        private List<MercuryHeatCpStandard> GetHeatCpStandardsList()
        {
            var heatCpStandardList = new List<MercuryHeatCpStandard>();
            if (File.Exists(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HeatCpStandards.std"))
            {
                try
                {
                    using (FileStream fs = new FileStream(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HeatCpStandards.std", FileMode.Open, FileAccess.Read))
                    {
                        BinaryReader reader = new BinaryReader(fs);
                        int numberOfStandards = reader.ReadInt32();
                        for (int i = 0; i < numberOfStandards; i++)
                        {
                            MercuryHeatCpStandard heatCpStandard = new MercuryHeatCpStandard();
                            heatCpStandard.ReadFromBinary(reader, 0);
                            heatCpStandardList.Add(heatCpStandard);
                        }
                        reader.Close();
                        fs.Close();
                    }
                    HeatCpStandardsList = heatCpStandardList;
                    return heatCpStandardList;
                }
                catch (Exception)
                {
                    // Reports the failure without a dialog and carries on to the default list
                    // below, so callers never see the exception.
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.ShowSupportError,
                                    1174,
                                    CalroVex.ThermalResources.Properties.Resources.FailedToLoadTempStandards, null);
                }
            }
            heatCpStandardList = new List<MercuryHeatCpStandard>(DefaultHeatCpStandards);
            return heatCpStandardList;
        }

        /// <summary>
        /// Writes HeatCpStandardsList in the same layout that GetHeatCpStandardsList reads: the
        /// count, then each standard in list order. CreateDirectory does nothing when the folder
        /// already exists, and File.Create replaces any older file. Any exception is reported
        /// without a dialog and makes the method return false.
        /// </summary>
        public bool SaveHeatCpStandardTableToFile()
        {
            bool result = true;
            try
            {
                Directory.CreateDirectory(TheApplicationService.AllUsersInstrumentPath + "\\Misc");
                using (FileStream fs = File.Create(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HeatCpStandards.std"))
                {
                    BinaryWriter writer = new BinaryWriter(fs);

                    writer.Write(HeatCpStandardsList.Count);
                    foreach (MercuryHeatCpStandard heatCpStandard in HeatCpStandardsList)
                    {
                        heatCpStandard.WriteToBinary(writer, 0);
                    }
                    writer.Close();
                    fs.Close();
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.ShowSupportError,
                                   1176,
                                   string.Format(CalroVex.ThermalResources.Properties.Resources.FailedToSaveHeatCpStandards, TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HeatCpStandards.std"), null);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Handle history events from other nodes as we are interested in sending the procedure associated with the result
        /// </summary>
        private void HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
        {
            // Only the design view (Current) and the running queue (Queued) are valid targets, and
            // any other status returns before anything is loaded.
            if (queue != MercuryTestStatus.Current && queue != MercuryTestStatus.Queued)
            {
                //Abort
                return;
            }
            var allChildren = new List<Utils.IAppDoc>();
            // Files are loaded only when the application is a document-view app. Otherwise the
            // list stays empty, so nothing is sent, although the tests are still unselected and
            // NotifyCurrent still runs.
            if (App is Utils.IDocViewApp)
            {
                allChildren = (App as Utils.IDocViewApp).LoadFilesSynchronous(Utils.DocumentType.TriosMercuryData, filenames.ToArray());
            }

            TheTestService.UnselectAll();
            // Only loaded documents whose results are a DSC results file are sent, and any other
            // document is skipped.
            foreach (var app in allChildren)
            {
                var results = app as CommonComponents.ResultsHandler.IResults;
                if (results != null)
                {
                    var resultFile = results.Results as ResultsFileMercuryDSC;
                    if (resultFile != null)
                    {
                        SendTestFromResultsFileToQueue(queue, resultFile, populateSample);
                    }
                }
            }
            TheTestService.NotifyCurrent();

            // The prompt appears only if at least one file loaded. Each resource string holds a
            // singular and a plural message separated by '|', and the count fills the placeholder,
            // so three files use the second part with 3.
            if(allChildren.Count > 0)
            {
                string[] fileToQueueCompleteStrings;
                switch (queue)
                {
                    case MercuryTestStatus.Current:
                        fileToQueueCompleteStrings = CalroVex.ThermalResources.Properties.Resources.SendProcedureToDesignView.Split('|');
                        break;
                    case MercuryTestStatus.Queued:
                        fileToQueueCompleteStrings = CalroVex.ThermalResources.Properties.Resources.SendProcedureToRunningQueue.Split('|');
                        break;
                    default:
                        return;
                }
                // The last argument supplies the default answer for the modal dialog through the
                // dialog sentinel's result provider. A Yes answer switches the document view to
                // the Experiments context.
                if (TAMessageBox.Show(App.MainForm,
                    CalroVex.ThermalResources.Properties.Resources.SendHistoryTitle,
                    string.Format(allChildren.Count == 1 ? fileToQueueCompleteStrings[0] : fileToQueueCompleteStrings[1], allChildren.Count),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information,
                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider>().InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptSendHistory()) == DialogResult.Yes)
                {
                    if (App is Utils.IDocViewApp)
                    {
                        (App as Utils.IDocViewApp).CurrentContext = "Experiments";
                    }
                }
            }
        }

        /// <summary>
        /// Collects the item path of each record in order, then maps the four send actions onto a
        /// target queue and a flag saying whether sample information is sent too. Any other action
        /// is passed to the base class unchanged.
        /// </summary>
        public override void TheHistoryService_HistoryEvent(MercuryCommonHistoryService.Actions action, List<MercuryCommonHistoryService.Record> records)
        {
            List<string> filenames = new List<string>();
            foreach (var record in records)
            {
                filenames.Add(record.ItemPath);
            }

            bool handled = false;
            switch (action)
            {
                case MercuryCommonHistoryService.Actions.SendToRunningQueueAndOpen:
                    HandleHistoryEvent(MercuryTestStatus.Queued, filenames, false);
                    handled = true;
                    break;
                case MercuryCommonHistoryService.Actions.SendToRunningQueueAndOpenWithSample:
                    HandleHistoryEvent(MercuryTestStatus.Queued, filenames, true);
                    handled = true;
                    break;
                case MercuryCommonHistoryService.Actions.SendToInstrumentAndOpen:
                    HandleHistoryEvent(MercuryTestStatus.Current, filenames, false);
                    handled = true;
                    break;
                case MercuryCommonHistoryService.Actions.SendToInstrumentAndOpenWithSample:
                    HandleHistoryEvent(MercuryTestStatus.Current, filenames, true);
                    handled = true;
                    break;
            }
            if (!handled)
                base.TheHistoryService_HistoryEvent(action, records);
        }

        /// <summary>
        /// Returns an empty list for every user level.
        /// </summary>
        public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel)
        {
            return new List<int>();
        }
        #endregion HeatCpStandards
    }

}
