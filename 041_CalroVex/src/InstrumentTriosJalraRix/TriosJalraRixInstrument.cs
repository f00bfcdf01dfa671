/*
 * Adapts the JalraRix high-pressure TGA instrument to the shared Mercury instrument framework,
 * supplying model-specific signals, test lists, temperature standards, results files, calibration
 * summaries, menus and tool windows. The static constructor registers analysis transformations
 * once. The instance constructor installs a bootstrapper and fills the signal-to-variable map for
 * the connected model. While the instrument is connected, ProcessRecord decodes incoming records
 * into weight scalars on the current results file. ProcedureEnd and SequenceEnd keep and then
 * clear the last run's results file and standard. A status-bar handler and the menu hooks read
 * furnace, temperature and pressure state from the shared Mercury instrument object, which is
 * created lazily on first access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonServiceLocator;
using Prism.Regions;
using Prism.Unity;
using CalroVex.AppCommonContainer;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.General;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentJalraRix;
using CalroVex.InstrumentJalraRix.Nodes;
using IRuboTgaCortex = CalroVex.InstrumentRuboTGA.Nodes.IRuboTgaCortex;
using CalroVex.InstrumentRuboTGA.ProcedureClasses;
using CalroVex.InstrumentGartanorTypesTga;
using TgaTestModes = CalroVex.InstrumentGartanorTypesTga.TgaTestModes;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using TGACmdSetProcedureAction = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGACmdSetProcedureAction;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using MainApp = CalroVex.Utils.MainApp;
using MainAppNotify = CalroVex.Utils.MainAppNotify;
using UserLevel = CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel;
using JalraRixSignalToVariableDictionary = CalroVex.InstrumentTriosRuboTGA.RuboTGASignalToVariableDictionary;
using MercuryGartanorTemperatureStandard = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRuboTemperatureStandard;
using GartanorTempCalData = CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga.RuboTempCalData;
using GartanorCmdGetTemperatureCalibrationPolynomialResponse = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationPolynomialResponse;

namespace CalroVex.InstrumentTriosJalraRix
{
    /// <summary>
    /// Ties the JalraRix TGA to the common TRIOS Mercury base and also implements the data-import
    /// contract. Most members either override a base hook with a model-specific answer or turn one
    /// off with an empty body or a fixed result.
    /// </summary>
    public class TriosJalraRixInstrument : TriosMercuryCommonInstrument, IInstrumentDataImportSupport
    {
        /// <summary>
        /// These display names are returned by InstrumentTypeName. The 750 and 75 names use new to
        /// hide same-named static fields on the base type, so code that reads them through the base
        /// type gets the base values.
        /// </summary>
        public static string InstrumentTypeNameHPTGA7500 = "HP-TGA7500";
        public static new string InstrumentTypeNameHPTGA750 = "HP-TGA750";
        public static new string InstrumentTypeNameHPTGA75 = "HP-TGA75";

        /// <summary>
        /// Both limits are compared with a strict greater-than in the status-bar handler, so a
        /// reading of exactly 40 or exactly 2.5 raises no warning.
        /// </summary>
        private const double TemperatureLimit = 40d;
        private const double PressureLimit = 2.5;

        /// <summary>
        /// Resolved from the service locator in the constructor. ExtraSignalList and
        /// AllKnownSignals use it to look up which signal ids exist for this instrument type.
        /// </summary>
        private ISignalsService _signalsService;

        /// <summary>
        /// Runs once per process, before the first use of the type. It makes sure the common
        /// thermal variables are loaded and then registers the temperature-calibration,
        /// add-temperature and weight-subtraction transformations with the shared analysis manager.
        /// </summary>
        static TriosJalraRixInstrument()
        {
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            AnalysisManager.Instance.RegisterTransformation(new CalroVex.InstrumentTriosRuboTGA.CalibrationTransforms.RuboTempCalSetTransformationTga());

            AnalysisManager.Instance.RegisterTransformation(new ThermalCommon.Transformations.AddTGATemperatureTransformation());
            AnalysisManager.Instance.RegisterTransformation(new CalroVex.InstrumentTriosRuboTGA.CalibrationTransforms.RuboWeightSubtractionTransformation());

        }

        public TriosJalraRixInstrument(IUIHandler uiHandler, INST_ACCESS instAccess):base(uiHandler, instAccess)
        {

            // Replaces the process-wide bootstrapper singleton with one bound to this instance. If
            // a second instance is constructed, the singleton points at the later one.
            BootstrapperSingleton.TheBootstrapper = new JalraRixBootstrapper.Bootstrapper(this);

            _signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();

            // Fills the shared signal-to-variable map for this model. Tga7500 and Tga750 get their
            // own tables, and any other model value falls through to the 75 table.
            if (Model == InstrumentModels.Tga7500)
            {
                JalraRixSignalToVariableDictionary.PopulateSignalToVariableDictionary7500();
            }
            else if (Model == InstrumentModels.Tga750)
            {
                JalraRixSignalToVariableDictionary.PopulateSignalToVariableDictionary750();
            }
            else
            {
                JalraRixSignalToVariableDictionary.PopulateSignalToVariableDictionary75();
            }
        }

        /// <summary>
        /// Created on the first request for the real-time tool window and reused after that. It
        /// stays null while the instrument is accessed offline.
        /// </summary>
        MercuryRealTimePanel _panel = null;


        /// <summary>
        /// Adds a furnace-interlock warning to the status bar on top of the base items. The handler
        /// runs on every cortex property change but acts only when the changed property is
        /// CurrentTemperature.
        /// </summary>
        protected override void StatusBarAdditions()
        {
            base.StatusBarAdditions();
            this.TheMercuryInstrument.Cortex.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "CurrentTemperature")
                {
                    // The temperature and pressure enum values are one-based positions in the
                    // signal list, so one is subtracted to index it. An enum value of 3 reads
                    // SignalList[2].
                    float temp = (this.TheMercuryInstrument.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[TheMercuryInstrument.GetTemperatureEnum() - 1];
                    float pressure = (this.TheMercuryInstrument.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[(TheMercuryInstrument as JalraRixInstrument).GetPressureEnum() - 1];

                    // The warning is computed only while the Offline progress flag is set. In any
                    // other mode the text and the status-bar item are left exactly as they were.
                    if (this.TheMercuryInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Offline))
                    {
                        _warningText = string.Empty;

                        // Worked cases: temperature 45 with pressure 3 gives the combined message;
                        // 45 with 1 gives the temperature message; 30 with 3 gives the pressure
                        // message; 30 with 1 leaves the text empty, and the item is removed below.
                        if (temp > TemperatureLimit && pressure > PressureLimit)
                        {
                            _warningText = Resources.FurnaceCannotOpenTempPressure;
                        }
                        else if (temp > TemperatureLimit)
                        {
                            _warningText = Resources.FurnaceCannotOpenTemperature;
                        }
                        else if (pressure > PressureLimit)
                        {
                            _warningText = Resources.FurnaceCannotOpenPressure;
                        }

                        if (_warningText != string.Empty)
                        {
                            // The label and its context menu are built only once. Later warnings
                            // change only _warningText, which OnWarningClick reads when it is
                            // clicked, so the popup always shows the latest text.
                            if (item == null)
                            {
                                item = (MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                                item.Image = CalroVex.ThermalResources.Properties.Resources.warning1;
                                item.Text = Resources.Warning;
                                item.Visible = true;
                                item.Add(StatusBarPosition.Right);

                                MenuItem warningItem = new MenuItem(string.Format("{0}...", Resources.ShowErrors));
                                warningItem.Click += OnWarningClick;

                                System.Windows.Forms.ContextMenu cMenu = new System.Windows.Forms.ContextMenu(new MenuItem[] { warningItem });

                                item.ContextMenu = cMenu;
                            }
                        }
                        else
                        {
                            if (item != null)
                            {
                                item.Remove();
                                item = null;
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Written by the status-bar handler and read by OnWarningClick; empty means no furnace
        /// interlock warning is active.
        /// </summary>
        private string _warningText = "";
        /// <summary>
        /// The status-bar warning label. It is null whenever no warning is shown, and the handler
        /// uses that null check to decide whether to create or remove it.
        /// </summary>
        private IStatusBarLabel item;
        /// <summary>
        /// Shows the current warning text in a double-width list window that stays on top and
        /// closes as soon as it loses focus.
        /// </summary>
        private void OnWarningClick(object o, EventArgs eventArgs)
        {
            Form newForm = new Form();

            // the window closes when it loses focus.
            newForm.Deactivate += (sender, args) =>
            {
                newForm.Close();
            };

            Size newSize = newForm.Size;
            newSize.Width *= 2;
            newForm.Size = newSize;

            // The window is already built when this check runs, but it is shown only when the
            // sender is a menu item, as it is for the context-menu click wired up in the
            // status-bar handler.
            if (!(o is MenuItem))
                return;

            newForm.Text = "Caution!";
            ListBox warningList = new ListBox();
            warningList.Dock = DockStyle.Fill;
            warningList.Items.Add(_warningText);
            newForm.Controls.Add(warningList);

            newForm.StartPosition = FormStartPosition.CenterScreen;
            newForm.Show();
            // TopMost is set after Show, so the already visible window is raised above the others.
            newForm.TopMost = true;
        }

        /// <summary>
        /// Picks the display name. When online, the cortex model decides; when offline, the
        /// InstAccess type string decides. Anything that matches neither the 750 nor the 7500
        /// checks is reported as the 75 model, so an offline type of "HPTGA7500" gives the 7500
        /// name and an unknown string gives the 75 name.
        /// </summary>
        public override string InstrumentTypeName
        {
            get
            {
                if ((TheMercuryInstrument.Cortex.Model == MercuryInstrumentModels.Tga750) || (!TheMercuryInstrument.Cortex.IsOnline && InstAccess.type == "HPTGA750"))
                {
                    return InstrumentTypeNameHPTGA750;
                }
                else if ((TheMercuryInstrument.Cortex.Model == MercuryInstrumentModels.Tga7500) || (!TheMercuryInstrument.Cortex.IsOnline && InstAccess.type == "HPTGA7500"))
                {
                    return InstrumentTypeNameHPTGA7500;
                }
                else
                {
                    return InstrumentTypeNameHPTGA75;
                }
            }
        }


        public override IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                // Lazy creation: the field is assigned before InitializeSyslog runs, so any read
                // of this property during that call gets the new object instead of building a
                // second one. The logger is attached last.
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new JalraRixInstrument();
                    InitializeSyslog();

                    this._theMercuryInstrument.Log = new MercuryLogger();
                }

                return _theMercuryInstrument;
            }
        }

        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory
        {
            get
            {
                return JalraRixInstrumentItemSegmentFactory.Instance;
            }
        }


        /// <summary>
        /// Null until TemperatureStandardsList first loads it from disk or defaults. The setter can
        /// also assign it directly.
        /// </summary>
        List<MercuryTemperatureKCellStandard> _temperatureStandardList = null;
        public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
        {
            get
            {
                // Loads the list only on first read and copies the same list reference into the
                // test service, so both see the same standards. The setter pushes its value to the
                // test service too, to keep them in step.
                if (this._temperatureStandardList == null)
                {
                    this._temperatureStandardList = GetTemperatureStandardsList();
                    TheTestService.TemperatureStandardList = this._temperatureStandardList;
                }

                return this._temperatureStandardList;
            }
            set
            {
                this._temperatureStandardList = value;
                this.TheTestService.TemperatureStandardList = value;
            }
        }

        /// <summary>
        /// Builds the temperature standards list. If TemperatureStandards.std exists under the
        /// all-users instrument path, it is read and then topped up from the defaults; if the file
        /// is missing or any read step throws, the factory defaults alone are returned.
        /// </summary>
        protected override List<MercuryTemperatureKCellStandard> GetTemperatureStandardsList()
        {
            List<MercuryTemperatureKCellStandard> tempList = new List<MercuryTemperatureKCellStandard>();

            if (File.Exists(TheApplicationService.AllUsersInstrumentPath + @"\Misc\TemperatureStandards.std"))
            {
                try
                {
                    using (FileStream stream = new FileStream(TheApplicationService.AllUsersInstrumentPath + @"\Misc\TemperatureStandards.std", FileMode.Open, FileAccess.Read))
                    {
                        BinaryReader reader = new BinaryReader(stream);

                        // File layout: a 32-bit record count, then that many standards. Each
                        // record is decoded by the standard type itself using the instrument's
                        // protocol version, so the file must match the version in use.
                        int count = reader.ReadInt32();

                        for (int cnt = 0; cnt < count; cnt++)
                        {
                            MercuryGartanorTemperatureStandard std = new MercuryGartanorTemperatureStandard();
                            std.ReadFromBinary(reader, TheMercuryInstrument.InstrumentProtocolVersion);
                            tempList.Add(std);
                        }

                        reader.Close();
                        stream.Close();
                    }

                    // go through the defaultstandards and see if they match any saved in TemperatureStandards.std  if they don't add them in.
                    foreach (MercuryGartanorTemperatureStandard std in this.DefaultTemperatureKCellStandards.Where(item => tempList.All(x => x.Standard != item.Standard)))
                    {
                        tempList.Add(std);
                    }

                    // For a TMATestExpress instrument without DTA, only Curie standards are kept,
                    // which trims both file entries and added defaults.
                    if (!this.TheMercuryInstrument.Cortex.IsDtaEnabled && this.TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.TMATestExpress)
                    {
                        // remove non curie values
                        tempList.RemoveAll(x => !x.IsCurie);
                    }

                    return tempList;
                }
                catch (Exception)
                {
                    // Any failure while reading drops the partly read list. A notification is
                    // raised without a dialog, and control falls through to the factory defaults
                    // below.
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Standard, 1174, Resources.FailedToLoadTempStandards);
                }
            }

            //default to the factory defaults stored in the instrument object
            tempList = new List<MercuryTemperatureKCellStandard>(this.DefaultTemperatureKCellStandards);
            return tempList;
        }

        /// <summary>
        /// CTE standards belong to expansion measurements, which this instrument does not make.
        /// </summary>
        public override List<MercuryCTEStandard> CTEStandardList
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Reading the default CTE list throws as well, matching CTEStandardList above.
        /// </summary>
        public override List<MercuryCTEStandard> DefaultCTEStandards => throw new NotSupportedException();

        /// <summary>
        /// Builds a fresh list on every read, so callers can change it without touching the static
        /// default table. Each entry is cast to the Gartanor standard type, so the table must hold
        /// only that type.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
        {
            get
            {
                List<MercuryTemperatureKCellStandard> defaultStds = new List<MercuryTemperatureKCellStandard>();
                foreach (MercuryGartanorTemperatureStandard std in MercuryGartanorTemperatureStandard.DefaultRuboTempCal)
                    defaultStds.Add(std);

                return defaultStds;
            }
        }

        public override IInstrumentItemBinaryWritable ProcedurePreamble
        {
            get
            {
                return _procedurePreamble;
            }
        }
        public override IInstrumentItemBinaryWritable ProcedureEpilogue
        {
            get
            {
                return _procedurePreamble;
            }
        }

        /// <summary>
        /// Drops the results file and standard that ProcedureEnd kept, so the next sequence starts
        /// with no previous run. The base is not called.
        /// </summary>
        public override void SequenceEnd(ITest test)
        {
            _previousResultsFile = null;
            _previousResultsStandard = null;
        }

        /// <summary>
        /// This instrument reports a TRIOS protocol version of 0, whatever the connected hardware
        /// reports.
        /// </summary>
        public override int TriosInstrumentProtocolVersion
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns signal ids with display names for signal pickers. Non-Normal user levels get the
        /// enum names straight from JalraRixSignalIds. Normal users get numeric ids from the
        /// extended list, filtered against the signals service.
        /// </summary>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            Dictionary<int, string> tempList = new Dictionary<int, string>();

            // For a Tga7500 at any non-Normal level, every JalraRixSignalIds value except None is
            // offered, including the dual-pan and A-side temperature signals.
            if (InstAccess.userLevel != "Normal" && Model == InstrumentModels.Tga7500)
            {
                foreach (JalraRixSignalIds id in Enum.GetValues(typeof(JalraRixSignalIds)))
                {
                    if (id != JalraRixSignalIds.None)
                        tempList.Add((int)id, id.ToString());
                }

                return tempList;
            }
            else if (InstAccess.userLevel != "Normal")
            {
                foreach (JalraRixSignalIds id in Enum.GetValues(typeof(JalraRixSignalIds)))
                {
                    if (id != JalraRixSignalIds.None && id != JalraRixSignalIds.DUAL_PAN_BLANK && id != JalraRixSignalIds.TEMPERATURE_A_1 && id != JalraRixSignalIds.TEMPERATURE_A_2)
                        tempList.Add((int)id, id.ToString());
                }

                return tempList;
            }
            else
            {
                // The cortex list is the starting point, but each of the three known models
                // replaces it with its fixed extended list. Only an unrecognised model keeps the
                // cortex list.
                List<int> extList = this.TheMercuryInstrument.Cortex.GetExtendedSignals();

                switch (Model)
                {
                    case InstrumentModels.Tga75:
                        extList = new List<int>(RuboTgaSignalLists.ExtendedList75);
                        break;
                    case InstrumentModels.Tga750:
                        extList = new List<int>(RuboTgaSignalLists.ExtendedList750);
                        break;
                    case InstrumentModels.Tga7500:
                        extList = new List<int>(RuboTgaSignalLists.ExtendedList7500);
                        break;
                }

                // An id is kept only if the signals service knows it for this instrument type. The
                // ContainsKey test skips an id that is repeated within extList, so a list of 5, 7,
                // 5 yields two entries, and the name is just the id as text.
                foreach (int signal in extList.Where(signal => this._signalsService.ContainsKey(this.TheMercuryInstrument.GetInstrumentType, signal)).Where(signal => !tempList.ContainsKey(signal)))
                {
                    tempList.Add(signal, signal.ToString(CultureInfo.CurrentCulture));
                }

                return tempList;
            }
        }

        /// <summary>
        /// Returns every signal id the signals service holds for this instrument type, in the
        /// service's key order.
        /// </summary>
        public override List<int> AllKnownSignals()
        {
            return this._signalsService.Keys(TheMercuryInstrument.GetInstrumentType).ToList();
        }

        public override List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
        {
            return TemperatureStandardsList;
        }

        /// <summary>
        /// Held by the filtered GetTestList overload, so concurrent calls to it build and trim
        /// their lists one at a time.
        /// </summary>
        object lockObject = new object();

        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, UserLevel userLevel = ApplicationUserLevel.Service)
        {
            lock (lockObject)
            {
                // Starts from the list filtered by mode and user level. When DTA is disabled, the
                // TGA-DTA calibration entry is taken out; Remove matches the whole key-value pair,
                // so nothing happens if that entry was already filtered out.
                List<KeyValuePair<MercuryProcedureType, string>> tempList = TgaTestTypes.GetFilteredList(testMode, userLevel);

                if (!TheMercuryInstrument.Cortex.IsDtaEnabled)
                    tempList.Remove(TgaTestTypes.GetAllTypes().FirstOrDefault(x => x.Key == MercuryProcedureType.CalibrationTgaDta));

                return tempList;
            }
        }

        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            // The unfiltered list always drops the TGA-DTA calibration entry, whether or not DTA
            // is enabled.
            List<KeyValuePair<MercuryProcedureType, string>> tempList = TgaTestTypes.GetAllTypes();

            tempList.Remove(TgaTestTypes.GetAllTypes().FirstOrDefault(x => x.Key == MercuryProcedureType.CalibrationTgaDta));

            return tempList;
        }


        public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(UserLevel userLevel = ApplicationUserLevel.Service)
        {
            return TgaTestModes.GetModeList(userLevel);
        }

        public override string GetTestTypeName(MercuryProcedureType testType)
        {
            return TgaTestTypes.GetName(testType);
        }

        /// <summary>
        /// No signals are tied to user levels on this instrument, so every level gets an empty
        /// list.
        /// </summary>
        public override List<int> GetUserLevelSignals(UserLevel userLevel)
        {
            return new List<int>();
        }

        /// <summary>
        /// Runs the base record handling first, then pulls instrument-specific values out of GET
        /// and STAT records. VER, SGMT, DATA and BLOB need nothing extra here.
        /// </summary>
        protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            base.ProcessRecord(r, resultsFile, backupPoint);
            switch (r.Tag)
            {
                case "GET ":
                    {
                        MercuryGetRecord gr = r as MercuryGetRecord;
                        ResultsFileMercury resMerc = Results as ResultsFileMercury;

                        GetWeightResponse cmdResponse = new GetWeightResponse();
                        // A GET tag with a record of another type is skipped.
                        if (gr == null)
                            break;

                        // Each sub-status below carries a payload that starts at the fifth byte of
                        // Data. The weight sub-statuses each store their decoded weight in a
                        // different run scalar on the current results file, from the tare weight
                        // through the stabilized weights.
                        switch (gr.Substatus)
                        {
                            case 0x02000001:
                                {
                                    TGACmdSetProcedureAction setProcedure = new TGACmdSetProcedureAction();
                                    // The procedure action is decoded only when a Mercury results
                                    // file is open, since its protocol version is needed to parse
                                    // the bytes.
                                    if (resMerc != null)
                                    {
                                        Exception exception;
                                        setProcedure.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    }

                                    break;
                                }
                            case 0x0100A008:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunTareWeightA].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A009:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunInitialWeightB].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A00A:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunStabilizedWeightC].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A00F:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunStabilizedWeightD].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A00B:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunStabilizedWeightE].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A00C:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunStabilizedWeightF].SetValue(cmdResponse.Weight);
                                    break;
                                }
                            case 0x0100A00D:
                                {
                                    Exception exception;
                                    cmdResponse.FromBinary(gr.Data.GetRange(4, gr.Data.Count - 4), resMerc.InstrumentProtocolVersion, out exception);
                                    _resultsFile.ScalarPool[ThermalScalarIds.RunStabilizedWeightG].SetValue(cmdResponse.Weight);
                                    break;
                                }
                        }
                        break;
                    }
                case "STAT":
                    {
                        MercuryStatRecord sr = r as MercuryStatRecord;
                        // A procedure-status record with this sub-status is decoded, and then the
                        // results file recomputes its buoyancy-compensated signals.
                        if (sr.Substatus == 0x20003)
                        {
                            MercuryProcedureStatus readStatus = new MercuryProcedureStatus();
                            Exception exception;
                            readStatus.FromBinary(sr.Data.GetRange(4, sr.Data.Count - 4), this.TheMercuryInstrument.InstrumentProtocolVersion, out exception);
                            (this._resultsFile as ResultsFileJalraRix).ProcessBuoyancyCompensatedSignals(null, 0);
                        }
                        break;
                    }
                case "VER ":
                case "SGMT":
                case "DATA":
                case "BLOB":
                    break;
            }
        }

        /// <summary>
        /// Stamps the new JalraRix results file with the connected instrument's protocol and common
        /// IDD versions, so it can later be decoded with the same versions.
        /// </summary>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            return new ResultsFileJalraRix { InstrumentProtocolVersion = this.TheMercuryInstrument.InstrumentProtocolVersion, InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion };
        }

       /// <summary>
       /// Fills the common header through the base, then overwrites the sample fields. The
       /// reference pan is always zeroed, and the sample pan values come from the current test.
       /// </summary>
       protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
        {
            // A null procedure returns before the base runs, so the header is left untouched. A
            // file that is not a JalraRix results file, or that has no thermal sample, stops after
            // the base.
            if (procedure == null)
                return;

            base.PopulateResultsHeader(resultsFile, procedure);

            ResultsFileJalraRix file = resultsFile as ResultsFileJalraRix;
            if (file == null)
                return;

            SampleThermal sample = file.Sample as SampleThermal;
            if (sample == null)
                return;

            // ref sample
            sample.ReferencePanMass = 0;
            sample.ReferenceSize = 0;
            sample.ReferencePanNumber = 0;

            // Pan and sample masses are divided by one million on the way into the header. A
            // stored PanMass of 25000000 becomes 25.
            sample.SamplePanMass = this.TheExecutionService.CurrentTest.SamplePan.PanMass.DoubleValue / 1000000;
            sample.SampleSize = this.TheExecutionService.CurrentTest.SamplePan.SampleMass.DoubleValue / 1000000;
            sample.SamplePanNumber = this.TheExecutionService.CurrentTest.SamplePanNumber;
        }

        /// <summary>
        /// Adds the results zone for a procedure and sets its ramp type. Calibration and Curie
        /// types get an unplottable zone, the three Gartanor measurement and reference types get a
        /// step-sweep zone, and all others get a temperature-ramp zone.
        /// </summary>
        protected override IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
        {
            MercuryProcedureType type = procedure.TemplateType;
            List<MercuryProcedureType> plotlessProcedureTypes = new List<MercuryProcedureType>
            {
                MercuryProcedureType.CalibrationCurie                                           // 38
            }; 

            IResultsZone zone;
            // Calibration and Curie calibration procedures get an unplottable zone; only the Curie
            // calibration is expected here, anything else throws.
            if (procedure.IsCalibration || plotlessProcedureTypes.Contains(procedure.TemplateType))
            {
                zone = resultsFile.AddZone(ProcedureType.UnplottableCtrl, ResultsFile.AddDefaultVariables.UnplottableProcedure);
                if (type == MercuryProcedureType.CalibrationCurie)
                {
                    // The current test's standard must be a temperature K-cell standard for this
                    // cast to work. The ramp type is set to Curie only when that standard is a
                    // Curie standard; otherwise it keeps whatever AddZone set.
                    MercuryTemperatureKCellStandard tempStandard = (MercuryTemperatureKCellStandard)this.TheExecutionService.CurrentTest.Standard;
                    if (tempStandard.IsCurie)
                        zone.RampType = (int)ThermalRampType.Curie;
                }
                else
                {
                    throw new ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
                }
            }
            else
            {
                switch (type)
                {
                    case MercuryProcedureType.GartanorSampleKMeasurement:
                    case MercuryProcedureType.GartanorSMAReference:
                    case MercuryProcedureType.GartanorSMAMeasurement:
                        zone = resultsFile.AddZone(ProcedureType.StepSweep, ResultsFile.AddDefaultVariables.UnplottableProcedure);
                        zone.RampType = (int)ThermalRampType.Ramp;
                        break;

                    default:
                        zone = resultsFile.AddZone(ProcedureType.TemperatureRamp, ResultsFile.AddDefaultVariables.UnplottableProcedure);
                        zone.RampType = (int)ThermalRampType.Ramp;
                        // Types at or beyond TempQuickTest_None still get a ramp zone; the only
                        // extra effect is a debug log line.
                        if (type >= MercuryProcedureType.TempQuickTest_None)
                            TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + type.ToString());
                        break;
                }
            }

            return zone;
        }

        protected override List<Guid> VariablesToHideFromUser
        {
            get
            {
                return this._variablesToHideFromUser;
            }
            set
            {
                this._variablesToHideFromUser = value;
            }
        }

        /// <summary>
        /// Starts empty, so no variables are hidden unless a caller assigns a list through the
        /// property.
        /// </summary>
        List<Guid> _variablesToHideFromUser = new List<Guid>();


        /// <summary>
        /// Kept from the last finished procedure by ProcedureEnd and cleared by SequenceEnd.
        /// </summary>
        private ResultsFileJalraRix _previousResultsFile;
        private MercuryStandard _previousResultsStandard;


        protected override void ProcedureEnd(IMercuryFile file, MercuryProcedureStatus status)
        {
            base.ProcedureEnd(file, status);

            // this is used for when people choose to have an additional post calibration phase.  It will do the post calculations to find previous cal results
            _previousResultsFile = Results as ResultsFileJalraRix;
            // The standard is reset first, so it stays null unless the finished results have both
            // a document and a test object.
            _previousResultsStandard = null;

            if (_previousResultsFile.Doc != null && _previousResultsFile.TestObject != null)
            {
                _previousResultsStandard = _previousResultsFile.TestObject.Standard;
            }


        }

        /// <summary>
        /// Lets the base veto first, then hands the decision to the auto-calibration object for the
        /// test. An empty calibration guid always gets a fresh EmptyAutoCal; a guid that differs
        /// from the current one gets a new object; the same guid reuses the existing object and its
        /// state.
        /// </summary>
        public override bool ContinueSequence(ITest test)
        {
            if (base.ContinueSequence(test) == false)
                return false;

            //check to see if procedure is calibration based on the cal guid, not the type (for improved security)
            if (test.AutoCalibrationGuid == Guid.Empty)
            {
                _autoCal = new EmptyAutoCal(this.TheExecutionService, test.AutoCalibrationGuid);
            }
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
            {
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
            }

            return _autoCal.ContinueSequence(test);
        }

        /// <summary>
        /// Nothing is done on the ready notification, and the base handler is not run.
        /// </summary>
        protected override void Ready(IMercuryFile file)
        {
        }


        /// <summary>
        /// Sends the tests stored in history files to the run queue or design view, then offers to
        /// switch to the Experiments view. Any other target queue returns without loading anything.
        /// </summary>
        private void HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
        {
            if (queue != MercuryTestStatus.DesignView && queue != MercuryTestStatus.RunQueue)
                return;

            List<IAppDoc> docs = new List<IAppDoc>();
            if (MainApp.App is IDocViewApp)
            {
                // Files are loaded only when the app supports document views; otherwise the list
                // stays empty, no test is sent and no prompt appears.
                docs = (MainApp.App as IDocViewApp).LoadFilesSynchronous(DocumentType.Experiment, filenames.ToArray());
            }

            // Clears the test selection before the tests are added, so only the newly sent tests
            // end up selected.
            this.TheTestService.UnselectAll();

            int cnt = 0;
            foreach (IAppDoc appdoc in docs)
            {
                IResults results = appdoc as IResults;
                if (results != null)
                {

                    ResultsFileJalraRix resultFile = results.Results as ResultsFileJalraRix;

                    if (resultFile != null && InstrumentType == InstrumentType.HPTGA750_7500)
                    {
                        // Only JalraRix results files are counted, and a file counts only when
                        // SendTestFromResultsFileToQueue reports success.
                        if (SendTestFromResultsFileToQueue(queue, resultFile, populateSample))
                        {
                            cnt++;
                        }
                    }
                }
            }

            ((ICurrenTestSupport)TheTestService).NotifyCurrent();

            if (cnt > 0)
            {
                string[] strArray;
                // Worked case: with one test sent the first half of the resource is used; with
                // three sent the second half is used, with 3 filled into its placeholder.
                switch (queue)
                {
                    case MercuryTestStatus.DesignView:
                        strArray = Resources.SendProcedureToDesignView.Split('|');
                        break;
                    case MercuryTestStatus.RunQueue:
                        strArray = Resources.SendProcedureToRunningQueue.Split('|');
                        break;
                    default:
                        return;
                }
                // The resource text holds the singular and plural prompts split by a bar, chosen
                // by the count of tests sent and filled with it.
                if (TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.SendHistoryTitle, string.Format(cnt == 1 ? strArray[0] : strArray[1], cnt),
                                               MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.InstrumentTriosRuboTGA.IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider>().InstrumentTriosRuboTGA_TriosRuboTGAInstrument_PromptSendHistory()) == DialogResult.Yes && MainApp.App is IDocViewApp)
                    (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
            }
        }

        /// <summary>
        /// Collects the item paths of the records and maps the four procedure actions onto
        /// HandleHistoryEvent. Edit actions pass false and calibration actions pass true for
        /// populateSample; plain procedures go to the run queue and calibration procedures go to
        /// design view. Any other action is left to the base.
        /// </summary>
        public override void TheHistoryService_HistoryEvent(MercuryCommonHistoryService.Actions action, List<Record> records)
        {
            List<string> filenames = new List<string>();
            foreach (Record record in records)
            {
                filenames.Add(record.ItemPath);
            }

            bool handled = false;

            switch (action)
            {
                case Actions.EditProcedure:
                    HandleHistoryEvent(MercuryTestStatus.RunQueue, filenames, false);
                    handled = true;
                    break;
                case Actions.CalProcedure:
                    HandleHistoryEvent(MercuryTestStatus.RunQueue, filenames, true);
                    handled = true;
                    break;
                case Actions.EditCalProcedure:
                    HandleHistoryEvent(MercuryTestStatus.DesignView, filenames, false);
                    handled = true;
                    break;
                case Actions.CalCalProcedure:
                    HandleHistoryEvent(MercuryTestStatus.DesignView, filenames, true);
                    handled = true;
                    break;
            }

            if (!handled)
                base.TheHistoryService_HistoryEvent(action, records);
        }

        /// <summary>
        /// This instrument has no default pan tray.
        /// </summary>
        public override List<CalroVex.MercuryCommonTestService.IThermalPan> GetDefaultTray()
        {
            return new List<IThermalPan>();
        }

        /// <summary>
        /// Whatever the procedure type, the auto-calibration is an EmptyAutoCal bound to the given
        /// guid, so ContinueSequence always ends up using an EmptyAutoCal.
        /// </summary>
        protected override IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
        {
            return new EmptyAutoCal(this.TheExecutionService, guid);
        }

        /// <summary>
        /// Left empty, so sample information on a test is kept, and the base clearing is not run.
        /// </summary>
        protected override void ClearTestsSampleInfo(ITest test)
        {
        }
        protected override IThermalPan CreateThermalPan()
        {
            return new TareablePan();
        }

        /// <summary>
        /// Builds an empty JalraRix experiment. The current and original instrument procedures are
        /// separate objects built from the same instrument, and the preamble starts with blank
        /// names, an empty file path and a test id of 0.
        /// </summary>
        public override IResultsFile CreateExperiment()
        {
            ResultsFileJalraRix file = new ResultsFileJalraRix();
            file.InstrumentLayerProcedure = new TGACmdSetProcedureAction(TheMercuryInstrument);
            file.OriginalInstrumentLayerProcedure = new TGACmdSetProcedureAction(TheMercuryInstrument);
            file.ProcedurePreamble = new MercuryProcedurePreamble(false);
            file.ProcedureEpilogue = new MercuryProcedureEpilogue();
            file.ProcedurePreamble.AbsoluteFilePath = "";
            file.ProcedurePreamble.Test_Name = "";
            file.ProcedurePreamble.Test_SampleName = "";
            file.ProcedurePreamble.Test_ProcedureName = "";
            file.ProcedurePreamble.Test_Id = 0;

            return file;
        }

        public override InstrumentType InstrumentType
        {
            get
            {
                return InstrumentType.HPTGA750_7500;
            }
        }

        /// <summary>
        /// Reports exactly what the base connection attempt returns.
        /// </summary>
        public override bool Connect()
        {
            if (base.Connect())
                return true;

	        return false;
        }
	    /// <summary>
	    /// Claims the real-time panel key in addition to whatever the base handles.
	    /// </summary>
	    public override bool HandlesToolWindow(string key)
        {
            return base.HandlesToolWindow(key) || key == "MercuryRealTimePanel";
        }

        public override IDockCntrl CreateToolWindow(string key)
        {
            IDockCntrl window = null;
            if (key == "MercuryRealTimePanel")
            {
                // The panel is built only when there is none yet and the instrument is not
                // offline. When offline with no panel, the method returns null for this key.
                if (_panel == null && !InstAccess.offline)
                {
                    var container =
                        ((MercuryCommonBootstrapper.Bootstrapper) this.Bootstrapper).ControlPanel;

                    _panel = new MercuryRealTimePanel(container);
                    _panel.InitialWidth = 275;
                }

                if (_panel != null)
                {
                    // The width is reset on every request, so a reopened panel returns to its
                    // initial width of 275.
                    _panel.ResetWidth();
                    window = _panel;
                }
            }
            else
            {
                window = base.CreateToolWindow(key);
            }

            return window;
        }

        /// <summary>
        /// Runs the base first and only handles commands it declines. The return value says whether
        /// this class handled the command.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            if (base.HandleCmd(mi))
                return true;

            bool rval = false;

            switch (mi.MenuCmd)
            {
                case "TareButton":
                    rval = true;
                    (TheMercuryInstrument.Cortex as IRuboTgaCortex).StartTareProcess();
                    break;

                case "ViewParameters":
                    rval = true;
                    if (MainApp.App is IToolWindowHost window)
                    {
                        window.ToggleToolWindowViewState("MercuryRealTimePanel");
                    }
                    break;

                case "StopAfterRun":
                    // The stop commands are sent only while a procedure is running, but the
                    // command counts as handled either way.
                    if (this.TheMercuryInstrument.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Stopped)
                    {
                        TheExecutionService.StopAfterCurrent.Execute(null);
                    }
                    rval = true;
                    break;

                case "StopAndContinueNext":
                    if (this.TheMercuryInstrument.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Stopped)
                    {
                        TheExecutionService.StopCurrentContinueNext.Execute(null);
                    }
                    rval = true;
                    break;

                case "FileCopyExperiment":
                    if (MainApp.App is IDocViewApp)
                    {
                        List<IAppDoc> selectedDocs = (MainApp.App as IDocViewApp).GetSelectedDocuments();
                        // With nothing selected, the menu item is disabled and the command is
                        // treated as handled.
                        if (selectedDocs == null || selectedDocs.Count == 0)
                        {
                            mi.Enabled = false;
                            rval = true;
                            break;
                        }
                        if (selectedDocs.Count > 0)
                        {
                            TheTestService.UnselectAll();

                            foreach (IAppDoc appdoc in selectedDocs)
                            {
                                IResults results = appdoc as IResults;
                                if (results != null)
                                {
                                    ResultsFileJalraRix file = results.Results as ResultsFileJalraRix;
                                    if (file != null)
                                    {
                                        // Each results file goes to the active queue when the
                                        // instrument is connected, otherwise to design view.
                                        // Documents that are not results are skipped.
                                        SendTestFromResultsFileToQueue(this.TheMercuryInstrument.IsConnected ? MercuryTestStatus.ActiveQueue : MercuryTestStatus.DesignView, file);
                                    }
                                    else
                                    {
                                        // The first results file of another instrument type ends
                                        // the command here. Files already sent stay queued, but
                                        // NotifyCurrent and the switch to the Experiments view are
                                        // skipped.
                                        TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue");
                                        return true;
                                    }
                                }
                            }

                            ((ICurrenTestSupport)TheTestService).NotifyCurrent();

                            if (MainApp.App is IDocViewApp)
                                (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                        }
                    }

                    rval = true;
                    break;

                // Toggles the furnace through the instrument's TPVMFC object. TweakMenuItem
                // enables this item only while the VCR is open.
                case "FurnaceAction":
                {
                    (TheMercuryInstrument as JalraRixInstrument).TPVMFC.ToggleFurnace();
                    rval = true;
                    break;
                }

            }

            return rval;
        }

        /// <summary>
        /// Sets enabled and visible states for this instrument's menu items after the base has had
        /// its turn. When the app has no document view, nothing is tweaked and false is returned.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            if (base.TweakMenuItem(mi))
                return true;

            JalraRixInstrument instrument = TheMercuryInstrument as JalraRixInstrument;

            bool rval = false;

            if (!(MainApp.App is IDocViewApp))
                return false;

            List<IAppDoc> docs = (MainApp.App as IDocViewApp).DocumentManager.GetSelectedDocuments();

            switch (mi.MenuCmd)
            {
                // Pre-weighing does not apply here, so both pre-weigh items are hidden and
                // disabled.
                case "PreweighButton":
                case "PreWeighChunk":
                    mi.Enabled = false;
                    mi.Visible = false;
                    rval = true;
                    break;
                case "TareChunk":
                case "TareButton":
                    {
                        var ena = false;

                        // Taring is allowed only while the Offline progress flag is set and the
                        // furnace is neither open nor in the middle position.
                        ena = this.TheMercuryInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Offline);

                        if (instrument.TPVMFC.IsFurnaceOpen() || instrument.TPVMFC.IsFurnaceMiddle())
                        {
                            ena = false;
                        }

                        mi.Enabled = ena;
                        rval = true;
                    }
                    break;

                case "StopAfterRun":
                    mi.Enabled = this.IsRunning;
                    rval = true;
                    break;

                case "StopAndContinueNext":
                    mi.Enabled = this.IsRunning;
                    rval = true;
                    break;

                case "FileCopyExperiment":

                    // Copying to the queue is enabled only when every selected results document is
                    // a JalraRix file with an instrument procedure, for this same instrument type
                    // name, and with no equilibrate-pressure or equilibrate-TP segment. Documents
                    // that are not results are ignored. Example: if two files are selected and the
                    // second holds an equilibrate-pressure segment, the item is disabled.
                    bool recipeEnabled = true;

                    if (docs.Count == 0)
                    {
                        mi.Enabled = false;
                        rval = true;
                        break;
                    }

                    foreach (IAppDoc appdoc in docs)
                    {
                        IResults results = appdoc as IResults;
                        if (results != null)
                        {
                            ResultsFileJalraRix file = results.Results as ResultsFileJalraRix;
                            if (file != null && file.InstrumentLayerProcedure != null)
                            {
                                if (file.InstrumentTypeName == this.InstrumentTypeName)
                                {
                                    if (!file.InstrumentLayerProcedure.Any(x => x is JalraRixEquilibratePressureSegment) && !file.InstrumentLayerProcedure.Any(x => x is JalraRixEquilibrateTPSegment))
                                    {
                                        continue;
                                    }
                                }
                            }
                            recipeEnabled = false;
                            break;
                        }
                    }

                    mi.Enabled = recipeEnabled;
                    rval = true;
                    break;

                case "FurnaceAction":
                    {
                        mi.Enabled = instrument.TPVMFC.IsVcrOpen();
                        rval = true;
                        break;
                    }
            }


            return rval;
        }
        /// <summary>
        /// Under automation, the error is raised as a fatal notification with the full exception
        /// text, or empty text for a null exception; otherwise the user sees a message box with the
        /// exception message.
        /// </summary>
        public override void ExecutionServiceError(Exception e)
        {
            IAppAutomation appAutomation = MainApp.App as IAppAutomation;
            if (appAutomation != null && appAutomation.IsAutomated)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Fatal, 11007, e != null ? e.ToString() : string.Empty);
            }
            else
            {
                TAMessageBox.Show(e.Message, "CalroVex TRIOS", MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Lists the nine variables the importer may bring in: time, temperature, weight and weight
        /// percent, the three buoyancy-corrected weight pairs, and pressure. A new list is built on
        /// every read.
        /// </summary>
        public List<Guid> AllowedVariablesForImport
        {
            get
            {
                return new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    VariableConstants.Temperature,
                    ThermalVariableConstants.Weight,
                    ThermalVariableConstants.WeightPercent,
                    VariableConstants.BuoyancyAndVolumeCorrectedWeight,
                    VariableConstants.BuoyancyAndVolumeCorrectedWeightPercent,
                    VariableConstants.BuoyancyCorrectedWeight,
                    VariableConstants.BuoyancyCorrectedWeightPercent,
                    ThermalVariableConstants.Pressure
                };
            }
        }

        /// <summary>
        /// Imported data goes into a data-import results file tagged with the HPTGA7500Q range and
        /// type and the TGA data-import object id.
        /// </summary>
        public IResultsFile CreateResultsFileForImport()
        {
            return new ResultsFileDataImport(InstrumentRange.HPTGA_7500Q, InstrumentType.HPTGA7500Q, (short)ObjectTypeIds.ResultsFileMercuryTGADataImport);
        }

        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables) // Fake out the initialize zone function
        {
            // Every imported step gets the plain Ramp procedure and ramp type, whatever variables
            // the list holds.
            ProcedureType procedureType = ProcedureType.Ramp;
            int rampType = (int)ThermalRampType.Ramp;
            step.ProcedureType = procedureType;
            step.RampType = rampType;
        }

        /// <summary>
        /// Builds a calibration summary from the calibration currently on the instrument. Only the
        /// temperature type is handled; a missing calibration, any other type, or a constructor
        /// that throws all give null.
        /// </summary>
        public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {
            IMercuryCalibrationBinaryReadableWritable calibration = this.TheMercuryInstrument.Cortex.GetCalibration(type);
            if (calibration == null)
                return null;

            try
            {
                if (type == CalibrationTypes.Temperature)
                {
                    return new GartanorTempCalData(this, calibration);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
	        // Uses the test service passed in, or creates an instrument-specific one when none is
	        // given.
	        ITestService testService1 = testService == null ? CreateInstrumentSpecificTestService() : testService;
            ICalibrationSummaryBase calibrationSummaryBase = new GartanorTempCalData((object)TheMercuryInstrument as IJalraRixInstrument, testService1);
            // The summary is returned only when it reads without error and the stored instrument
            // response is a temperature-calibration polynomial response; otherwise the result is
            // null.
            return !(calibrationSummaryBase.Read(reader, null, null) && calibrationSummaryBase.InstrumentResponse is GartanorCmdGetTemperatureCalibrationPolynomialResponse) ? null : calibrationSummaryBase;
        }

        protected override void LoadInInstrumentSpecificUserViews()
        {
            // Resolves the region manager from the Unity container and navigates the form region
            // to the JalraRix form view.
            var regionManager = ((UnityBootstrapper)this.Bootstrapper).Container.TryResolve<IRegionManager>();
            regionManager.RequestNavigate("FormRegion", "JalraRixFormView");
        }

        public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type,
            IResultsFile analysisFile)
        {
            // Only Curie temperature calibrations get a summary built from the analysis file;
            // every other type gives null.
            if (type == CalibrationTypes.CurieTemperature)
            {
                return new GartanorTempCalData((object)TheMercuryInstrument as IJalraRixInstrument, this.TheTestService, analysisFile);
            }

            return null;
        }

        public override List<ConverterOverride> GetUnitsPrefOverride()
        {
            // The converter overrides come from an XML file embedded in this assembly under the
            // given manifest name, so renaming that resource breaks the lookup.
            var xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalroVex.Thermal.Mercury.JalraRix.Container.ValleTec.ConverterOverrideList.xml");

            return ConverterManager.Instance.GetConverterOderList(xmlStream);
        }

        /// <summary>
        /// Builds the instrument-specific test service from the units, instrument, application,
        /// notification and signals services already held by this instance.
        /// </summary>
        protected override ITestService CreateSpecificTestService()
        {
            return new ZenvoTor.ZenvoTor(this.TheUnitsService, this.TheMercuryInstrument, this.TheApplicationService, this.TheNotificationService, this.TheSignalsService);
        }
    }
}
