/*
 * Wraps one connection to an ARES G3 controller database and exposes it as an instrument. The
 * constructor derives the connection point from the instrument type. `RunState` and `IsBusy` share
 * the run state and raise `RunStateChanged` for listeners. Stop, reset and resume send commands or
 * objects to the controller, often on background tasks. Controller value changes update the serial
 * number and experiment name. Every notification is forwarded to the UI only when one is present.
 */
using System;
using System.IO;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	/// <summary>
	/// Basic instrument used to control Tart for ARES G3 instrument. 
	/// This class will be only responsible for basic Tart communication.
	/// </summary>
	public class TartInstrumentBase : IInstrumentProcedureCheck
	{

		readonly private TartInstrType instrType;
		// assumes this is a SuperTartDB. 
		readonly private ISuperTartDB superTart;
		protected IPreferences prefs;
		protected IRealTimeResultFactory resultsFactory;

		bool simpleStepFlag = false;

		public TartInstrumentBase(ISuperTartDB tartDb, string ipAddress, TartInstrType tartType, IMainApp theMainApp, ITartUI tartUI)
		{
			instrType = tartType;
			InstrScriptState = new ScriptState(0);
			superTart = tartDb;
			connectionPoint = GetConnectionPoint(tartType, ipAddress);
			mainApp = theMainApp;
			this.tartUI = tartUI;
		}

		/// <summary>
		/// `AresG3` connects to the given IP address and `AresG3Offline` to the literal "Offline".
		/// `AresG3Server` gets null, and any other value throws.
		/// </summary>
		public static string GetConnectionPoint(TartInstrType tartType, string ipAddress)
		{
			switch (tartType)
			{
				case TartInstrType.AresG3:
					return ipAddress;
				case TartInstrType.AresG3Offline:
					return "Offline";
				case TartInstrType.AresG3Server:
					return null;
				default:
					throw new ApplicationException("Invalid TartInstrType: " + tartType.ToString());
			}
		}

		[Obsolete()]
		public bool IsAresInstrument => TartInstrumentHelper.IsAresInstrumentType(InstrumentType);

		public bool InitFlag { get; protected set; }
		public bool SuppressData { get; set; }

		[Obsolete()]
		public bool IsRSADMA => false;

		public TartInstrType InstrType => instrType;

		public ISuperTartDB SuperTart => superTart;

		public string ConnectionPoint => connectionPoint;

		/// <summary>
		/// If the instrument is in simple step mode.  Simple step mode is mostly about using the newer 
		/// (Based) Steps in the step based experiments.
		/// </summary>
		public virtual bool IsSimpleStep
		{
			get => simpleStepFlag;

			set => simpleStepFlag = value;
		}

		public InstrumentType InstrumentType => GetInstrumentType(InstrType);

		public static string GetInstrumentTypeName(TartInstrType tartType)
		{
			InstrumentType t = GetInstrumentType(tartType);
			// `GetInstrumentType` maps every type to `AresG3`, so this currently always yields
			// "ARES-G3"; the `ToString` branch only matters if that mapping changes.
			return t == InstrumentType.AresG3 ? "ARES-G3" : t.ToString();
		}

		static private InstrumentType GetInstrumentType(TartInstrType tartType)
		{
			return InstrumentType.AresG3;
		}

		public ScriptState InstrScriptState { get; set; }
		public string InstrumentTypeName => GetInstrumentTypeName(InstrType);

		public string SerialNumber { get; set; }

		public string Name { get; set; }

		private readonly ITartUI tartUI;
		private readonly string connectionPoint;

		public virtual void CloseConnection()
		{
			// Disconnects before killing the process; both calls are skipped when there is no
			// database.
			SuperTart?.Disconnect();
			SuperTart?.KillTart();
		}

		protected void AresG3Instrument_OnValueChanged(ITartWrap tw, TocDef tdChng)
		{
			// Only entries held as `TartValue` are handled; other changed keys are ignored.
			if (SuperTart.TartDic[tdChng] is TartValue tv)
			{
				string sNew = tv.GetString();
				switch (tdChng)
				{
					case TocDef.tc_inst_serno:
						if (sNew.Length > 0)
						{
							// Don't get this for older AG3 versions that didn't have this value.
							SerialNumber = tv.GetString();
							AresG3Instrument g3Instr = tartUI.Instrument as AresG3Instrument;
							if (g3Instr != null)
							{
								// Runs online key setup off the callback thread, and only when the
								// UI's instrument is an `AresG3Instrument`.
								System.Threading.Tasks.Task.Run(() =>
								{
									g3Instr.OnlineKeysProvider.OnlineKeyProviderSetup();
								});
							}
						}
						break;
					case TocDef.tc_exp_name:
						// An empty experiment name keeps the previous `Name`.
						if (sNew.Length > 0) Name = sNew;
						break;
				}
			}
		}

		public ITartUI TartUI => tartUI;

		/// <summary>
		/// Each `Notify` and `InfoMsg` overload is dropped silently when no UI was supplied.
		/// </summary>
		public void Notify(int aresError, EvtSeverity sev, string msgStr, bool bForceModal)
		{
			if (TartUI != null) tartUI.Notify(aresError, sev, msgStr, bForceModal);
		}

		public void Notify(NotificationLevel noteType, TartInstrError errorCode)
		{
			if (TartUI != null) tartUI.Notify(noteType, errorCode);
		}

		public void Notify(NotificationLevel noteType, TartInstrError errorCode,
			string str)
		{
			if (TartUI != null) tartUI.Notify(noteType, errorCode, str);
		}

		public void InfoMsg(AresInfoMsg msg)
		{
			if (tartUI != null) TartUI.InfoMsg(msg);
		}

		public void InfoMsgDebug (AresInfoMsg msg)
		{
			if (tartUI != null) TartUI.InfoMsgDebug(msg, null);
		}
		public void InfoMsg(AresInfoMsg msg, string s)
		{
			if (tartUI != null) TartUI.InfoMsg(msg, s);
		}

		public IRealTimeResultFactory ResultsFactory => resultsFactory;

		public virtual bool CanRun => RunState == RunState.Ready;

		public bool IsOnline => RunState != RunState.Offline;

		public bool IsMaster
		{
			get
			{
				// One specific user level always counts as master; otherwise only controller
				// output UID 1 does.
				if (UserLevel == UserLevels.TOSHIBA) return true;
				return SuperTart.UID == 1; //EOutputFilter::kMaster;
			}
		}

		readonly IMainApp mainApp;
		public UserLevels UserLevel
		{
			get => mainApp.UserLevel;
			set { }
		}

		bool busyFlag = false;

		public bool IsBusy
		{
			get => busyFlag;
			// Always forces `RunState` to Ready. If the state was not already Ready, that setter
			// has raised the event, so no second event is sent. If it was Ready and the flag
			// really toggled, a Ready-to-Ready event is raised so listeners can re-read `IsBusy`.
			// Example: busy true to false while Running fires only Running-to-Ready.
			set
			{
				bool aBusyChange = busyFlag != value;
				busyFlag = value;
				bool aBusyChange1stClear = RunState != RunState.Ready;
				RunState = RunState.Ready;
				if (aBusyChange && !aBusyChange1stClear)
				{
					RunStateChanged?.Invoke(this, new RunStateEventArgs(RunState, RunState));
				}
			}
		}

		public bool IsRunning => RunState == RunState.Running;
		public event EventHandler<RunStateEventArgs> RunStateChanged;
		private RunState runState = RunState.Unknown;
		public RunState RunState
		{
			get => runState;

			protected set
			{
				// Setting the same state is a no-op and raises no event; Error, Offline and
				// Unknown transitions are also logged at debug level.
				if (value != runState)
				{
					RunState old = runState;
					runState = value;
					if (runState == RunState.Error || runState == RunState.Offline || runState == RunState.Unknown) Notify(NotificationLevel.Debug,
						TartInstrError.RunState, $"RunState Transition : {runState}");

					// Sometimes the UI faults and it shouldn't really cause
					// the test to fall apart.  It's a UI problem.
					try
					{
						RunStateChanged?.Invoke(this, new RunStateEventArgs(old, runState));
					}
					catch (Exception aExp)
					{
						// A throwing handler is reported and the state is forced to Error without
						// raising a second event.
						MainAppNotify.NotifyDialog(NotificationLevel.Critical, 0xFFFF, "Exception occurred when run state changed", aExp, false);
						runState = RunState.Error;
					}

					// This runs both for an Error set by the caller and for one forced by a failed
					// handler.
					if (runState == RunState.Error) InstrControlNotify.NotifyError();
				}
			}
		}

		protected void SaveBinOps(BinOpList ops)
		{
			// Only user levels at or below ADMIN in enum order write the file, which is
			// overwritten each time; `LastCodeImage` is updated for every caller.
			if (UserLevel <= UserLevels.ADMIN)
			{
				string fileName = Path.Combine(prefs.UserPath, "BinOps.isi");
				using (FileStream fs = new FileStream(fileName, FileMode.Create))
				{
					BinaryWriter bw = new BinaryWriter(fs);
					var bytes = ops.ToBytes();
					bw.Write(bytes);
					bw.Close();
				}
			}
			LastCodeImage = ops;
		}

		public BinOpList LastCodeImage { get; set; }

		public string Location { get; set; }

		public virtual bool StopTest(bool stopOnError = false)
		{
			// Sends stop only when online and not stopping because of an error; otherwise it
			// returns false without contacting the controller.
			if (IsOnline && !stopOnError)
			{
				InfoMsg(AresInfoMsg.SendAbort);
				return SuperTart.SetCmdOpRemote(OpId.mStop, new UVar(0u));
			}
			else
				return false;
		}

		public virtual bool PauseTest()
		{
			// The base class only reports the request and returns false.
			InfoMsg(AresInfoMsg.SendPause);
			return false;
		}

		public virtual bool ResumeTest()
		{
			return false;
		}

		public virtual bool GoToNext()
		{
			return false;
		}

		public virtual bool Override()
		{
			return false;
		}

		public virtual bool Reset()
		{
			// The stop command goes out on a background task. The online results file is set
			// offline and its document completed. Clearing busy then forces Ready. It returns true
			// whatever the command outcome.
			System.Threading.Tasks.Task.Run(() => ResetTask());
			if (IsOnline)
			{
				if (ResultsFactory.ResultsFileOnline != null)
				{
					ResultsFactory.ResultsFileOnline.SetOffline();
					KillTheGreenBall();
				}
			}
			IsBusy = false;

			return true;
		}

		public virtual void PushSeq1StatToIdle()
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				// The flag is set locally first, because the push sends the local value to the
				// server.
				SuperTart.SetObject(TocDef.tc_exp_pause_flag, 0u);
				SuperTart.PushObjectToServer(TocDef.tc_exp_pause_flag);
			});
		}

		private void KillTheGreenBall()
		{
			if (ResultsFactory.ResultsFileOnline != null && ResultsFactory.ResultsFileOnline.Results != null)
			{
				IResultsDoc doc = ResultsFactory.ResultsFileOnline.Results.Doc;
				// Only a document still in the Loaded state is moved to Complete.
				if (doc != null && doc.RunningState == RunningState.Loaded)
					doc.RunningState = RunningState.Complete;
			}
		}

		private void ResetTask()
		{
			InfoMsg(AresInfoMsg.SendReset);

			SuperTart.SetCmdOpRemote(OpId.mStop, new UVar(0u));
			
			SuperTart.SetObject(TocDef.tc_exp_pause_flag, 0u);
			SuperTart.PushObjectToServer(TocDef.tc_exp_pause_flag);
		}

		public bool IseResume()
		{
			// Resuming is allowed only from Hold, and it re-runs from the step index read from the
			// controller. `SuperTart` must be a `SuperTartDB` for the cast.
			if (RunState == RunState.Hold)
			{
				int currExperIndex = ((SuperTartDB)SuperTart).PullIntObject(TocDef.tc_exp_istep_index);
				return SuperTart.SetCmdOpRemote(OpId.mRun, new UVar(currExperIndex));
			}
			else
				return false;
		}

		#region simpleStepFlag
		public bool Disconnect()
		{
			System.Diagnostics.Trace.WriteLine(" ********** issue disconnect ************");
			return true;
		}

		#endregion simpleStepFlag

		/// <summary>
		/// Returns the active document's procedure in two cases: the file is offline while the
		/// instrument is not running, or loaded while it is running. All other combinations return
		/// null, and a main app that is not an `IDocViewApp` also gives null.
		/// </summary>
		protected IProcedure GetExperimentTabProcedure()
		{
			IDocViewApp aHostApp = mainApp as IDocViewApp;
			if (null != aHostApp)
			{
				// Let the Running State Results File Handle the point of 
				// procedure acquisition.
				IResultsDoc aDoc = aHostApp.ActiveDoc as IResultsDoc;
				if (null != aDoc && null != aDoc.Results)
				{
					IResultsFile aResFile = aDoc.Results;
					if (aResFile.InferredRunningState == RunningState.Offline && !(this.RunState == RunState.Running))
						return (aResFile as IHasProcedure).Procedure;
					else if (aResFile.InferredRunningState == RunningState.Loaded && RunState == RunState.Running)
						return (aResFile as IHasProcedure).Procedure;
					else
						return null;
				}
			}
			return null;
		}

		#region IInstrumentProcedureCheck
		public void CheckProcedure(IProcedure procedure)
		{
		}

		public void ResetToPreRun(IProcedure procedure)
		{
		}

		public void OnFileLoadedProcedureCheck(IResultsDoc document)
		{
		}

		#endregion

	}
}
