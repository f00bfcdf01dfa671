/*
 * Adapts a shared Mercury instrument base to a TMA instrument. It supplies calibration standards,
 * builds results files and zones, picks an auto-calibration handler for each procedure type, and
 * maps ribbon commands to furnace and probe actions. Much of the code is a request dispatcher:
 * HandleRequest offers each request to the base class first, then routes the
 * CONTROL_PANEL_SIGNALS, PCU, TMAFEP and TMA_QUEUE facilities to handlers that read Info and
 * InfoEx and write results or an ErrorCode back into InfoEx. Most queue handlers touch the test
 * collection only inside InvokeForUI and copy results out through captured locals. Previous-run
 * state is captured at procedure end and cleared at sequence end.
 */
using Prism.Regions;
using Prism.Unity;
using RequestCenter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Settings;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTma.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.InstrumentTriosTma.AutoCalClasses;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.InstrumentTriosTma.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.TmaTestService;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using ResultsFile = CalroVex.CommonComponents.ResultsHandler.ResultsFile;

namespace CalroVex.InstrumentTriosTma;

public class TriosTmaInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport
{
	/// <summary>
	/// Real-time panel, created on the first CreateToolWindow call for its key and reused after
	/// that. It stays null while the instrument access is offline, and in that case
	/// CreateToolWindow returns null for the panel key.
	/// </summary>
	private MercuryRealTimePanel _panel;

	/// <summary>
	/// Cache behind TemperatureStandardsList. Null means not loaded yet, so the next read calls
	/// GetTemperatureStandardsList again.
	/// </summary>
	private List<MercuryTemperatureKCellStandard> _temperatureStandardList;

	/// <summary>
	/// Cache behind CTEStandardList, with the same lazy-load rule: null means the next read reloads
	/// it through GetCTEStandardsList.
	/// </summary>
	private List<MercuryCTEStandard> _cteList;

	private const string CTEFileName = "CTEStandards.std";

	/// <summary>
	/// Reference table for the aluminium entry of DefaultCTEStandards, with 14 keys spaced 50 apart
	/// from -100 to 550. Because it is declared with new, it hides a static of the same name in the
	/// base class, so code that names this class gets this table and code that names the base gets
	/// the base one. The dictionary is shared and mutable: a change to it affects every standard
	/// built from it afterwards.
	/// </summary>
	public new static Dictionary<float, float> AluminiumDict = new Dictionary<float, float>
	{
		{ -100f, 18.8f },
		{ -50f, 20.9f },
		{ 0f, 22.6f },
		{ 50f, 23.6f },
		{ 100f, 24.5f },
		{ 150f, 25.5f },
		{ 200f, 26.2f },
		{ 250f, 26.8f },
		{ 300f, 27.8f },
		{ 350f, 29.2f },
		{ 400f, 30.5f },
		{ 450f, 31.8f },
		{ 500f, 33.2f },
		{ 550f, 35.3f }
	};

	/// <summary>
	/// Reference table for the platinum entry of DefaultCTEStandards, with 21 keys. Keys are spaced
	/// 50 apart from -150 to 600 and then 100 apart up to 1100. It hides the base class static of
	/// the same name, as AluminiumDict does.
	/// </summary>
	public new static Dictionary<float, float> PlatinumDict = new Dictionary<float, float>
	{
		{ -150f, 7.37f },
		{ -100f, 8.19f },
		{ -50f, 8.59f },
		{ 0f, 8.85f },
		{ 50f, 9.01f },
		{ 100f, 9.18f },
		{ 150f, 9.38f },
		{ 200f, 9.45f },
		{ 250f, 9.64f },
		{ 300f, 9.67f },
		{ 350f, 9.8f },
		{ 400f, 9.92f },
		{ 450f, 10.05f },
		{ 500f, 10.18f },
		{ 550f, 10.31f },
		{ 600f, 10.45f },
		{ 700f, 10.75f },
		{ 800f, 11.08f },
		{ 900f, 11.26f },
		{ 1000f, 11.87f },
		{ 1100f, 12.33f }
	};

	/// <summary>
	/// Reference table for the copper entry of DefaultCTEStandards. Its keys are unevenly spaced
	/// from -213 to 527, mostly 10 or 20 apart. Its first key matches the -213 lower value passed
	/// with it in DefaultCTEStandards.
	/// </summary>
	public new static Dictionary<float, float> CopperDict = new Dictionary<float, float>
	{
		{ -213f, 5.4f },
		{ -203f, 6.94f },
		{ -193f, 8.21f },
		{ -183f, 9.33f },
		{ -173f, 10.33f },
		{ -163f, 11.2f },
		{ -153f, 11.97f },
		{ -143f, 12.63f },
		{ -133f, 13.2f },
		{ -123f, 13.68f },
		{ -113f, 14.09f },
		{ -93f, 14.73f },
		{ -73f, 15.18f },
		{ -53f, 15.52f },
		{ -33f, 15.81f },
		{ -13f, 16.15f },
		{ 0f, 16.31f },
		{ 7f, 16.39f },
		{ 20f, 16.54f },
		{ 25f, 16.59f },
		{ 27f, 16.61f },
		{ 47f, 16.83f },
		{ 67f, 17.03f },
		{ 87f, 17.22f },
		{ 107f, 17.4f },
		{ 127f, 17.58f },
		{ 147f, 17.74f },
		{ 167f, 17.89f },
		{ 187f, 18.04f },
		{ 207f, 18.18f },
		{ 227f, 18.32f },
		{ 247f, 18.45f },
		{ 267f, 18.57f },
		{ 287f, 18.69f },
		{ 307f, 18.81f },
		{ 327f, 18.92f },
		{ 347f, 19.04f },
		{ 367f, 19.15f },
		{ 387f, 19.26f },
		{ 407f, 19.37f },
		{ 427f, 19.48f },
		{ 447f, 19.6f },
		{ 467f, 19.72f },
		{ 487f, 19.84f },
		{ 507f, 19.96f },
		{ 527f, 20.09f }
	};

	/// <summary>
	/// The runtime runs this once, before the first instance is created or any static member is
	/// used. It makes sure thermal variables are loaded, then registers the temperature-calibration
	/// and CTE-calibration transformations with AnalysisManager. CanBeTransformed builds its own
	/// instances of the same two types to test menu availability.
	/// </summary>
	static TriosTmaInstrument()
	{
		ThermalCommonVariablesLoader.Instance.EnsureLoaded();
		AnalysisManager.Instance.RegisterTransformation(new MercuryTempCalSetTransformationTma());
		AnalysisManager.Instance.RegisterTransformation(new TmaCTECalTransformation());
	}

	/// <summary>
	/// Built-in temperature standards, listed in ascending order of reference value. The values are
	/// the well-known melting points of these metals in degrees Celsius.
	/// DefaultTemperatureKCellStandards hands out copies of this list and never the list itself.
	/// </summary>
	private readonly List<MercuryTemperatureKCellStandard> _defaultTempCal = new List<MercuryTemperatureKCellStandard>
	{
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, Resources.Indium, 156.6f),
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, Resources.Tin, 231.93f),
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, Resources.Lead, 327.46f),
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, Resources.Zinc, 419.53f),
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, Resources.Aluminum, 660.32f),
		new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Silver, Resources.Silver, 961.78f)
	};

	/// <summary>
	/// Results file of the last finished procedure. ProcedureEnd sets it and SequenceEnd clears it,
	/// so it only lives across the procedures of one sequence.
	/// </summary>
	private ResultsFileMercuryTMA _previousResultsFile;

	/// <summary>
	/// Standard taken from the last results file's test object. ProcedureEnd resets it to null
	/// first and fills it only when that file has both a Doc and a TestObject.
	/// </summary>
	private MercuryStandard _previousResultsStandard;

	/// <summary>
	/// Serialises GetTestList, so two callers never build their lists while the connection or
	/// EM-mode state is read at the same time.
	/// </summary>
	private object lockObject = new object();

	/// <summary>
	/// Last opening or closing direction recorded by the FurnaceAction ribbon command. When the
	/// furnace reports no definite state, the toggle reverses this direction. The initial
	/// PositionEnumMin means nothing has been recorded, so those ambiguous cases fall through to
	/// opening.
	/// </summary>
	private FurnaceMotionStateEnum _lastMotionState = FurnaceMotionStateEnum.PositionEnumMin;

	private List<Guid> _variablesToHideFromUser = new List<Guid>();

	/// <summary>
	/// Reads load the list lazily. The setter replaces the cache and the test service's copy
	/// together, so both always refer to the same list. Assigning null makes the next read reload
	/// from GetTemperatureStandardsList.
	/// </summary>
	public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
	{
		get
		{
			if (_temperatureStandardList == null)
			{
				_temperatureStandardList = GetTemperatureStandardsList();
				// The test service holds its own reference to the list, so it is updated at the
				// moment of loading. Without this, the test service would keep a stale list until
				// the setter ran.
				base.TheTestService.TemperatureStandardList = _temperatureStandardList;
			}
			return _temperatureStandardList;
		}
		set
		{
			_temperatureStandardList = value;
			base.TheTestService.TemperatureStandardList = value;
		}
	}

	/// <summary>
	/// Returns a new list on every read. Callers may add or remove entries without touching
	/// _defaultTempCal, but the standard objects inside are the same instances.
	/// </summary>
	public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
	{
		get
		{
			List<MercuryTemperatureKCellStandard> list = new List<MercuryTemperatureKCellStandard>();
			list.AddRange(_defaultTempCal);
			return list;
		}
	}

	public override IInstrumentItemBinaryWritable ProcedurePreamble => _procedurePreamble;

	public override IInstrumentItemBinaryWritable ProcedureEpilogue => _procedurePreamble;

	/// <summary>
	/// Drops the previous-run state so the first procedure of the next sequence cannot see a
	/// results file or standard from this one.
	/// </summary>
	public override void SequenceEnd(ITest test)
	{
		_previousResultsFile = null;
		_previousResultsStandard = null;
	}

	public override int TriosInstrumentProtocolVersion => 4;

	/// <summary>
	/// The base constructor runs first. After it, the global bootstrapper is replaced by one bound
	/// to this instance, the signal-to-variable map for TMA signals is filled, and the run proxy is
	/// created around this instance.
	/// </summary>
	public TriosTmaInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
		: base(uiHandler, instAccess)
	{
		BootstrapperSingleton.TheBootstrapper = new TmaBootstrapper.Bootstrapper(this);
		TmaSignalToVariableDictionary.PopulateSignalToVariableDictionary();
		_command_proxy = new MercuryInstrRunProxy(this);
	}

	/// <summary>
	/// Returns true only for a TMA results file whose test object is one of four procedure types:
	/// FlexureDMA, ThermalOptimization, AutoTens or ForceOptimization. A null file, a file of
	/// another type or a missing TestObject all give false.
	/// </summary>
	public override bool AddEmptyZones(IResultsFile rf)
	{
		if (rf == null || !(rf is ResultsFileMercuryTMA))
		{
			return false;
		}
		ResultsFileMercuryTMA resultsFileMercuryTMA = rf as ResultsFileMercuryTMA;
		if (resultsFileMercuryTMA.TestObject == null)
		{
			return false;
		}
		return resultsFileMercuryTMA.TestObject.TestType == MercuryProcedureType.FlexureDMA || resultsFileMercuryTMA.TestObject.TestType == MercuryProcedureType.ThermalOptimization || resultsFileMercuryTMA.TestObject.TestType == MercuryProcedureType.AutoTens || resultsFileMercuryTMA.TestObject.TestType == MercuryProcedureType.ForceOptimization;
	}

	/// <summary>
	/// Creates the TMA instrument on first read. Syslog is initialised between creating the
	/// instrument and giving it its logger. Code elsewhere in this class reads
	/// _theMercuryInstrument directly and relies on this getter having run first.
	/// </summary>
	public override IMercuryInstrument TheMercuryInstrument
	{
		get
		{
			if (_theMercuryInstrument == null)
			{
				_theMercuryInstrument = new MercuryTmaInstrument();
				InitializeSyslog();
				_theMercuryInstrument.Log = new MercuryLogger();
			}
			return _theMercuryInstrument;
		}
	}

	public override IInstrumentItemSegmentFactory TheMercurySegmentFactory => TMAInstrumentItemSegmentFactory.Instance;

	/// <summary>
	/// Runs the base swap first, then asks the region manager to show the debug TMA form in
	/// FormRegion.
	/// </summary>
	protected override void SwapInDebugViews()
	{
		base.SwapInDebugViews();
		Bootstrapper.Container.TryResolve<IRegionManager>().RequestNavigate("FormRegion", "DebugTmaFormView");
	}

	/// <summary>
	/// Returns true when the request was handled, including when the reply is only an ErrorCode;
	/// false lets the caller treat the request as not handled. The base class gets the first chance
	/// at every request, so a facility it handles never reaches the branches below.
	/// </summary>
	public override bool HandleRequest(IRequest request)
	{
		if (base.HandleRequest(request))
		{
			return true;
		}
		// The control-panel facility only needs this instance, so it is checked before the TMA
		// instrument and FEP lookups that every later facility needs. InfoEx is created even when
		// the command turns out not to be GET_SIGNALS.
		if (request.Facility == "CONTROL_PANEL_SIGNALS")
		{
			if (request.InfoEx == null)
			{
				request.InfoEx = new Dictionary<string, object>();
			}
			if (!string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
			{
				return false;
			}
			// The signals are filled in on the UI thread. The method still returns true straight
			// after the call.
			MainApp.App.InvokeForUI((Action)delegate
			{
				MercuryControlPanelSignalsRest.Populate(request, this);
			}, Array.Empty<object>());
			return true;
		}
		// PCU, TMAFEP and TMA_QUEUE are all refused with false when the instrument is not a TMA
		// instrument or has no FEP, including queue requests that never use the FEP.
		if (!(TheMercuryInstrument is IMercuryTmaInstrument mercuryTmaInstrument))
		{
			return false;
		}
		IMercuryTMAFEP tmaFEP = mercuryTmaInstrument.TmaFEP;
		if (tmaFEP == null)
		{
			return false;
		}
		// Cortex may be null. Every busy check below is written as "cortex != null && busy", so a
		// missing cortex counts as not busy.
		IMercuryCortex cortex = mercuryTmaInstrument.Cortex;
		// PCU handles only FURNACE_CONTROL with a FURNACE_POSITION entry in Info, and every other
		// PCU request returns false. The checks run in a fixed order and the first failure wins:
		// DMA type gives FEATURE_NOT_SUPPORTED, then a busy cortex gives INSTRUMENT_BUSY, then a
		// moving furnace gives FURNACE_IN_MOTION. The probe state is not checked here, unlike the
		// TMAFEP furnace commands.
		if (request.Facility == "PCU")
		{
			if (request.Command == "FURNACE_CONTROL" && request.Info != null && request.Info.ContainsKey("FURNACE_POSITION"))
			{
				if (request.InfoEx == null)
				{
					request.InfoEx = new Dictionary<string, object>();
				}
				if (InstrumentType == InstrumentType.DMA)
				{
					request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
					return true;
				}
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				// A FURNACE_POSITION value other than OPEN or CLOSE, such as "open" in lower case,
				// performs no action and sets no error, but the request still counts as handled.
				switch (request.Info["FURNACE_POSITION"])
				{
				case "OPEN":
					tmaFEP.OnFurnaceOpen();
					break;
				case "CLOSE":
					tmaFEP.OnFurnaceClose();
					break;
				}
				return true;
			}
			return false;
		}
		// Commands are matched exactly. An unknown command returns false, even though InfoEx has
		// already been created.
		if (request.Facility == "TMAFEP")
		{
			if (request.InfoEx == null)
			{
				request.InfoEx = new Dictionary<string, object>();
			}
			switch (request.Command)
			{
			// Furnace state comes from the FEP. Busy and temperature are added only when a cortex
			// exists, and the temperature is widened to double for the reply.
			case "GET_FURNACE_STATUS":
				PopulateFurnaceStatus(tmaFEP, request.InfoEx);
				if (cortex != null)
				{
					request.InfoEx["InstrumentIsBusy"] = cortex.InstrumentIsBusy;
					request.InfoEx["CurrentTemperature"] = (double)cortex.CurrentTemperature;
				}
				return true;
			// These two commands run more guards than PCU FURNACE_CONTROL: after the DMA, busy and
			// furnace-motion checks come a moving probe (PROBE_ALREADY_MOVING) and a starting or
			// stopping length operation (LENGTH_OPERATION_IN_PROGRESS). The first failing check
			// decides the code. For example, a busy instrument with a moving furnace reports
			// INSTRUMENT_BUSY.
			case "FURNACE_OPEN":
			case "FURNACE_CLOSE":
				if (InstrumentType == InstrumentType.DMA)
				{
					request.InfoEx["ErrorCode"] = "FEATURE_NOT_SUPPORTED";
					return true;
				}
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				if (tmaFEP.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
				{
					request.InfoEx["ErrorCode"] = "PROBE_ALREADY_MOVING";
					return true;
				}
				if (tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting || tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping)
				{
					request.InfoEx["ErrorCode"] = "LENGTH_OPERATION_IN_PROGRESS";
					return true;
				}
				if (request.Command == "FURNACE_OPEN")
				{
					tmaFEP.OnFurnaceOpen();
				}
				else
				{
					tmaFEP.OnFurnaceClose();
				}
				return true;
			// Probe moves have no DMA check. They test the length operation before the probe
			// motion, so when both are active the reply is LENGTH_OPERATION_IN_PROGRESS rather
			// than PROBE_ALREADY_MOVING.
			case "PROBE_UP":
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				if (tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting || tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping)
				{
					request.InfoEx["ErrorCode"] = "LENGTH_OPERATION_IN_PROGRESS";
					return true;
				}
				if (tmaFEP.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
				{
					request.InfoEx["ErrorCode"] = "PROBE_ALREADY_MOVING";
					return true;
				}
				tmaFEP.OnProbeUp();
				return true;
			case "PROBE_DOWN":
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				if (tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting || tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping)
				{
					request.InfoEx["ErrorCode"] = "LENGTH_OPERATION_IN_PROGRESS";
					return true;
				}
				if (tmaFEP.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
				{
					request.InfoEx["ErrorCode"] = "PROBE_ALREADY_MOVING";
					return true;
				}
				tmaFEP.OnProbeDown();
				return true;
			// Runs the same guards as the probe moves, but tests probe motion before the length
			// operation, so a probe that is moving during a starting length operation reports
			// PROBE_ALREADY_MOVING. On success it calls OnProbeLength.
			case "ZERO_LENGTH":
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				if (tmaFEP.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
				{
					request.InfoEx["ErrorCode"] = "PROBE_ALREADY_MOVING";
					return true;
				}
				if (tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting || tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping)
				{
					request.InfoEx["ErrorCode"] = "LENGTH_OPERATION_IN_PROGRESS";
					return true;
				}
				tmaFEP.OnProbeLength();
				return true;
			// Same guard order as ZERO_LENGTH. On success it calls OnMeasureLength on the FEP,
			// while the MeasureAction ribbon command sends a measure command through the
			// instrument instead.
			case "MEASURE_LENGTH":
				if (cortex != null && cortex.InstrumentIsBusy)
				{
					request.InfoEx["ErrorCode"] = "INSTRUMENT_BUSY";
					return true;
				}
				if (tmaFEP.FurnaceState == FurnaceMotionStateEnum.Opening || tmaFEP.FurnaceState == FurnaceMotionStateEnum.Closing)
				{
					request.InfoEx["ErrorCode"] = "FURNACE_IN_MOTION";
					return true;
				}
				if (tmaFEP.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
				{
					request.InfoEx["ErrorCode"] = "PROBE_ALREADY_MOVING";
					return true;
				}
				if (tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting || tmaFEP.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping)
				{
					request.InfoEx["ErrorCode"] = "LENGTH_OPERATION_IN_PROGRESS";
					return true;
				}
				tmaFEP.OnMeasureLength();
				return true;
			// The three GET_* status commands below read FEP state directly, with no busy or
			// motion guards, and always return true.
			case "GET_PROBE_STATUS":
				PopulateProbeStatus(tmaFEP, request.InfoEx);
				return true;
			case "GET_PROBE_CONFIGURATION":
				PopulateProbeConfiguration(tmaFEP, request.InfoEx);
				return true;
			case "GET_LENGTH_STATUS":
				PopulateLengthStatus(tmaFEP, request.InfoEx);
				return true;
			// The error collector runs on the UI thread and writes into InfoEx there.
			case "GET_INSTRUMENT_ERRORS":
				MainApp.App.InvokeForUI((Action)delegate
				{
					MercuryRestInstrumentErrorsCollector.PopulateInfoEx(TheMercuryInstrument, request.InfoEx);
				}, Array.Empty<object>());
				return true;
			default:
				return false;
			}
		}
		// InfoEx is created before dispatch, so every queue handler can write an ErrorCode without
		// checking it first.
		if (request.Facility == "TMA_QUEUE")
		{
			if (request.InfoEx == null)
			{
				request.InfoEx = new Dictionary<string, object>();
			}
			return HandleTmaQueueRequest(request);
		}
		return false;
	}

	/// <summary>
	/// A missing test service makes every queue command unhandled. The execution service is
	/// required only for GET_STATUS. LIST_EXPERIMENTS accepts a null one and then reports IsRunning
	/// as false.
	/// </summary>
	private bool HandleTmaQueueRequest(IRequest request)
	{
		ITestService theTestService = base.TheTestService;
		if (theTestService == null)
		{
			return false;
		}
		IExecutionService theExecutionService = base.TheExecutionService;
		if (request.Command == "GET_STATUS" && theExecutionService == null)
		{
			return false;
		}
		// Command names are matched exactly, and any other name returns false so the request is
		// reported as unhandled.
		return request.Command switch
		{
			"LIST_EXPERIMENTS" => HandleListExperiments(request, theTestService, theExecutionService), 
			"ADD_EXPERIMENT" => HandleAddExperiment(request, theTestService), 
			"MOVE_EXPERIMENT" => HandleMoveExperiment(request, theTestService), 
			"INSERT_EXPERIMENT" => HandleInsertExperiment(request, theTestService), 
			"REMOVE_EXPERIMENT" => HandleRemoveExperiment(request, theTestService), 
			"GET_STATUS" => HandleGetQueueStatus(request, theTestService, theExecutionService), 
			"LOAD_SEQUENCE" => HandleLoadSequence(request, theTestService), 
			"VALIDATE_EXPERIMENT_DEFINITION" => HandleTmaValidateExperimentDefinition(request, theTestService), 
			"VALIDATE_QUEUED_EXPERIMENT" => HandleTmaValidateQueuedExperiment(request, theTestService), 
			"VALIDATE_QUEUE" => HandleTmaValidateQueue(request, theTestService), 
			"GET_EXPERIMENT_DETAILS" => HandleTmaGetExperimentDetails(request, theTestService), 
			"ADD_NEW_EXPERIMENTS" => HandleTmaAddNewExperiments(request, theTestService), 
			"MODIFY_EXPERIMENT" => HandleTmaModifyExperiment(request, theTestService), 
			_ => false, 
		};
	}

	private static void EnsureInfoEx(IRequest request)
	{
		if (request.InfoEx == null)
		{
			request.InfoEx = new Dictionary<string, object>();
		}
	}

	/// <summary>
	/// The id is read from InfoEx, not Info, and must be a string holding a GUID. A missing key, a
	/// non-string value, an empty string or unparsable text all set INVALID_PARAMETER. Callers then
	/// return true, so the request counts as handled with that error.
	/// </summary>
	private static bool TryParseExperimentId(IRequest request, out Guid experimentId)
	{
		experimentId = default(Guid);
		EnsureInfoEx(request);
		if (!request.InfoEx.TryGetValue("ExperimentId", out var value) || !(value is string text) || string.IsNullOrEmpty(text) || !Guid.TryParse(text, out experimentId))
		{
			request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
			return false;
		}
		return true;
	}

	/// <summary>
	/// Resolves the path with GetFullPath, which expands ".." segments and resolves relative paths
	/// against the process's current directory. It then accepts the path only when it lies under
	/// the application base directory or the user's Documents folder. The comparison ignores case.
	/// Any exception while resolving, for example from an invalid path character, returns false
	/// with resolvedPath left null.
	/// </summary>
	private static bool IsPathSafeForSequenceLoad(string path, out string resolvedPath)
	{
		resolvedPath = null;
		try
		{
			string fullPath = Path.GetFullPath(path);
			string basePath = EnsureTrailingSeparator(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory));
			string documentsPath = EnsureTrailingSeparator(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
			// Both roots end in a separator, so a prefix match cannot accept a sibling folder. For
			// example, with base C:\App\, the path C:\AppData\x.seq fails because it does not
			// start with C:\App\.
			bool underBase = fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			bool underDocuments = fullPath.StartsWith(documentsPath, StringComparison.OrdinalIgnoreCase);
			if (underBase || underDocuments)
			{
				resolvedPath = fullPath;
				return true;
			}
			return false;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Appends the platform's main separator when it is not already the last character. Only
	/// DirectorySeparatorChar is checked, not the alternate separator.
	/// </summary>
	private static string EnsureTrailingSeparator(string directory)
	{
		if (directory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
		{
			return directory;
		}
		return directory + Path.DirectorySeparatorChar;
	}

	/// <summary>
	/// Accepts an int as is, and a long only when it fits in int. Anything else goes through its
	/// text form. Examples: 7L gives 7; 5000000000L skips the long branch, its text fails
	/// int.TryParse, and the default comes back; "12" gives 12; a double 3.5 has text that is not
	/// an integer, so it gives the default.
	/// </summary>
	private static int TryParseInt(object value, int defaultValue)
	{
		if (value == null)
		{
			return defaultValue;
		}
		if (value is int intValue)
		{
			return intValue;
		}
		if (value is long longValue && longValue >= int.MinValue && longValue <= int.MaxValue)
		{
			return (int)longValue;
		}
		if (int.TryParse(value.ToString(), out var parsed))
		{
			return parsed;
		}
		return defaultValue;
	}

	/// <summary>
	/// QueueType comes from Info and defaults to "running". Any value other than "design", compared
	/// without case, selects the scheduled list. Positions in the reply are 1-based.
	/// CurrentExperimentIndex is the 0-based index of the first Running test in that same list, or
	/// -1 when there is none.
	/// </summary>
	private bool HandleListExperiments(IRequest request, ITestService testService, IExecutionService executionService)
	{
		if (!request.Info.TryGetValue("QueueType", out var value))
		{
			value = "running";
		}
		FilterType filterType = (string.Equals(value, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.DesignOnlyStatus : FilterType.ScheduledOnlyStatuses);
		List<Dictionary<string, object>> experiments = null;
		bool isRunning = false;
		int currentExperimentIndex = -1;
		int count = 0;
		// The list is read and the replies are built on the UI thread into locals, and InfoEx is
		// written after the call.
		MainApp.App.InvokeForUI((Action)delegate
		{
			List<ITest> listFilteredTests = testService.GetListFilteredTests(filterType);
			count = listFilteredTests.Count;
			experiments = new List<Dictionary<string, object>>();
			for (int i = 0; i < listFilteredTests.Count; i++)
			{
				ITest iTest = listFilteredTests[i];
				// The reported name is the procedure name, falling back to the sample name and
				// then to an empty string.
				experiments.Add(new Dictionary<string, object>
				{
					["ExperimentId"] = ((IRestStableExperimentId)iTest).RestExperimentId.ToString(),
					["ExperimentName"] = iTest.ProcedureName ?? iTest.SampleName ?? string.Empty,
					["Position"] = i + 1,
					["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(iTest.Status)
				});
			}
			// IsRunning comes from the execution service's current test, so it can be true even
			// when no test in the listed queue has Running status, for example when the design
			// list is requested.
			isRunning = executionService?.CurrentTest != null;
			ITest iTest2 = listFilteredTests.FirstOrDefault((ITest t) => t.Status == MercuryTestStatus.Running);
			currentExperimentIndex = ((iTest2 != null) ? listFilteredTests.IndexOf(iTest2) : (-1));
		}, Array.Empty<object>());
		// If the delegate never set the list, an empty list is reported rather than null.
		request.InfoEx["Experiments"] = experiments ?? new List<Dictionary<string, object>>();
		request.InfoEx["IsRunning"] = isRunning;
		request.InfoEx["CurrentExperimentIndex"] = currentExperimentIndex;
		request.InfoEx["Count"] = count;
		return true;
	}

	/// <summary>
	/// Clones an existing test, found by id among all tests of any status, into the running or
	/// design queue. Position comes from InfoEx and is a 0-based slot in the target filtered list.
	/// A missing or unparsable value gives -1, which appends. The handler always returns true;
	/// failures are reported only through ErrorCode and ErrorMessage.
	/// </summary>
	private bool HandleAddExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		if (!request.Info.TryGetValue("QueueType", out var value))
		{
			value = "running";
		}
		request.InfoEx.TryGetValue("Position", out var positionValue);
		int position = TryParseInt(positionValue, -1);
		MercuryTestStatus targetStatus = (string.Equals(value, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Scheduled);
		FilterType filterType = ((targetStatus == MercuryTestStatus.Design) ? FilterType.DesignOnlyStatus : FilterType.ScheduledOnlyStatuses);
		List<string> addedIds = new List<string>();
		string errorCode = null;
		string errorMessage = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			// Position 0 is the head of the running queue, and a running experiment occupies it, so
			// inserting there is refused before any cloning is done.
			if (position == 0 && targetStatus != MercuryTestStatus.Design && ((ITestsManagement)testService).Tests.Any((ITest x) => x.Status == MercuryTestStatus.Running))
			{
				errorCode = "INVALID_PARAMETER";
				errorMessage = "Cannot insert at queue position 1 while an experiment is running.";
			}
			else
			{
				ReadOnlyCollection<ITest> tests = ((ITestsManagement)testService).Tests;
				ITest iTest = null;
				foreach (ITest item in tests)
				{
					if (((IRestStableExperimentId)item).RestExperimentId == experimentId)
					{
						iTest = item;
						break;
					}
				}
				if (iTest == null)
				{
					errorCode = "EXPERIMENT_NOT_FOUND";
				}
				else
				{
					// The clone, not the original, receives the target status and refreshed
					// parameters, so the source test stays where it was.
					ITest iTest2 = (ITest)((ICloneable)iTest).Clone();
					iTest2.Status = targetStatus;
					iTest2.UpdateTestToCurrentParameters();
					List<ITest> listFilteredTests = testService.GetListFilteredTests(filterType);
					// Converts the filtered slot to an index in the full collection. For example,
					// a scheduled list [A,B,C] at full indexes 2, 4 and 5 with Position 1 inserts
					// at 4, before B. Position 3, -1 or 9 is out of range for the slot, so the
					// clone goes to the end of the full collection.
					int queuePosition = ((position >= 0 && position <= listFilteredTests.Count) ? position : listFilteredTests.Count);
					int insertIndex = ((queuePosition < listFilteredTests.Count) ? tests.IndexOf(listFilteredTests[queuePosition]) : tests.Count);
					((ITestsManagement)testService).InsertTest(insertIndex, iTest2);
					// InsertTest can decline the insert without reporting it, so membership is
					// checked afterwards to tell success from refusal.
					if (!((ITestsManagement)testService).Tests.Contains(iTest2))
					{
						errorCode = "INVALID_PARAMETER";
						errorMessage = "Queue insert was rejected (e.g. cannot insert before a running experiment).";
					}
					else
					{
						addedIds.Add(((IRestStableExperimentId)iTest2).RestExperimentId.ToString());
					}
				}
			}
		}, Array.Empty<object>());
		EnsureInfoEx(request);
		// AddedExperimentIds and Count are always written. On any error the list is empty and
		// Count is 0.
		request.InfoEx["AddedExperimentIds"] = addedIds;
		request.InfoEx["Count"] = addedIds.Count;
		if (errorCode != null)
		{
			request.InfoEx["ErrorCode"] = errorCode;
			if (!string.IsNullOrEmpty(errorMessage))
			{
				request.InfoEx["ErrorMessage"] = errorMessage;
			}
		}
		return true;
	}

	/// <summary>
	/// Moves a test within one filtered queue. NewPosition comes from InfoEx, is 0-based and
	/// defaults to 0 when missing or unparsable. It must be below the list's count. When the test
	/// is already at that position, nothing is called and no error is set.
	/// </summary>
	private bool HandleMoveExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		request.InfoEx.TryGetValue("NewPosition", out var value);
		int newPosition = TryParseInt(value, 0);
		if (!request.Info.TryGetValue("QueueType", out var queueType))
		{
			queueType = "running";
		}
		FilterType filterType = (string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.DesignOnlyStatus : FilterType.ScheduledOnlyStatuses);
		string errorCode = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			List<ITest> listFilteredTests = testService.GetListFilteredTests(filterType);
			ITest iTest = null;
			int currentPosition = -1;
			for (int i = 0; i < listFilteredTests.Count; i++)
			{
				if (((IRestStableExperimentId)listFilteredTests[i]).RestExperimentId == experimentId)
				{
					iTest = listFilteredTests[i];
					currentPosition = i;
					break;
				}
			}
			if (iTest == null)
			{
				errorCode = "EXPERIMENT_NOT_FOUND";
			}
			else if (newPosition < 0 || newPosition >= listFilteredTests.Count)
			{
				errorCode = "INVALID_PARAMETER";
			}
			else if (currentPosition != newPosition)
			{
				// MoveTest takes full-collection indexes. For example, with a filtered list
				// [A,B,C] at full indexes 1, 3 and 6, moving C to position 0 calls MoveTest(6, 1).
				ReadOnlyCollection<ITest> tests = ((ITestsManagement)testService).Tests;
				int index = tests.IndexOf(iTest);
				int targetIndex = tests.IndexOf(listFilteredTests[newPosition]);
				((ITestsManagement)testService).MoveTest(index, targetIndex);
			}
		}, Array.Empty<object>());
		if (errorCode != null)
		{
			EnsureInfoEx(request);
			request.InfoEx["ErrorCode"] = errorCode;
		}
		return true;
	}

	/// <summary>
	/// Repositions a test by removing it and inserting it again. InsertIndex comes from InfoEx,
	/// defaults to 0 and is checked against the filtered count before removal, with the count
	/// itself allowed. The slot is then looked up in the list rebuilt after removal, so it counts
	/// positions without the moved test. For example, with [A,B,C] and InsertIndex 2 for A, the
	/// rebuilt list is [B,C], slot 2 equals its count, and A goes to the end of the full
	/// collection.
	/// </summary>
	private bool HandleInsertExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		request.InfoEx.TryGetValue("InsertIndex", out var value);
		int insertIndex = TryParseInt(value, 0);
		if (!request.Info.TryGetValue("QueueType", out var queueType))
		{
			queueType = "running";
		}
		FilterType filterType = (string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.DesignOnlyStatus : FilterType.ScheduledOnlyStatuses);
		string errorCode = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			List<ITest> listFilteredTests = testService.GetListFilteredTests(filterType);
			ITest iTest = null;
			for (int i = 0; i < listFilteredTests.Count; i++)
			{
				if (((IRestStableExperimentId)listFilteredTests[i]).RestExperimentId == experimentId)
				{
					iTest = listFilteredTests[i];
					break;
				}
			}
			if (iTest == null)
			{
				errorCode = "EXPERIMENT_NOT_FOUND";
			}
			else if (insertIndex < 0 || insertIndex > listFilteredTests.Count)
			{
				errorCode = "INVALID_PARAMETER";
			}
			else
			{
				// The full-collection index is recorded before removal, because removal shifts the
				// indexes and the fallback needs the old slot.
				int originalIndex = ((ITestsManagement)testService).Tests.IndexOf(iTest);
				((ITestsManagement)testService).RemoveTest(iTest);
				List<ITest> listFilteredTests2 = testService.GetListFilteredTests(filterType);
				ReadOnlyCollection<ITest> tests = ((ITestsManagement)testService).Tests;
				int index = ((insertIndex < listFilteredTests2.Count) ? tests.IndexOf(listFilteredTests2[insertIndex]) : tests.Count);
				((ITestsManagement)testService).InsertTest(index, iTest);
				// A rejected insert is detected with Contains, and the test is put back in its
				// original slot.
				if (!((ITestsManagement)testService).Tests.Contains(iTest))
				{
					((ITestsManagement)testService).InsertTest(originalIndex, iTest);
					errorCode = "INVALID_PARAMETER";
				}
			}
		}, Array.Empty<object>());
		if (errorCode != null)
		{
			EnsureInfoEx(request);
			request.InfoEx["ErrorCode"] = errorCode;
		}
		return true;
	}

	/// <summary>
	/// Looks for the id in the scheduled list first and then in the design list, so a test outside
	/// both lists reports EXPERIMENT_NOT_FOUND. Only a test whose status is Running is refused,
	/// with INSTRUMENT_BUSY.
	/// </summary>
	private bool HandleRemoveExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		string errorCode = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			ITest iTest = null;
			foreach (ITest item in testService.GetListFilteredTests(FilterType.ScheduledOnlyStatuses))
			{
				if (((IRestStableExperimentId)item).RestExperimentId == experimentId)
				{
					iTest = item;
					break;
				}
			}
			if (iTest == null)
			{
				foreach (ITest designTest in testService.GetListFilteredTests(FilterType.DesignOnlyStatus))
				{
					if (((IRestStableExperimentId)designTest).RestExperimentId == experimentId)
					{
						iTest = designTest;
						break;
					}
				}
			}
			if (iTest == null)
			{
				errorCode = "EXPERIMENT_NOT_FOUND";
			}
			else if (iTest.Status == MercuryTestStatus.Running)
			{
				errorCode = "INSTRUMENT_BUSY";
			}
			else
			{
				((ITestsManagement)testService).RemoveTest(iTest);
			}
		}, Array.Empty<object>());
		if (errorCode != null)
		{
			EnsureInfoEx(request);
			request.InfoEx["ErrorCode"] = errorCode;
		}
		return true;
	}

	/// <summary>
	/// Unlike the other queue handlers, this one writes into InfoEx from inside the UI delegate. It
	/// reports both queue counts and then lets the timing helper add running-experiment and timing
	/// details. The dispatcher has already made sure the execution service is not null.
	/// </summary>
	private bool HandleGetQueueStatus(IRequest request, ITestService testService, IExecutionService executionService)
	{
		EnsureInfoEx(request);
		MainApp.App.InvokeForUI((Action)delegate
		{
			List<ITest> listFilteredTests = testService.GetListFilteredTests(FilterType.ScheduledOnlyStatuses);
			List<ITest> listFilteredTests2 = testService.GetListFilteredTests(FilterType.DesignOnlyStatus);
			request.InfoEx["ScheduledQueueCount"] = listFilteredTests.Count;
			request.InfoEx["DesignQueueCount"] = listFilteredTests2.Count;
			ThermalRestQueueStatusTiming.PopulateRunningExperimentInfo(executionService, testService, request.InfoEx);
			ThermalRestQueueStatusTiming.PopulateInfoEx(executionService, request.InfoEx);
		}, Array.Empty<object>());
		return true;
	}

	/// <summary>
	/// SequenceId is a file path, not an id. A missing key gives INVALID_PARAMETER. A non-string or
	/// empty value gives SEQUENCE_NOT_FOUND. A path outside the allowed roots gives
	/// INVALID_PARAMETER. A missing file gives SEQUENCE_NOT_FOUND. The load itself runs on the
	/// calling thread, outside InvokeForUI.
	/// </summary>
	private bool HandleLoadSequence(IRequest request, ITestService testService)
	{
		EnsureInfoEx(request);
		if (!request.InfoEx.TryGetValue("SequenceId", out var value))
		{
			request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
			return true;
		}
		string text = value as string;
		if (string.IsNullOrEmpty(text))
		{
			request.InfoEx["ErrorCode"] = "SEQUENCE_NOT_FOUND";
			return true;
		}
		if (!IsPathSafeForSequenceLoad(text, out var resolvedPath))
		{
			request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
			return true;
		}
		if (!File.Exists(resolvedPath))
		{
			request.InfoEx["ErrorCode"] = "SEQUENCE_NOT_FOUND";
			return true;
		}
		if (!request.Info.TryGetValue("QueueType", out var queueType))
		{
			queueType = "running";
		}
		// Only "design", compared without case, loads into the design queue. Every other value,
		// including a missing one, loads into the scheduled queue.
		MercuryTestStatus queue = ((!string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase)) ? MercuryTestStatus.Scheduled : MercuryTestStatus.Design);
		testService.LoadSequenceSequential(queue, resolvedPath);
		return true;
	}

	/// <summary>
	/// Scans the keys with a case-insensitive comparison, whatever comparer the dictionary itself
	/// uses, and returns the ToString of the first match whose value is not null. A null value
	/// under "sampleName" is skipped, so a later "SampleName" can still match.
	/// </summary>
	private static string TmaRestGetDictString(Dictionary<string, object> d, string key)
	{
		if (d == null)
		{
			return null;
		}
		foreach (KeyValuePair<string, object> item in d)
		{
			if (string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase) && item.Value != null)
			{
				return item.Value.ToString();
			}
		}
		return null;
	}

	/// <summary>
	/// Only the first case-insensitive key match with a non-null value is considered. double, int,
	/// long and float values convert directly. Other values are parsed from their invariant-culture
	/// text with thousands separators allowed, so "1,000.5" gives 1000.5. If that text fails to
	/// parse, the method returns false without trying any other matching key.
	/// </summary>
	private static bool TmaRestGetDictDouble(Dictionary<string, object> d, string key, out double value)
	{
		value = 0.0;
		if (d == null)
		{
			return false;
		}
		foreach (KeyValuePair<string, object> item in d)
		{
			if (!string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase) || item.Value == null)
			{
				continue;
			}
			if (item.Value is double doubleValue)
			{
				value = doubleValue;
				return true;
			}
			if (item.Value is int intValue)
			{
				value = intValue;
				return true;
			}
			if (item.Value is long longValue)
			{
				value = longValue;
				return true;
			}
			if (item.Value is float floatValue)
			{
				value = floatValue;
				return true;
			}
			return double.TryParse(Convert.ToString(item.Value, CultureInfo.InvariantCulture),
				NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
		}
		return false;
	}

	/// <summary>
	/// Validates a definition without queueing it. A fresh test from CreateNew is filled from
	/// DefinitionItem, updated and validated, and it is never passed to InsertTest. A missing or
	/// non-dictionary DefinitionItem gives INVALID_PARAMETER with a message. The test's single
	/// validation message, when present, becomes the only error.
	/// </summary>
	private bool HandleTmaValidateExperimentDefinition(IRequest request, ITestService testService)
	{
		EnsureInfoEx(request);
		if (!request.InfoEx.TryGetValue("DefinitionItem", out var value) || !(value is Dictionary<string, object> d))
		{
			request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
			request.InfoEx["ErrorMessage"] = "DefinitionItem is required";
			return true;
		}
		if (request.Info == null || !request.Info.TryGetValue("QueueType", out var queueType))
		{
			queueType = "running";
		}
		MercuryTestStatus targetStatus = (string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Scheduled);
		bool valid = true;
		List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
		List<Dictionary<string, object>> warnings = new List<Dictionary<string, object>>();
		bool shapeInvalidForInstrument = false;
		MainApp.App.InvokeForUI((Action)delegate
		{
			ITest iTest = testService.CreateNew(null);
			PopulateTmaRestNewExperimentDict(d, iTest, targetStatus);
			iTest.UpdateTestToCurrentParameters();
			iTest.ValidateTest();
			valid = iTest.IsValid;
			// The procedure's flag for an invalid sample shape is read here so the rule below can
			// tell a shape problem from other failures.
			TmaProcedure tmaProcedure = iTest.Procedure as TmaProcedure;
			if (tmaProcedure != null)
			{
				shapeInvalidForInstrument = tmaProcedure.SampleShapeInValid;
			}
			if (!valid && !string.IsNullOrWhiteSpace(iTest.IsValidInfo))
			{
				errors.Add(new Dictionary<string, object>
				{
					["Code"] = "VALIDATION_ERROR",
					["Message"] = iTest.IsValidInfo,
					["Path"] = ""
				});
			}
		}, Array.Empty<object>());
		// A failure caused only by the sample shape is turned into a warning. This happens when
		// the procedure flags the shape, exactly one error exists, and its message equals the
		// sample-shape-not-present resource exactly. Valid then becomes true, the error list is
		// emptied, and a SAMPLE_SHAPE_NOT_AVAILABLE warning pointing at sampleInfo.sampleShape is
		// added. Any other message keeps the result invalid.
		if (!valid && shapeInvalidForInstrument && errors.Count == 1)
		{
			errors[0].TryGetValue("Message", out var message);
			if (string.Equals(message?.ToString(), Resources.SampleShapeNotPresent, StringComparison.Ordinal))
			{
				valid = true;
				errors.Clear();
				warnings.Add(new Dictionary<string, object>
				{
					["Code"] = "SAMPLE_SHAPE_NOT_AVAILABLE",
					["Message"] = "Selected sample shape is not in the current instrument's supported shape list for this configuration; adjust shape or probe in TRIOS before running.",
					["Path"] = "sampleInfo.sampleShape"
				});
			}
		}
		request.InfoEx["Valid"] = valid;
		request.InfoEx["Errors"] = errors;
		request.InfoEx["Warnings"] = warnings;
		return true;
	}

	/// <summary>
	/// Validates a queued test in place, looking in the scheduled list first and then in the design
	/// list. When the id is not found, only ErrorCode is written, with no Valid, Errors or Warnings
	/// keys. Unlike definition validation, no sample-shape downgrade is applied, and Warnings is
	/// always empty.
	/// </summary>
	private bool HandleTmaValidateQueuedExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		EnsureInfoEx(request);
		List<Dictionary<string, object>> errors = new List<Dictionary<string, object>>();
		List<Dictionary<string, object>> warnings = new List<Dictionary<string, object>>();
		bool valid = true;
		bool found = false;
		MainApp.App.InvokeForUI((Action)delegate
		{
			ITest iTest = null;
			foreach (ITest item in testService.GetListFilteredTests(FilterType.ScheduledOnlyStatuses))
			{
				if (((IRestStableExperimentId)item).RestExperimentId == experimentId)
				{
					iTest = item;
					break;
				}
			}
			if (iTest == null)
			{
				foreach (ITest designTest in testService.GetListFilteredTests(FilterType.DesignOnlyStatus))
				{
					if (((IRestStableExperimentId)designTest).RestExperimentId == experimentId)
					{
						iTest = designTest;
						break;
					}
				}
			}
			if (iTest != null)
			{
				found = true;
				iTest.ValidateTest();
				valid = iTest.IsValid;
				if (!valid && !string.IsNullOrWhiteSpace(iTest.IsValidInfo))
				{
					errors.Add(new Dictionary<string, object>
					{
						["Code"] = "VALIDATION_ERROR",
						["Message"] = iTest.IsValidInfo,
						["Path"] = ""
					});
				}
			}
		}, Array.Empty<object>());
		if (!found)
		{
			request.InfoEx["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
		}
		else
		{
			request.InfoEx["Valid"] = valid;
			request.InfoEx["Errors"] = errors;
			request.InfoEx["Warnings"] = warnings;
		}
		return true;
	}

	/// <summary>
	/// Validates every test in one filtered queue and reports only the invalid ones. Valid is true
	/// when none fail, including when the queue is empty. An invalid test with a blank validation
	/// message is listed with an empty Errors list.
	/// </summary>
	private bool HandleTmaValidateQueue(IRequest request, ITestService testService)
	{
		EnsureInfoEx(request);
		if (request.Info == null || !request.Info.TryGetValue("QueueType", out var value))
		{
			value = "running";
		}
		FilterType filterType = (string.Equals(value, "design", StringComparison.OrdinalIgnoreCase) ? FilterType.DesignOnlyStatus : FilterType.ScheduledOnlyStatuses);
		List<Dictionary<string, object>> invalid = new List<Dictionary<string, object>>();
		bool overallValid = true;
		MainApp.App.InvokeForUI((Action)delegate
		{
			foreach (ITest item in testService.GetListFilteredTests(filterType))
			{
				item.ValidateTest();
				if (!item.IsValid)
				{
					overallValid = false;
					List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
					if (!string.IsNullOrWhiteSpace(item.IsValidInfo))
					{
						list.Add(new Dictionary<string, object>
						{
							["Code"] = "VALIDATION_ERROR",
							["Message"] = item.IsValidInfo,
							["Path"] = ""
						});
					}
					invalid.Add(new Dictionary<string, object>
					{
						["ExperimentId"] = ((IRestStableExperimentId)item).RestExperimentId.ToString(),
						["Valid"] = false,
						["Errors"] = list,
						["Warnings"] = new List<Dictionary<string, object>>()
					});
				}
			}
		}, Array.Empty<object>());
		request.InfoEx["Valid"] = overallValid;
		request.InfoEx["InvalidExperiments"] = invalid;
		return true;
	}

	/// <summary>
	/// Sample name defaults to "New Experiment", while operator and project default to empty.
	/// Geometry is applied before segments, and only for a TmaTest. Segments must be a non-empty
	/// IList of Dictionary&lt;string, object&gt;, so a list typed as List&lt;object&gt; is ignored
	/// even when its items are dictionaries.
	/// </summary>
	private static void PopulateTmaRestNewExperimentDict(Dictionary<string, object> d, ITest test, MercuryTestStatus targetStatus)
	{
		test.SampleName = TmaRestGetDictString(d, "sampleName") ?? "New Experiment";
		test.Operator = TmaRestGetDictString(d, "operator") ?? string.Empty;
		test.Project = TmaRestGetDictString(d, "project") ?? string.Empty;
		test.Status = targetStatus;
		if (test is TmaTest tmaTest)
		{
			ApplyTmaSampleGeometryFromDict(tmaTest, d);
			if (d.TryGetValue("segments", out var value) && value is IList<Dictionary<string, object>> { Count: >0 } segments)
			{
				tmaTest.ApplyProcedureSegmentsFromApi(segments);
			}
		}
	}

	/// <summary>
	/// Searches the whole collection, so tests of any status are found. Position is 1-based in the
	/// scheduled list, otherwise in the design list, and null when the test is in neither. All
	/// reply dictionaries compare keys without case.
	/// </summary>
	private bool HandleTmaGetExperimentDetails(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		Dictionary<string, object> data = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			ITest iTest = null;
			foreach (ITest test in ((ITestsManagement)testService).Tests)
			{
				if (((IRestStableExperimentId)test).RestExperimentId == experimentId)
				{
					iTest = test;
					break;
				}
			}
			if (iTest != null)
			{
				int position = -1;
				int scheduledIndex = testService.GetListFilteredTests(FilterType.ScheduledOnlyStatuses).IndexOf(iTest);
				if (scheduledIndex >= 0)
				{
					position = scheduledIndex;
				}
				else
				{
					int designIndex = testService.GetListFilteredTests(FilterType.DesignOnlyStatus).IndexOf(iTest);
					if (designIndex >= 0)
					{
						position = designIndex;
					}
				}
				data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
				{
					["ExperimentId"] = ((IRestStableExperimentId)iTest).RestExperimentId.ToString(),
					["Name"] = (iTest.ProcedureName ?? iTest.SampleName ?? ""),
					["Status"] = MercuryTestStatusOpenApiMapper.ToThermalQueueApiString(iTest.Status),
					["Position"] = ((position >= 0) ? (object)(position + 1) : null)
				};
				Dictionary<string, object> dictionary = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
				{
					["sampleName"] = (iTest.SampleName ?? string.Empty),
					["operator"] = (iTest.Operator ?? string.Empty),
					["project"] = (iTest.Project ?? string.Empty),
					["notes"] = (iTest.Comments ?? string.Empty)
				};
				if (iTest.Procedure is TmaProcedure tmaProcedure)
				{
					// Shape-specific dimension entries are added by the labels helper from the
					// three raw size parameters, next to the shape name.
					SampleShapesEnum userSampleShape = tmaProcedure.UserSampleShape;
					double doubleValue = tmaProcedure.SampleSizeParam1.DoubleValue;
					double doubleValue2 = tmaProcedure.SampleSizeParam2.DoubleValue;
					double doubleValue3 = tmaProcedure.SampleSizeParam3.DoubleValue;
					dictionary["sampleShape"] = userSampleShape.ToString();
					TmaSampleDimensionLabels.AppendShapeDimensionValues(dictionary, userSampleShape, doubleValue, doubleValue2, doubleValue3);
				}
				data["sampleInfo"] = dictionary;
				// filePaths is added only when the helper returns a dictionary. The procedure
				// block, with its segment list, is always present for a found test.
				Dictionary<string, object> filePaths = RestApiThermalExperimentDetailHelper.BuildFilePathsDict(iTest);
				if (filePaths != null)
				{
					data["filePaths"] = filePaths;
				}
				List<Dictionary<string, object>> value = RestApiThermalExperimentDetailHelper.BuildProcedureSegmentsForRestApi(iTest.Procedure);
				data["procedure"] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
				{
					["procedureName"] = (iTest.ProcedureName ?? string.Empty),
					["testType"] = iTest.TestType.ToString(),
					["segments"] = value
				};
			}
		}, Array.Empty<object>());
		if (data != null)
		{
			request.InfoEx["Data"] = data;
		}
		else
		{
			request.InfoEx["ErrorCode"] = "EXPERIMENT_NOT_FOUND";
		}
		return true;
	}

	/// <summary>
	/// Any IEnumerable is accepted, and items that are not Dictionary&lt;string, object&gt; are
	/// skipped silently. A string value is enumerable too, so it adds nothing and reports Count 0.
	/// Each new test is appended at the end of the full collection without validation. Only the ids
	/// of appended tests are returned.
	/// </summary>
	private bool HandleTmaAddNewExperiments(IRequest request, ITestService testService)
	{
		EnsureInfoEx(request);
		if (!request.InfoEx.TryGetValue("NewExperiments", out var value) || !(value is IEnumerable newExperiments))
		{
			request.InfoEx["ErrorCode"] = "INVALID_PARAMETER";
			request.InfoEx["ErrorMessage"] = "NewExperiments list is required";
			return true;
		}
		if (request.Info == null || !request.Info.TryGetValue("QueueType", out var queueType))
		{
			queueType = "running";
		}
		MercuryTestStatus targetStatus = (string.Equals(queueType, "design", StringComparison.OrdinalIgnoreCase) ? MercuryTestStatus.Design : MercuryTestStatus.Scheduled);
		List<string> addedIds = new List<string>();
		MainApp.App.InvokeForUI((Action)delegate
		{
			foreach (object item in newExperiments)
			{
				if (item is Dictionary<string, object> newExperiment)
				{
					ITest iTest = testService.CreateNew(null);
					PopulateTmaRestNewExperimentDict(newExperiment, iTest, targetStatus);
					iTest.UpdateTestToCurrentParameters();
					int index = ((ITestsManagement)testService).Tests.Count;
					((ITestsManagement)testService).InsertTest(index, iTest);
					addedIds.Add(((IRestStableExperimentId)iTest).RestExperimentId.ToString());
				}
			}
		}, Array.Empty<object>());
		request.InfoEx["AddedExperimentIds"] = addedIds;
		request.InfoEx["Count"] = addedIds.Count;
		return true;
	}

	/// <summary>
	/// Updates a test of any status except Running, which gives INSTRUMENT_BUSY. A missing or
	/// non-dictionary ModifyPayload becomes empty, so only UpdateTestToCurrentParameters runs. Only
	/// keys that are present with non-null values overwrite fields, and status and queue position
	/// never change.
	/// </summary>
	private bool HandleTmaModifyExperiment(IRequest request, ITestService testService)
	{
		if (!TryParseExperimentId(request, out var experimentId))
		{
			return true;
		}
		EnsureInfoEx(request);
		if (!request.InfoEx.TryGetValue("ModifyPayload", out var value) || !(value is Dictionary<string, object> payload))
		{
			payload = new Dictionary<string, object>();
		}
		string errorCode = null;
		MainApp.App.InvokeForUI((Action)delegate
		{
			ITest iTest = null;
			foreach (ITest test in ((ITestsManagement)testService).Tests)
			{
				if (((IRestStableExperimentId)test).RestExperimentId == experimentId)
				{
					iTest = test;
					break;
				}
			}
			if (iTest == null)
			{
				errorCode = "EXPERIMENT_NOT_FOUND";
			}
			else if (iTest.Status == MercuryTestStatus.Running)
			{
				errorCode = "INSTRUMENT_BUSY";
			}
			else
			{
				string sampleName = TmaRestGetDictString(payload, "sampleName");
				if (sampleName != null)
				{
					iTest.SampleName = sampleName;
				}
				string operatorName = TmaRestGetDictString(payload, "operator");
				if (operatorName != null)
				{
					iTest.Operator = operatorName;
				}
				string project = TmaRestGetDictString(payload, "project");
				if (project != null)
				{
					iTest.Project = project;
				}
				if (iTest is TmaTest tmaTest)
				{
					ApplyTmaSampleGeometryFromDict(tmaTest, payload);
					if (payload.TryGetValue("segments", out var segmentsValue) && segmentsValue is IList<Dictionary<string, object>> { Count: >0 } segments)
					{
						tmaTest.ApplyProcedureSegmentsFromApi(segments);
					}
				}
				iTest.UpdateTestToCurrentParameters();
			}
		}, Array.Empty<object>());
		if (errorCode != null)
		{
			request.InfoEx["ErrorCode"] = errorCode;
		}
		return true;
	}

	/// <summary>
	/// Order matters. The shape is set first, then the generic sampleSizeParam1..3 values, and last
	/// the shape-specific keys for the shape now in force, which override the generic ones. For
	/// example, a payload that changes the shape and carries both sampleSizeParam1 and that shape's
	/// first dimension key ends up with the dimension key's value. An unparsable shape leaves the
	/// current shape unchanged.
	/// </summary>
	private static void ApplyTmaSampleGeometryFromDict(TmaTest tmaTest, Dictionary<string, object> d)
	{
		TmaProcedure tmaProcedure = ((tmaTest != null) ? ((Test)tmaTest).Procedure : null) as TmaProcedure;
		if (tmaProcedure == null)
		{
			return;
		}
		string text = TmaRestGetDictString(d, "sampleShape");
		if (!string.IsNullOrEmpty(text) && TryParseTmaSampleShape(text, out var shape))
		{
			tmaProcedure.UserSampleShape = shape;
		}
		if (TmaRestGetDictDouble(d, "sampleSizeParam1", out var sizeParam1))
		{
			tmaProcedure.SampleSizeParam1.DoubleValue = sizeParam1;
		}
		if (TmaRestGetDictDouble(d, "sampleSizeParam2", out var sizeParam2))
		{
			tmaProcedure.SampleSizeParam2.DoubleValue = sizeParam2;
		}
		if (TmaRestGetDictDouble(d, "sampleSizeParam3", out var sizeParam3))
		{
			tmaProcedure.SampleSizeParam3.DoubleValue = sizeParam3;
		}
		ApplyTmaSemanticSampleSizesFromDict(tmaProcedure, d);
	}

	/// <summary>
	/// For slots 1 to 3, asks the labels helper for the key that the current shape uses. A null key
	/// means the slot has no shape-specific name, and that slot is left alone.
	/// </summary>
	private static void ApplyTmaSemanticSampleSizesFromDict(TmaProcedure tp, Dictionary<string, object> d)
	{
		if (tp == null || d == null)
		{
			return;
		}
		SampleShapesEnum userSampleShape = tp.UserSampleShape;
		for (int i = 1; i <= 3; i++)
		{
			// The key depends on the procedure's shape at this moment, so the shape must already
			// be applied. That is why ApplyTmaSampleGeometryFromDict calls this method last.
			string semanticApiKey = TmaSampleDimensionLabels.GetSemanticApiKey(userSampleShape, i);
			if (semanticApiKey != null && TmaRestGetDictDouble(d, semanticApiKey, out var value))
			{
				switch (i)
				{
				case 1:
					tp.SampleSizeParam1.DoubleValue = value;
					break;
				case 2:
					tp.SampleSizeParam2.DoubleValue = value;
					break;
				default:
					tp.SampleSizeParam3.DoubleValue = value;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Tries the trimmed text as an enum name and then with the kTmaSampleShape prefix, both
	/// without case. For example, "filmtension" matches on the second try. Enum.TryParse also
	/// accepts numeric text, so "3" succeeds even if 3 is not a defined member.
	/// </summary>
	private static bool TryParseTmaSampleShape(string s, out SampleShapesEnum shape)
	{
		shape = SampleShapesEnum.kTmaSampleShapeFilmTension;
		if (string.IsNullOrWhiteSpace(s))
		{
			return false;
		}
		if (Enum.TryParse<SampleShapesEnum>(s.Trim(), ignoreCase: true, out shape))
		{
			return true;
		}
		return Enum.TryParse<SampleShapesEnum>("kTmaSampleShape" + s.Trim(), ignoreCase: true, out shape);
	}

	/// <summary>
	/// IsOpen is taken from the down-position state alone. IsMoving is true only while opening or
	/// closing, and MotionState comes from the mapping below.
	/// </summary>
	private static void PopulateFurnaceStatus(IMercuryTMAFEP fep, Dictionary<string, object> infoEx)
	{
		bool isOpen = fep.FurnacePositionState == FurnaceDownStateEnum.FurnaceDownStateEnumMin;
		bool isMoving = fep.FurnaceState == FurnaceMotionStateEnum.Opening || fep.FurnaceState == FurnaceMotionStateEnum.Closing;
		string value = MapFurnaceStateToApi(fep.FurnaceState, fep.FurnacePositionState);
		infoEx["IsOpen"] = isOpen;
		infoEx["IsMoving"] = isMoving;
		infoEx["MotionState"] = value;
	}

	/// <summary>
	/// PositionEnumMin, the state with no definite motion, falls back to the down-position state:
	/// FurnaceDownStateEnumMin reads as "open", which matches how IsOpen is computed, and anything
	/// else reads as "closed". Unlisted states also map to "closed".
	/// </summary>
	private static string MapFurnaceStateToApi(FurnaceMotionStateEnum state, FurnaceDownStateEnum positionState)
	{
		switch (state)
		{
		case FurnaceMotionStateEnum.Opened:
			return "open";
		case FurnaceMotionStateEnum.Closed:
		case FurnaceMotionStateEnum.FurnaceDownStateEnumMin:
			return "closed";
		case FurnaceMotionStateEnum.Opening:
			return "opening";
		case FurnaceMotionStateEnum.Closing:
			return "closing";
		case FurnaceMotionStateEnum.PositionEnumMin:
			if (positionState != FurnaceDownStateEnum.FurnaceDownStateEnumMin)
			{
				return "closed";
			}
			return "open";
		default:
			return "closed";
		}
	}

	/// <summary>
	/// Extended and Retracted both report "up". Every other state that is not moving reports
	/// "down". The raw enum name is included as PositionState so callers can still tell the states
	/// apart.
	/// </summary>
	private static void PopulateProbeStatus(IMercuryTMAFEP fep, Dictionary<string, object> infoEx)
	{
		string value;
		if (fep.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving)
		{
			value = "moving";
		}
		else if (fep.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumExtended || fep.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumRetracted)
		{
			value = "up";
		}
		else
		{
			value = "down";
		}
		infoEx["Position"] = value;
		infoEx["IsMoving"] = fep.PositionStateEnum == ProbePositionStateEnum.PositionStateEnumMoving;
		infoEx["PositionState"] = fep.PositionStateEnum.ToString();
	}

	private static void PopulateProbeConfiguration(IMercuryTMAFEP fep, Dictionary<string, object> infoEx)
	{
		infoEx["ProbeType"] = MapProbeTypeToApiString(fep.ProbeType);
	}

	/// <summary>
	/// Maps probe types to camelCase API names. Unlisted values report "none", the same as
	/// ProbeTypeEnum.None.
	/// </summary>
	private static string MapProbeTypeToApiString(ProbeTypeEnum probeType)
	{
		switch (probeType)
		{
		case ProbeTypeEnum.None:
			return "none";
		case ProbeTypeEnum.Expansion:
			return "expansion";
		case ProbeTypeEnum.Penetration:
			return "penetration";
		case ProbeTypeEnum.Macroexpansion:
			return "macroexpansion";
		case ProbeTypeEnum.Hemispherical:
			return "hemispherical";
		case ProbeTypeEnum.Flexural:
			return "flexural";
		case ProbeTypeEnum.Volumetric:
			return "volumetric";
		case ProbeTypeEnum.ParallelPlateRheometer:
			return "parallelPlateRheometer";
		case ProbeTypeEnum.FilmORFiber:
			return "filmOrFiber";
		default:
			return "none";
		}
	}

	/// <summary>
	/// Converts the FEP initial length from micrometres to millimetres, so 12500 becomes 12.5.
	/// LastMeasurement repeats that value only when ProbeZeroed is non-zero and is null otherwise.
	/// IsMeasuring and IsZeroing are read from the Starting and Stopping control states.
	/// </summary>
	private static void PopulateLengthStatus(IMercuryTMAFEP fep, Dictionary<string, object> infoEx)
	{
		double lengthMm = (double)fep.InitialLength_um / 1000.0;
		bool isZeroed = fep.ProbeZeroed != 0;
		bool isMeasuring = fep.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStarting;
		bool isZeroing = fep.ControlStateEnum == ProbeControlStateEnum.ControlStateEnumStopping;
		infoEx["CurrentLength"] = lengthMm;
		infoEx["LengthUnits"] = "mm";
		infoEx["IsZeroed"] = isZeroed;
		infoEx["IsMeasuring"] = isMeasuring;
		infoEx["IsZeroing"] = isZeroing;
		infoEx["LastMeasurement"] = (isZeroed ? ((double?)lengthMm) : ((double?)null));
		infoEx["LastMeasurementUnits"] = "mm";
	}

	/// <summary>
	/// Goes through the property, so the first call loads the standards and pushes them to the test
	/// service.
	/// </summary>
	public override List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
	{
		return TemperatureStandardsList;
	}

	/// <summary>
	/// Calibration mode returns only the calibration types. Otherwise EM types are used when the
	/// instrument is in EM mode or disconnected, and standard types when it is connected. Service
	/// types are appended when base.UserLevel is at or below Service. The method reads the backing
	/// field, so TheMercuryInstrument must have been read before this is called.
	/// </summary>
	public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.Engineer)
	{
		lock (lockObject)
		{
			List<KeyValuePair<MercuryProcedureType, string>> list = new List<KeyValuePair<MercuryProcedureType, string>>();
			if (testMode == MercuryTestMode.Calibration)
			{
				list.AddRange(TmaTestTypes.TestTypeCalibrationList);
				return list;
			}
			if (((MercuryTmaInstrument)_theMercuryInstrument).IsEMMode || !_theMercuryInstrument.IsConnected)
			{
				list.AddRange(TmaTestTypes.GetEMTypes());
			}
			else
			{
				list.AddRange(TmaTestTypes.GetStandardTypes());
			}
			if (base.UserLevel <= UserLevels.Service)
			{
				list.AddRange(TmaTestTypes.GetServiceTypes());
			}
			return list;
		}
	}

	public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
	{
		return TmaTestTypes.GetAllTypes();
	}

	public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.Engineer)
	{
		return TmaTestModes.GetModeList(userLevel);
	}

	public override string GetTestTypeName(MercuryProcedureType testType)
	{
		return TmaTestTypes.GetName(testType);
	}

	/// <summary>
	/// No signals depend on the user level for this instrument, so a fresh empty list is returned.
	/// </summary>
	public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel)
	{
		return new List<int>();
	}

	/// <summary>
	/// For every user level other than "Normal", lists all TmaSignalIds values except 0 and 191,
	/// labelled with their enum names. For "Normal" users it builds the extended lists and keeps
	/// only ids that the signals service knows for this instrument type, labelled with the id as
	/// text.
	/// </summary>
	public override Dictionary<int, string> ExtraSignalList(bool modulated)
	{
		Dictionary<int, string> tempList = new Dictionary<int, string>();
		if (base.InstAccess.userLevel != "Normal")
		{
			foreach (object value in Enum.GetValues(typeof(TmaSignalIds)))
			{
				if ((int)value != 0 && (int)value != 191)
				{
					tempList.Add((int)value, value.ToString());
				}
			}
			return tempList;
		}
		List<int> extendedList = new List<int>();
		if (((MercuryTmaInstrument)_theMercuryInstrument).IsEMMode)
		{
			// In EM mode the enhanced extended signals come first, with repeats skipped. The
			// standard extended list is then appended without that check, and duplicates are
			// dropped later by the ContainsKey filter.
			foreach (int item in from signal in TmaSignalLists.EnhancedModeExtendedList
				where !extendedList.Contains(signal)
				select signal)
			{
				extendedList.Add(item);
			}
		}
		extendedList.AddRange(TmaSignalLists.Extended);
		foreach (int signalId in extendedList.Where((int signal) => _theSignalsService.ContainsKey(((IMercuryInstrumentBase)TheMercuryInstrument).GetInstrumentType, signal)).Where((int signal) => !tempList.ContainsKey(signal)))
		{
			tempList.Add(signalId, signalId.ToString(CultureInfo.CurrentCulture));
		}
		return tempList;
	}

	/// <summary>
	/// Lists every signal id that the signals service holds for this instrument type, in the
	/// service's own order.
	/// </summary>
	public override List<int> AllKnownSignals()
	{
		return (from x in _theSignalsService.Keys(((IMercuryInstrumentBase)TheMercuryInstrument).GetInstrumentType)
			select x).ToList();
	}

	/// <summary>
	/// After base processing, some records are decoded again. A "GET " record with one fixed
	/// substatus, while a Mercury results file is open, is decoded past its first 4 data bytes into
	/// a set-procedure action, using the results file's protocol version. A "STAT" record with
	/// another substatus is decoded into a procedure status, using the instrument's protocol
	/// version. Both paths need at least 4 data bytes, because GetRange throws on a negative count.
	/// </summary>
	protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
	{
		base.ProcessRecord(r, resultsFile, backupPoint);
		string tag = r.Tag;
		if (!(tag == "VER "))
		{
			if (tag == "GET ")
			{
				MercuryGetRecord mercuryGetRecord = r as MercuryGetRecord;
				ResultsFileMercury resultsFileMercury = base.Results as ResultsFileMercury;
				if (mercuryGetRecord != null && mercuryGetRecord.Substatus == 100663297 && resultsFileMercury != null)
				{
					InstrumentItemBase.FromBinary(new TMACmdSetProcedureAction(), mercuryGetRecord.Data.GetRange(4, mercuryGetRecord.Data.Count - 4), resultsFileMercury.InstrumentProtocolVersion, out var _);
				}
				return;
			}
			if (tag == "STAT")
			{
				MercuryStatRecord mercuryStatRecord = r as MercuryStatRecord;
				if (mercuryStatRecord.Substatus == 131075)
				{
					InstrumentItemBase.FromBinary(new MercuryProcedureStatus(), mercuryStatRecord.Data.GetRange(4, mercuryStatRecord.Data.Count - 4), TheMercuryInstrument.InstrumentProtocolVersion, out var _);
				}
			}
		}
	}

	/// <summary>
	/// Stamps the new file with the instrument's protocol and IDD versions, which needs Cortex to
	/// be present. The user's DimensionChangeOffset setting, 0 when unset, is written to both the
	/// active and the user offset scalars, so the two start equal.
	/// </summary>
	public override ResultsFileMercury CreateNewResultsFile()
	{
		ResultsFileMercuryTMA resultsFileMercuryTMA = new ResultsFileMercuryTMA
		{
			InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
			InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
		};
		DimensionChangeOffsetEnum dimensionChangeOffsetEnum = (DimensionChangeOffsetEnum)MainApp.App.Prefs.GetUserSetting("DimensionChangeOffset", 0);
		((SuperValue)resultsFileMercuryTMA.ScalarPool.MainBucket[ThermalScalarIds.DimensionChangeOffset]).SetValue((int)dimensionChangeOffsetEnum);
		((SuperValue)resultsFileMercuryTMA.ScalarPool.MainBucket[ThermalScalarIds.UserDimensionChangeOffset]).SetValue((int)dimensionChangeOffsetEnum);
		return resultsFileMercuryTMA;
	}

	/// <summary>
	/// A null procedure skips base header population entirely, leaving the header as the file
	/// already had it.
	/// </summary>
	protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
	{
		if (procedure != null)
		{
			base.PopulateResultsHeader(resultsFile, procedure);
		}
	}

	/// <summary>
	/// Calibration procedures and three template types (Modulated, CalibrationCTE and
	/// CalibrationMTMACTE) get a non-standard zone, with ramp type 7, 28 or 29, and 0 for any other
	/// calibration. All other types get a standard zone mapped to 101 to 115, and 100 when
	/// unmatched. For example, Step gives 101, and TensileDma gives 110 while DMA gives 111. Only
	/// the standard branch logs template values of 87 or more, after the ramp type is already set.
	/// </summary>
	protected override IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
	{
		MercuryProcedureType templateType = procedure.TemplateType;
		List<MercuryProcedureType> source = new List<MercuryProcedureType>
		{
			MercuryProcedureType.Modulated,
			MercuryProcedureType.CalibrationCTE,
			MercuryProcedureType.CalibrationMTMACTE
		};
		IResultsZone resultsZone;
		if (procedure.IsCalibration || source.Contains(procedure.TemplateType))
		{
			resultsZone = resultsFile.AddZone(ProcedureType.MercuryNonStandard, ResultsFile.AddDefaultVariables.MercuryDefaultVariables, FromExperiment.True);
			switch (templateType)
			{
			case MercuryProcedureType.Modulated:
				resultsZone.RampType = 7;
				break;
			case MercuryProcedureType.CalibrationCTE:
				resultsZone.RampType = 28;
				break;
			case MercuryProcedureType.CalibrationMTMACTE:
				resultsZone.RampType = 29;
				break;
			default:
				resultsZone.RampType = 0;
				break;
			}
		}
		else
		{
			resultsZone = resultsFile.AddZone(ProcedureType.MercuryStandard, ResultsFile.AddDefaultVariables.MercuryDefaultVariables, FromExperiment.True);
			switch (templateType)
			{
			case MercuryProcedureType.Step:
				resultsZone.RampType = 101;
				break;
			case MercuryProcedureType.IsoStep:
				resultsZone.RampType = 102;
				break;
			case MercuryProcedureType.IsoTemperature:
				resultsZone.RampType = 103;
				break;
			case MercuryProcedureType.Standard:
				resultsZone.RampType = 104;
				break;
			case MercuryProcedureType.Cooling:
				resultsZone.RampType = 105;
				break;
			case MercuryProcedureType.CreepAndRecovery:
				resultsZone.RampType = 106;
				break;
			case MercuryProcedureType.Equilibration:
				resultsZone.RampType = 107;
				break;
			case MercuryProcedureType.TemperatureStepAndHold:
				resultsZone.RampType = 108;
				break;
			case MercuryProcedureType.MultiFrequencyStrain:
				resultsZone.RampType = 109;
				break;
			case MercuryProcedureType.DMA:
				resultsZone.RampType = 111;
				break;
			case MercuryProcedureType.TensileDma:
				resultsZone.RampType = 110;
				break;
			case MercuryProcedureType.ThermalOptimization:
				resultsZone.RampType = 112;
				break;
			case MercuryProcedureType.AutoTens:
				resultsZone.RampType = 113;
				break;
			case MercuryProcedureType.FlexureDMA:
				resultsZone.RampType = 114;
				break;
			case MercuryProcedureType.ForceOptimization:
				resultsZone.RampType = 115;
				break;
			default:
				resultsZone.RampType = 100;
				break;
			}
			if ((int)templateType >= 87)
			{
				base.TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + templateType, showDialog: false);
			}
		}
		return resultsZone;
	}

	/// <summary>
	/// Each document is cast directly to IResults, so a selection holding any other document type
	/// throws instead of returning false. A new transformation instance is built on every call, and
	/// unknown commands return false.
	/// </summary>
	private bool CanBeTransformed(string command, List<IAppDoc> docs)
	{
		List<IResultsFile> list = new List<IResultsFile>();
		for (int i = 0; i < docs.Count; i++)
		{
			list.Add(((IResults)docs[i]).Results);
		}
		if (command == "ResultsManagerTempCalSetTransformation")
		{
			return new MercuryTempCalSetTransformationTma().CanTransform(list);
		}
		if (command == "ResultsManagerCTECalSetTransformation")
		{
			return new TmaCTECalTransformation().CanTransform(list);
		}
		return false;
	}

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
	/// Runs base handling first, then keeps the results file just finished. Its standard is
	/// recorded only when the file has a Doc and a TestObject, and is null otherwise.
	/// </summary>
	protected override void ProcedureEnd(IMercuryFile file, MercuryProcedureStatus status)
	{
		base.ProcedureEnd(file, status);
		_previousResultsFile = base.Results as ResultsFileMercuryTMA;
		_previousResultsStandard = null;
		if (((ResultsFile)_previousResultsFile).Doc != null && _previousResultsFile.TestObject != null)
		{
			_previousResultsStandard = _previousResultsFile.TestObject.Standard;
		}
	}

	/// <summary>
	/// A base refusal stops the sequence at once. An empty calibration GUID always gets a fresh
	/// EmptyAutoCal. A GUID that differs from the current handler's gets a new handler for the test
	/// type. The same GUID reuses the handler, so its state carries across consecutive tests. When
	/// the GUID is not empty, _autoCal must already be set, because its Guid is read.
	/// </summary>
	public override bool ContinueSequence(ITest test)
	{
		if (!base.ContinueSequence(test))
		{
			return false;
		}
		if (test.AutoCalibrationGuid == Guid.Empty)
		{
			_autoCal = new EmptyAutoCal(base.TheExecutionService, test.AutoCalibrationGuid);
		}
		else if (test.AutoCalibrationGuid != _autoCal.Guid)
		{
			_autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
		}
		return _autoCal.ContinueSequence(test);
	}

	/// <summary>
	/// Does nothing when the instrument reports ready.
	/// </summary>
	protected override void Ready(IMercuryFile file)
	{
	}

	/// <summary>
	/// Only the Design and Scheduled queues are acted on. Files are loaded synchronously when the
	/// app supports document views. Each TMA results file is sent to the queue, but only while
	/// InstrumentType is TMA450, which is what this class returns. The confirmation counts every
	/// loaded document, not only those sent, and answering Yes switches the view to the Experiments
	/// context.
	/// </summary>
	private void HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
	{
		if (queue != MercuryTestStatus.Design && queue != MercuryTestStatus.Scheduled)
		{
			return;
		}
		List<IAppDoc> list = new List<IAppDoc>();
		if (MainApp.App is IDocViewApp)
		{
			list = (MainApp.App as IDocViewApp).LoadFilesSynchronous(DocumentType.Results, filenames.ToArray());
		}
		((ITestsManagement)base.TheTestService).UnselectAll();
		foreach (IAppDoc item in list)
		{
			if (item is IResults results && results.Results is ResultsFileMercuryTMA resultsFileMercuryTMA && InstrumentType == InstrumentType.TMA450)
			{
				SendTestFromResultsFileToQueue(queue, resultsFileMercuryTMA, populateSample);
			}
		}
		((ICurrenTestSupport)base.TheTestService).NotifyCurrent();
		if (list.Count <= 0)
		{
			return;
		}
		string[] array;
		switch (queue)
		{
		default:
			return;
		case MercuryTestStatus.Design:
			// Each resource holds a singular and a plural message separated by '|'. The first part
			// is used for one file, and the second otherwise, with the count filled into its
			// placeholder.
			array = Resources.SendProcedureToDesignView.Split('|');
			break;
		case MercuryTestStatus.Scheduled:
			array = Resources.SendProcedureToRunningQueue.Split('|');
			break;
		}
		if (TAMessageBox.Show(MainApp.App.MainForm, Resources.SendHistoryTitle, string.Format((list.Count == 1) ? array[0] : array[1], list.Count), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider>().InstrumentTriosTma_TriosTmaInstrument_PromptSendHistory()) == DialogResult.Yes && MainApp.App is IDocViewApp)
		{
			(MainApp.App as IDocViewApp).CurrentContext = "Experiments";
		}
	}

	/// <summary>
	/// Collects every record's path, then routes the four scheduling and design actions to
	/// HandleHistoryEvent, with or without sample data. All other actions go to the base class
	/// unchanged.
	/// </summary>
	public override void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
	{
		List<string> list = new List<string>();
		foreach (Record record in records)
		{
			list.Add(record.ItemPath);
		}
		bool handled = false;
		switch (action)
		{
		case Actions.Scheduled:
			HandleHistoryEvent(MercuryTestStatus.Scheduled, list, populateSample: false);
			handled = true;
			break;
		case Actions.ScheduledWithSample:
			HandleHistoryEvent(MercuryTestStatus.Scheduled, list, populateSample: true);
			handled = true;
			break;
		case Actions.SelectedDesign:
			HandleHistoryEvent(MercuryTestStatus.Design, list, populateSample: false);
			handled = true;
			break;
		case Actions.SelectedDesignWithSample:
			HandleHistoryEvent(MercuryTestStatus.Design, list, populateSample: true);
			handled = true;
			break;
		}
		if (!handled)
		{
			base.TheHistoryService_HistoryEvent(action, records);
		}
	}

	/// <summary>
	/// This instrument has no pan tray, so the default tray is empty.
	/// </summary>
	public override List<IThermalPan> GetDefaultTray()
	{
		return new List<IThermalPan>();
	}

	/// <summary>
	/// Modulated shares the temperature-calibration handler, and both CTE calibration types share
	/// the CTE handler. Every other procedure type gets an EmptyAutoCal bound to the same GUID.
	/// </summary>
	protected override IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
	{
		return procedureType switch
		{
			MercuryProcedureType.CalibrationTemperature => new TempCalAutoCal(_theMercuryInstrument, base.TheExecutionService, guid, base.TheNotificationService), 
			MercuryProcedureType.Modulated => new TempCalAutoCal(_theMercuryInstrument, base.TheExecutionService, guid, base.TheNotificationService), 
			MercuryProcedureType.CalibrationCTE => new CTECalAutoCal(_theMercuryInstrument, base.TheExecutionService, guid, base.TheNotificationService), 
			MercuryProcedureType.CalibrationMTMACTE => new CTECalAutoCal(_theMercuryInstrument, base.TheExecutionService, guid, base.TheNotificationService), 
			_ => new EmptyAutoCal(base.TheExecutionService, guid), 
		};
	}

	/// <summary>
	/// Sample info is left as it is when tests are cleared.
	/// </summary>
	protected override void ClearTestsSampleInfo(ITest test)
	{
	}

	/// <summary>
	/// No thermal pan exists for this instrument, so null is returned.
	/// </summary>
	protected override IThermalPan CreateThermalPan()
	{
		return null;
	}

	/// <summary>
	/// Always TMA450 for this class, so checks elsewhere against DMA or TMA450 depend on a subclass
	/// override.
	/// </summary>
	public override InstrumentType InstrumentType
	{
		get
		{
			return InstrumentType.TMA450;
		}
	}

	/// <summary>
	/// Reading CTEStandardList first loads the standards if needed and hands them to the test
	/// service before the base connection starts. The result is simply the base result.
	/// </summary>
	public override bool Connect()
	{
		base.TheTestService.StandardCTEList = CTEStandardList;
		if (base.Connect())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds the real-time panel key to the windows the base class already handles.
	/// </summary>
	public override bool HandlesToolWindow(string key)
	{
		if (!base.HandlesToolWindow(key))
		{
			return key == "MercuryRealTimePanel";
		}
		return true;
	}

	/// <summary>
	/// The panel is created once, only while online, with an initial width of 275. Its width is
	/// reset each time it is requested. When offline and never created, the panel key returns null.
	/// </summary>
	public override IDockCntrl CreateToolWindow(string key)
	{
		IDockCntrl result = null;
		if (key == "MercuryRealTimePanel")
		{
			if (_panel == null && !base.InstAccess.offline)
			{
				_panel = new MercuryRealTimePanel((Bootstrapper as MercuryCommonBootstrapper.Bootstrapper).ControlPanel);
				_panel.InitialWidth = 275;
			}
			if (_panel != null)
			{
				_panel.ResetWidth();
				result = _panel;
			}
		}
		else
		{
			result = base.CreateToolWindow(key);
		}
		return result;
	}

	/// <summary>
	/// Base commands take precedence. The FEP is cast to TMAFEPNode. When that cast fails, the
	/// probe and furnace commands do nothing but still report themselves handled.
	/// </summary>
	public override bool HandleCmd(MenuItemWrapper mi)
	{
		if (base.HandleCmd(mi))
		{
			return true;
		}
		bool result = false;
		TMAFEPNode probe = TheMercuryInstrument.FEP as TMAFEPNode;
		switch (mi.MenuCmd)
		{
		case "ViewParameters":
			result = true;
			(MainApp.App as IToolWindowHost).ToggleToolWindowViewState("MercuryRealTimePanel");
			break;
		case "StopAfterRun":
			base.TheExecutionService.StopAfterCurrent.Execute(null);
			result = true;
			break;
		case "StopAndContinueNext":
			base.TheExecutionService.StopCurrentContinueNext.Execute(null);
			result = true;
			break;
		// With no selection, the menu item is disabled and nothing is sent. Each TMA results file
		// goes to the Scheduled queue while connected and to Design otherwise. Non-results
		// documents are skipped. The first results file of another type logs and returns at once,
		// so files already sent stay queued, while NotifyCurrent and the context switch are
		// skipped.
		case "FileCopyExperiment":
		{
			if (!(MainApp.App is IDocViewApp))
			{
				break;
			}
			List<IAppDoc> selectedDocuments = (MainApp.App as IDocViewApp).GetSelectedDocuments();
			if (selectedDocuments == null || selectedDocuments.Count == 0)
			{
				mi.Enabled = false;
				result = true;
				break;
			}
			if (selectedDocuments.Count > 0)
			{
				((ITestsManagement)base.TheTestService).UnselectAll();
				foreach (IAppDoc item in selectedDocuments)
				{
					if (!(item is IResults results))
					{
						continue;
					}
					if (results.Results is ResultsFileMercuryTMA resultsFileMercuryTMA)
					{
						SendTestFromResultsFileToQueue(((IMercuryInstrumentBase)TheMercuryInstrument).IsConnected ? MercuryTestStatus.Scheduled : MercuryTestStatus.Design, resultsFileMercuryTMA, keepSampleInfo: true);
						continue;
					}
					base.TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue", showDialog: false);
					return true;
				}
				((ICurrenTestSupport)base.TheTestService).NotifyCurrent();
				if (MainApp.App is IDocViewApp)
				{
					(MainApp.App as IDocViewApp).CurrentContext = "Experiments";
				}
			}
			result = true;
			break;
		}
		// Toggles the furnace. Opened closes and Closed opens. Opening or Closing reverses the
		// motion and records the direction. In the undefined PositionEnumMin state, the previous
		// state decides, and for ambiguous down states the recorded direction decides: after
		// Opening it closes, and otherwise it opens. Any other state stops the running procedure
		// instead. The logged text is set only in the first four cases, so other paths log an
		// empty target.
		case "FurnaceAction":
		{
			result = true;
			string text = "";
			if (probe != null)
			{
				switch (probe.FurnaceState)
				{
				case FurnaceMotionStateEnum.Opened:
					text = Resources.Close;
					probe.OnFurnaceClose();
					break;
				case FurnaceMotionStateEnum.Closed:
					text = Resources.Open;
					probe.OnFurnaceOpen();
					break;
				case FurnaceMotionStateEnum.Opening:
					_lastMotionState = FurnaceMotionStateEnum.Opening;
					text = Resources.Close;
					probe.OnFurnaceClose();
					break;
				case FurnaceMotionStateEnum.Closing:
					_lastMotionState = FurnaceMotionStateEnum.Closing;
					text = Resources.Open;
					probe.OnFurnaceOpen();
					break;
				case FurnaceMotionStateEnum.PositionEnumMin:
					switch (probe.PreviousFurnaceState)
					{
					case FurnaceMotionStateEnum.Opening:
						_lastMotionState = FurnaceMotionStateEnum.Opening;
						probe.OnFurnaceClose();
						break;
					case FurnaceMotionStateEnum.Closing:
						_lastMotionState = FurnaceMotionStateEnum.Closing;
						probe.OnFurnaceOpen();
						break;
					case FurnaceMotionStateEnum.Opened:
						probe.OnFurnaceClose();
						break;
					case FurnaceMotionStateEnum.Closed:
						probe.OnFurnaceOpen();
						break;
					case FurnaceMotionStateEnum.FurnaceDownStateEnumMin:
						if (_lastMotionState == FurnaceMotionStateEnum.Opening)
						{
							probe.OnFurnaceClose();
						}
						else
						{
							probe.OnFurnaceOpen();
						}
						break;
					case FurnaceMotionStateEnum.FurnaceDownStateEnumMax:
						if (_lastMotionState == FurnaceMotionStateEnum.Opening)
						{
							probe.OnFurnaceClose();
						}
						else
						{
							probe.OnFurnaceOpen();
						}
						break;
					default:
						probe.OnFurnaceOpen();
						break;
					}
					break;
				default:
					TheMercuryInstrument.Cortex.StopProcedure();
					break;
				}
			}
			base.TheNotificationService.LogDebugButtonPressMessage("Furnace toggled to: " + text + " from the ribbon", false);
			break;
		}
		case "ProbeUpAction":
			result = true;
			if (probe != null)
			{
				probe.OnProbeUp();
			}
			break;
		case "ProbeDownAction":
			result = true;
			if (probe != null)
			{
				probe.OnProbeDown();
			}
			break;
		// The measure command is sent on a background task, so the menu handler returns before the
		// instrument answers. The outcome is only logged, with the result appended directly to the
		// message.
		case "MeasureAction":
			result = true;
			Task.Factory.StartNew(delegate
			{
				InstrumentCommand instrumentCommand = TheMercuryInstrument.SendCommand(new TmaCmdMeasureSampleLength());
				if (instrumentCommand.Result == InstrumentCommandResult.Success)
				{
					TheMercuryInstrument.Log.Debug("Measuring sample length from ribbon successfully sent" + instrumentCommand.Result, true);
				}
				else
				{
					TheMercuryInstrument.Log.Debug("Measuring sample length failure from ribbon" + instrumentCommand.Result, false);
				}
			});
			break;
		case "ZeroAction":
			result = true;
			if (probe != null)
			{
				probe.OnProbeLength();
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Base tweaks come first. Without a document-view app, nothing is tweaked and false is
	/// returned. Every listed command returns true after setting its state.
	/// </summary>
	public override bool TweakMenuItem(MenuItemWrapper mi)
	{
		if (base.TweakMenuItem(mi))
		{
			return true;
		}
		if (!(MainApp.App is IDocViewApp docViewApp))
		{
			return false;
		}
		List<IAppDoc> selectedDocuments = docViewApp.DocumentManager.GetSelectedDocuments();
		bool result = false;
		bool canCopy = false;
		bool canAct = false;
		switch (mi.MenuCmd)
		{
		case "ViewCamera":
			if (InstrumentTypeName == "TMA450" || InstrumentTypeName == "TMA450EM")
			{
				mi.Enabled = false;
				mi.Visible = false;
				result = true;
			}
			else
			{
				mi.Enabled = true;
				mi.Visible = true;
				result = true;
			}
			break;
		case "StopAfterRun":
			// Both stop items are visible only when the cortex has sequencing enabled and the
			// app's user level is at or below Service. They are enabled only while a run is in
			// progress.
			mi.Visible = TheMercuryInstrument.Cortex.SequencingEnabled && MainApp.App.UserLevel <= UserLevels.Service;
			mi.Enabled = IsRunning;
			result = true;
			break;
		case "StopAndContinueNext":
			mi.Visible = TheMercuryInstrument.Cortex.SequencingEnabled && MainApp.App.UserLevel <= UserLevels.Service;
			mi.Enabled = IsRunning;
			result = true;
			break;
		case "FileCopyExperiment":
			canCopy = true;
			if (selectedDocuments.Count == 0)
			{
				mi.Enabled = false;
				result = true;
				break;
			}
			// Copy is enabled only when every selected results document is a TMA file with an
			// instrument-layer procedure. Selected documents that are not results are ignored.
			foreach (IAppDoc item in selectedDocuments)
			{
				if (item is IResults results && (!(results.Results is ResultsFileMercuryTMA resultsFileMercuryTMA) || resultsFileMercuryTMA.InstrumentLayerProcedure == null))
				{
					canCopy = false;
					break;
				}
			}
			mi.Enabled = canCopy;
			result = true;
			break;
		// The TMARH type hides the item, but its Enabled state is still computed below. A busy
		// cortex disables the item unless the cortex is in sequencing progress mode, which
		// overrides busy. It is never enabled while the FEP is offline.
		case "FurnaceAction":
			canAct = true;
			if (InstrumentTypeName == "TMARH")
			{
				mi.Enabled = false;
				mi.Visible = false;
				result = true;
			}
			if (TheMercuryInstrument.Cortex.InstrumentIsBusy)
			{
				canAct = false;
			}
			if (TheMercuryInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Sequencing))
			{
				canAct = true;
			}
			mi.Enabled = TheMercuryInstrument.FEP.IsOnline && canAct;
			result = true;
			break;
		case "ResultsManagerTempCalSetTransformation":
		case "ResultsManagerCTECalSetTransformation":
			// The transformation items are shown and enabled together, only when the current
			// selection can be transformed.
			mi.Enabled = (mi.Visible = CanBeTransformed(mi.MenuCmd, selectedDocuments));
			result = true;
			break;
		case "ZeroAction":
		case "ProbeUpAction":
		case "MeasureAction":
		case "ProbeDownAction":
			canAct = true;
			if (TheMercuryInstrument.Cortex.InstrumentIsBusy)
			{
				canAct = false;
			}
			mi.Enabled = TheMercuryInstrument.FEP.IsOnline && canAct;
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// In automated runs, the error goes to notifications without a dialog, with the full exception
	/// text, or empty text for a null exception. Otherwise only the exception message is shown in a
	/// message box.
	/// </summary>
	public override void ExecutionServiceError(Exception e)
	{
		if (MainApp.App is IAppAutomation { IsAutomated: not false })
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 11007, (e != null) ? e.ToString() : string.Empty);
		}
		else
		{
			TAMessageBox.Show(e.Message, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
		}
	}

	/// <summary>
	/// Builds a new list of the nine variables accepted from imported data on each read.
	/// </summary>
	public List<Guid> AllowedVariablesForImport => new List<Guid>
	{
		VariableConstants.ExperimentTimeSeconds,
		VariableConstants.Temperature,
		ThermalVariableConstants.IdDimensionChange_um,
		ThermalVariableConstants.IdFepForceRequested_N,
		ThermalVariableConstants.IdFepCumulativeForceRequested_N,
		ThermalVariableConstants.IdSampleGasFlowRate_mLperMin,
		ThermalVariableConstants.IdFepInitialLength_um,
		ThermalVariableConstants.IdFepStress_MPa,
		ThermalVariableConstants.IdFepStrain_Percent
	};

	/// <summary>
	/// Lazy-loads and syncs with the test service the same way as TemperatureStandardsList.
	/// Assigning null makes the next read reload.
	/// </summary>
	public override List<MercuryCTEStandard> CTEStandardList
	{
		get
		{
			if (_cteList == null)
			{
				_cteList = GetCTEStandardsList();
				base.TheTestService.StandardCTEList = _cteList;
			}
			return _cteList;
		}
		set
		{
			_cteList = value;
			base.TheTestService.StandardCTEList = value;
		}
	}

	/// <summary>
	/// A new list is built on every read, but each standard refers to the shared static tables
	/// above, so editing a table changes every standard built from it afterwards.
	/// </summary>
	public override List<MercuryCTEStandard> DefaultCTEStandards => new List<MercuryCTEStandard>
	{
		new MercuryCTEStandard(DefaultStandardsEnum.Aluminum, Resources.Aluminum, 600f, -150f, AluminiumDict),
		new MercuryCTEStandard(DefaultStandardsEnum.Platinum, Resources.Platinum, 1000f, -150f, PlatinumDict),
		new MercuryCTEStandard(DefaultStandardsEnum.Copper, Resources.Copper, 900f, -213f, CopperDict)
	};

	/// <summary>
	/// Every imported step is marked as a standard procedure with ramp type 100, whatever variables
	/// it contains. This matches the default InitializeZone gives unmatched standard procedures.
	/// </summary>
	public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
	{
		ProcedureType procedureType = ProcedureType.MercuryStandard;
		int rampType = 100;
		step.ProcedureType = procedureType;
		step.RampType = rampType;
	}

	/// <summary>
	/// Reads the requested calibration from the cortex. It returns null when there is none, and
	/// also for any type other than Temperature, CTE or MTMACTE.
	/// </summary>
	public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
	{
		IMercuryCalibrationBinaryReadableWritable calibration = ((IMercuryNode)TheMercuryInstrument.Cortex).GetCalibration(type);
		if (calibration == null)
		{
			return null;
		}
		// Construction failures are logged and return null, the same as an unsupported type or
		// a missing calibration.
		try
		{
			switch (type)
			{
			case CalibrationTypes.Temperature:
				return new TmaTempCalData(this, calibration);
			case CalibrationTypes.CTE:
			case CalibrationTypes.MTMACTE:
				return new TmaCTECalData(this, calibration);
			}
		}
		catch (Exception ex)
		{
			base.TheNotificationService.LogDebugMessage("Could not build calibration summary from instrument for " + type + ": " + ex, showDialog: false);
		}
		return null;
	}

	/// <summary>
	/// Uses the supplied test service, or creates an instrument-specific one. CTE and MTMACTE are
	/// read as CTE data, and every other type is read as temperature data. A failed read returns
	/// null, and the reader may already have advanced.
	/// </summary>
	public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
	{
		ITestService testService2 = testService ?? CreateInstrumentSpecificTestService();
		if (type == CalibrationTypes.CTE || type == CalibrationTypes.MTMACTE)
		{
			TmaCTECalData tmaCTECalData = new TmaCTECalData(TheMercuryInstrument as IMercuryTmaInstrument, testService2);
			if (!((ILegacyFormatReadable)tmaCTECalData).Read(reader, null, null))
			{
				return null;
			}
			return tmaCTECalData;
		}
		TmaTempCalData tmaTempCalData = new TmaTempCalData(TheMercuryInstrument as IMercuryTmaInstrument, testService2);
		if (!((ILegacyFormatReadable)tmaTempCalData).Read(reader, null, null))
		{
			return null;
		}
		return tmaTempCalData;
	}

	/// <summary>
	/// Shows the TMA form in FormRegion in place of a generic user view.
	/// </summary>
	protected override void LoadInInstrumentSpecificUserViews()
	{
		Bootstrapper.Container.TryResolve<IRegionManager>().RequestNavigate("FormRegion", "TmaFormView");
	}

	/// <summary>
	/// Builds a summary from an analysed results file for temperature or the two CTE types. The CTE
	/// summary also receives the type so it can tell CTE from MTMACTE. Other types return null.
	/// </summary>
	public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile)
	{
		switch (type)
		{
		case CalibrationTypes.TempCalibration:
			return new TmaTempCalData(TheMercuryInstrument as IMercuryTmaInstrument, base.TheTestService, analysisFile);
		case CalibrationTypes.CTE:
		case CalibrationTypes.MTMACTE:
			return new TmaCTECalData(TheMercuryInstrument as IMercuryTmaInstrument, base.TheTestService, analysisFile, type);
		default:
			return null;
		}
	}

	/// <summary>
	/// Import files are created for the Mercury range and the TMA450 type, with a fixed format
	/// identifier.
	/// </summary>
	public IResultsFile CreateResultsFileForImport()
	{
		return new ResultsFileDataImport(InstrumentRange.Mercury, InstrumentType.TMA450, 13729);
	}

	/// <summary>
	/// The dimension at 25 °C is set before the base end-of-file work. Results must be a TMA
	/// results file, because the direct cast throws otherwise.
	/// </summary>
	public override bool PerformEndResultFileTask(object item = null)
	{
		((ResultsFileMercuryTMA)base.Results).SetDimensionAt25C();
		return base.PerformEndResultFileTask();
	}

	/// <summary>
	/// Loads the converter override list embedded in this assembly under its full resource name.
	/// The converter manager turns that stream into unit overrides.
	/// </summary>
	public override List<ConverterOverride> GetUnitsPrefOverride()
	{
		Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalroVex.Thermal.Mercury.Tma.Container.TmaContainer.ConverterOverrideList.xml");
		return ConverterManager.Instance.GetConverterOderList(manifestResourceStream);
	}

	/// <summary>
	/// The TMA test service is built from the shared services and the instrument. Reading
	/// TheMercuryInstrument here creates the instrument if it does not exist yet.
	/// </summary>
	protected override ITestService CreateSpecificTestService()
	{
		return new TmaTestService.TmaTestService(base.TheUnitsService, TheMercuryInstrument, base.TheApplicationService, base.TheNotificationService, base.TheSignalsService);
	}
}
