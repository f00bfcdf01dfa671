/*
 * Drives a Discovery DSC from the host program. The constructor connects through iiAccessor's
 * static connection state, keeps this instrument's accessor and, when online, subscribes to
 * ProcedureStatus so that SetStatusValue refreshes RunState. GetUIRequest creates the experiment
 * documents and, online, a hidden real-time form; CreateInstrumentObject builds the sequence,
 * history, real-time and running-method forms on request. TweakMenuItem enables Start and Stop,
 * HandleCmd runs Start, and CloseConnection saves recorded calls, closes the real-time form and
 * logs out. Many of the other overrides return empty or fixed values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using NotifyRecord = CalroVex.XmlRpc.Notify.NotifyRecord;

namespace CalroVex.ElsaFen.NGDSC
{
	/// <summary>
	/// The Discovery DSC instrument: connects through the accessor (online, or offline for its data
	/// files), runs and stops the instrument's queue, follows its run state from the status block, and
	/// gives the DSC views and the XML export.
	/// </summary>
	public class DSCInstrument : ThermalInstrument, IExperimentTokens
	{
		/// <summary>
		/// Taken from iiAccessor's dictionary after a successful connect; the Accessor setter can
		/// replace it, and the forms and the Start path use whichever accessor is current.
		/// </summary>
		private iiAccessor accessor;
		/// <summary>
		/// At most one real-time form is held: GetUIRequest makes a hidden one when online,
		/// RealtimeView closes it and makes a visible one, and CloseConnection closes and clears
		/// it.
		/// </summary>
		private RealTimeSignalsForm realTimeSignalsForm;
		/// <summary>
		/// One manager shared by every HistoryView form this instrument creates.
		/// </summary>
		private readonly HistoryDocumentManager historyManager = new HistoryDocumentManager();

		public DSCInstrument(INST_ACCESS instAccess)
		{
			// EnsureLoaded runs first, but RegisterTransformations runs only after the connect
			// succeeds and Startup is set, so a failed connect registers nothing.
			ThermalVariablesLoader.Instance.EnsureLoaded();
			// The version is copied only when online and only if none is set yet, so once set,
			// this static value is not overwritten by later instruments.
			if (!instAccess.offline && String.IsNullOrEmpty(iiAccessor.InstVersion))
				iiAccessor.InstVersion = instAccess.instVersion;
			// This is static, so each new instrument replaces the connect info left by the
			// previous one.
			iiAccessor.ConnectInfoFromMainApp = instAccess;

			// Every field is copied from instAccess except EnableCallback, which is always true
			// here.
			InstStartupInfo info = new InstStartupInfo
			{
				BeMaster = instAccess.beMaster,
				Connected = instAccess.connected,
				InstAccy = instAccess.nAccy,
				InstDotIP = instAccess.dotIP,
				InstLanguage = instAccess.language,
				InstLocation = instAccess.location,
				InstName = instAccess.name,
				InstOffline = instAccess.offline,
				InstPortNo = instAccess.portNo,
				InstSerial = instAccess.instSerialNo,
				InstType = instAccess.type,
				MyFavorite = instAccess.myFavorite,
				UserLevel = instAccess.userLevel,
				EnableCallback = true,
				InstVersion = instAccess.instVersion,
				CabinetSerialNumber = instAccess.CabinetSerialNumber
			};
			// A failed connection throws with QUITINGAPP, so no instrument exists without an accessor.
			if (!iiAccessor.ConnectToInstrument(info))
				throw new Exception(TAXmlRpcProxyBase.QUITINGAPP);

			// The lookup uses the same info object that becomes Startup on the next line.
			this.accessor = iiAccessor.GetAccessorFromDictionary(info);
			base.Startup = info;
			// Offline instruments skip the user level and the status subscription, so
			// ProcedureStatus changes never update their RunState.
			if (!info.InstOffline)
			{
				iiAccessor.SetInstrumentUserLevel(base.Startup);
				// The run state follows the procedure status of the instrument's status block.
				if (iiAccessor.GetStatusObject("ProcedureStatus") is TAStringSet procedureStatus)
					procedureStatus.ValueChanged += (sender, e) => SetStatusValue("ProcedureStatus");
			}
			ThermalVariablesLoader.Instance.RegisterTransformations(InstrumentType);
		}

		public override IAppViewFactory AppViewFactory
		{
			get { return new DSCAppViewFactory(); }
		}

		public override bool CanCreateExperiments
		{
			get { return true; }
		}

		public override bool CanRun
		{
			get { return true; }
		}

		public override string InstrumentTypeName
		{
			get { return "Discovery DSC"; }
		}

		public override string ConnectionPoint
		{
			// InvariantCulture formats the port the same way whatever the user's culture; a port
			// of 5000 yields the dotIP, a colon and 5000.
			get { return base.Startup.InstDotIP + ":" + base.Startup.InstPortNo.ToString(CultureInfo.InvariantCulture); }
		}

		public override iiAccessor Accessor
		{
			get { return accessor; }
			set { accessor = value; }
		}

		public override void CloseConnection()
		{
			// The instrument's replies recorded while online are what the offline instrument replays.
			if (TAXmlRpcProxyBase.RecordXmlRpcMethodCalls && !base.Startup.InstOffline)
				TAXmlRpcProxyBase.SaveRpcObjectsCache(base.Startup);
			if (realTimeSignalsForm != null)
				realTimeSignalsForm.Close();
			realTimeSignalsForm = null;
			// Logout comes last and uses the URL built from Startup.
			TAXmlRpcProxyBase.LogoutFromInstrument(base.Startup.GetUrl());
		}

		public override IResultsFile CreateExperiment()
		{
			// The file is returned with its default objects already created through the
			// ResultsFile type.
			IResultsFile ret = new ResultsFileThermalNG(InstrumentType.DSC);
			(ret as ResultsFile).CreateDefaultObjects();
			return ret;
		}

		/// <summary>
		/// The DSC adds no ribbon of its own; it makes the experiment documents as the TGA does (their
		/// table views link the accessors' grids); online it keeps a hidden real-time form, whose polling
		/// keeps the real-time and status blocks (and so the run state) current.
		/// </summary>
		public override object GetUIRequest()
		{
			CreateExperimentDocuments();
			// Repeated calls create only one hidden form; offline, none is made. The method
			// returns null, so no UI object is handed back.
			if (!base.Startup.InstOffline && realTimeSignalsForm == null)
				realTimeSignalsForm = new RealTimeSignalsForm(null, this.accessor) { Size = new Size(0, 0), Visible = false };
			return null;
		}

		protected override void SetStatusValue(string itemName)
		{
			// If any of the three objects is missing, the change is ignored and RunState keeps its
			// value; the state itself comes from the static GetTrioRunState.
			if (itemName == "ProcedureStatus" && this.accessor != null && iiAccessor.StatusBlock != null && this.accessor.RealTimeBlock != null)
				base.RunState = iiAccessor.GetTrioRunState();
		}

		public override object CreateInstrumentObject(Control parentControl, string nameOfObject, out Type retType, object[] arguments)
		{
			// retType stays null when no form is returned: for unknown names, for RealtimeView,
			// and for RunningMethod, whose form is shown but not returned.
			retType = null;
			Form form = null;
			if (nameOfObject == "SequenceView")
				form = new TASequenceViewForm(parentControl, accessor) { Visible = true };
			else if (nameOfObject == "HistoryView")
				form = new HistoryNaviForm(parentControl, accessor, historyManager);
			else if (nameOfObject == "RealtimeView")
			{
				// The previous real-time form, hidden or visible, is closed before a visible one
				// replaces it.
				if (realTimeSignalsForm != null)
					realTimeSignalsForm.Close();
				realTimeSignalsForm = new RealTimeSignalsForm(parentControl, accessor) { Visible = true };
			}
			else if (nameOfObject == "RunningMethod")
				new TARunningMethodForm(parentControl, null, accessor) { Visible = true };
			if (form != null)
				retType = form.GetType();
			return form;
		}

		public override object GetObjectProperty(object obj, Type objType, string propertyName, out Type propertyType)
		{
			// objType must be the exact runtime type; a base or derived type throws
			// ArgumentException.
			if (obj.GetType() != objType)
				throw new ArgumentException("objType");
			object retobj = iiAccessor.GetObjectProperty(propertyName, obj);
			// propertyType is null when the property value is null.
			propertyType = retobj == null ? null : retobj.GetType();
			return retobj;
		}

		public override List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit, string filter)
		{
			// timeStart and timeEnd are parameters of this method, so whatever the accessor writes
			// back through ref is discarded on return.
			return accessor.QueryNotifications(ref timeStart, ref timeEnd, limit, filter);
		}

		public override ReadOnlyCollection<PaneContents> GetPanes()
		{
			return new ReadOnlyCollection<PaneContents>(new List<PaneContents>());
		}

		public override RealTimePanes GetVisiblePanes()
		{
			// There are no pane names, and the settings key is the instrument type name followed
			// by RealTime.
			return new RealTimePanes(new List<string>(), base.InstrumentType.ToString() + "RealTime", "NotRunningVisiblePanes", "NotRunningActivePane");
		}

		/// <summary>
		/// As the TGA's: no new experiment from the menu, Start by the instrument's experiment queue
		/// (the Start button, or the instrument not running), Stop while online.
		/// </summary>
		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			// Returns true for the three commands it sets and false otherwise; offline Stop also
			// returns false, leaving that item as it is.
			switch (mi.MenuCmd)
			{
				case "FileNewExperiment":
					mi.Enabled = false;
					return true;

				case "ControlStart":
					iiAccessor instAccessor = iiAccessor.GetInstAccessor(null);
					// All of these must hold: the current user may execute experiments, an
					// instrument accessor exists with at least one procedure, ExperimentQueue is
					// the selected sequence, and either the StartButton status is 1 or the
					// instrument is not running.
					mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting) &&
						instAccessor != null && instAccessor.procedureGUIDs.Length > 0 && instAccessor.SelectedSequenceGuid == "ExperimentQueue" &&
						((int)iiAccessor.GetActualStatusValue("StartButton") == 1 || instAccessor.Startup.InstrumentState == ProcedureState.NotRunning);
					return true;

				case "ControlStop":
					if (base.Startup.InstOffline)
						return false;
					mi.Enabled = true;
					return true;
			}
			return false;
		}

		/// <summary>
		/// Start as the TGA's: a running queue grid with errors is refused; otherwise a pending run is
		/// resumed or the experiment queue started. Stop is the program's (the instrument's StopTest).
		/// </summary>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			// Pending procedure edits are applied before the command is checked, so every menu
			// command applies them, not only Start.
			iiAccessor.ApplyProcedureChanges();
			if (mi.MenuCmd != "ControlStart")
				return false;
			// If GridTable is null, nothing starts, yet the method still returns true.
			DataTable dt = accessor.LinkedTableView.GridTable;
			// Errors take priority over ResumeButton; otherwise a status of 1 resumes the paused
			// run rather than starting the queue anew.
			if (dt != null && dt.HasErrors)
				TAMessageBox.Show(accessor.LinkedTableView, ThermalResources.Properties.Resources.DataError,
					ThermalResources.Properties.Resources.CorrectRunningQueueErrorFirst, MessageBoxIcon.Error);
			else if (dt != null && (int)iiAccessor.GetActualStatusValue("ResumeButton") == 1)
				ResumeTest();
			else if (dt != null)
				LastRunSucceeded = accessor.StartRunSequence(accessor.Startup);
			// True even when Start was refused, so the command always counts as handled.
			return true;
		}

		public override bool HandleCmd(string cmd, string parameter)
		{
			return false;
		}

		/// <summary>
		/// No tool windows are handled, restored or created, and any may be closed.
		/// </summary>
		public override bool HandlesToolWindow(string key)
		{
			return false;
		}

		public override bool ShouldRestoreToolWindow(string key)
		{
			return false;
		}

		public override IDockCntrl CreateToolWindow(string key)
		{
			return null;
		}

		public override bool CanCloseToolWindow(IDockCntrl control)
		{
			return true;
		}

		public override TAMethodForm MethodForm
		{
			get { return null; }
		}

		/// <summary>
		/// A new empty dictionary is built on each get, so anything added to it is lost.
		/// </summary>
		public override DictionarySr<string, SampleStandardItem> StandardsItems
		{
			get { return new DictionarySr<string, SampleStandardItem>(); }
		}

		public override Panel CalibrationFilePanel
		{
			get { return null; }
		}

		/// <summary>
		/// The post-advanced hooks, like ProcedureScalarChanged and OnFileLoaded, do nothing for
		/// the DSC.
		/// </summary>
		public override void LoadPostAdvancedForm(Panel container)
		{
		}

		public override void GetAllPostAdvancedData(iiAccessor accessorIn)
		{
		}

		public override void ClearAllPostAdvancedData()
		{
		}

		public override void ValidateAndSaveAllPostAdvancedControls()
		{
		}

		public override ILimitsPool Limits
		{
			// A new LimitsPool is created on each get.
			get { return new LimitsPool(); }
		}

		public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
		{
		}

		public override void OnFileLoaded(IResultsDoc document)
		{
		}

		public override IResultsXmlExporter GetResultsExporter()
		{
			return new DSCXmlExporter();
		}

		public override bool SupportsIUPACSchema
		{
			// Matches DSCXmlExporter, whose CanExport refuses the IUPAC schema.
			get { return false; }
		}

		public override List<Guid> AllowedVariablesForImport
		{
			get
			{
				// A new list is built on each get; import is limited to time, temperature and heat
				// flow.
				return new List<Guid>
				{
					VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, VariableConstants.HeatFlow
				};
			}
		}

		public IExperimentTokensHelper GetExperimentTokensHelper(IResultsFile resultsFile)
		{
			// Each call wraps the given results file in a new DSCExperimentTokens.
			return new DSCExperimentTokens(resultsFile);
		}
	}
}
