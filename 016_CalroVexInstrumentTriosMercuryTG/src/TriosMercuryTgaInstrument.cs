/*
 * Adapts the shared Mercury instrument layer to the TGA instrument type. It wires up TGA node
 * objects, test-type lists, results files, calibration summaries and auto-calibration handlers,
 * and it answers ribbon commands and REST-style requests. Much of the working state lives in
 * base-class fields (_theMercuryInstrument, _command_proxy, _autoCal), which this class fills
 * lazily or in its constructor. REST requests enter through HandleRequest and are routed by
 * Facility and Command; each answer is written as keys into the request's InfoEx dictionary, and
 * reads of instrument or queue objects are marshalled to the UI thread with InvokeForUI. The
 * nested MercuryTGAInstrRunProxy turns callback-based autosampler calls into blocking calls by
 * waiting on a ManualResetEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Prism.Regions;
using Prism.Unity;
using CalroVex.AppCommonContainer;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentTriosMercuryTGA.AutoCalClasses;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryTGATestService;
using RequestCenter;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosMercuryTGA
{
  /// <summary>
  /// Instrument object reporting InstrumentType.MercuryTGA. Besides the base overrides, it
  /// implements data import, AutoPilot environment settings and intelligent-analysis support, so
  /// import code and the AutoPilot helper can query it through those interfaces.
  /// </summary>
  public class TriosMercuryTgaInstrument : TriosMercuryCommonInstrument, IInstrumentDataImportSupport, CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings, IDataSupportsIntelligentAnalysis
  {
    /// <summary>
    /// Real-time panel. It is created on the first CreateToolWindow request made while online and
    /// is reused after that.
    /// </summary>
    private MercuryRealTimePanel _panel;
    /// <summary>
    /// Cached temperature standards. The field stays null until TemperatureStandardsList first
    /// loads them.
    /// </summary>
    private List<MercuryTemperatureKCellStandard> _temperatureStandardList = (List<MercuryTemperatureKCellStandard>) null;
    /// <summary>
    /// Results file of the last finished procedure. ProcedureEnd sets it and SequenceEnd clears it.
    /// </summary>
    private ResultsFileMercuryTGA _previousResultsFile = (ResultsFileMercuryTGA) null;
    /// <summary>
    /// Standard of the last finished test. ContinueSequence checks it to spot a Curie run that has
    /// just ended.
    /// </summary>
    private MercuryStandard _previousResultsStandard = (MercuryStandard) null;
    /// <summary>
    /// Direction the furnace was moving when the ribbon last stopped it. After a stop, HandleCmd
    /// uses it to pick the opposite direction.
    /// </summary>
    private MercuryMotionState _lastMotionState = MercuryMotionState.Stop;
    /// <summary>
    /// Static, so all instances share it, and it is built only once. The getter captured at that
    /// point belongs to the instance that first read AutoPilotSettings.
    /// </summary>
    private static IReadOnlyCollection<CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting> _autoPilotSettings;

    public override bool SupportsAutoPilot => true;
    /// <summary>
    /// Default Curie-point standards, each built with true as the last argument, unlike the melt
    /// list below. The values rise from 152.6 to 1116.
    /// </summary>
    private readonly List<MercuryTemperatureKCellStandard> _defaultTempCalCuries = new List<MercuryTemperatureKCellStandard>()
    {
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Alumel, CalroVex.ThermalResources.Properties.Resources.Alumel, 152.6f, true),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, CalroVex.ThermalResources.Properties.Resources.Nickel, 358.2f, true),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni83Co17, CalroVex.ThermalResources.Properties.Resources.Ni83Co17, 554.4f, true),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni63Co37, CalroVex.ThermalResources.Properties.Resources.Ni63Co37, 746.4f, true),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni37Co63, CalroVex.ThermalResources.Properties.Resources.Ni37Co63, 930.8f, true),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cobalt, CalroVex.ThermalResources.Properties.Resources.Cobalt, 1116f, true)
    };
    /// <summary>
    /// Default melt standards, each built with false as the last argument.
    /// DefaultTemperatureKCellStandards lists these before the Curie entries.
    /// </summary>
    private readonly List<MercuryTemperatureKCellStandard> _defaultTempCalMelts = new List<MercuryTemperatureKCellStandard>()
    {
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, CalroVex.ThermalResources.Properties.Resources.Indium, 156.598f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, CalroVex.ThermalResources.Properties.Resources.Tin, 231.93f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, CalroVex.ThermalResources.Properties.Resources.Lead, 327.5f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, CalroVex.ThermalResources.Properties.Resources.Zinc, 419.53f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, CalroVex.ThermalResources.Properties.Resources.Aluminum, 660.33f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Silver, CalroVex.ThermalResources.Properties.Resources.Silver, 961.93f, false),
      new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Gold, CalroVex.ThermalResources.Properties.Resources.Gold, 1064.43f, false)
    };
    /// <summary>
    /// Backing store for VariablesToHideFromUser. It starts empty and can be replaced through the
    /// property setter.
    /// </summary>
    private List<System.Guid> _variablesToHideFromUser = new List<System.Guid>();

    /// <summary>
    /// Runs once, before the type is first used. It makes sure the thermal variables are loaded,
    /// then registers four calibration and temperature transformations with the shared
    /// AnalysisManager so that analysis can look them up.
    /// </summary>
    static TriosMercuryTgaInstrument()
    {
      ThermalCommonVariablesLoader.Instance.EnsureLoaded();
      AnalysisManager.Instance.RegisterTransformation((IResultsTransformation) new CalibrationTransforms.MercuryTempCalSetTransformationTga());
      AnalysisManager.Instance.RegisterTransformation((IResultsTransformation) new CalibrationTransforms.MercuryMagnetCalSetTransformationTga());
      AnalysisManager.Instance.RegisterTransformation((IResultsTransformation) new CalibrationTransforms.TgaDtaCalTransformation());
      AnalysisManager.Instance.RegisterTransformation((IResultsTransformation) new CalroVex.ThermalCommon.Transformations.AddTGATemperatureTransformation());
    }

    /// <summary>
    /// Installs a TGA bootstrapper as the process-wide bootstrapper, fills the signal-to-variable
    /// table, then builds the run proxy. The proxy constructor reads TheMercuryInstrument, so the
    /// TGAInstrument and its logger already exist when this constructor returns.
    /// </summary>
    public TriosMercuryTgaInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
      : base(uiHandler, instAccess)
    {
      CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper = (CalroVex.AppCommonBootstrapper.Bootstrapper) new CalroVex.MercuryTgaBootstrapper.Bootstrapper((TriosMercuryCommonInstrument) this);
      // If filling the table throws, the exception is caught and discarded, and construction
      // carries on to the proxy.
      try
      {
        TgaSignalToVariableDictionary.PopulateSignalToVariableDictionary();
      }
      catch (System.Exception ex)
      {
      }
      // The proxy takes its autosampler, transducer and PCU references from TheMercuryInstrument
      // here, once. HandleRequest later casts this field to IMercuryTGAInstrRunProxy.
      this._command_proxy = new TriosMercuryTgaInstrument.MercuryTGAInstrRunProxy((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument) this);
    }

    /// <summary>
    /// Creates the TGAInstrument on first read, initialises syslog and attaches a MercuryLogger to
    /// it. Every later read returns that same object.
    /// </summary>
    public override IMercuryInstrument TheMercuryInstrument
    {
      get
      {
        if (this._theMercuryInstrument == null)
        {
          this._theMercuryInstrument = (IMercuryInstrument) new TGAInstrument();
          this.InitializeSyslog();
          this._theMercuryInstrument.Log = (IMercuryInstrumentLogDelegate) new MercuryLogger();
        }
        return this._theMercuryInstrument;
      }
    }

    /// <summary>
    /// Shared singleton factory for TGA instrument item segments.
    /// </summary>
    public override IInstrumentItemSegmentFactory TheMercurySegmentFactory
    {
      get => (IInstrumentItemSegmentFactory) CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.TGAInstrumentItemSegmentFactory.Instance;
    }

    /// <summary>
    /// Builds a new list on every read, melts first and Curie points after. Callers can therefore
    /// change the result without touching the defaults. Example: 7 melts plus 6 Curie entries give
    /// 13 items, with Indium first and Cobalt last.
    /// </summary>
    public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
    {
      get
      {
        var temp = new List<MercuryTemperatureKCellStandard>();
        temp.AddRange(_defaultTempCalMelts);
        temp.AddRange(_defaultTempCalCuries);
        return temp;
      }
    }

    /// <summary>
    /// Loads the standards once through GetTemperatureStandardsList and hands the same list to the
    /// test service. The setter also updates both, so assign through this property rather than the
    /// field, or the test service falls out of step.
    /// </summary>
    public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
    {
      get
      {
        if (this._temperatureStandardList == null)
        {
          this._temperatureStandardList = this.GetTemperatureStandardsList();
          this.TheTestService.TemperatureStandardList = this._temperatureStandardList;
        }
        return this._temperatureStandardList;
      }
      set
      {
        this._temperatureStandardList = value;
        this.TheTestService.TemperatureStandardList = value;
      }
    }

    public override IInstrumentItemBinaryWritable ProcedurePreamble => this._procedurePreamble;

    public override IInstrumentItemBinaryWritable ProcedureEpilogue => this._procedurePreamble;

    /// <summary>
    /// Forgets the previous procedure's results and standard when a sequence ends. Without this,
    /// the Curie pause in ContinueSequence could fire for the first test of the next sequence.
    /// </summary>
    public override void SequenceEnd(ITest test)
    {
      this._previousResultsFile = (ResultsFileMercuryTGA) null;
      this._previousResultsStandard = (MercuryStandard) null;
    }

    public override int TriosInstrumentProtocolVersion => 1;

    /// <summary>
    /// Builds an empty TGA results file. The current and original instrument-layer procedures are
    /// two separate TGACmdSetProcedureAction objects. The preamble starts with blank path and name
    /// fields and Test_Id 0.
    /// </summary>
    public override IResultsFile CreateExperiment()
    {
      ResultsFileMercuryTGA resultsFileMercuryTga = new ResultsFileMercuryTGA();
      resultsFileMercuryTga.InstrumentLayerProcedure = (IMercuryProcedure) new TGACmdSetProcedureAction(this.TheMercuryInstrument);
      resultsFileMercuryTga.OriginalInstrumentLayerProcedure = (IMercuryProcedure) new TGACmdSetProcedureAction(this.TheMercuryInstrument);
      resultsFileMercuryTga.ProcedurePreamble = new CalroVex.Mercury.General.MercuryProcedurePreamble(false);
      resultsFileMercuryTga.ProcedureEpilogue = new CalroVex.Mercury.General.MercuryProcedureEpilogue();
      resultsFileMercuryTga.ProcedurePreamble.AbsoluteFilePath = "";
      resultsFileMercuryTga.ProcedurePreamble.Test_Name = "";
      resultsFileMercuryTga.ProcedurePreamble.Test_SampleName = "";
      resultsFileMercuryTga.ProcedurePreamble.Test_ProcedureName = "";
      resultsFileMercuryTga.ProcedurePreamble.Test_Id = 0U;
      return (IResultsFile) resultsFileMercuryTga;
    }

    /// <summary>
    /// Display text for the AutoPilot AutoSamplerOption setting. The AutoLoader option gives the
    /// AutoLoader text and any other option gives the AutoSampler text. A PCU that is not a
    /// TGAPCUNode gives Unknown.
    /// </summary>
    public string AutoSamplerOptionToDisplayText()
    {
      if (this.TheMercuryInstrument.PCU is TGAPCUNode pcu)
        return pcu.SelectedAutoSamplerOption != TGAAutoSamplerOption.AutoLoader ? CalroVex.ThermalResources.Properties.Resources.AutoSampler : CalroVex.ThermalResources.Properties.Resources.AutoLoader;
      return CalroVex.ThermalResources.Properties.Resources.Unknown;
    }

    /// <summary>
    /// Signal list for the signal picker; the modulated argument is not used. Any user level other
    /// than "Normal" gets every TgaSignalIds value that the signals service knows, keyed by number
    /// and named by its enum name, except 0 and 145. Normal users get only the ExtendedList entries
    /// the service knows, named by their number as text.
    /// </summary>
    public override Dictionary<int, string> ExtraSignalList(bool modulated)
    {
      Dictionary<int, string> tempList = new Dictionary<int, string>();
      if (this.InstAccess.userLevel != "Normal")
      {
        foreach (object bitMask in System.Enum.GetValues(typeof (TgaSignalIds)))
        {
          if ((int) bitMask != 0 && (int) bitMask != 145 && this._theSignalsService.ContainsKey(this.TheMercuryInstrument.GetInstrumentType, (int) bitMask))
            tempList.Add((int) bitMask, bitMask.ToString());
        }
        return tempList;
      }
      // The Where clauses run lazily, one item at a time, so the ContainsKey check on tempList
      // also drops repeats within ExtendedList. This keeps Add from throwing on a duplicate key.
      foreach (int key in ((IEnumerable<int>) new List<int>(TgaSignalLists.ExtendedList)).Where<int>((System.Func<int, bool>) (signal => this._theSignalsService.ContainsKey(this.TheMercuryInstrument.GetInstrumentType, signal)))
     .Where<int>((System.Func<int, bool>) (signal => !tempList.ContainsKey(signal))))
        tempList.Add(key, key.ToString((IFormatProvider) CultureInfo.CurrentCulture));
      return tempList;
    }

    /// <summary>
    /// Every signal id the signals service holds for this instrument type, as a new list.
    /// </summary>
    public override List<int> AllKnownSignals()
    {
      return this._theSignalsService.Keys(this.TheMercuryInstrument.GetInstrumentType).ToList<int>();
    }

    public override List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
    {
      return this.TemperatureStandardsList;
    }

    /// <summary>
    /// Starts from the test list filtered by mode and user level, then trims it by instrument
    /// options. The reference DSC calibration needs the FlexCal furnace option. Modulated and HiRes
    /// tests need those Cortex options enabled, and the DTA calibration needs DTA enabled.
    /// </summary>
    public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(
      MercuryTestMode testMode,
      ApplicationUserLevel userLevel = ApplicationUserLevel.Advanced)
    {
      List<KeyValuePair<MercuryProcedureType, string>> testList = TgaTestTypes.GetFilteredList(testMode, userLevel);
      // Works over a copy, because removing items from testList while enumerating that same list
      // would throw.
      List<KeyValuePair<MercuryProcedureType, string>> source = new List<KeyValuePair<MercuryProcedureType, string>>((IEnumerable<KeyValuePair<MercuryProcedureType, string>>) testList);
      if (((TGAPCUNode) this.TheMercuryInstrument.PCU).FurnaceType != TgaFurnaceTypes.TgaFurnaceFlexCalOption)
      {
        foreach (KeyValuePair<MercuryProcedureType, string> keyValuePair in source.Where<KeyValuePair<MercuryProcedureType, string>>((System.Func<KeyValuePair<MercuryProcedureType, string>, bool>) (item => item.Key == MercuryProcedureType.TgaReferenceDSCCalibration)))
          testList.Remove(keyValuePair);
      }
      if (!this.TheMercuryInstrument.Cortex.IsModulationEnabled)
        testList.RemoveAll((Predicate<KeyValuePair<MercuryProcedureType, string>>) (x => TgaTestTypes.TestTypeModulatedList.Contains(x)));
      if (!this.TheMercuryInstrument.Cortex.IsHiResEnabled)
        testList.RemoveAll((Predicate<KeyValuePair<MercuryProcedureType, string>>) (x => TgaTestTypes.TestTypeHiResList.Contains(x)));
      // Finds the DTA entry in the full type list. If the entry is not in testList, Remove simply
      // returns false.
      if (!this.TheMercuryInstrument.Cortex.IsDtaEnabled)
        testList.Remove(TgaTestTypes.GetAllTypes().FirstOrDefault<KeyValuePair<MercuryProcedureType, string>>((System.Func<KeyValuePair<MercuryProcedureType, string>, bool>) (x => x.Key == MercuryProcedureType.CalibrationTgaDta)));
      return testList;
    }

    /// <summary>
    /// Applies the same option trimming as the overload above, but to every TGA test type
    /// regardless of mode or user level.
    /// </summary>
    public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
    {
      List<KeyValuePair<MercuryProcedureType, string>> allTypes = TgaTestTypes.GetAllTypes();
      if (((TGAPCUNode) this.TheMercuryInstrument.PCU).FurnaceType != TgaFurnaceTypes.TgaFurnaceFlexCalOption)
        allTypes.Remove(TgaTestTypes.GetAllTypes().FirstOrDefault<KeyValuePair<MercuryProcedureType, string>>((System.Func<KeyValuePair<MercuryProcedureType, string>, bool>) (x => x.Key == MercuryProcedureType.TgaReferenceDSCCalibration)));
      if (!this.TheMercuryInstrument.Cortex.IsModulationEnabled)
        allTypes.RemoveAll((Predicate<KeyValuePair<MercuryProcedureType, string>>) (x => TgaTestTypes.TestTypeModulatedList.Contains(x)));
      if (!this.TheMercuryInstrument.Cortex.IsHiResEnabled)
        allTypes.RemoveAll((Predicate<KeyValuePair<MercuryProcedureType, string>>) (x => TgaTestTypes.TestTypeHiResList.Contains(x)));
      if (!this.TheMercuryInstrument.Cortex.IsDtaEnabled)
        allTypes.Remove(TgaTestTypes.GetAllTypes().FirstOrDefault<KeyValuePair<MercuryProcedureType, string>>((System.Func<KeyValuePair<MercuryProcedureType, string>, bool>) (x => x.Key == MercuryProcedureType.CalibrationTgaDta)));
      return allTypes;
    }

    public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(
      ApplicationUserLevel userLevel = ApplicationUserLevel.Advanced)
    {
      return TgaTestModes.GetModeList(userLevel);
    }

    public override string GetTestTypeName(MercuryProcedureType testType)
    {
      return TgaTestTypes.GetName(testType);
    }

    /// <summary>
    /// No extra signals are added for any user level.
    /// </summary>
    public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel) => new List<int>();

    /// <summary>
    /// Runs the base processing first. Then, for a GET record whose substatus equals 33554433, it
    /// decodes the record data from byte 4 onwards into a new TGACmdSetProcedureAction, using the
    /// protocol version of the current results. Other tags, other substatuses and non-TGA results
    /// stop after the base call.
    /// </summary>
    protected override void ProcessRecord(
      IMercuryRecord r,
      IResultsFile resultsFile = null,
      bool backupPoint = true)
    {
      base.ProcessRecord(r, resultsFile, backupPoint);
      switch (r.Tag)
      {
        case "GET ":
          MercuryGetRecord record1 = r as MercuryGetRecord;
          if (record1 == null || record1.Substatus != 33554433U)
            break;
          ResultsFileMercury theResults = this.Results as ResultsFileMercury;
          IMercuryProcedure mercuryProcedure = (IMercuryProcedure) new TGACmdSetProcedureAction();
          System.Exception exception;
          if (theResults == null)
            break;
          // GetRange skips the first 4 bytes. Example: 20 data bytes give a 16-byte range starting
          // at index 4. Data shorter than 4 bytes makes GetRange throw.
          InstrumentItemBase.FromBinary((IInstrumentItemBinaryReadable) mercuryProcedure, ((MercuryRecord) record1).Data.GetRange(4, ((MercuryRecord) record1).Data.Count - 4), theResults.InstrumentProtocolVersion, out exception);
          break;
      }
    }

    /// <summary>
    /// New results file stamped with the instrument protocol version and the Cortex common IDD
    /// version. ProcessRecord later reads that protocol version back from Results when decoding
    /// records.
    /// </summary>
    public override ResultsFileMercury CreateNewResultsFile()
    {
      return new ResultsFileMercuryTGA()
      {
        InstrumentProtocolVersion = this.TheMercuryInstrument.InstrumentProtocolVersion,
        InstrumentCommonIDDVersion = this.TheMercuryInstrument.Cortex.CommonIDDVersion
      };
    }

    /// <summary>
    /// Fills the base header first. When the file is a TGA file with SampleThermal sample info, the
    /// reference pan fields are zeroed. Pan mass and sample mass are then taken from the current
    /// test and divided by 1,000,000. Example: a stored PanMass of 52,000,000 becomes 52.0.
    /// </summary>
    protected override void PopulateResultsHeader(
      IResultsFile resultsFile,
      IInstrumentItem procedure)
    {
      // A null procedure leaves the header untouched; even the base call is skipped.
      if (procedure == null)
        return;
      base.PopulateResultsHeader(resultsFile, procedure);
      if (!(resultsFile is ResultsFileMercuryTGA resultsFileMercuryTga))
        return;
      if (!(resultsFileMercuryTga.Sample is SampleThermal sample))
        return;
      sample.ReferencePanMass = 0.0;
      sample.ReferenceSize = 0.0;
      sample.ReferencePanNumber = 0;
      sample.SamplePanMass = (double) this.TheExecutionService.CurrentTest.SamplePan.PanMass.DoubleValue / 1000000.0;
      sample.SampleSize = (double) this.TheExecutionService.CurrentTest.SamplePan.SampleMass.DoubleValue / 1000000.0;
      sample.SamplePanNumber = this.TheExecutionService.CurrentTest.SamplePanNumber;
    }

    /// <summary>
    /// Adds a results zone for the procedure and sets its RampType. Calibration procedures and the
    /// Curie, magnet and DTA calibration types get a Calibration zone. The other listed types get a
    /// Ramp or a Time zone, and any type not listed throws ArgumentException.
    /// </summary>
    protected override IResultsZone InitializeZone(
      IMercuryProcedure procedure,
      IResultsFile resultsFile)
    {
      MercuryProcedureType templateType = procedure.TemplateType;
      List<MercuryProcedureType> mercuryProcedureTypeList = new List<MercuryProcedureType>()
      {
        MercuryProcedureType.CalibrationCurie,
        MercuryProcedureType.CalibrationMagnet,
        MercuryProcedureType.CalibrationTgaDta
      };
      IResultsZone resultsZone;
      if (procedure.IsCalibration || mercuryProcedureTypeList.Contains(procedure.TemplateType))
      {
        resultsZone = resultsFile.AddZone(ProcedureType.Calibration, ResultsFile.AddDefaultVariables.AddMercuryZoneDefaults, FromExperiment.Zone, false, false, false, false);
        switch (templateType)
        {
          case MercuryProcedureType.CalibrationCurie:
            // A Curie standard gives RampType 1 and any other standard gives 7. The cast throws if
            // the current test's standard is not a MercuryTemperatureKCellStandard.
            resultsZone.RampType = ((MercuryTemperatureKCellStandard) this.TheExecutionService.CurrentTest.Standard).IsCurie ? 1 : 7;
            break;
          case MercuryProcedureType.CalibrationMagnet:
            resultsZone.RampType = 3;
            break;
          case MercuryProcedureType.CalibrationTgaDta:
            resultsZone.RampType = 5;
            break;
          default:
            throw new System.ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
        }
      }
      else
      {
        switch (templateType)
        {
          case MercuryProcedureType.StandardTGRamp:
          case MercuryProcedureType.TgaModulated:
          case MercuryProcedureType.TgaParameterized:
          case MercuryProcedureType.ExplosiveStudies:
          case MercuryProcedureType.TgaPurityAnalysis:
          case MercuryProcedureType.HiResConstantReactionRate:
          case MercuryProcedureType.TgaCurieCalibration:
          case MercuryProcedureType.TgaReferenceDSCCalibration:
          case MercuryProcedureType.StandardCustom:
          case MercuryProcedureType.BulbCheck:
          case MercuryProcedureType.HiResDynamic:
          case MercuryProcedureType.ModulatedStandard:
          case MercuryProcedureType.ModulatedHiRes:
          case MercuryProcedureType.StandardVerifyCurie:
            resultsZone = resultsFile.AddZone(ProcedureType.Ramp, ResultsFile.AddDefaultVariables.AddMercuryZoneDefaults, FromExperiment.Zone, false, false, false, false);
            ITest currentTest = this.TheExecutionService.CurrentTest;
            // With a current test, a Curie K-cell standard gives 100 and any other K-cell standard
            // gives 1. A standard of another kind, or none, leaves the zone's default RampType.
            // With no current test the value is 100.
            if (currentTest != null)
            {
              if (!(currentTest.Standard is MercuryTemperatureKCellStandard standard))
                break;
              resultsZone.RampType = standard.IsCurie ? 100 : 1;
              break;
            }
            resultsZone.RampType = 100;
            break;
          case MercuryProcedureType.Isothermal:
          case MercuryProcedureType.TgaSegmented:
          case MercuryProcedureType.SweepMethais:
          case MercuryProcedureType.StandardHeatHold:
          case MercuryProcedureType.StandardStepwiseIsothermal:
            // These procedure types get a Time zone, and their RampType is always 100.
            resultsZone = resultsFile.AddZone(ProcedureType.Time, ResultsFile.AddDefaultVariables.AddMercuryZoneDefaults, FromExperiment.Zone, false, false, false, false);
            resultsZone.RampType = 100;
            break;
          default:
            throw new System.ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");
        }
      }
      return resultsZone;
    }

    protected override List<Guid> VariablesToHideFromUser
    {
      get => this._variablesToHideFromUser;
      set => this._variablesToHideFromUser = value;
    }

    /// <summary>
    /// After the base handling, it remembers the finished results file. When that file has a
    /// document and a test object, it also keeps the test's standard, which ContinueSequence reads
    /// before the next test starts.
    /// </summary>
    protected override void ProcedureEnd(
      IMercuryFile file,
      MercuryProcedureStatus status)
    {
      base.ProcedureEnd(file, status);
      this._previousResultsFile = this.Results as ResultsFileMercuryTGA;
      this._previousResultsStandard = (MercuryStandard) null;
      if (this._previousResultsFile.Doc != null && this._previousResultsFile.TestObject != null)
        this._previousResultsStandard = this._previousResultsFile.TestObject.Standard;
    }

    /// <summary>
    /// Decides whether the sequence goes straight on to the next test. When the test's calibration
    /// guid is Guid.Empty, the auto-cal handler becomes an EmptyAutoCal. When the guid differs from
    /// the current handler's, a handler for the test type is built. Otherwise the existing handler
    /// is kept, and the final answer comes from it.
    /// </summary>
    public override bool ContinueSequence(ITest test)
    {
      if (!base.ContinueSequence(test))
        return false;
      // Guid.Empty always builds a new EmptyAutoCal, even if the current handler already has that
      // guid.
      if (test.AutoCalibrationGuid == System.Guid.Empty)
        this._autoCal = (IAutoCalInterface) new EmptyAutoCal(this.TheExecutionService, test.AutoCalibrationGuid);
      else if (test.AutoCalibrationGuid != this._autoCal.Guid)
        this._autoCal = this.CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
      // A Curie standard that has just finished, on any model except TGA_FMC, pauses the sequence.
      // The method returns false, and the sequence is resumed one second later from a background
      // task.
      if (this._previousResultsStandard != null && this.TheMercuryInstrument.Cortex.Model != MercuryInstrumentModels.TGA_FMC)
      {
        if (this._previousResultsStandard is MercuryTemperatureKCellStandard resultsStandard && resultsStandard.IsCurie)
        {
          // The sleep runs on a pool thread, so this method returns false before
          // ResumeSequence(false) is called.
          Task.Factory.StartNew((Action) (() =>
          {
            Thread.Sleep(1000);
            this.TheExecutionService.ResumeSequence(false);
          }));
          // Cleared before returning, so the resumed pass does not pause a second time.
          this._previousResultsStandard = (MercuryStandard) null;
          return false;
        }
        return this._autoCal.ContinueSequence(test);
      }
      return this._autoCal.ContinueSequence(test);
    }

    /// <summary>
    /// Nothing extra happens on Ready for this instrument.
    /// </summary>
    protected override void Ready(IMercuryFile file)
    {
    }

    /// <summary>
    /// Loads the chosen history files synchronously and sends each TGA results file to the design
    /// view or the running queue, copying sample details when populateSample is set. Statuses other
    /// than Design and Queued are ignored. When at least one document loads, a Yes/No prompt offers
    /// to switch the app to the Experiments context.
    /// </summary>
    private void HandleHistoryEvent(
      MercuryTestStatus queue,
      List<string> filenames,
      bool populateSample)
    {
      switch (queue)
      {
        case MercuryTestStatus.Design:
        case MercuryTestStatus.Queued:
          // The list stays empty when the app cannot load documents, so nothing is sent and no
          // prompt is shown.
          List<IAppDoc> loadedDocs = new List<IAppDoc>();
          if (CalroVex.Utils.MainApp.App is IDocViewApp)
            loadedDocs = (CalroVex.Utils.MainApp.App as IDocViewApp).LoadFilesSynchronous(DocumentType.Experiment, filenames.ToArray());
          // Clears the test selection before anything is sent, and NotifyCurrent runs once after
          // all the sends.
          this.TheTestService.UnselectAll();
          foreach (IAppDoc iappDoc in loadedDocs)
          {
            // Documents that are not TGA results are skipped here, but they still count toward the
            // number shown in the prompt.
            if (iappDoc is IResults results && results.Results is ResultsFileMercuryTGA resultsFile && this.InstrumentType == InstrumentType.MercuryTGA)
              this.SendTestFromResultsFileToQueue(queue, (ResultsFileMercury) resultsFile, populateSample);
          }
          this.TheTestService.NotifyCurrent();
          if (loadedDocs.Count > 0)
          {
            string[] messageFormats;
            switch (queue)
            {
              case MercuryTestStatus.Design:
                // The resource holds a singular and a plural format separated by '|'. Index 0 is
                // used for one document and index 1 for more, with the count filled in as {0}.
                // Example: three documents use messageFormats[1] formatted with 3.
                messageFormats = CalroVex.ThermalResources.Properties.Resources.SendProcedureToDesignView.Split('|');
                break;
              case MercuryTestStatus.Queued:
                messageFormats = CalroVex.ThermalResources.Properties.Resources.SendProcedureToRunningQueue.Split('|');
                break;
              default:
                return;
            }
            // The last argument supplies the default answer, taken from the registered
            // modal-dialog default-result provider.
            if (CalroVex.Utils.TAMessageBox.Show((IWin32Window) CalroVex.Utils.MainApp.App.MainForm, CalroVex.ThermalResources.Properties.Resources.SendHistoryTitle, string.Format(loadedDocs.Count == 1 ? messageFormats[0] : messageFormats[1], loadedDocs.Count), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, (Func<DialogResult>) (() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tga_Container_MercuryTgaContainer_ModalDialogDefaultResultProvider>().InstrumentTriosMercuryTGA_TriosMercuryTgaInstrument_PromptSendHistory())) == DialogResult.Yes && CalroVex.Utils.MainApp.App is IDocViewApp)
              (CalroVex.Utils.MainApp.App as IDocViewApp).CurrentContext = "Experiments";
            break;
          }
          break;
      }
    }

    /// <summary>
    /// Collects the item path of each record. The four send-multiple actions are handled here, with
    /// or without sample details. Every other action goes to the base handler, and the handled ones
    /// never reach it.
    /// </summary>
    public override void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
    {
      List<string> filenames = new List<string>();
      foreach (Record record in records)
        filenames.Add(record.ItemPath);
      bool flag = false;
      switch (action)
      {
        case Actions.SendMultipleCopyToQueue:
          this.HandleHistoryEvent(MercuryTestStatus.Queued, filenames, false);
          flag = true;
          break;
        case Actions.SendMultipleCopyToQueueWithSampleDetails:
          this.HandleHistoryEvent(MercuryTestStatus.Queued, filenames, true);
          flag = true;
          break;
        case Actions.SendMultipleToDesign:
          this.HandleHistoryEvent(MercuryTestStatus.Design, filenames, false);
          flag = true;
          break;
        case Actions.SendMultipleToDesignWithSampleDetails:
          this.HandleHistoryEvent(MercuryTestStatus.Design, filenames, true);
          flag = true;
          break;
      }
      if (flag)
        return;
      base.TheHistoryService_HistoryEvent(action, records);
    }

    /// <summary>
    /// Default tray of 26 hermetic-capsule pans: position 0 plus positions 1 to 25. Each pan is at
    /// the default sensor location with 0.0 for both numeric arguments.
    /// </summary>
    public override List<IThermalPan> GetDefaultTray()
    {
      List<IThermalPan> defaultTray = new List<IThermalPan>();
      defaultTray.Add((IThermalPan) new CalroVex.MercuryCommonTestService.Model.ThermalPan(0, CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.MercuryHermeticCapsule, MercurySensorLocation.LocationDefault, 0.0, 0.0));
      for (int index = 1; index <= 25; ++index)
        defaultTray.Add((IThermalPan) new CalroVex.MercuryCommonTestService.Model.ThermalPan(index, CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.MercuryHermeticCapsule, MercurySensorLocation.LocationDefault, 0.0, 0.0));
      return defaultTray;
    }

    /// <summary>
    /// Maps a procedure type to its auto-cal handler. Curie and TGA ramp calibrations share
    /// CurieAutoCal, magnet and DTA calibrations get their own handlers, and every other type gets
    /// EmptyAutoCal. Handlers receive the _theMercuryInstrument field directly; the constructor has
    /// already created it through the run proxy.
    /// </summary>
    protected override IAutoCalInterface CreateAutoCalFromProcedureType(
      MercuryProcedureType procedureType,
      System.Guid guid)
    {
      switch (procedureType)
      {
        case MercuryProcedureType.CalibrationCurie:
        case MercuryProcedureType.TgaRampCalibration:
          return (IAutoCalInterface) new CurieAutoCal(this._theMercuryInstrument, this.TheExecutionService, guid, this.TheNotificationService);
        case MercuryProcedureType.CalibrationMagnet:
          return (IAutoCalInterface) new MagnetAutoCal(this._theMercuryInstrument, this.TheExecutionService, guid, this.TheNotificationService);
        case MercuryProcedureType.CalibrationTgaDta:
          return (IAutoCalInterface) new DtaAutoCal(this._theMercuryInstrument, this.TheExecutionService, guid, this.TheNotificationService);
        default:
          return (IAutoCalInterface) new EmptyAutoCal(this.TheExecutionService, guid);
      }
    }

    /// <summary>
    /// No sample info is cleared for TGA tests.
    /// </summary>
    protected override void ClearTestsSampleInfo(ITest test)
    {
    }

    /// <summary>
    /// TGA uses tareable pans as its thermal pan type.
    /// </summary>
    protected override IThermalPan CreateThermalPan()
    {
      return (IThermalPan) new CalroVex.MercuryCommonTestService.Model.TareablePan();
    }

    public override InstrumentType InstrumentType => InstrumentType.MercuryTGA;

    /// <summary>
    /// Returns true when the base connect succeeds. When it fails in offline mode, the PCU's
    /// autosampler option is set to AutoSampler before returning false; when it fails online, false
    /// is returned with no change.
    /// </summary>
    public override bool Connect()
    {
      if (base.Connect())
        return true;
      if (!this.InstAccess.offline)
        return false;
      TGAPCUNode pcu = this.TheMercuryInstrument.PCU as TGAPCUNode;
      if (pcu != null)
        pcu.SelectedAutoSamplerOption = TGAAutoSamplerOption.AutoSampler;
      return false;
    }

    /// <summary>
    /// Adds MercuryRealTimePanel to the tool windows the base already handles.
    /// </summary>
    public override bool HandlesToolWindow(string key)
    {
      return base.HandlesToolWindow(key) || key == "MercuryRealTimePanel";
    }

    /// <summary>
    /// The panel is only built when offline is false. In offline mode the result is null unless an
    /// earlier online call built the panel. ResetWidth runs on every request for an existing panel,
    /// and other keys go to the base.
    /// </summary>
    public override IDockCntrl CreateToolWindow(string key)
    {
      IDockCntrl toolWindow = (IDockCntrl) null;
      if (key == "MercuryRealTimePanel")
      {
        if (this._panel == null && !this.InstAccess.offline)
          this._panel = new MercuryRealTimePanel((this.Bootstrapper as CalroVex.MercuryCommonBootstrapper.Bootstrapper).ControlPanel)
          {
            InitialWidth = 275
          };
        if (this._panel != null)
        {
          this._panel.ResetWidth();
          toolWindow = (IDockCntrl) this._panel;
        }
      }
      else
        toolWindow = base.CreateToolWindow(key);
      return toolWindow;
    }

    /// <summary>
    /// Handles ribbon commands the base does not take. The stop commands ask the execution service
    /// to stop, then cancel any tare, weight calibration or pre-weigh still in progress on the
    /// transducer. FileCopyExperiment copies the selected TGA results into a queue. FurnaceAction
    /// toggles the furnace according to its reported position.
    /// </summary>
    public override bool HandleCmd(MenuItemWrapper mi)
    {
      if (base.HandleCmd(mi))
        return true;
      bool handled = false;
      switch (mi.MenuCmd)
      {
        case "ViewParameters":
          handled = true;
          if (CalroVex.Utils.MainApp.App is IToolWindowHost toolWindowHost)
            toolWindowHost.ToggleToolWindowViewState("MercuryRealTimePanel");
          break;
        case "ControlStop":
          // ControlStop is claimed here only to stop an active pre-weigh while the instrument is
          // busy. Otherwise handled stays false.
          if (this.TheMercuryInstrument.Cortex.InstrumentIsBusy && ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.PreWeighActive)
          {
            ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.StopPreWeigh();
            handled = true;
            break;
          }
          break;
        case "StopAfterRun":
          // The stop request is only sent while a procedure is running, but the transducer
          // clean-up below runs either way.
          if (this.TheMercuryInstrument.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Idle)
            this.TheExecutionService.StopAfterCurrent.Execute((object) null);
          if (this.TheMercuryInstrument.Transducer.TareSequenceState == MercuryTareSequenceState.InProgress)
            this.TheMercuryInstrument.Transducer.StopTareCalibration((Action<bool>) null);
          // Weight calibration is stopped only in states other than Idle, Complete and None.
          if (this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.Idle && this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.Complete && this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.None)
            this.TheMercuryInstrument.Transducer.StopWeightCal();
          if (this.TheMercuryInstrument.Cortex.InstrumentIsBusy && ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.PreWeighActive)
            ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.StopPreWeigh();
          handled = true;
          break;
        case "StopAndContinueNext":
          if (this.TheMercuryInstrument.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Idle)
            this.TheExecutionService.StopCurrentContinueNext.Execute((object) null);
          if (this.TheMercuryInstrument.Transducer.TareSequenceState == MercuryTareSequenceState.InProgress)
            this.TheMercuryInstrument.Transducer.StopTareCalibration((Action<bool>) null);
          if (this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.Idle && this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.Complete && this.TheMercuryInstrument.Transducer.CurrentCalibrationState != WeightCalibrationStates.None)
            this.TheMercuryInstrument.Transducer.StopWeightCal();
          if (this.TheMercuryInstrument.Cortex.InstrumentIsBusy && ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.PreWeighActive)
            ((TGATransducerNode) this.TheMercuryInstrument.Transducer).PreWeigh.StopPreWeigh();
          handled = true;
          break;
        case "FileCopyExperiment":
          if (CalroVex.Utils.MainApp.App is IDocViewApp)
          {
            List<IAppDoc> selectedDocuments = (CalroVex.Utils.MainApp.App as IDocViewApp).GetSelectedDocuments();
            // With nothing selected, the menu item is disabled and the command is still reported
            // as handled.
            if (selectedDocuments == null || selectedDocuments.Count == 0)
            {
              mi.Enabled = false;
              handled = true;
              break;
            }
            if (selectedDocuments.Count > 0)
            {
              this.TheTestService.UnselectAll();
              foreach (IAppDoc appDoc in selectedDocuments)
              {
                if (appDoc is IResults results)
                {
                  ResultsFileMercuryTGA resultsFile = results.Results as ResultsFileMercuryTGA;
                  if (this.InstrumentType == InstrumentType.MercuryTGA)
                  {
                    // The target is the running queue while connected and the design view
                    // otherwise. Sample details are copied in both cases.
                    this.SendTestFromResultsFileToQueue(this.TheMercuryInstrument.IsConnected ? MercuryTestStatus.Queued : MercuryTestStatus.Design, (ResultsFileMercury) resultsFile, true);
                  }
                  else
                  {
                    this.TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue");
                    return true;
                  }
                }
              }
              this.TheTestService.NotifyCurrent();
              if (CalroVex.Utils.MainApp.App is IDocViewApp)
                (CalroVex.Utils.MainApp.App as IDocViewApp).CurrentContext = "Experiments";
            }
            handled = true;
            break;
          }
          break;
        // With an autosampler, the tare/pre-weigh view is shown. Without one, the balance tares
        // pan 1 directly.
        case "TareButton":
          if (this.TheMercuryInstrument.AutoSampler.IsAvailable)
          {
            this.TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");
            this.TheApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
          }
          else
          {
            this.TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");
            this.TheMercuryInstrument.Transducer.TareSinglePan(1);
          }
          handled = true;
          break;
        case "FurnaceAction":
          handled = true;
          string empty = string.Empty;
          // An open furnace is closed and a closed one is opened. While the position is Undefined,
          // a furnace still moving is stopped and its direction remembered. A stopped one moves
          // opposite to the last remembered direction. Example: stopped partway through opening,
          // the next press closes it.
          if (this.TheMercuryInstrument.PCU is ITGAPCU pcu)
          {
            switch (pcu.FurnacePositionState)
            {
              case MercuryFurnacePositionState.Open:
                empty = CalroVex.ThermalResources.Properties.Resources.Close;
                this.TheMercuryInstrument.PCU.CloseFurnace((Action<bool>) (b => { }));
                break;
              case MercuryFurnacePositionState.Closed:
                empty = CalroVex.ThermalResources.Properties.Resources.Open;
                this.TheMercuryInstrument.PCU.OpenFurnace((Action<bool>) (b => { }));
                break;
              case MercuryFurnacePositionState.Undefined:
                switch (pcu.FurnaceMotionState)
                {
                  case MercuryMotionState.Open:
                    this._lastMotionState = MercuryMotionState.Open;
                    empty = CalroVex.ThermalResources.Properties.Resources.stop;
                    this.TheMercuryInstrument.PCU.StopMotion((Action<bool>) null);
                    break;
                  case MercuryMotionState.Close:
                    empty = CalroVex.ThermalResources.Properties.Resources.stop;
                    this._lastMotionState = MercuryMotionState.Close;
                    this.TheMercuryInstrument.PCU.StopMotion((Action<bool>) null);
                    break;
                  case MercuryMotionState.Stop:
                    if (this._lastMotionState == MercuryMotionState.Open)
                    {
                      empty = CalroVex.ThermalResources.Properties.Resources.Close;
                      this.TheMercuryInstrument.PCU.CloseFurnace((Action<bool>) (b => { }));
                    }
                    else
                    {
                      empty = CalroVex.ThermalResources.Properties.Resources.Open;
                      this.TheMercuryInstrument.PCU.OpenFurnace((Action<bool>) (b => { }));
                    }
                    break;
                }
                break;
            }
          }
          // The logged label stays empty when no branch above chose one, for example when the PCU
          // is not an ITGAPCU.
          this.TheNotificationService.LogDebugButtonPressMessage("Furnace toggled to: " + empty + " from the ribbon");
          break;
      }
      return handled;
    }

    /// <summary>
    /// Enables or shows the ribbon items this class owns. When the app is not an IDocViewApp it
    /// returns false without touching the item, even for the furnace and tare items.
    /// </summary>
    public override bool TweakMenuItem(MenuItemWrapper mi)
    {
      if (base.TweakMenuItem(mi))
        return true;
      if (!(CalroVex.Utils.MainApp.App is IDocViewApp docViewApp))
        return false;
      List<IAppDoc> documents = docViewApp.DocumentManager.GetSelectedDocuments();
      bool handled = false;
      string menuCmd = mi.MenuCmd;
      switch (menuCmd)
      {
        case "FileCopyExperiment":
          bool canCopy = true;
          // An empty selection disables the copy item.
          if (documents.Count == 0)
          {
            mi.Enabled = false;
            handled = true;
            break;
          }
          // Copy is disabled if any selected results document is not TGA or has no
          // instrument-layer procedure. Documents that are not IResults do not count against it.
          foreach (IAppDoc appDoc in documents)
          {
            if (appDoc is IResults results)
            {
              if (!(results.Results is ResultsFileMercuryTGA resultsFileMercuryTga) || resultsFileMercuryTga.InstrumentLayerProcedure == null)
              {
                canCopy = false;
                break;
              }
            }
          }
          mi.Enabled = canCopy;
          handled = true;
          break;
        case "FurnaceAction":
          bool canMoveFurnace = true;
          // The furnace may move while the instrument is idle, or while it is busy in user-control
          // progress mode, and only when the PCU is online.
          if (this.TheMercuryInstrument.Cortex.InstrumentIsBusy && !this.TheMercuryInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.UserControl))
            canMoveFurnace = false;
          mi.Enabled = ((IMercuryNodeBase) this.TheMercuryInstrument.PCU).IsOnline & canMoveFurnace;
          handled = true;
          break;
        case "PreWeighChunk":
          // The pre-weigh chunk is hidden only for the AutoLoader option. A PCU that is not a
          // TGAPCUNode leaves its visibility unchanged.
          if (this.TheMercuryInstrument.PCU is TGAPCUNode pcu)
            mi.Visible = pcu.SelectedAutoSamplerOption != TGAAutoSamplerOption.AutoLoader;
          handled = true;
          break;
        case "PreweighButton":
          mi.Enabled = true;
          handled = true;
          break;
        case "StopAfterRun":
          mi.Enabled = this.IsRunning;
          handled = true;
          break;
        case "StopAndContinueNext":
          mi.Enabled = this.IsRunning;
          handled = true;
          break;
        case "TareButton":
          mi.Visible = true;
          // With an autosampler, the tare button only opens a view (see HandleCmd), so it is
          // always enabled. Otherwise it follows CanTare.
          if (this.TheMercuryInstrument.AutoSampler.IsAvailable)
            mi.Enabled = true;
          else
            mi.Enabled = this.TheMercuryInstrument.CanTare;
          handled = true;
          break;
        case "TareChunk":
          mi.Visible = true;
          handled = true;
          break;
      }
      return handled;
    }

    /// <summary>
    /// Under automation, the error is sent as a no-dialog notification with code 11007 and the full
    /// exception text. Otherwise a message box shows only the message. A null exception gives empty
    /// text in both cases.
    /// </summary>
    public override void ExecutionServiceError(System.Exception e)
    {
      if (CalroVex.Utils.MainApp.App is IAppAutomation app && app.IsAutomated)
      {
        MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, (ushort) 11007, e != null ? e.ToString() : string.Empty, (System.Exception) null, false);
      }
      else
        CalroVex.Utils.TAMessageBox.Show(e != null ? e.Message : string.Empty, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
    }

    /// <summary>
    /// Only experiment time, temperature, weight and weight percent may be imported. A new list is
    /// built on each read.
    /// </summary>
    public List<System.Guid> AllowedVariablesForImport
    {
      get
      {
        return new List<System.Guid>()
        {
          VariableConstants.ExperimentTimeSeconds,
          VariableConstants.Temperature,
          ThermalVariableConstants.Weight,
          ThermalVariableConstants.WeightPercent
        };
      }
    }

    /// <summary>
    /// Both accessors throw NotSupportedException, so a TGA instrument cannot be asked for CTE
    /// standards.
    /// </summary>
    public override List<MercuryCTEStandard> CTEStandardList
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    /// <summary>
    /// Throws NotSupportedException, like CTEStandardList.
    /// </summary>
    public override List<MercuryCTEStandard> DefaultCTEStandards => throw new NotSupportedException();

    /// <summary>
    /// Empty import target tagged with the TGA range and the MercuryTGA type.
    /// </summary>
    public IResultsFile CreateResultsFileForImport()
    {
      return (IResultsFile) new ResultsFileDataImport(InstrumentRange.TGA, InstrumentType.MercuryTGA, (short) 13812);
    }

    /// <summary>
    /// Every imported step becomes a Ramp zone with RampType 100, whatever variables are passed.
    /// </summary>
    public void SetProcedureAndRampTypeForImport(IResultsZone step, List<System.Guid> variables)
    {
      ProcedureType procedureType = ProcedureType.Ramp;
      int rampType = 100;
      step.ProcedureType = procedureType;
      step.RampType = rampType;
    }

    /// <summary>
    /// Reads the Cortex calibration of the given type. It builds a Curie summary only for
    /// Temperature. Null comes back when no calibration is stored, for any other type, or when
    /// building the summary throws.
    /// </summary>
    public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(
      CalibrationTypes type)
    {
      IMercuryCalibrationBinaryReadableWritable calibration = ((IMercuryNode) this.TheMercuryInstrument.Cortex).GetCalibration(type);
      if (calibration == null)
        return (ICalibrationSummaryBase) null;
      try
      {
        return type == CalibrationTypes.Temperature ? (ICalibrationSummaryBase) new TgaCurieCalData(this, calibration) : (ICalibrationSummaryBase) null;
      }
      catch (System.Exception ex)
      {
      }
      return (ICalibrationSummaryBase) null;
    }

    /// <summary>
    /// Creates an empty summary of the matching kind, using the given test service or a new
    /// instrument-specific one, then fills it from reader. Temperature gives TgaCurieCalData,
    /// MagnetTemperature gives TgaMagnetCalData, and any other type gives TgaCalData. A failed Read
    /// returns null.
    /// </summary>
    public override ICalibrationSummaryBase ReadDerivedCalSummary(
      CalibrationTypes type,
      BinaryReader reader,
      ITestService testService = null)
    {
      ICalibrationSummaryBase calibrationSummaryBase;
      ITestService testService1 = testService ?? this.CreateInstrumentSpecificTestService();
      switch (type)
      {
        case CalibrationTypes.Temperature:
          calibrationSummaryBase = (ICalibrationSummaryBase) new TgaCurieCalData(this.TheMercuryInstrument as ITGAInstrument, testService1);
          break;
        case CalibrationTypes.MagnetTemperature:
          calibrationSummaryBase = (ICalibrationSummaryBase) new TgaMagnetCalData(this.TheMercuryInstrument as ITGAInstrument, testService1);
          break;
        default:
          calibrationSummaryBase = (ICalibrationSummaryBase) new TgaCalData((IMercuryInstrument) (this.TheMercuryInstrument as ITGAInstrument), testService1);
          break;
      }
      return !((ILegacyFormatReadable) calibrationSummaryBase).Read(reader, (IFastSerializationLog) null, (object) null) ? (ICalibrationSummaryBase) null : calibrationSummaryBase;
    }

    /// <summary>
    /// Navigates the form region to the TGA form view through the Unity container's region manager.
    /// </summary>
    protected override void LoadInInstrumentSpecificUserViews()
    {
      ((UnityBootstrapper) this.Bootstrapper).Container.TryResolve<IRegionManager>().RequestNavigate("FormRegion", "TgaFormView");
    }

    /// <summary>
    /// Builds a summary from an analysis file. TempCalKCell gives Curie data and Magnet gives
    /// magnet data. TempCal and TGADTA both give TgaCalData tagged with that type, and other types
    /// give null.
    /// </summary>
    public override ICalibrationSummaryBase CreateSpecificCalSummary(
      CalibrationTypes type,
      IResultsFile analysisFile)
    {
      switch (type)
      {
        case CalibrationTypes.TempCalKCell:
          return (ICalibrationSummaryBase) new TgaCurieCalData(this.TheMercuryInstrument as ITGAInstrument, this.TheTestService, analysisFile);
        case CalibrationTypes.Magnet:
          return (ICalibrationSummaryBase) new TgaMagnetCalData(this.TheMercuryInstrument as ITGAInstrument, this.TheTestService, analysisFile);
        case CalibrationTypes.TempCal:
          return (ICalibrationSummaryBase) new TgaCalData((IMercuryInstrument) (this.TheMercuryInstrument as ITGAInstrument), this.TheTestService, analysisFile, CalibrationTypes.TempCal);
        case CalibrationTypes.TGADTA:
          return (ICalibrationSummaryBase) new TgaCalData((IMercuryInstrument) (this.TheMercuryInstrument as ITGAInstrument), this.TheTestService, analysisFile, CalibrationTypes.TGADTA);
        default:
          return (ICalibrationSummaryBase) null;
      }
    }

    /// <summary>
    /// The first reader builds the static list. Its getter calls AutoSamplerOptionToDisplayText on
    /// that first reader's instance.
    /// </summary>
    private IReadOnlyCollection<CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting> AutoPilotSettings
    {
      get
      {
        if (_autoPilotSettings == null)
          _autoPilotSettings = TriosMercuryTgaInstrument.GetAutoPilotSettings((Func<string>) (() => this.AutoSamplerOptionToDisplayText()));
        return _autoPilotSettings;
      }
    }

    /// <summary>
    /// A single setting in the "Instrument" category with the key "AutoSamplerOption". Its value is
    /// supplied by the getter passed in.
    /// </summary>
    public static IReadOnlyCollection<CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting> GetAutoPilotSettings(
      Func<string> autoSamplerOptionGetter)
    {
      return (IReadOnlyCollection<CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting>) new List<CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting>()
      {
        new CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSetting("Instrument", "AutoSamplerOption", CalroVex.ThermalResources.Properties.Resources.EnvironmentSetting_AutoSamplerOption, autoSamplerOptionGetter)
      };
    }

    /// <summary>
    /// Passes the category and this instance's AutoPilot settings to the shared helper.
    /// </summary>
    public bool TryCreateEnvironmentSettingList(
      string category,
      out IReadOnlyDictionary<string, string> settingsDisplayText)
    {
      return CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSettingHelper.TryCreateEnvironmentSettingList(category, this.AutoPilotSettings, out settingsDisplayText);
    }

    /// <summary>
    /// Looks the key up through the shared helper, using the same settings collection.
    /// </summary>
    public bool TryGetEnvironmentSetting(string category, string key, out string value)
    {
      return CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.AutoPilotEnvironmentSettingHelper.TryGetEnvironmentSetting(category, key, this.AutoPilotSettings, out value);
    }

    /// <summary>
    /// Test service wired with this instrument's units, application, notification and signals
    /// services and its Mercury instrument object.
    /// </summary>
    protected override ITestService CreateSpecificTestService()
    {
      return (ITestService) new TgaTestService(this.TheUnitsService, this.TheMercuryInstrument, this.TheApplicationService, this.TheNotificationService, this.TheSignalsService);
    }

    /// <summary>
    /// Routes REST requests the base declines. Each facility first makes sure InfoEx exists, then
    /// writes results, or ErrorCode and ErrorMessage, into it. The autosampler, PCU and transducer
    /// facilities return true even for unknown commands, while the delegated handlers may return
    /// false, and unknown facilities return false. The THERMAL_REST_MOTION_ASYNC flag picks a
    /// fire-and-forget start over the proxy's blocking call.
    /// </summary>
    public override bool HandleRequest(IRequest request)
    {
      if (base.HandleRequest(request))
        return true;
      // The constructor always creates a MercuryTGAInstrRunProxy, so this cast holds for that
      // proxy.
      TriosMercuryTgaInstrument.IMercuryTGAInstrRunProxy commandProxy = (TriosMercuryTgaInstrument.IMercuryTGAInstrRunProxy) this._command_proxy;
      if (request.Facility == "AutoSampler")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        if (request.Command == "GET_AUTOSAMPLER_STATUS")
          return this.HandleGetAutosamplerStatus(request);
        IMercuryAutoSampler autoSampler = this.TheMercuryInstrument?.AutoSampler;
        // Read once and shared by the load, pan-front and unload branches.
        bool flag = TriosMercuryTgaInstrument.TryGetThermalRestMotionAsync(request);
        switch (request.Command)
        {
          case "LOAD_SAMPLE_PAN":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              // PAN_NUMBER must be a boxed int. A missing key throws KeyNotFoundException, and any
              // other boxed type throws InvalidCastException.
              int index = (int) ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_NUMBER"];
              // Nothing starts when the requested pan is already loaded: STARTED is false and
              // SUCCESS is not set. Example: with pan 3 loaded, a request for 3 gives STARTED
              // false.
              bool started = commandProxy.GetLoadedPan() != index;
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["STARTED"] = started;
              if (started)
              {
                // Async mode only starts the load and reports SUCCESS true straight away.
                // Otherwise the proxy blocks until the autosampler callback arrives. WAIT_FOR_LID
                // is true only on the blocking path.
                if (flag && autoSampler != null)
                {
                  autoSampler.LoadSample(index, (Action<bool>) (_ => { }));
                  ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
                }
                else
                  ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.LoadPan(index);
                ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["WAIT_FOR_LID"] = !flag;
                break;
              }
              break;
            }
            break;
          case "PAN_FRONT":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              int pan = (int) ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_NUMBER"];
              // The async path needs an ITGAASNode. Without one, it falls back to the proxy's
              // blocking PanToFront.
              if (flag && this.TheMercuryInstrument?.AutoSampler is ITGAASNode tgaAutoSampler)
              {
                tgaAutoSampler.PanToFront(pan, (Action<bool>) (_ => { }));
                ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
                break;
              }
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.PanToFront(pan);
              break;
            }
            break;
          case "RESET_AUTOSAMPLER":
            return this.HandleResetAutosampler(request);
          case "UNLOAD_SAMPLE_PAN":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              // An unload starts only when GetLoadedPan is not 0. Otherwise STARTED is false and
              // SUCCESS is not set.
              bool unloadStarted = commandProxy.GetLoadedPan() != 0;
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["STARTED"] = unloadStarted;
              if (unloadStarted)
              {
                if (flag && autoSampler != null)
                {
                  autoSampler.UnloadSample((Action<bool>) (_ => { }), true);
                  ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
                }
                else
                  ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.UnloadSample();
                ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["WAIT_FOR_LID"] = !flag;
                break;
              }
              break;
            }
            break;
        }
        return true;
      }
      if (request.Facility == "PCU")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        // The cast throws if the PCU is not an ITGAPCU.
        ITGAPCU theMercuryInstrument = (ITGAPCU) this.TheMercuryInstrument.PCU;
        if (request.Command == "FURNACE_CONTROL")
        {
          // A STATUS query reports whether the furnace is open, whether it is moving (position
          // Undefined) and the motion state name, without moving anything.
          if (request.Info != null && request.Info.ContainsKey("FURNACE_QUERY") && request.Info["FURNACE_QUERY"] == "STATUS")
          {
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["IsOpen"] = theMercuryInstrument.FurnacePositionState == MercuryFurnacePositionState.Open;
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["IsMoving"] = theMercuryInstrument.FurnacePositionState == MercuryFurnacePositionState.Undefined;
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["MotionState"] = theMercuryInstrument.FurnaceMotionState.ToString();
          }
          else if (request.Info != null && request.Info.ContainsKey("FURNACE_POSITION"))
          {
            // A move request is refused while the furnace is already between positions.
            if (this.TryRejectTgaFurnaceIfInMotion(request, theMercuryInstrument))
              return true;
            bool tgaRestInstrumentAsync = TriosMercuryTgaInstrument.TryGetThermalRestMotionAsync(request);
            // The two modes differ only in the callback passed: a no-op lambda when async, null
            // otherwise. Values other than OPEN and CLOSE do nothing, but the facility still
            // returns true.
            switch (request.Info["FURNACE_POSITION"])
            {
              case "OPEN":
                if (tgaRestInstrumentAsync)
                {
                  theMercuryInstrument.OpenFurnace((Action<bool>) (_ => { }));
                  break;
                }
                theMercuryInstrument.OpenFurnace((Action<bool>) null);
                break;
              case "CLOSE":
                if (tgaRestInstrumentAsync)
                {
                  theMercuryInstrument.CloseFurnace((Action<bool>) (_ => { }));
                  break;
                }
                theMercuryInstrument.CloseFurnace((Action<bool>) null);
                break;
            }
          }
        }
        return true;
      }
      if (request.Facility == "Transducer")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        switch (request.Command)
        {
          // TARE_PAN and PREWEIGH start work on one pan without the autosampler motion check that
          // the batch commands use.
          case "TARE_PAN":
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.StartTarePan((int) ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_NUMBER"]);
            break;
          // SUCCESS here means the sample pan's tare is no longer InProgress, whatever its final
          // state.
          case "TARE_STATE":
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.GetTareState() != MercuryTareState.InProgress;
            break;
          // Rows default to an empty list, so PREWEIGH_ITEMS is always present.
          case "GET_PRE_WEIGH_PANS":
            List<Dictionary<string, object>> rows;
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.TryGetPreWeighPanRows(out rows);
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PREWEIGH_ITEMS"] = rows ?? new List<Dictionary<string, object>>();
            break;
          // PAN_LOCATIONS is always set, to an empty list when the proxy returns none.
          case "GET_TARE_PANS":
            List<int> panLocations;
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.TryGetTaredPanLocations(out panLocations);
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_LOCATIONS"] = panLocations ?? new List<int>();
            break;
          case "PREWEIGH":
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.StartPreWeighPan((int) ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_NUMBER"]);
            break;
          // SUCCESS means the pre-weigh is no longer in progress, whatever its outcome.
          case "PREWEIGH_STATE":
            ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.GetPreWeightState() != PreWeightState.PreWgtInProgress;
            break;
          case "START_PRE_WEIGH_PANS":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              // A value that is not a List<int> becomes an empty list, and the proxy then returns
              // false. A missing PAN_LOCATIONS key throws.
              List<int> preWeighLocations = ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_LOCATIONS"] as List<int> ?? new List<int>();
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.StartPreWeighForPanLocations((IReadOnlyList<int>) preWeighLocations);
              break;
            }
            break;
          case "START_TARE_PANS":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              // Same conversion as START_PRE_WEIGH_PANS. A missing key throws, and other value
              // types become an empty list.
              List<int> tgaTareLocations = ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_LOCATIONS"] as List<int> ?? new List<int>();
              if (TriosMercuryTgaInstrument.TryGetThermalRestMotionAsync(request))
              {
                // The list is copied before the background task, so later changes to the caller's
                // list do not reach it. The tare then runs on the UI thread, and SUCCESS true is
                // reported without waiting.
                List<int> tgaTareCopy = tgaTareLocations.ToList<int>();
                Task.Factory.StartNew((Action) (() =>
                {
                  try
                  {
                    // Any exception from the deferred tare is caught and dropped, because the
                    // request has already been answered.
                    CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() => commandProxy.StartTareForPanLocations((IReadOnlyList<int>) tgaTareCopy)));
                  }
                  catch
                  {
                  }
                }));
                ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
                break;
              }
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = commandProxy.StartTareForPanLocations((IReadOnlyList<int>) tgaTareLocations);
              break;
            }
            break;
          case "TARE_BALANCE":
            if (!this.TryRejectAutosamplerCommandIfInMotion(request))
            {
              ITGATransducer transducer = (ITGATransducer) this.TheMercuryInstrument.Transducer;
              // Defaults to pan 1 when PAN_NUMBER is absent.
              int pan = ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).ContainsKey("PAN_NUMBER") ? (int) ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["PAN_NUMBER"] : 1;
              // As with START_TARE_PANS, async mode defers the tare to the UI thread through a
              // background task and reports SUCCESS true at once.
              if (TriosMercuryTgaInstrument.TryGetThermalRestMotionAsync(request))
              {
                ITGATransducer transducerCopy = transducer;
                int panCopy = pan;
                Task.Factory.StartNew((Action) (() =>
                {
                  try
                  {
                    CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() => transducerCopy.TareSinglePan(panCopy)));
                  }
                  catch
                  {
                  }
                }));
                ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
                break;
              }
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = transducer.TareSinglePan(pan);
              break;
            }
            break;
        }
        return true;
      }
      // The status, errors, queue and gas facilities each make sure InfoEx exists, then delegate.
      // Their handlers decide the return value.
      if (request.Facility == "TGA_STATUS")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        return this.HandleTgaStatusRequest(request);
      }
      if (request.Facility == "TGA_ERRORS")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        return this.HandleTgaErrorsRequest(request);
      }
      if (request.Facility == "TGA_QUEUE")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        return this.HandleTgaQueueRequest(request);
      }
      if (request.Facility == "TGA_GAS")
      {
        if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
          request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
        return this.HandleTgaGasRequest(request);
      }
      // Control-panel signals are filled on the UI thread. Commands other than GET_SIGNALS,
      // compared case-sensitively, return false.
      if (!(request.Facility == "CONTROL_PANEL_SIGNALS"))
        return false;
      if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
        request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
      if (!string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
        return false;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() => MercuryControlPanelSignalsRest.Populate(request, (TriosMercuryCommonInstrument) this)));
      return true;
    }

    /// <summary>
    /// Reports the arm position as text and whether the autosampler is moving. A missing or
    /// unavailable autosampler gives FEATURE_NOT_SUPPORTED instead. The method always returns true.
    /// </summary>
    private bool HandleGetAutosamplerStatus(IRequest request)
    {
      IMercuryAutoSampler autoSampler = this.TheMercuryInstrument?.AutoSampler;
      if (autoSampler == null || !autoSampler.IsAvailable)
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Autosampler not available";
        return true;
      }
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ArmPosition"] = autoSampler.SampleReturnLocation.ToString();
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["IsMoving"] = autoSampler.IsInMotion;
      return true;
    }

    /// <summary>
    /// Resets the autosampler after the availability and motion checks. Async mode reports SUCCESS
    /// true at once. Otherwise it waits up to 30 seconds for the callback, and SUCCESS is the
    /// callback's value, or false if the callback has not arrived.
    /// </summary>
    private bool HandleResetAutosampler(IRequest request)
    {
      IMercuryAutoSampler autoSampler = this.TheMercuryInstrument?.AutoSampler;
      if (autoSampler == null || !autoSampler.IsAvailable)
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Autosampler not available";
        return true;
      }
      if (this.TryRejectAutosamplerCommandIfInMotion(request))
        return true;
      if (TriosMercuryTgaInstrument.TryGetThermalRestMotionAsync(request))
      {
        autoSampler.Reset((Action<bool>) (_ => { }));
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = true;
        return true;
      }
      // The flag is written on the callback's thread and read on this one, so both sides use
      // Volatile.
      bool resetDone = false;
      ManualResetEvent resetEvent = new ManualResetEvent(false);
      autoSampler.Reset((Action<bool>) (b =>
      {
        System.Threading.Volatile.Write(ref resetDone, b);
        resetEvent.Set();
      }));
      // On a timeout, SUCCESS reads the flag as it stands, which is false unless the callback has
      // already written true.
      bool resetSignalled = resetEvent.WaitOne(TimeSpan.FromSeconds(30.0));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["SUCCESS"] = System.Threading.Volatile.Read(ref resetDone);
      // After a timeout the callback may still set the event later, so it is released only once signalled.
      if (resetSignalled)
        resetEvent.Dispose();
      return true;
    }

    /// <summary>
    /// True only when InfoEx holds a non-null THERMAL_REST_MOTION_ASYNC value that converts to
    /// true. Convert.ToBoolean accepts bools, "true"/"false" text in any case, and numbers, where
    /// non-zero is true. Other strings throw FormatException.
    /// </summary>
    private static bool TryGetThermalRestMotionAsync(IRequest request)
    {
      return ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) != null && ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("THERMAL_REST_MOTION_ASYNC", out object obj) && obj != null && Convert.ToBoolean(obj);
    }

    /// <summary>
    /// Reads the autosampler's motion on the UI thread. When it is moving, the method writes
    /// AUTOSAMPLER_IN_MOTION and returns true so the caller stops. A missing or unavailable
    /// autosampler never counts as moving.
    /// </summary>
    private bool TryRejectAutosamplerCommandIfInMotion(IRequest request)
    {
      if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
        request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
      bool inMotion = false;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        IMercuryAutoSampler autoSampler = this.TheMercuryInstrument?.AutoSampler;
        inMotion = autoSampler != null && autoSampler.IsAvailable && autoSampler.IsInMotion;
      }));
      if (!inMotion)
        return false;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "AUTOSAMPLER_IN_MOTION";
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Autosampler is currently in motion";
      return true;
    }

    /// <summary>
    /// Same pattern for the furnace: a position of Undefined counts as moving and gives
    /// FURNACE_IN_MOTION.
    /// </summary>
    private bool TryRejectTgaFurnaceIfInMotion(
      IRequest request,
      ITGAPCU pcu)
    {
      if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
        request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
      bool moving = false;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() => moving = pcu.FurnacePositionState == MercuryFurnacePositionState.Undefined));
      if (!moving)
        return false;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "FURNACE_IN_MOTION";
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Furnace is currently in motion";
      return true;
    }

    /// <summary>
    /// Only GET_STATUS is handled. MercuryThermalRestStatus fills the fields on the UI thread,
    /// using the Cortex, the autosampler motion and the PCU.
    /// </summary>
    private bool HandleTgaStatusRequest(IRequest request)
    {
      if (request.Command != "GET_STATUS")
        return false;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        IMercuryInstrument mercuryInstrument = this.TheMercuryInstrument;
        IMercuryCortex mercuryCortex = mercuryInstrument?.Cortex;
        bool instrumentMoving = mercuryInstrument?.AutoSampler != null && mercuryInstrument.AutoSampler.IsInMotion;
        MercuryThermalRestStatus.PopulateInfoEx((IDictionary<string, object>) (System.Collections.Generic.Dictionary<string, object>) request.InfoEx, mercuryCortex, instrumentMoving, mercuryInstrument?.PCU, true);
      }));
      return true;
    }

    /// <summary>
    /// Only GET_INSTRUMENT_ERRORS is handled. The collector fills InfoEx on the UI thread.
    /// </summary>
    private bool HandleTgaErrorsRequest(IRequest request)
    {
      if (request.Command != "GET_INSTRUMENT_ERRORS")
        return false;
      if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) == null)
        request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() => MercuryRestInstrumentErrorsCollector.PopulateInfoEx(this.TheMercuryInstrument, (IDictionary<string, object>) (System.Collections.Generic.Dictionary<string, object>) request.InfoEx)));
      return true;
    }

    /// <summary>
    /// Gas requests need a gas delivery module. Without one, every command, even an unknown one,
    /// gets FEATURE_NOT_SUPPORTED and returns true. Unlike the queue handlers, these reads and
    /// writes run on the calling thread.
    /// </summary>
    private bool HandleTgaGasRequest(IRequest request)
    {
      IMercuryGDM gdm = this.TheMercuryInstrument?.GDM;
      if (gdm == null)
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Gas delivery module not available";
        return true;
      }
      switch (request.Command)
      {
        // Reports both gas types by name, the measured sample flow as a double, and a label for
        // the active input.
        case "GET_GAS_STATUS":
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Gas1Type"] = gdm.Gas1Type.ToString();
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Gas2Type"] = gdm.Gas2Type.ToString();
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["FlowRateMlPerMin"] = (double) gdm.SampleFlowRateReading;
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ActiveGas"] = FormatTgaActivePurgeGasLabel(gdm);
          break;
        case "SELECT_GAS":
          ApplyTgaRestSelectGasToBalanceGdm(request, gdm);
          break;
        case "SET_GAS_FLOW_RATE":
          // A missing FlowRateMlPerMin gives INVALID_PARAMETER. A convertible value is written
          // straight to SampleFlowRateSetting. Example: the string "50" becomes 50f.
          if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("FlowRateMlPerMin", out object obj))
          {
            // A value that cannot be converted to a single gives INVALID_PARAMETER.
            float rate;
            try
            {
              rate = Convert.ToSingle(obj);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
              ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
              break;
            }
            gdm.SampleFlowRateSetting = rate;
            break;
          }
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
          break;
        default:
          return false;
      }
      return true;
    }

    /// <summary>
    /// Builds "Gas 1: " or "Gas 2: " followed by the gas type name. The auxiliary input gives
    /// "Auxiliary", and any other state gives "Unknown".
    /// </summary>
    private static string FormatTgaActivePurgeGasLabel(IMercuryGDM gdm)
    {
      switch (gdm.SampleGasInputState)
      {
        case MercurySampleGasInputState.Gas1:
          return "Gas 1: " + gdm.Gas1Type.ToString();
        case MercurySampleGasInputState.Gas2:
          return "Gas 2: " + gdm.Gas2Type.ToString();
        case MercurySampleGasInputState.AuxiliaryInput:
          return "Auxiliary";
        default:
          return "Unknown";
      }
    }

    /// <summary>
    /// Accepts Gas1, Gas2 or Auxiliary, trimmed and case-insensitive, plus "1" and "2" as
    /// shorthands. A missing, non-string or blank value, or any other text, gives INVALID_PARAMETER
    /// with a message. Example: " gas2 " selects Gas2.
    /// </summary>
    private static void ApplyTgaRestSelectGasToBalanceGdm(IRequest request, IMercuryGDM gdm)
    {
      if (!((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("Gas", out object obj) || !(obj is string str) || string.IsNullOrWhiteSpace(str))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "gas is required (Gas1, Gas2, or Auxiliary)";
      }
      else
      {
        string trimmed = str.Trim();
        MercurySampleGasInputState? nullable = new MercurySampleGasInputState?();
        if (trimmed.Equals("Gas1", StringComparison.OrdinalIgnoreCase) || trimmed.Equals("1", StringComparison.OrdinalIgnoreCase))
          nullable = new MercurySampleGasInputState?(MercurySampleGasInputState.Gas1);
        else if (trimmed.Equals("Gas2", StringComparison.OrdinalIgnoreCase) || trimmed.Equals("2", StringComparison.OrdinalIgnoreCase))
          nullable = new MercurySampleGasInputState?(MercurySampleGasInputState.Gas2);
        else if (trimmed.Equals("Auxiliary", StringComparison.OrdinalIgnoreCase))
          nullable = new MercurySampleGasInputState?(MercurySampleGasInputState.AuxiliaryInput);
        if (!nullable.HasValue)
        {
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "Unknown gas index: " + trimmed + ". Use Gas1, Gas2, or Auxiliary.";
        }
        else
          gdm.SampleGasInputState = nullable.Value;
      }
    }

    /// <summary>
    /// Dispatches queue commands. It returns false when there is no test service or the command is
    /// unknown. LOAD_SEQUENCE and ADD_FROM_SEQUENCE share one handler.
    /// </summary>
    private bool HandleTgaQueueRequest(IRequest request)
    {
      ITestService testService1 = this.TheTestService;
      if (testService1 == null)
        return false;
      IExecutionService executionService = this.TheExecutionService;
      switch (request.Command)
      {
        case "LIST_EXPERIMENTS":
          return this.HandleTgaListExperiments(request, testService1);
        case "ADD_EXPERIMENT":
          return this.HandleTgaAddExperiment(request, testService1);
        case "MOVE_EXPERIMENT":
          return this.HandleTgaMoveExperiment(request, testService1);
        case "INSERT_EXPERIMENT":
          return this.HandleTgaInsertExperiment(request, testService1);
        case "REMOVE_EXPERIMENT":
          return this.HandleTgaRemoveExperiment(request, testService1);
        case "GET_STATUS":
          return this.HandleTgaGetQueueStatus(request, testService1, executionService);
        case "LOAD_SEQUENCE":
          return this.HandleTgaLoadSequence(request, testService1);
        case "ADD_FROM_SEQUENCE":
          return this.HandleTgaLoadSequence(request, testService1);
        case "VALIDATE_QUEUE":
          return this.HandleTgaValidateQueue(request, testService1);
        case "VALIDATE_EXPERIMENT_DEFINITION":
          return this.HandleTgaValidateExperimentDefinition(request, testService1);
        case "VALIDATE_QUEUED_EXPERIMENT":
          return this.HandleTgaValidateQueuedExperiment(request, testService1);
        case "GET_EXPERIMENT_DETAILS":
          return this.HandleTgaGetExperimentDetails(request, testService1);
        case "ADD_NEW_EXPERIMENTS":
          return this.HandleTgaAddNewExperiments(request, testService1);
        case "MODIFY_EXPERIMENT":
          return this.HandleTgaModifyExperiment(request, testService1);
        default:
          return false;
      }
    }

    /// <summary>
    /// Creates InfoEx only when it is absent, so existing keys are kept.
    /// </summary>
    private static void EnsureTgaInfoEx(IRequest request)
    {
      if (((System.Collections.Generic.Dictionary<string, object>) request.InfoEx) != null)
        return;
      request.InfoEx = new System.Collections.Generic.Dictionary<string, object>();
    }

    /// <summary>
    /// ExperimentId must be a non-empty string that parses as a Guid. Otherwise INVALID_PARAMETER
    /// is set and false returned, and the calling handlers then return true with no other output.
    /// </summary>
    private static bool TryParseTgaExperimentId(IRequest request, out System.Guid experimentId)
    {
      experimentId = new System.Guid();
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      if (!((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("ExperimentId", out object obj) || !(obj is string experimentIdText) || string.IsNullOrEmpty(experimentIdText) || !System.Guid.TryParse(experimentIdText, out experimentId))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        return false;
      }
      return true;
    }

    /// <summary>
    /// Accepts an int, a long within int range, or any value whose text parses as an int; anything
    /// else gives the default. Example: 5L gives 5 and "7" gives 7, while 3000000000L and "abc"
    /// give the default.
    /// </summary>
    private static int TryParseTgaInt(object value, int defaultValue)
    {
      if (value == null)
        return defaultValue;
      if (value is int i)
        return i;
      if (value is long l && l >= -2147483648L && l <= (long) int.MaxValue)
        return (int) l;
      int result;
      return !int.TryParse(value.ToString(), out result) ? defaultValue : result;
    }

    /// <summary>
    /// Resolves the path and allows it only under the application base directory or the user's
    /// Documents folder, compared case-insensitively. A trailing separator is added to each root so
    /// a sibling folder sharing the prefix does not match; for example, a root of C:\App\ rejects
    /// C:\AppData\x. Any exception from path resolution counts as not allowed.
    /// </summary>
    private static bool IsPathSafeForTgaSequenceLoad(string path, out string resolvedPath)
    {
      resolvedPath = (string) null;
      try
      {
        string fullPath = Path.GetFullPath(path);
        string baseDirectory = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string documentsDirectory = Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!fullPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase) && !fullPath.StartsWith(documentsDirectory, StringComparison.OrdinalIgnoreCase))
          return false;
        resolvedPath = fullPath;
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Lists the running queue (the default) or the design queue. Each entry has the REST id, a
    /// 1-based Position, the API status string, a name (procedure name, else sample name, else
    /// empty) and PanNumber when that is non-zero. CurrentExperimentIndex is the 0-based index of
    /// the first Running test, or -1.
    /// </summary>
    private bool HandleTgaListExperiments(IRequest request, ITestService testService)
    {
      string queueTypeInfo;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out queueTypeInfo) ? queueTypeInfo : "running";
      FilterType filteredTests = !string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.ALL_QUEUED_TESTS : FilterType.ALL_DESIGN_TESTS;
      List<Dictionary<string, object>> experiments = (List<Dictionary<string, object>>) null;
      bool isRunning = false;
      int currentExperimentIndex = -1;
      // All reads happen inside InvokeForUI. The results are copied to captured locals, which are
      // written to InfoEx after the call returns.
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        List<ITest> tests = testService.GetListFilteredTests(filteredTests);
        experiments = new List<Dictionary<string, object>>();
        for (int index = 0; index < tests.Count; ++index)
        {
          ITest itest = tests[index];
          experiments.Add(new System.Collections.Generic.Dictionary<string, object>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase)
          {
            ["ExperimentId"] = itest.RestExperimentId.ToString(),
            ["Position"] = index + 1,
            ["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(itest.Status),
            ["Name"] = itest.ProcedureName ?? itest.SampleName ?? string.Empty
          });
          if (itest.SamplePanNumber != 0)
            experiments[index]["PanNumber"] = itest.SamplePanNumber;
        }
        isRunning = this.TheExecutionService?.CurrentTest != null;
        ITest runningTest = tests.FirstOrDefault<ITest>((Func<ITest, bool>) (t => t.Status == MercuryTestStatus.Running));
        currentExperimentIndex = runningTest != null ? tests.IndexOf(runningTest) : -1;
      }));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Experiments"] = experiments ?? new List<Dictionary<string, object>>();
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["IsRunning"] = isRunning;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["CurrentExperimentIndex"] = currentExperimentIndex;
      return true;
    }

    /// <summary>
    /// Copies an existing test, found in any queue, into the target queue. Position is a 0-based
    /// slot in that queue; a missing, unparsable, negative or too large value appends. On success,
    /// AddedExperimentIds holds the copy's id and Count is 1. Every error leaves Count at 0.
    /// </summary>
    private bool HandleTgaAddExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      string info;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running";
      object obj;
      int position = TriosMercuryTgaInstrument.TryParseTgaInt(((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("Position", out obj) ? obj : (object) null, -1);
      MercuryTestStatus targetStatus = string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Queued;
      FilterType filterType = targetStatus == MercuryTestStatus.Design ? FilterType.ALL_DESIGN_TESTS : FilterType.ALL_QUEUED_TESTS;
      List<string> addedIds = new List<string>();
      string errorCode = (string) null;
      string errorMessage = (string) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        // Position 0 is the head of the running queue; with a running test there, inserting ahead of
        // it is refused up front.
        if (position == 0 && targetStatus != MercuryTestStatus.Design && testService.Tests.Any<ITest>((Func<ITest, bool>) (x => x.Status == MercuryTestStatus.Running)))
        {
          errorCode = "INVALID_PARAMETER";
          errorMessage = "Cannot insert at queue position 1 while an experiment is running.";
        }
        else
        {
          ReadOnlyCollection<ITest> tests = testService.Tests;
          ITest source = (ITest) null;
          foreach (ITest candidate in tests)
          {
            if (candidate.RestExperimentId == experimentId)
            {
              source = candidate;
              break;
            }
          }
          if (source == null)
          {
            errorCode = "EXPERIMENT_NOT_FOUND";
          }
          else
          {
            // The clone gets the target status and the current parameters before it is inserted.
            ITest copy = (ITest) ((ICloneable) source).Clone();
            copy.Status = targetStatus;
            copy.UpdateTestToCurrentParameters();
            List<ITest> queueTests = testService.GetListFilteredTests(filterType);
            // Queue slots are mapped to indexes in the full test list. Example: in a running queue
            // of 3, Position 1 inserts just before queueTests[1]. Position 5 or -1 becomes slot 3,
            // which maps to the end of the full list.
            int queueIndex = position >= 0 && position <= queueTests.Count ? position : queueTests.Count;
            int insertIndex = queueIndex < queueTests.Count ? tests.IndexOf(queueTests[queueIndex]) : tests.Count;
            testService.InsertTest(insertIndex, copy);
            // InsertTest can decline without throwing, so success is judged by whether the copy is
            // now in the list.
            if (!testService.Tests.Contains(copy))
            {
              errorCode = "INVALID_PARAMETER";
              errorMessage = "Queue insert was rejected (e.g. cannot insert before a running experiment).";
            }
            else
              addedIds.Add(copy.RestExperimentId.ToString());
          }
        }
      }));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["AddedExperimentIds"] = addedIds;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Count"] = addedIds.Count;
      if (errorCode != null)
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = errorCode;
        if (!string.IsNullOrEmpty(errorMessage))
          ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = errorMessage;
      }
      return true;
    }

    /// <summary>
    /// Moves a test within its queue to a 0-based NewPosition, which defaults to 0. The target must
    /// lie inside the current queue, and a move to the current slot does nothing. Queue indexes are
    /// mapped to full-list indexes before MoveTest. Example: in queue [A, B, C], moving A to 2
    /// moves it to C's index in the full list.
    /// </summary>
    private bool HandleTgaMoveExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      object obj;
      int newPosition = TriosMercuryTgaInstrument.TryParseTgaInt(((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("NewPosition", out obj) ? obj : (object) null, 0);
      string info;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running";
      FilterType filteredTests = !string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.ALL_QUEUED_TESTS : FilterType.ALL_DESIGN_TESTS;
      string errorCode = (string) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        List<ITest> queueTests = testService.GetListFilteredTests(filteredTests);
        ITest match = (ITest) null;
        int currentIndex = -1;
        for (int index = 0; index < queueTests.Count; ++index)
        {
          if (queueTests[index].RestExperimentId == experimentId)
          {
            match = queueTests[index];
            currentIndex = index;
            break;
          }
        }
        if (match == null)
        {
          errorCode = "EXPERIMENT_NOT_FOUND";
        }
        else
        {
          if (newPosition < 0 || newPosition >= queueTests.Count)
          {
            errorCode = "INVALID_PARAMETER";
          }
          else
          {
            // The return leaves only the lambda, so no error is set and the request succeeds.
            if (currentIndex == newPosition)
              return;
            int fromIndex = testService.Tests.IndexOf(match);
            int toIndex = testService.Tests.IndexOf(queueTests[newPosition]);
            testService.MoveTest(fromIndex, toIndex);
          }
        }
      }));
      if (errorCode != null)
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = errorCode;
      return true;
    }

    /// <summary>
    /// Removes the test, then re-inserts it at InsertIndex within the queue as it stands after the
    /// removal. InsertIndex may equal the original queue count, which appends. Example: in a queue
    /// of 3, InsertIndex 3 is at least the 2 remaining, so the test goes to the end of the full
    /// list.
    /// </summary>
    private bool HandleTgaInsertExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      object obj;
      int insertIndex = TriosMercuryTgaInstrument.TryParseTgaInt(((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("InsertIndex", out obj) ? obj : (object) null, 0);
      string info;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running";
      FilterType filteredTests = !string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.ALL_QUEUED_TESTS : FilterType.ALL_DESIGN_TESTS;
      string errorCode = (string) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        List<ITest> queueTests = testService.GetListFilteredTests(filteredTests);
        ITest match = (ITest) null;
        foreach (ITest itest in queueTests)
        {
          if (itest.RestExperimentId == experimentId)
          {
            match = itest;
            break;
          }
        }
        if (match == null)
        {
          errorCode = "EXPERIMENT_NOT_FOUND";
        }
        else
        {
          if (insertIndex < 0 || insertIndex > queueTests.Count)
          {
            errorCode = "INVALID_PARAMETER";
          }
          else
          {
            // The original full-list index is saved so a rejected insert can put the test back.
            int originalIndex = testService.Tests.IndexOf(match);
            testService.RemoveTest(match);
            List<ITest> remainingTests = testService.GetListFilteredTests(filteredTests);
            ReadOnlyCollection<ITest> tests = testService.Tests;
            int index = insertIndex < remainingTests.Count ? tests.IndexOf(remainingTests[insertIndex]) : tests.Count;
            testService.InsertTest(index, match);
            // A rejected insert is detected with Contains, and the test is put back in its original slot.
            if (!testService.Tests.Contains(match))
            {
              testService.InsertTest(originalIndex, match);
              errorCode = "INVALID_PARAMETER";
            }
          }
        }
      }));
      if (errorCode != null)
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = errorCode;
      return true;
    }

    /// <summary>
    /// Looks in the running queue first, then the design view. A running test gives INSTRUMENT_BUSY
    /// and stays in place.
    /// </summary>
    private bool HandleTgaRemoveExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      string errorCode = (string) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        ITest test = (ITest) null;
        foreach (ITest itest in testService.GetListFilteredTests(FilterType.ALL_QUEUED_TESTS))
        {
          if (itest.RestExperimentId == experimentId)
          {
            test = itest;
            break;
          }
        }
        if (test == null)
        {
          foreach (ITest itest in testService.GetListFilteredTests(FilterType.ALL_DESIGN_TESTS))
          {
            if (itest.RestExperimentId == experimentId)
            {
              test = itest;
              break;
            }
          }
        }
        if (test == null)
        {
          errorCode = "EXPERIMENT_NOT_FOUND";
        }
        else
        {
          if (test.Status == MercuryTestStatus.Running)
            errorCode = "INSTRUMENT_BUSY";
          else
            testService.RemoveTest(test);
        }
      }));
      if (errorCode != null)
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = errorCode;
      return true;
    }

    /// <summary>
    /// Count is the size of the chosen queue. The running-experiment and timing fields come from
    /// ThermalRestQueueStatusTiming, and everything is filled on the UI thread.
    /// </summary>
    private bool HandleTgaGetQueueStatus(
      IRequest request,
      ITestService testService,
      IExecutionService executionService)
    {
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      string info;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running";
      FilterType filteredTests = !string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.ALL_QUEUED_TESTS : FilterType.ALL_DESIGN_TESTS;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Count"] = testService.GetListFilteredTests(filteredTests).Count;
        ThermalRestQueueStatusTiming.PopulateRunningExperimentInfo(executionService, testService, (IDictionary<string, object>) (System.Collections.Generic.Dictionary<string, object>) request.InfoEx);
        ThermalRestQueueStatusTiming.PopulateInfoEx(executionService, (IDictionary<string, object>) (System.Collections.Generic.Dictionary<string, object>) request.InfoEx);
      }));
      return true;
    }

    /// <summary>
    /// Loads a sequence file into the running queue or the design view. SequenceId is a file path:
    /// a missing key gives INVALID_PARAMETER and a non-string or empty value gives
    /// SEQUENCE_NOT_FOUND. A path outside the allowed folders gives INVALID_PARAMETER, and a
    /// missing file gives SEQUENCE_NOT_FOUND. The load runs on the calling thread, unlike the other
    /// queue handlers.
    /// </summary>
    private bool HandleTgaLoadSequence(IRequest request, ITestService testService)
    {
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      if (!((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("SequenceId", out object obj))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        return true;
      }
      string path1 = obj as string;
      if (string.IsNullOrEmpty(path1))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "SEQUENCE_NOT_FOUND";
        return true;
      }
      string resolvedPath;
      if (!TriosMercuryTgaInstrument.IsPathSafeForTgaSequenceLoad(path1, out resolvedPath))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        return true;
      }
      if (!File.Exists(resolvedPath))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "SEQUENCE_NOT_FOUND";
        return true;
      }
      string info;
      MercuryTestStatus targetStatus = string.Equals(request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running", "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Queued;
      testService.LoadSequenceSequential(targetStatus, resolvedPath);
      return true;
    }

    /// <summary>
    /// Validates every test in the chosen queue. Valid is false if any test fails. Only failing
    /// tests are listed, each with at most one VALIDATION_ERROR built from IsValidInfo and an empty
    /// warnings list.
    /// </summary>
    private bool HandleTgaValidateQueue(IRequest request, ITestService testService)
    {
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      string info;
      string queueType = request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running";
      FilterType filteredTests = !string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.ALL_QUEUED_TESTS : FilterType.ALL_DESIGN_TESTS;
      List<Dictionary<string, object>> invalid = new List<Dictionary<string, object>>();
      bool overallValid = true;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        foreach (ITest itest in testService.GetListFilteredTests(filteredTests))
        {
          itest.ValidateTest();
          if (!itest.IsValid)
          {
            overallValid = false;
            List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
            if (!string.IsNullOrWhiteSpace(itest.IsValidInfo))
              errors.Add(new System.Collections.Generic.Dictionary<string, object>()
              {
                ["Code"] = "VALIDATION_ERROR",
                ["Message"] = itest.IsValidInfo,
                ["Path"] = ""
              });
            invalid.Add(new System.Collections.Generic.Dictionary<string, object>()
            {
              ["ExperimentId"] = itest.RestExperimentId.ToString(),
              ["Valid"] = false,
              ["Errors"] = errors,
              ["Warnings"] = new List<Dictionary<string, object>>()
            });
          }
        }
      }));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Valid"] = overallValid;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["InvalidExperiments"] = invalid;
      return true;
    }

    /// <summary>
    /// Searches queued tests first, then design tests. A missing test gives EXPERIMENT_NOT_FOUND
    /// and no Valid key. Warnings is always empty, and Errors holds at most one entry.
    /// </summary>
    private bool HandleTgaValidateQueuedExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
      List<Dictionary<string, object>> warnings = new List<Dictionary<string, object>>();
      bool valid = true;
      bool found = false;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        ITest match = (ITest) null;
        foreach (ITest candidate in testService.GetListFilteredTests(FilterType.ALL_QUEUED_TESTS))
        {
          if (candidate.RestExperimentId == experimentId)
          {
            match = candidate;
            break;
          }
        }
        if (match == null)
        {
          foreach (ITest candidate in testService.GetListFilteredTests(FilterType.ALL_DESIGN_TESTS))
          {
            if (candidate.RestExperimentId == experimentId)
            {
              match = candidate;
              break;
            }
          }
        }
        if (match == null)
          return;
        found = true;
        match.ValidateTest();
        valid = match.IsValid;
        if (valid || string.IsNullOrWhiteSpace(match.IsValidInfo))
          return;
        errors.Add(new System.Collections.Generic.Dictionary<string, object>()
        {
          ["Code"] = "VALIDATION_ERROR",
          ["Message"] = match.IsValidInfo,
          ["Path"] = ""
        });
      }));
      if (!found)
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
      }
      else
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Valid"] = valid;
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Errors"] = errors;
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Warnings"] = warnings;
      }
      return true;
    }

    /// <summary>
    /// Validates a definition without inserting it anywhere. It builds a test from DefinitionItem
    /// the same way ADD_NEW_EXPERIMENTS does, then validates it. DefinitionItem must be a
    /// Dictionary&lt;string, object&gt;.
    /// </summary>
    private bool HandleTgaValidateExperimentDefinition(IRequest request, ITestService testService)
    {
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      if (!((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("DefinitionItem", out object obj) || !(obj is System.Collections.Generic.Dictionary<string, object> defDict))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "DefinitionItem is required";
        return true;
      }
      string info;
      MercuryTestStatus targetStatus = string.Equals(request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running", "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Queued;
      bool valid = true;
      List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
      List<Dictionary<string, object>> warnings = new List<Dictionary<string, object>>();
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        ITest test = testService.CreateNew((IMercuryInstrument) null);
        TriosMercuryTgaInstrument.PopulateTgaTestFromNewExperimentDict(defDict, test, targetStatus);
        test.UpdateTestToCurrentParameters();
        test.ValidateTest();
        valid = test.IsValid;
        if (valid || string.IsNullOrWhiteSpace(test.IsValidInfo))
          return;
        errors.Add(new System.Collections.Generic.Dictionary<string, object>()
        {
          ["Code"] = "VALIDATION_ERROR",
          ["Message"] = test.IsValidInfo,
          ["Path"] = ""
        });
      }));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Valid"] = valid;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Errors"] = errors;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Warnings"] = warnings;
      return true;
    }

    /// <summary>
    /// Fills a new test from an API dictionary, looking keys up case-insensitively. A missing
    /// sampleName becomes "New Experiment", and missing operator and project become empty. Notes,
    /// file directory, tokens, masses and tray position are set only when their keys are present.
    /// </summary>
    private static void PopulateTgaTestFromNewExperimentDict(
      System.Collections.Generic.Dictionary<string, object> d,
      ITest test,
      MercuryTestStatus targetStatus)
    {
      test.SampleName = TriosMercuryTgaInstrument.GetDictString(d, "sampleName") ?? "New Experiment";
      test.Operator = TriosMercuryTgaInstrument.GetDictString(d, "operator") ?? string.Empty;
      test.Project = TriosMercuryTgaInstrument.GetDictString(d, "project") ?? string.Empty;
      test.Status = targetStatus;
      string dictString = TriosMercuryTgaInstrument.GetDictString(d, "notes");
      if (dictString != null)
        test.Comments = dictString;
      // A present fileDirectory key with a null value sets an empty string, because GetDictString
      // treats null values as absent.
      if (d != null && d.Keys.Any<string>((Func<string, bool>) (k => string.Equals(k, "fileDirectory", StringComparison.OrdinalIgnoreCase))))
        test.FileDirectory = TriosMercuryTgaInstrument.GetDictString(d, "fileDirectory") ?? string.Empty;
      if (d != null && d.Keys.Any<string>((Func<string, bool>) (k => string.Equals(k, "filePathTokens", StringComparison.OrdinalIgnoreCase))))
        test.Tokens = TriosMercuryTgaInstrument.GetDictString(d, "filePathTokens") ?? string.Empty;
      double panMass;
      if (TriosMercuryTgaInstrument.GetDictDouble(d, "samplePanMass", out panMass))
        test.SamplePan.PanMass.DoubleValue = panMass;
      double value;
      if (TriosMercuryTgaInstrument.GetDictDouble(d, "sampleMass", out value))
        test.SamplePan.SampleMass.DoubleValue = value;
      int trayPosition;
      if (TriosMercuryTgaInstrument.GetDictInt(d, "sampleTrayPosition", out trayPosition))
        test.SamplePanNumber = trayPosition;
      // Segments apply only to a TgaTest and only for a non-empty IList of Dictionary<string,
      // object>. This key is looked up with the dictionary's own comparer, unlike the keys above.
      if (!(test is TgaTest tgaTest) || !d.TryGetValue("segments", out object obj) || !(obj is IList<System.Collections.Generic.Dictionary<string, object>> segments) || segments.Count <= 0)
        return;
      tgaTest.ApplyProcedureSegmentsFromApi(segments);
    }

    /// <summary>
    /// Builds the shape GET_EXPERIMENT_DETAILS returns: id, name, status and a 1-based Position,
    /// null for a negative input. It adds sampleInfo with the sample pan, filePaths when the helper
    /// returns one, and procedure with its segments. All lookups in these dictionaries are
    /// case-insensitive, and a null test gives null.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, object> BuildTgaExperimentDetailDict(
      ITest test,
      int zeroBasedPosition)
    {
      if (test == null)
        return (System.Collections.Generic.Dictionary<string, object>) null;
      System.Collections.Generic.Dictionary<string, object> expectedData = new System.Collections.Generic.Dictionary<string, object>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase)
      {
        ["ExperimentId"] = test.RestExperimentId.ToString(),
        ["Name"] = test.ProcedureName ?? test.SampleName ?? "",
        ["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(test.Status),
        ["Position"] = zeroBasedPosition >= 0 ? (object) (zeroBasedPosition + 1) : (object) null
      };
      System.Collections.Generic.Dictionary<string, object> expServiceShape = new System.Collections.Generic.Dictionary<string, object>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase)
      {
        ["sampleName"] = test.SampleName ?? string.Empty,
        ["operator"] = test.Operator ?? string.Empty,
        ["project"] = test.Project ?? string.Empty,
        ["notes"] = test.Comments ?? string.Empty
      };
      expServiceShape["samplePan"] = CalroVex.MercuryCommonTestService.Model.RestApiThermalExperimentDetailHelper.BuildSamplePanDict(test.SamplePan, test.SamplePanNumber);
      expectedData["sampleInfo"] = expServiceShape;
      System.Collections.Generic.Dictionary<string, object> detailDict = CalroVex.MercuryCommonTestService.Model.RestApiThermalExperimentDetailHelper.BuildFilePathsDict(test);
      if (detailDict != null)
        expectedData["filePaths"] = detailDict;
      List<System.Collections.Generic.Dictionary<string, object>> segments = CalroVex.MercuryCommonTestService.Model.RestApiThermalExperimentDetailHelper.BuildProcedureSegmentsForRestApi(test.Procedure);
      expectedData["procedure"] = new System.Collections.Generic.Dictionary<string, object>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase)
      {
        ["procedureName"] = test.ProcedureName ?? string.Empty,
        ["testType"] = test.TestType.ToString(),
        ["segments"] = segments
      };
      return expectedData;
    }

    /// <summary>
    /// Searches queued tests first, then design tests. Position is the index within whichever list
    /// matched. Example: the third design test gets Position 3.
    /// </summary>
    private bool HandleTgaGetExperimentDetails(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      System.Collections.Generic.Dictionary<string, object> responseData = (System.Collections.Generic.Dictionary<string, object>) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        List<ITest> queuedTests = testService.GetListFilteredTests(FilterType.ALL_QUEUED_TESTS);
        List<ITest> designTests = testService.GetListFilteredTests(FilterType.ALL_DESIGN_TESTS);
        ITest experiment = (ITest) null;
        int position = -1;
        for (int index = 0; index < queuedTests.Count; ++index)
        {
          if (queuedTests[index].RestExperimentId == experimentId)
          {
            experiment = queuedTests[index];
            position = index;
            break;
          }
        }
        if (experiment == null)
        {
          for (int index = 0; index < designTests.Count; ++index)
          {
            if (designTests[index].RestExperimentId == experimentId)
            {
              experiment = designTests[index];
              position = index;
              break;
            }
          }
        }
        if (experiment == null)
          return;
        responseData = TriosMercuryTgaInstrument.BuildTgaExperimentDetailDict(experiment, position);
      }));
      if (responseData != null)
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Data"] = responseData;
      else
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
      return true;
    }

    /// <summary>
    /// Creates a test for each dictionary in NewExperiments and appends it at the end of the full
    /// list. Items of other types are skipped, and each created test's id is reported.
    /// </summary>
    private bool HandleTgaAddNewExperiments(IRequest request, ITestService testService)
    {
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      // Any IEnumerable is accepted, including a string, whose characters are then all skipped as
      // non-dictionaries.
      if (!((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("NewExperiments", out object obj) || !(obj is System.Collections.IEnumerable newExperiments))
      {
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = "INVALID_PARAMETER";
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorMessage"] = "NewExperiments list is required";
        return true;
      }
      string info;
      MercuryTestStatus targetStatus = string.Equals(request.Info != null && request.Info.TryGetValue("QueueType", out info) ? info : "running", "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Queued;
      List<string> addedIds = new List<string>();
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        foreach (object item in newExperiments)
        {
          if (item is System.Collections.Generic.Dictionary<string, object> d)
          {
            ITest test = testService.CreateNew((IMercuryInstrument) null);
            TriosMercuryTgaInstrument.PopulateTgaTestFromNewExperimentDict(d, test, targetStatus);
            test.UpdateTestToCurrentParameters();
            ReadOnlyCollection<ITest> tests = testService.Tests;
            testService.InsertTest(tests.Count, test);
            addedIds.Add(test.RestExperimentId.ToString());
          }
        }
      }));
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["AddedExperimentIds"] = addedIds;
      ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["Count"] = addedIds.Count;
      return true;
    }

    /// <summary>
    /// Changes only sampleName, operator and project, each only when present in ModifyPayload. A
    /// missing payload changes no fields but still refreshes the parameters. Every test is
    /// searched, whatever its queue, and a running test gives INSTRUMENT_BUSY.
    /// </summary>
    private bool HandleTgaModifyExperiment(IRequest request, ITestService testService)
    {
      Guid experimentId;
      if (!TriosMercuryTgaInstrument.TryParseTgaExperimentId(request, out experimentId))
        return true;
      TriosMercuryTgaInstrument.EnsureTgaInfoEx(request);
      System.Collections.Generic.Dictionary<string, object> payload;
      payload = ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx).TryGetValue("ModifyPayload", out object obj) && obj is System.Collections.Generic.Dictionary<string, object> dictionary ? dictionary : new System.Collections.Generic.Dictionary<string, object>();
      string errorCode = (string) null;
      CalroVex.Utils.MainApp.App.InvokeForUI((Delegate) new Action(() =>
      {
        ITest test = (ITest) null;
        foreach (ITest itest in testService.Tests)
        {
          if (itest.RestExperimentId == experimentId)
          {
            test = itest;
            break;
          }
        }
        if (test == null)
        {
          errorCode = "EXPERIMENT_NOT_FOUND";
        }
        else
        {
          if (test.Status == MercuryTestStatus.Running)
            errorCode = "INSTRUMENT_BUSY";
          else
          {
            string sampleName = TriosMercuryTgaInstrument.GetDictString(payload, "sampleName");
            if (sampleName != null)
              test.SampleName = sampleName;
            string operatorName = TriosMercuryTgaInstrument.GetDictString(payload, "operator");
            if (operatorName != null)
              test.Operator = operatorName;
            string project = TriosMercuryTgaInstrument.GetDictString(payload, "project");
            if (project != null)
              test.Project = project;
            test.UpdateTestToCurrentParameters();
          }
        }
      }));
      if (errorCode != null)
        ((System.Collections.Generic.Dictionary<string, object>) request.InfoEx)["ErrorCode"] = errorCode;
      return true;
    }

    /// <summary>
    /// Case-insensitive lookup done by scanning every pair, so it works whatever comparer the
    /// dictionary uses. Null values count as absent, and other values are returned through
    /// ToString.
    /// </summary>
    private static string GetDictString(System.Collections.Generic.Dictionary<string, object> d, string key)
    {
      if (d == null)
        return (string) null;
      foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in d)
      {
        if (string.Equals(keyValuePair.Key, key, StringComparison.OrdinalIgnoreCase) && keyValuePair.Value != null)
          return keyValuePair.Value.ToString();
      }
      return (string) null;
    }

    /// <summary>
    /// Scans like GetDictString. Double, int, long and float values convert directly, and anything
    /// else is parsed as text. Example: "1,234.5" gives 1234.5 because AllowThousands is set.
    /// </summary>
    private static bool GetDictDouble(System.Collections.Generic.Dictionary<string, object> d, string key, out double value)
    {
      value = 0.0;
      if (d == null)
        return false;
      foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in d)
      {
        if (string.Equals(keyValuePair.Key, key, StringComparison.OrdinalIgnoreCase) && keyValuePair.Value != null)
        {
          if (keyValuePair.Value is double doubleValue)
          {
            value = doubleValue;
            return true;
          }
          if (keyValuePair.Value is int intValue)
          {
            value = (double) intValue;
            return true;
          }
          if (keyValuePair.Value is long longValue)
          {
            value = (double) longValue;
            return true;
          }
          if (keyValuePair.Value is float floatValue)
          {
            value = (double) floatValue;
            return true;
          }
          // Text parses with the invariant culture, so the decimal separator is always a dot,
          // whatever the machine settings.
          return double.TryParse(Convert.ToString(keyValuePair.Value, CultureInfo.InvariantCulture),
            NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        }
      }
      return false;
    }

    /// <summary>
    /// Int, long and double values convert by cast, so a double is truncated: 3.9 gives 3. Other
    /// values are parsed with int.TryParse in the current culture.
    /// </summary>
    private static bool GetDictInt(System.Collections.Generic.Dictionary<string, object> d, string key, out int value)
    {
      value = 0;
      if (d == null)
        return false;
      foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in d)
      {
        if (string.Equals(keyValuePair.Key, key, StringComparison.OrdinalIgnoreCase) && keyValuePair.Value != null)
        {
          if (keyValuePair.Value is int intValue)
          {
            value = intValue;
            return true;
          }
          if (keyValuePair.Value is long longValue)
          {
            value = (int) longValue;
            return true;
          }
          if (keyValuePair.Value is double doubleValue)
          {
            value = (int) doubleValue;
            return true;
          }
          return int.TryParse(keyValuePair.Value.ToString(), out value);
        }
      }
      return false;
    }

    /// <summary>
    /// Run proxy holding the TGA autosampler, transducer and PCU. It gives the REST handlers
    /// blocking or direct calls for pan, furnace, tare and pre-weigh work.
    /// </summary>
    public class MercuryTGAInstrRunProxy : 
      MercuryInstrRunProxy,
      TriosMercuryTgaInstrument.IMercuryTGAInstrRunProxy,
      IMercuryInstrRunProxy,
      IInstrRunProxy
    {
      private ITGAASNode _autosampler;
      private ITGATransducer _transducer;
      private ITGAPCU _pcu;

      public MercuryTGAInstrRunProxy(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument iinstrument)
        : base(iinstrument)
      {
        // The node references are taken once, here, and the casts throw if a node is not of the
        // TGA type.
        this._autosampler = (ITGAASNode) ((AppCommonInstrument) (TriosMercuryCommonInstrument) this._iinstrument).TheMercuryInstrument.AutoSampler;
        this._transducer = (ITGATransducer) ((AppCommonInstrument) (TriosMercuryCommonInstrument) this._iinstrument).TheMercuryInstrument.Transducer;
        this._pcu = (ITGAPCU) ((AppCommonInstrument) (TriosMercuryCommonInstrument) this._iinstrument).TheMercuryInstrument.PCU;
      }

      /// <summary>
      /// The autosampler's return location, read as an int pan number. The REST handlers treat 0 as
      /// no pan loaded.
      /// </summary>
      public int GetLoadedPan() => (int) this._autosampler.SampleReturnLocation;

      /// <summary>
      /// Starts the load and waits, with no timeout, until the callback signals, then returns the
      /// callback's result. The callback must therefore arrive on a thread other than the one
      /// waiting.
      /// </summary>
      public bool LoadPan(int pan)
      {
        bool success = false;
        ManualResetEvent reset = new ManualResetEvent(false);
        this._autosampler.LoadSample(pan, (Action<bool>) (b =>
        {
          System.Threading.Volatile.Write(ref success, b);
          reset.Set();
        }));
        return reset.WaitOne() && System.Threading.Volatile.Read(ref success);
      }

      /// <summary>
      /// Same blocking pattern as LoadPan, for an unload.
      /// </summary>
      public override bool UnloadSample()
      {
        bool success = false;
        ManualResetEvent reset = new ManualResetEvent(false);
        this._autosampler.UnloadSample((Action<bool>) (b =>
        {
          System.Threading.Volatile.Write(ref success, b);
          reset.Set();
        }), true);
        return reset.WaitOne() && System.Threading.Volatile.Read(ref success);
      }

      /// <summary>
      /// Same blocking pattern as LoadPan, bringing the given pan to the front.
      /// </summary>
      public bool PanToFront(int pan)
      {
        bool success = false;
        ManualResetEvent reset = new ManualResetEvent(false);
        this._autosampler.PanToFront(pan, (Action<bool>) (b =>
        {
          System.Threading.Volatile.Write(ref success, b);
          reset.Set();
        }));
        return reset.WaitOne() && System.Threading.Volatile.Read(ref success);
      }

      /// <summary>
      /// Starts the furnace move with a null callback and returns at once.
      /// </summary>
      public void OpenFurnace() => this._pcu.OpenFurnace((Action<bool>) null);

      public void CloseFurnace() => this._pcu.CloseFurnace((Action<bool>) null);

      /// <summary>
      /// Starts a one-pan tare and returns the transducer's result.
      /// </summary>
      public bool StartTarePan(int pan) => this._transducer.TareSinglePan(pan);

      public bool StartPreWeighPan(int pan) => this._transducer.PreWeigh.PreWeighOnePan(pan);

      /// <summary>
      /// Only a TGATransducerNode supports a batch tare. Any other transducer gives false.
      /// </summary>
      public bool StartTareForPanLocations(System.Collections.Generic.IReadOnlyList<int> panLocations)
      {
        return this._transducer is TGATransducerNode transducer && transducer.StartTareForPanLocations(panLocations);
      }

      /// <summary>
      /// Refreshes the tare items from the instrument and returns false if that fails. Only
      /// Confirmed items are listed, by tray location.
      /// </summary>
      public bool TryGetTaredPanLocations(out List<int> panLocations)
      {
        panLocations = new List<int>();
        if (!this._transducer.RefreshTareItems())
          return false;
        foreach (MercuryTareStatusItem tareItem in this._transducer.TareItems)
        {
          if (tareItem.TareState == MercuryTareState.Confirmed)
            panLocations.Add((int) tareItem.TrayLocation);
        }
        return true;
      }

      /// <summary>
      /// Selects exactly the pre-weigh pans whose tray numbers are listed and deselects all others,
      /// then starts the pre-weigh. A null or empty list returns false with no change. Example: [2,
      /// 2, 5] selects pans 2 and 5.
      /// </summary>
      public bool StartPreWeighForPanLocations(System.Collections.Generic.IReadOnlyList<int> panLocations)
      {
        if (panLocations == null || panLocations.Count == 0)
          return false;
        HashSet<int> intSet = new HashSet<int>((IEnumerable<int>) panLocations);
        foreach (IPreWeighPan preWeighPan in (IEnumerable<IPreWeighPan>) this._transducer.PreWeigh.PreWeighPans)
          preWeighPan.IsSelected = intSet.Contains(preWeighPan.TrayNumber);
        return this._transducer.PreWeigh.StartPreWeigh();
      }

      /// <summary>
      /// A TGATransducerNode is refreshed first, and a failed refresh gives false; other
      /// transducers skip the refresh. Only available pans become rows, each with its location and
      /// measured mass in mg.
      /// </summary>
      public bool TryGetPreWeighPanRows(out List<Dictionary<string, object>> rows)
      {
        rows = new List<Dictionary<string, object>>();
        if (this._transducer is TGATransducerNode transducer && !transducer.RefreshPreWeighFromInstrument())
          return false;
        foreach (IPreWeighPan preWeighPan in (IEnumerable<IPreWeighPan>) this._transducer.PreWeigh.PreWeighPans)
        {
          if (preWeighPan.Available)
            rows.Add(new Dictionary<string, object>()
            {
              ["panLocation"] = preWeighPan.TrayNumber,
              ["massMg"] = preWeighPan.MeasuredWeightMg
            });
        }
        return true;
      }

      /// <summary>
      /// Current pre-weigh state, which the PREWEIGH_STATE handler compares with PreWgtInProgress.
      /// </summary>
      public PreWeightState GetPreWeightState() => this._transducer.PreWeigh.PreWeighState;

      /// <summary>
      /// Tare state of the current sample pan, which the TARE_STATE handler compares with
      /// InProgress.
      /// </summary>
      public MercuryTareState GetTareState()
      {
        return this._transducer.CurrentSamplePanTaring.TareState;
      }
    }

    /// <summary>
    /// Interface that HandleRequest casts _command_proxy to. It extends the common run proxy with
    /// the TGA pan, furnace, tare and pre-weigh operations.
    /// </summary>
    public interface IMercuryTGAInstrRunProxy : IMercuryInstrRunProxy, IInstrRunProxy
    {
      int GetLoadedPan();

      bool LoadPan(int pan);

      bool PanToFront(int pan);

      void OpenFurnace();

      void CloseFurnace();

      bool StartTarePan(int pan);

      bool StartPreWeighPan(int pan);

      bool StartTareForPanLocations(System.Collections.Generic.IReadOnlyList<int> panLocations);

      bool TryGetTaredPanLocations(out List<int> panLocations);

      bool StartPreWeighForPanLocations(System.Collections.Generic.IReadOnlyList<int> panLocations);

      bool TryGetPreWeighPanRows(out List<System.Collections.Generic.Dictionary<string, object>> rows);

      PreWeightState GetPreWeightState();

      MercuryTareState GetTareState();
    }
  }
}
