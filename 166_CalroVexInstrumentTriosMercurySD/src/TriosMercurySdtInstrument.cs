/*
 * Adapts the shared Mercury instrument layer to the SDT instrument. A static constructor registers
 * its calibration and analysis transformations once, and the instance constructor installs an SDT
 * bootstrapper and run proxy bound to this object. The lazily created SDT instrument model,
 * reached through TheMercuryInstrument, is used throughout: its cortex sampling mode decides which
 * test types and extra signals are offered, and its protocol versions are stamped into new results
 * files. Calibration standard lists come from built-in defaults until a caller assigns
 * replacements, and each assignment is also pushed to the test service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using CalroVex.AppCommonBootstrapper;
using CalroVex.AppCommonContainer;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Keys = System.Windows.Forms.Keys;
using CalroVex.MercurySDTTestService;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public partial class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Runs once per application domain, before the first instance is created or a static
        /// member is used. It ensures the common thermal variables are loaded and then registers
        /// the seven SDT calibration and analysis transformations with the shared AnalysisManager.
        /// </summary>
        static TriosMercurySdtInstrument()
        {
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            AnalysisManager.Instance.RegisterTransformation(new CalibrationTransforms.SdtMercuryHeatFlowCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new CalibrationTransforms.SdtMercuryWeightCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new CalibrationTransforms.SdtMercuryBaselineCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new CalibrationTransforms.MercuryTempCalSetTransformationSdt());
            AnalysisManager.Instance.RegisterTransformation(new CalibrationTransforms.SdtMercuryHeatCapCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new CalroVex.CommonComponents.Analysis.ThermalTransforms.HeatCapacityThreeRunsTransformation());
            AnalysisManager.Instance.RegisterTransformation(new AddTGATemperatureTransformation());
        }

        /// <summary>
        /// Replaces the process-wide BootstrapperSingleton with one bound to this instance. Any
        /// exception thrown while filling the SDT signal-to-variable dictionary is swallowed, so
        /// construction still completes and the run proxy is still created.
        /// </summary>
        public TriosMercurySdtInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
            : base(uiHandler, instAccess)

        {
            BootstrapperSingleton.TheBootstrapper = new MercurySdtBootstrapper.Bootstrapper(this);
            try
            {
                SdtSignalToVariableDictionary.PopulateSignalToVariableDictionary();
            }
            catch (Exception)
            {

            }
            _command_proxy = new MercurySDTInstrRunProxy(this);

        }
        /// <summary>
        /// Creates the SDT instrument model on first access and caches it in _theMercuryInstrument.
        /// InitializeSyslog is called before the model's Log is set to a new MercuryLogger. Later
        /// calls return the cached object unchanged.
        /// </summary>
        public override IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = (IMercuryInstrument)new SDTInstrument();
                    InitializeSyslog();
                    (_theMercuryInstrument).Log = new MercuryLogger();
                }
                return (_theMercuryInstrument);
            }
        }

        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory => SDTInstrumentItemSegmentFactory.Instance;


        /// <summary>
        /// Built-in heat capacity standards, used as the starting point for heat capacity
        /// calibration. Sapphire takes its table from GetCpValuesSapphire. Polystyrene uses the
        /// literal table below, with 100 keys spaced 2.75 apart from -200 to 72.25.
        /// </summary>
        public List<MercuryHeatCpStandard> DefaultHeatCpStandards = new List<MercuryHeatCpStandard>()
        {
            new MercuryHeatCpStandard(DefaultStandardsEnum.SapphireHeatCap, Resources.Sapphire, 1500, 25, GetCpValuesSapphire()),
            new MercuryHeatCpStandard(DefaultStandardsEnum.PolystyreneHeatCap, Resources.Polystyrene, 1500, -25, new Dictionary<float, float>()
            {
                {-200.00f, 0.36590f},
                {-197.25f, 0.37590f},
                {-194.50f, 0.38570f},
                {-191.75f, 0.39540f},
                {-189.00f, 0.40500f},
                {-186.25f, 0.41440f},
                {-183.50f, 0.42380f},
                {-180.75f, 0.43300f},
                {-178.00f, 0.44210f},
                {-175.25f, 0.45120f},
                {-172.50f, 0.46020f},
                {-169.75f, 0.46900f},
                {-167.00f, 0.47790f},
                {-164.25f, 0.48670f},
                {-161.50f, 0.49590f},
                {-158.75f, 0.50520f},
                {-156.00f, 0.51450f},
                {-153.25f, 0.52380f},
                {-150.50f, 0.53280f},
                {-147.75f, 0.54170f},
                {-145.00f, 0.55030f},
                {-142.25f, 0.55920f},
                {-139.50f, 0.56840f},
                {-136.75f, 0.57760f},
                {-134.00f, 0.58700f},
                {-131.25f, 0.59640f},
                {-128.50f, 0.60580f},
                {-125.75f, 0.61520f},
                {-123.00f, 0.62470f},
                {-120.25f, 0.63430f},
                {-117.50f, 0.64390f},
                {-114.75f, 0.65360f},
                {-112.00f, 0.66330f},
                {-109.25f, 0.67310f},
                {-106.50f, 0.68300f},
                {-103.75f, 0.69290f},
                {-101.00f, 0.70290f},
                {-98.250f, 0.71290f},
                {-95.500f, 0.72310f},
                {-92.750f, 0.73330f},
                {-90.000f, 0.74360f},
                {-87.250f, 0.75390f},
                {-84.500f, 0.76430f},
                {-81.750f, 0.77480f},
                {-79.000f, 0.78540f},
                {-76.250f, 0.79610f},
                {-73.500f, 0.80680f},
                {-70.750f, 0.81750f},
                {-68.000f, 0.82840f},
                {-65.250f, 0.83920f},
                {-62.500f, 0.85020f},
                {-59.750f, 0.86130f},
                {-57.000f, 0.87240f},
                {-54.250f, 0.88360f},
                {-51.500f, 0.89490f},
                {-48.750f, 0.90610f},
                {-46.000f, 0.91750f},
                {-43.250f, 0.92890f},
                {-40.500f, 0.94050f},
                {-37.750f, 0.95200f},
                {-35.000f, 0.96380f},
                {-32.250f, 0.97550f},
                {-29.500f, 0.98700f},
                {-26.750f, 0.99870f},
                {-24.000f, 1.01030f},
                {-21.250f, 1.02200f},
                {-18.500f, 1.03390f},
                {-15.750f, 1.04580f},
                {-13.000f, 1.05780f},
                {-10.250f, 1.06970f},
                {-7.5000f, 1.08150f},
                {-4.7500f, 1.09340f},
                {-2.0000f, 1.10530f},
                {0.75000f, 1.11710f},
                {3.5000f, 1.12900f},
                {6.2500f, 1.14090f},
                {9.0000f, 1.15290f},
                {11.750f, 1.16510f},
                {14.500f, 1.17730f},
                {17.250f, 1.18950f},
                {20.000f, 1.20160f},
                {22.750f, 1.21380f},
                {25.500f, 1.22590f},
                {28.250f, 1.23800f},
                {31.000f, 1.25010f},
                {33.750f, 1.26230f},
                {36.500f, 1.27450f},
                {39.250f, 1.28680f},
                {42.000f, 1.29910f},
                {44.750f, 1.31170f},
                {47.500f, 1.32400f},
                {50.250f, 1.33620f},
                {53.000f, 1.34840f},
                {55.750f, 1.36040f},
                {58.500f, 1.37270f},
                {61.250f, 1.38510f},
                {64.000f, 1.39750f},
                {66.750f, 1.41000f},
                {69.500f, 1.42240f},
                {72.250f, 1.43480f}
            }),
        };

        /// <summary>
        /// Eight default standards, each built from a resource name and two numeric values.
        /// DefaultTemperatureKCellStandards places them ahead of the Curie-point standards.
        /// </summary>
        private List<MercuryTemperatureKCellStandard> _defaultTemperatureKCellStandards = new List<MercuryTemperatureKCellStandard>()
        {
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, Resources.Indium, 156.6f, 28.710f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, Resources.Tin, 231.93f, 60.420f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, Resources.Lead, 327.46f, 23.08f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, Resources.Zinc, 419.53f, 108.70f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, Resources.Aluminum, 660.32f, 399.87f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Silver, Resources.Silver, 961.78f, 104.570f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Gold, Resources.Gold, 1064.18f, 64.58f),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Copper, Resources.Copper, 1084.62f, 203.47f)
        };

        /// <summary>
        /// Six standards built with a single value and the true flag. They are appended after the
        /// K-cell standards by DefaultTemperatureKCellStandards.
        /// </summary>
        private readonly List<MercuryTemperatureKCellStandard> _defaultTempCalCuries = new List<MercuryTemperatureKCellStandard>()
        {
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Alumel, Resources.Alumel, 152.6f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, Resources.Nickel, 358.2f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni83Co17, Resources.Ni83Co17, 554.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni63Co37, Resources.Ni63Co37, 746.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni37Co63, Resources.Ni37Co63, 930.8f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cobalt, Resources.Cobalt, 1116f, true),
        };

        /// <summary>
        /// CTE standards belong to expansion measurements, which this instrument does not make.
        /// </summary>
        public override List<MercuryCTEStandard> CTEStandardList
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Throws for the same reason as CTEStandardList, so no code path on this instrument should
        /// request default CTE standards.
        /// </summary>
        public override List<MercuryCTEStandard> DefaultCTEStandards => throw new NotSupportedException();

        /// <summary>
        /// Builds a new list on every call: the eight K-cell standards followed by the six Curie
        /// standards, fourteen in all. Callers may add to or remove from it without changing the
        /// fields, but the standard objects themselves are shared.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
        {
            get
            {
                var temp = new List<MercuryTemperatureKCellStandard>();
                temp.AddRange(_defaultTemperatureKCellStandards);
                temp.AddRange(_defaultTempCalCuries);
                return temp;
            }
        }

        /// <summary>
        /// Fills the sapphire table in three ranges of increasing spacing. The first loop covers 43
        /// points, 6.85 to 426.85 in steps of 10. The second covers 25 points, 446 to 926 in steps
        /// of 20. The third covers 11 points, 976 to 1476 in steps of 50. That gives 79 keys. The
        /// ranges must not overlap, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private static Dictionary<float, float> GetCpValuesSapphire()
        {
            var dict = new Dictionary<float, float>();
            for (int i = 0; i < 7 + 36; i++)
            {
                var temp = 6.85f + i * 10;
                dict.Add(temp, (float)ThermalUtils.CalculateSdtHeatCapacity(temp));
            }
            for (int i = 0; i < 25; i++)
            {
                var temp = (446 + i * 20);
                dict.Add(temp, (float)ThermalUtils.CalculateSdtHeatCapacity(temp));
            }
            for (int i = 0; i < 11; i++)
            {
                // The integer temperatures from this loop and the previous one become float keys
                // through implicit conversion.
                var temp = (int)(976 + i * 50);
                dict.Add(temp, (float)ThermalUtils.CalculateSdtHeatCapacity(temp));
            }

            return dict;
        }
        List<MercuryTemperatureKCellStandard> _temperatureStandardList;
        /// <summary>
        /// While no list has been assigned, each read calls GetTemperatureStandardsList again,
        /// because the result is not cached. Assigning a list stores it locally and also hands it
        /// to the test service, which keeps both in step. Assigning null makes reads fall back to
        /// the generated list.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
        {
            get
            {
                if (_temperatureStandardList == null)
                    return GetTemperatureStandardsList();
                else
                    return _temperatureStandardList;
            }
            set
            {
                _temperatureStandardList = value;
                TheTestService.TemperatureStandardList = value;
            }
        }

        List<MercuryHeatCpStandard> _heatCpStandardList;
        /// <summary>
        /// Follows the same pattern as TemperatureStandardsList. Reads fall back to
        /// GetHeatCpStandardsList until a list is assigned, and the setter also pushes the value to
        /// TheTestService.HeatCpStandardsList.
        /// </summary>
        public List<MercuryHeatCpStandard> HeatCpStandardsList
        {
            get
            {
                if (_heatCpStandardList == null)
                    return GetHeatCpStandardsList();
                else
                    return _heatCpStandardList;
            }
            set
            {
                _heatCpStandardList = value;
                TheTestService.HeatCpStandardsList = value;
            }
        }

        MercuryRealTimePanel _panel;

        private List<Guid> _variablesToHideFromUser = new List<Guid>();
        const string HeatCapacityFileName = "HeatCpStandards.std";

        /// <summary>
        /// When called off the UI thread, this re-queues itself on the UI thread and returns at
        /// once, so the load always runs on the UI thread. Any exception from loading is swallowed
        /// and leaves _resultsFile unchanged.
        /// </summary>
        void OpenResultsFileForResume(string filename)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new MethodInvoker(() => OpenResultsFileForResume(filename)));
                return;
            }
            try
            {

                // A synchronous load happens only when the application is an IDocViewApp.
                // Otherwise doc is null and the check below skips the assignment.
                IAppDoc doc = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).LoadFileSynchronous(DocumentType.Results,
                    filename) : null;



                // If the document is a results document whose Results is not a ResultsFileMercury,
                // the as cast sets _resultsFile to null.
                if (doc is IResultsDoc)
                {
                    // resumning
                    _resultsFile = ((IResultsDoc)doc).Results as ResultsFileMercury;
                }
            }
            catch (Exception)
            {

            }
        }

        public override IInstrumentItemBinaryWritable ProcedurePreamble => _procedurePreamble;
        public override IInstrumentItemBinaryWritable ProcedureEpilogue => _procedurePreamble;


        /// <summary>
        /// Maps signal ids to display names. Users at Service level or below, by enum order, get
        /// every SdtSignalIds value that the signals service knows for this instrument type, except
        /// TIME_SIGNAL and GlobalId. Each of these is named by its enum name.
        /// </summary>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            var dictionary = new Dictionary<int, string>();
            var userLevel = TheApplicationService.UserLevel;
            if (userLevel <= ApplicationUserLevel.Service)
            {
                var sids=Enum.GetValues(typeof(SdtSignalIds));
                foreach (var sid in sids)
                {
                    if (((int)sid!=(int)SdtSignalIds.TIME_SIGNAL) && ((int)sid!=(int) SdtSignalIds.GlobalId) && _theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, (int)sid))
                    {
                        dictionary.Add((int)sid,sid.ToString());
                    }
                }
                return dictionary;
            }

            // Other users start from the cortex's extended signals. Extra lists are added only in
            // Multi sampling mode, and only when the current procedure has a GENERAL segment.
            var list = new List<int>(this.TheMercuryInstrument.Cortex.GetExtendedSignals());
            var currType = TheTestService.Current.TestType;



            if (((SDTCortexNode)TheMercuryInstrument.Cortex).SamplingMode == SampleModeEnum.Multi)
            {
                // SDT_MDSC_TYPE appears in both conditions, so an MDSC test in Multi mode receives
                // both the single-sample MTGA list and the modulated DSC list.
                if (currType == MercuryConstants.SDT_ISO_TYPE || currType == MercuryConstants.SDT_STEP_TYPE || currType == MercuryConstants.SDT_HEAT_CAPACITY_TYPE || currType == MercuryConstants.SDT_MDSC_TYPE)
                {
                    if (TheTestService.Current.Procedure.Segments.Any(x => x.Type == SegmentType.GENERAL))
                        list.AddRange(SdtSignalLists.ExtendedSingleSampleMTGAList);
                }

                if (currType == MercuryConstants.DSC_STEP_TYPE || currType == MercuryConstants.DSC_HEAT_TYPE || currType == MercuryConstants.DSC_DOUBLE_STEP_TYPE || currType == MercuryConstants.SDT_MDSC_TYPE)
                {
                    if (TheTestService.Current.Procedure.Segments.Any(x => x.Type == SegmentType.GENERAL))
                        list.AddRange(SdtSignalLists.ModulatedDSCExtendedList);
                }
            }

            // Drops ids that the signals service does not know for this instrument type, and skips
            // any id already added. The ids repeated across the combined lists therefore appear
            // once. The name here is the number itself: id 42 becomes "42".
            foreach (var signalId in list)
            {
                if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, signalId) && !dictionary.ContainsKey(signalId))
                {
                    dictionary.Add(signalId, signalId.ToString());
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Copies the signal ids known for the current instrument type into a new list, so callers
        /// can change it without affecting the signals service.
        /// </summary>
        public override List<int> AllKnownSignals()
        {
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
        /// <summary>
        /// A MODULATED_DSC request falls back to the DSC list unless the cortex is in Multi
        /// sampling mode. All other modes are filtered by the given user level.
        /// </summary>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.Standard)
        {
            if (testMode == MercuryTestMode.MODULATED_DSC)
            {
                if (((ISDTCortex)TheMercuryInstrument.Cortex).SamplingMode != SampleModeEnum.Multi)
                {
                    return SdtTestTypes.GetFilteredList(MercuryTestMode.DSC, userLevel);
                }
                else
                {
                    return SdtTestTypes.GetFilteredList(MercuryTestMode.MODULATED_DSC, userLevel);
                }
            }
            else
            {
                return SdtTestTypes.GetFilteredList(testMode, userLevel);
            }
        }
        public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.Standard)
        {
            return SdtTestModes.GetModeList(userLevel);
        }

        public override string GetTestTypeName(MercuryProcedureType testType)
        {
            return SdtTestTypes.GetName(testType);
        }


        /// <summary>
        /// Outside Multi sampling mode this returns only DSC tests, filtered by the current user
        /// level. In Multi mode it returns every SDT test type with no user-level filtering.
        /// </summary>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            if (((ISDTCortex)TheMercuryInstrument.Cortex).SamplingMode != SampleModeEnum.Multi)
            {
                return SdtTestTypes.GetFilteredList(MercuryTestMode.DSC, TheApplicationService.UserLevel);
            }
            else
            {
                return SdtTestTypes.GetAllTypes();
            }
        }

        /// <summary>
        /// Returns a new empty list for every user level.
        /// </summary>
        public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel)
        {
            return new List<int>();
        }


        #region Record Processing
        /// <summary>
        /// The base class always processes the record first. Only GET records carrying
        /// SUB_CHANGE_SEGMENT get further work here, and all other tags listed below are passed
        /// through.
        /// </summary>
        protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            base.ProcessRecord(r, resultsFile, backupPoint);
            switch (r.Tag)
            {
                case "VER ":

                    break;

                case "GET ":
                    var get = (r as MercuryGetRecord);
                    if (get.Substatus == (int)MercurySubrecord.SUB_CHANGE_SEGMENT)
                    {
                        Exception exception;
                        var results = (this.Results as ResultsFileMercury);
                        // The first four bytes of the payload are skipped and the rest is decoded
                        // as a set-procedure action, using the protocol version stored in the
                        // current results file. GetRange throws if the payload has fewer than four
                        // bytes, and the cast to ResultsFileMercury must succeed for results to be
                        // non-null.
                        var newItem = InstrumentItemBase.FromBinary(new SDTCmdSetProcedureAction(), get.Data.GetRange(4, get.Data.Count - 4),
                            results.InstrumentProtocolVersion, out exception);
                    }
                    break;

                case "SGMT":
                    break;

                case "DATA":
                    break;

                case "STAT":


                    break;

                case "BLOB":
                    break;
            }


        }
        #endregion

        private MercuryMotionState _lastMotionState = MercuryMotionState.UNINITIALIZED;
        /// <summary>
        /// Stamps the new file with the instrument protocol version and the cortex common IDD
        /// version as they stand at creation time.
        /// </summary>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            return new ResultsFileMercurySDT()
            {
                InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
                InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
            };
        }

        /// <summary>
        /// When procedure is null, nothing is written, and the base header population is skipped as
        /// well. Otherwise the resultsFile must be a ResultsFileMercurySDT whose Sample is a
        /// SampleThermal, and the current test must be an ISdtTest, or the casts below fail.
        /// </summary>
        protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
        {
            if ((procedure) != null)
            {
                base.PopulateResultsHeader(resultsFile, procedure);


                var header = (resultsFile as ResultsFileMercurySDT);
                var sample = ((ResultsFile)header).Sample as SampleThermal;
                sample.ReferencePanNumber = ((ISdtTest)(TheExecutionService.CurrentTest)).ReferencePanNumber;
                sample.SamplePanNumber = (TheExecutionService.CurrentTest).SamplePanNumber;
                // Both masses are scaled by 1e-06 before storing. For example, a calibrated value
                // of 5000 is stored as 0.005.
                sample.SampleSize = ((ISdtTest)TheExecutionService.CurrentTest).SampleMassCal.DoubleValue * 1e-06;
                sample.ReferenceSize = ((ISdtTest)TheExecutionService.CurrentTest).ReferenceMassCal.DoubleValue * 1e-06;
            }

        }

        private const string InfoExReplaceEntireReferencePans = "REPLACE_ENTIRE_REFERENCE_PANS";
    }
}
