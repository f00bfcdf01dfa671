/*
 * Startup, shutdown, drag-and-drop and auto-save code for the application wrapper. NonUiInit runs
 * the startup steps in a fixed order: directories from preferences, the variables framework, the
 * scalar pool and the instrument, then work that needs the instrument (tool windows,
 * notifications, geometry, scripting, reports, REST API). Each step's failure is rethrown as a
 * TriosInitializationException carrying an RheoErr number. Directory properties build paths from
 * DataDirectory and UserDirectory and create missing folders on demand. PreCloseApp returns true
 * to cancel shutdown, asking the instrument, results files, script documents and Bqr documents in
 * turn; the auto-save tick saves a clone of the online document on a background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Windows.Interop;
using Divelements.SandRibbon;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.Variables;
using Trios.Reports.Interfaces;
using Trios.Reports.Enums;
using Trios.Reports.Classes.Elements;
using Trios.Dialogs;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.TriosScripting;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.OptionsDialog;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.UI;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using TANotificationCenter;
using System.DirectoryServices.AccountManagement;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Linq;
using System.Threading;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.AliasService.Interfaces;
using CalroVex.AliasService.Classes;

namespace Trios
{
	/// <summary>
	/// interface to stick between host and master.
	/// </summary>
	public partial class EuphylliaAppWrap :
		IScriptApp,
		IMainApp,
		INotifyable2,
		IToolWindowHost,
		IXAMLSupportApp,
		ICommandRouter,
		IGeometryApp,
		IHasInstrument,
		IStatusBarHost,
		IRibbonHost,
		IVariablesApp,
		IDocViewApp,
		ICmdConsumerExtended,
		ICmdConsumer,
		IOptionsHost,
		IKeyedOptionsApp,
		IKeyedOptionsFromMfgProvider,
		IToolWindowProvider,
		IAppInstruments,
		IAppAutomation,
		IHasPyThunkInterfaceFactory,
		IGuardianLicensing,
		IGuardianUserResolver,
		INotifyPropertyChanged,
		IPerformBatchOnDoc,
		CalroVex.Common.PublicInterfaces.Guardian.IGuardianImportSupport,
		ISupportUnitPrefOverrides,
		CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPdfPrinter,
		IDscRestApiVerificationHost,
		ITmaRestApiVerificationHost,
		ITgaRestApiVerificationHost,
		ISdtRestApiVerificationHost,
		IHrRestApiVerificationHost,
		IDmaRestApiVerificationHost,
		IRestApiTriJsonExportHost,
		IRestApiLicenseContext
	{
		/// <summary>
		/// Step order matters: the variables handler must exist before
		/// InitializeVariablesHandlerForInstrument uses it, and CreateInstrument must run before
		/// any instrument registration. The splash text is set before each step, so a hang or
		/// failure leaves the step that was reached on screen.
		/// </summary>
		public void NonUiInit(Splash splashDialog)
		{
			// An existing documents manager is kept, so an instance already made by
			// InitUiComponents survives this call.
			if (_documentsManager == null)
			{
				_documentsManager = new Documents();
			}

			this.RegisterToolWindowProvider(this);		// register this for tools for main
			this.RegisterToolWindowProvider(_notifyHandler);	// register the notify handler for tools for main
			splashDialog.SetDescriptionText(Properties.Resources.SplashSettings);
			InitializeDirectories();

			splashDialog.SetDescriptionText(Properties.Resources.SplashVariables);
			InitializeVariablesHandler();

			splashDialog.SetDescriptionText(Properties.Resources.SplashScalarPool);
			InitializeScalarManager();

			splashDialog.SetDescriptionText(Properties.Resources.SplashInstrument);
			CreateInstrument();

			if (_instrument != null && _instrument is ISupportUnitPrefOverrides)
			{
				// The converter manager receives the instrument's unit preference overrides before
				// the variables handler is configured for the instrument.
				CalroVex.CommonComponents.Variables.Converters.ConverterManager.Instance.ApplyConverterOverrides(_instrument as ISupportUnitPrefOverrides);
			}
			// Evaluates to false when _instrument is null, because "is" never matches null.
			_isArInstrument = _instrument is CalroVex.CommonComponents.InstrumentAR.IInstrumentAr;

			// These default to an instrument initialization failure. They are replaced just before
			// geometry setup, so any exception from that point on, including scripting and report
			// setup, is reported with the geometry message and number.
			ushort initializationErrorNumber = (ushort)RheoErr.InstrumentInitializationFailedException;
			string initializationErrorMessage = null;
			try
			{
				// instrument tools windows
				if (_instrument is IToolWindowProvider)
				{
					this.RegisterToolWindowProvider(_instrument as IToolWindowProvider);
				}

				// instrument notifications
				if (_instrument is IQueryNotifications && _instrument.RunState != RunState.Offline)
				{
					_notifyHandler.RegisterNotificationsQuerySource(_instrument as IQueryNotifications);
				}

				InitializeVariablesHandlerForInstrument();

				if (Instrument != null)
				{
					Instrument.RunStateChanged += runnableInstrument_RunStateChanged;

					HookRestApiLicenseInstrumentMonitoring();
				}

				// equivalent to QueryForeignInterface
				IInstrumentGeometry iInstGeom = _instrument as IInstrumentGeometry;
				if (iInstGeom != null)
				{
					initializationErrorMessage = Properties.Resources.GeometryInitializationFailed;
					initializationErrorNumber = (ushort)RheoErr.GeometryInitializationFailed;
					splashDialog.SetDescriptionText(Properties.Resources.SplashGeometry);
					iInstGeom.InitializeGeometrySupport();
				}

				// script interface
				if (this.MainForm != null)     // MainForm is null if we are in a Unit Test. For now, no support for scripting in Unit Tests.
				{
					scriptHandler = new ScriptIdleHandler(CalroVex.Common.TriosPythonScripting.ScriptHostFactory.CreateScriptHost(this));
					RegisterToolWindowProvider(scriptHandler.ScriptToolWindowProvider);
				}

				// Reports Setup
				IElementBuilder<ElementType> elementBuilder = new ElementBuilder();
				IElementBuilder<ElementType> elementBuilderMultiDoc = new ElementBuilderMultiDoc();
				CalroVex.AliasService.Interfaces.IAliasService aliasService = (CalroVex.AliasService.Interfaces.IAliasService)CalroVex.AliasService.Classes.Factory.Resolve<CalroVex.AliasService.Interfaces.IAliasService>();

				ReportDocumentsService = new Trios.Reports.Services.ReportDocumentsService(elementBuilder, elementBuilderMultiDoc);

				// REST API

				try
				{
					// REST API setup runs only when the RestApiAccess option key bit is enabled.
					// Any exception from the check or the creation is swallowed here, so the REST
					// API never aborts startup.
					if (IsOptionKeysEnabled((long)OptionalKeyBits.RestApiAccess))
					{
						TryCreateRestApiIntegrationWhenLicensed();
					}
				}
				catch (Exception)
				{
				}
			}
			catch (Exception ex)
			{
				// Uses the step-specific message when one was set, otherwise the generic
				// instrument message, and keeps the original exception as the inner exception.
				throw new TriosInitializationException((initializationErrorMessage != null) ? initializationErrorMessage : Properties.Resources.InstrumentInitializationFailed, initializationErrorNumber, ex);
			}
		}

		/// <summary>
		/// DataDirectory and UserDirectory fall back to their defaults, and the default is written
		/// back to the user settings so the next start reads it. ProcedureDirectory and the
		/// instrument-specific settings directory are stored as read, possibly null; their getters
		/// cope with an empty value.
		/// </summary>
		private void InitializeDirectories()
		{
			DataDirectory = (string)_prefs.GetUserSetting(DataDirectoryKey);

			if (DataDirectory == null)
			{
				DataDirectory = _dataDirectoryDef;
				Prefs.SetUserSetting(DataDirectoryKey, DataDirectory);
			}

			ProcedureDirectory = (string)_prefs.GetUserSetting(DocDirectoryKey);

			UserDirectory = (string)_prefs.GetUserSetting(UserDirectoryKey);
			if (UserDirectory == null)
			{
				UserDirectory = _userDirectoryDef;
				Prefs.SetUserSetting(UserDirectoryKey, UserDirectory);
			}

			UserSettingsInstrumentSpecificDirectory = (string)_prefs.GetUserSetting(UserSettingsDirectoryKey);
		}

		/// <summary>
		/// Loads the MRU docs.
		/// </summary>
		public void LoadMRU()
		{
			// Entries are read from keys formed from the MRU base text plus an index from 15 down
			// to 0, formatted with the invariant culture so the digits do not depend on locale.
			string MRUPath = PreferencesText.ResultsDocuments;
			IPreferences prefs = Instance.Prefs;
			string MRUBase = PreferencesText.MRU;
			Divelements.SandRibbon.Ribbon ribbon = this.Ribbon as Divelements.SandRibbon.Ribbon;
			if (prefs != null && ribbon != null)
			{
				// The recent list is cleared first, so repeated calls do not duplicate entries;
				// when CanFileOpen is false it stays empty.
				ribbon.ApplicationMenu.RecentDocuments.Clear();

				if (_documentsManager.CanFileOpen)
				{
					for (int x = 15; x >= 0; x--)
					{
						string MRUKey = MRUBase + x.ToString(CultureInfo.InvariantCulture);
						string figureItem = (string)prefs.GetUserSetting(MRUPath, MRUKey, MRUEntryAppDoc.Empty.ToString());
						// Slots holding the Empty sentinel are skipped, so missing keys add
						// nothing.
						if (figureItem != MRUEntryAppDoc.Empty.ToString())
						{
							System.Threading.Thread.Sleep(1);
							MRUEntryAppDoc mru = new MRUEntryAppDoc(figureItem);
							ribbon.ApplicationMenu.RecentDocuments.Add(mru.FileName);
						}
					}
				}
			}
		}

		public List<IOptionItem> OptionList
		{
			get
			{
				// The option list is cached and rebuilt only when the current user's RheoGuide
				// setting permission differs from the value used for the last build. For example,
				// a build with access true is reused until a later call sees false, which then
				// builds a new group.
				var prevRheoGuideAccess = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRheoguideSettingGuid);  // if RheoGuide access is enabled
				if (_optionList == null || prevRheoGuideAccess != _previousRheoGuideFolderState)
				{
					_optionList = new List<IOptionItem>() { new TRIOSOptionsGroup(prevRheoGuideAccess) };
					_previousRheoGuideFolderState = prevRheoGuideAccess;
				}

				return _optionList;
			}
		}

		/// <summary>
		/// Only the first call creates the ResultsManager and sets the flag that IsInit returns;
		/// defaults passed in later calls are ignored.
		/// </summary>
		public void InitResultsManager(IResultsManagerDefaultSettings defaults)
		{
			if (_resultsManager == null)
			{
				this._resultsManager = new ResultsManager(defaults);
				this._initialized = true;
			}
			if (_scriptDocumentManager == null) _scriptDocumentManager = ScriptDocumentManager.Instance();
		}

		public void InitUiComponents(Form form, DockManager dockManager)
		{
			this._idleScheduler = new Scheduler();
			// The scheduler runs from Application.Idle, so its work happens on the UI thread
			// between messages.
			Application.Idle += this._idleScheduler.OnIdle;

			this._windowManager = new WindowManager(dockManager);

			DockManager = dockManager;

			_theForm = form as EuphylliaMainForm;
			// Unlike NonUiInit, this always replaces the documents manager.
			_documentsManager = new Documents();

			SpreadTab.InitializeContextMenus();
			GraphTab.InitializeContextMenus();
		}

		private void CreateInstrument()
		{
			// copy instrument type for any error message when mysterious failures occur
			string instrumentType = StartupParameters.InstrumentType ?? "null instrument";
			Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Create instruemnt object in AppWrap.");
			try
			{
				// Offline instruments are added to _offlineInstruments. Online ones get the online
				// keys provider and, when they expose a procedure factory, load its key procedure
				// reference.
				_instrument = InstrumentFactory.CreateInstrument(StartupParameters);
				if (StartupParameters.Offline)
				{
					if (_offlineInstruments == null) _offlineInstruments = new List<IInstrument>();
					_offlineInstruments.Add(_instrument);
				}
				else
				{
					SetOnlineKeysProvider();
					IHasProcedureFactory iHasPF = _instrument as IHasProcedureFactory;
					if (iHasPF != null)
					{
						iHasPF.ProcedureFactory.LoadInstKeyProcedureReference();
					}
				}

				// The null check comes after the offline/online branch. The exception thrown here
				// is caught by the general catch below and rewrapped with FailCreateInstrument, so
				// the factory message ends up as the inner exception.
				if (_instrument == null)
				{
					throw new TriosInitializationException(string.Format(DocumentManagerResources.EuphylliaAppWrap_CreateInstrument_, instrumentType) + InstrumentFactory.ErrorMessage,
						(ushort)RheoErr.InstrumentCreationFailedException);
				}
			}
			catch (TypeInitializationException tix)
			{
				// A failing static initializer surfaces as TypeInitializationException; its inner
				// exception, when present, is the real cause and is reported instead.
				throw new TriosInitializationException(Properties.Resources.FailCreateInstrument, (ushort)RheoErr.InstrumentCreationFailedException,
					tix.InnerException ?? tix);
			}
			catch (Exception ex)
			{
				throw new TriosInitializationException(Properties.Resources.FailCreateInstrument, (ushort)RheoErr.InstrumentCreationFailedException, ex);
			}
		}

		private void InitializeScalarManager()
		{
			try
			{
				// The result is discarded. The call touches ScalarManager2.Instance so that its
				// initialization runs, and can fail, during startup rather than later.
				ScalarManager2.Instance.Contains(ScalarIds.Generic);
			}
			catch (TypeInitializationException tix)
			{
				throw new TriosInitializationException(Properties.Resources.FailInitializeScalars, (ushort)RheoErr.ScalarPoolInitFailed,
					tix.InnerException ?? tix);
			}
			catch (System.Exception ex)
			{
				throw new TriosInitializationException(Properties.Resources.FailInitializeScalars, (ushort)RheoErr.ScalarPoolInitFailed, ex);
			}
		}

		private void InitializeVariablesHandler()
		{
			try
			{
				_variablesHandler = new FullVariablesHandler();

				Exception exception;
				// Global user variables are loaded once the handler exists.
				VariablesManager.Instance.LoadGlobalUserVariables(out exception);
			}
			catch (TypeInitializationException ex)
			{
                // Something in this class static initializer threw an exception far down the chain, have to search for it
                CalroVex.CommonComponents.Variables.Data.DuplicateVariableIdException originalEx = ex.InnerException as CalroVex.CommonComponents.Variables.Data.DuplicateVariableIdException;
				// A duplicate variable ID is passed on directly as the cause; any other static
				// initializer failure passes the TypeInitializationException itself.
				if (originalEx != null)
				{
					throw new TriosInitializationException(Properties.Resources.FailInitializeVariables, (ushort)RheoErr.VariableFrameworkInitFailed, originalEx);
				}
				throw new TriosInitializationException(Properties.Resources.FailInitializeVariables, (ushort)RheoErr.VariableFrameworkInitFailed, ex);
			}
			catch (System.Exception e)
			{
				throw new TriosInitializationException(Properties.Resources.FailInitializeVariables, (ushort)RheoErr.VariableFrameworkInitFailed, e);
			}
			// This sits outside the try, so exceptions from LoadSettings propagate unwrapped.
			_variablesHandler.LoadSettings(VariablesHandlerSettingsType.UserVariables | VariablesHandlerSettingsType.UserVariableFormats
												| VariablesHandlerSettingsType.FigureOfMeritVariables, _prefs);
		}

		public bool IsMercury
		{
			// True when the instrument type's integer value is from 19 to 100 inclusive, or
			// exactly 1045. For example, 19 and 100 give true and 101 gives false; with no
			// instrument the result is false.
			get => Instrument is null ? false : ((int)Instrument.InstrumentType >= 19 && (int)Instrument.InstrumentType <= 100) || (int)Instrument.InstrumentType == 1045;
		}

        public bool IsDiscovery1
        {
            get => Instrument is null ? false : Instrument.InstrumentType == InstrumentType.HRDiscovery || Instrument.InstrumentType == InstrumentType.DMADiscovery;
        }

		private void InitializeVariablesHandlerForInstrument()
		{
			IInstrumentDataSupport instDataSupport = _instrument as IInstrumentDataSupport;
			if (instDataSupport != null)
			{
				// Instrument variable preferences are handed to the instrument before the settings
				// are loaded again with the same flags as in InitializeVariablesHandler.
				instDataSupport.SetInstrumentVariablePreferences(_variablesHandler.VariablePreferences);
			}

			_variablesHandler.LoadSettings(VariablesHandlerSettingsType.UserVariables | VariablesHandlerSettingsType.UserVariableFormats
												| VariablesHandlerSettingsType.FigureOfMeritVariables, _prefs);
		}

		private string LastRunExperimentPath
		{
			get
			{
				// The file name is appended by plain concatenation, not Path.Combine, so it must
				// carry its own leading separator, as "\LastRun.tri" does. The Instrument property
				// must be non-null here.
				string fileName = this.Instrument is ISimpleStepInstrument ? (this.Instrument as ISimpleStepInstrument).DefaultExperimentName : @"\LastRun.tri";
				return this.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, this.Instrument.InstrumentTypeName) + fileName;
			}
		}

		public bool IsMaster { get; set; }

		public bool OverrideUserLevel { get; set; }
		public bool OverrideIsMaster { get; set; }

		public IAppDoc OnlineDoc
		{
			get
			{
				// Requires InitResultsManager to have run, since _resultsManager is dereferenced
				// directly.
				return _resultsManager.OnlineDoc;
			}
			set
			{
				// The "as" cast stores null for any value that is not a ResultsDoc.
				_resultsManager.OnlineDoc = value as ResultsDoc;
			}
		}

		public IAppDoc RunningDoc { get; set; }

		/// <summary>
		/// if null, the RestApiIntegration constructor has failed, otherwise the instance 
		/// is created and well at startup
		/// </summary>
		public CalroVex.Common.TriosRestApi.RestApiIntegration RestApiIntegration { get { return _restApiIntegration; } }


		public StartupParametersBase StartupParametersBase
		{
			get
			{
				return _startupParameters;
			}
		}

		/// <summary>
		/// A static field, shared by every instance and also returned by StartupParametersBase.
		/// </summary>
		public static StartupParameters StartupParameters { get { return _startupParameters; } set { _startupParameters = value; } }
		public bool IsInit
		{
			get { return _initialized; }
		}

		public DockManager DockManager { get; set; }

		public bool SetOnline(bool bOnline)
		{
			return true;
		}

		public string DataDirectory { get; set; }

		public string SettingsDirectory
		{
			get
			{
				// DataDirectory is non-null after InitializeDirectories, which supplies a default;
				// Path.Combine throws on null.
				string nore = Path.Combine(DataDirectory, @"Settings");
				if (!Directory.Exists(nore))
				{
					try
					{
						// A failure to create the folder is swallowed, so the path is returned
						// even when it does not exist.
						Directory.CreateDirectory(nore);
					}
					catch { /* Not fatal, user can fix */ }
				}
				return nore;
			}
		}


		public string ProcedureDirectory
		{
			get
			{
				string dir = _procedureDirectory;
				// With no stored value, the default is rebuilt on every call. For example,
				// DataDirectory "D:\Data" and type name "X" give "D:\Data\X\Procedures"; with no
				// instrument, "Unknown" replaces the type name. An explicitly set directory is
				// returned without being created.
				if (string.IsNullOrEmpty(dir))
				{
					dir = System.IO.Path.Combine(Instance.DataDirectory, (Instrument != null ? Instance.Instrument.InstrumentTypeName : InstrumentType.Unknown.ToString()) + @"\Procedures");
					if (!Directory.Exists(dir))
					{
						try
						{
							Directory.CreateDirectory(dir);
						}
						catch { /* Not fatal, user can fix */ }
					}
				}

				return dir;
			}
			set { _procedureDirectory = value; }
		}

		public string UserDirectory { get; set; }
		public string UserSettingsAllInstrumentsDirectory
		{
			get
			{
				// The default "Settings" folder under UserDirectory is cached on first use; a
				// value set through the setter takes its place. Creation is retried on each call
				// while the folder is missing.
				if (String.IsNullOrEmpty(_userSettingsAllInstrumentsDirectory)) _userSettingsAllInstrumentsDirectory = System.IO.Path.Combine(Instance.UserDirectory, @"Settings");
				if (!String.IsNullOrEmpty(_userSettingsAllInstrumentsDirectory) && !Directory.Exists(_userSettingsAllInstrumentsDirectory))
				{
					try
					{
						Directory.CreateDirectory(_userSettingsAllInstrumentsDirectory);
					}
					catch { /* Not fatal, user can fix */ }
				}
				return _userSettingsAllInstrumentsDirectory;
			}
			set { _userSettingsAllInstrumentsDirectory = value; }
		}

		public string UserSettingsInstrumentSpecificDirectory
		{
			get
			{
				return GetUserSettingsDirectory(Instrument);
			}
			set { _userSettingsDirectory = value; }
		}

		public void DocumentWindowClosed(AppDocWindow dw)
		{
			// The active-document change is raised before the view-closed notification.
			this.OnActiveDocumentChanged();

			OnDocumentViewClosed(dw);
		}

		public void DocumentWindowClosing(AppDocWindow dw)
		{
			OnDocumentViewClosing(dw);
		}

		public void DocumentWindowCreated()
		{
			this.OnActiveDocumentChanged();
		}

		/// <summary>
		/// Returns true to cancel. Each stage runs only if nothing earlier cancelled: the
		/// instrument's veto, then closing results files, then script documents, then Bqr
		/// documents.
		/// </summary>
		public bool PreCloseApp(FormWindowState windowState)
		{
			bool cancel = false;
			IInstrumentDocumentSupport instDocSupport = Instrument as IInstrumentDocumentSupport;
			if (instDocSupport != null)
			{
				cancel = !instDocSupport.CanCloseApp();
			}
			if (!cancel)
			{
				if (ResultsManager != null)
				{
					// The active file list is saved before all files are closed, so it still lists
					// the open files.
					this.ResultsManager.ForceSaveActiveFileList();
					cancel = this.ResultsManager.FileCloseAll();
					if (!cancel)
					{
						// The instrument connection is closed and the layout saved only after
						// every results file has closed. A minimized window skips the layout save,
						// and without a ResultsManager neither happens.
						if (this._instrument != null)
						{
							this._instrument.CloseConnection();
						}
						if (windowState != FormWindowState.Minimized)
							SaveLayout();
					}
				}
			}
			if (!cancel)
			{
				if (ScriptDocManager != null)
					cancel = ScriptDocManager.CloseAllFiles();
			}
			if (!cancel && Trios.Bqr.BqrMethodManagersProvider.IsDocumentManagerInitialized)
			{
				cancel = !Trios.Bqr.BqrMethodManagersProvider.GetDocumentManager().CloseAllFiles();
			}
			return cancel;
		}

		

		public void CloseApp()
		{
			// The closing notification is posted before the form closes, so observers run while it
			// is still open.
			NotificationCenter.Manager.post("TRIOS_CLOSING", null);
			_theForm.Close();
		}

		#region IMainApp Members


		/// <summary>
		/// Raised when the application is closing.
		/// </summary>
		public event EventHandler ApplicationClosing
		{
			add { m_applicationClosing += value; }
			remove { m_applicationClosing -= value; }
		}

		public void FireApplicationClosingEventHandlers()
		{
			// Does nothing when no handler is subscribed.
			if (m_applicationClosing != null)
				m_applicationClosing(this, EventArgs.Empty);
		}

		#endregion

		#region IXAMLSupportApp Members

		public void ShowProperties()
		{
            ToggleToolWindowViewState("Properties");
		}

		public void ShowPointGraphWindow()
		{
            ShowToolWindow("PointGraph");
		}

		public void ShowCameraWindow()
		{
		}

		#endregion

		#region IDocViewApp Members

		public void OnDocumentWindowFocused(IAppDoc document)
		{
			Trace.WriteLine(@"OnDocumentWindowFocused " + document + @" Active " + this.ActiveDoc);
		}
		public void OnSelectedDocumentChanged(IAppDoc document)
		{
			OnActiveDocumentChanged();
		}
		#endregion

		#region Drag Drop and DragEnter


		/// <summary>
		/// Handles the DragDrop event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void OnDragDrop(object sender, DragEventArgs e)
		{
			// A drag started by the results manager is handled by it; only other drags are treated
			// as file drops.
			if (_resultsManager != null && _resultsManager.InitiatedDragDrop(e))
			{
				_resultsManager.DoDragDrop(e);
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				try
				{
					Array arr = (Array)e.Data.GetData(DataFormats.FileDrop);
					if (arr != null)
					{
						// Each dropped path that Documents can load as a results document is kept,
						// non-string entries are skipped, and all accepted files are loaded in a
						// single call. Errors are only traced.
						List<string> docs = new List<string>();
						foreach (var obj in arr)
						{
							string f = obj as string;
							if (f != null && Documents.CanLoad(DocumentType.Results, f, null))
							{
								docs.Add(f);
							}
						}
						if (docs.Count > 0)
						{
							_documentsManager.LoadFiles(DocumentType.Results, docs.ToArray());
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(@"Error in OnDragDrop: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Handles the DragEnter event of the control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The instance containing the event data.</param>
		public void OnDragEnter(object sender, DragEventArgs e)
		{
			// Checks in order of precedence: scripting that has disabled the UI refuses every
			// drop, then an internal results drag, then files. For any other data, Effect is left
			// as it was.
			if (ScriptHandler != null && ScriptHandler.DisableUI)
			{
				e.Effect = DragDropEffects.None;
			}
			else if (_resultsManager != null && _resultsManager.InitiatedDragDrop(e))
			{
				e.Effect = _resultsManager.CanDragDrop(e) ? DragDropEffects.Copy : DragDropEffects.None;
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}
		#endregion
		/// <summary>
		/// Guards only the auto-save tick. TryEnter makes an overlapping tick return at once
		/// instead of queueing.
		/// </summary>
		private readonly object _autoSaveTickLock = new object();

		private void scheduler_OnAutoSaveTick(object sender, EventArgs e)
		{
			// When file versioning is enforced for the current user, auto-save is skipped
			// entirely; otherwise the work runs on a thread-pool task.
			if (Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid))
			{
			}
			else
				System.Threading.Tasks.Task.Factory.StartNew(() =>
				{
					if (!Monitor.TryEnter(_autoSaveTickLock)) return;
					try { scheduler_OnAutoSaveTickImplSNE(sender, e); }
					finally { Monitor.Exit(_autoSaveTickLock); }
				});
		}
	
		private void scheduler_OnAutoSaveTickImplSNE(object sender, EventArgs e)
		{
			var doc = (ResultsDoc)OnlineDoc;
			if (doc == null) return;
			// Auto-save proceeds only for a dirty document whose sample enables auto-save, that
			// does not need Save As and is not startup results.
			if (doc.Dirty && doc.Results != null && doc.Results.Sample != null && doc.Results.Sample.SampleAutoSave && !doc.MustSaveAs && !doc.IsStartUpResults)
			{
			}
			else return;

			// While a previous save is still running, this tick does nothing. Ticks are
			// serialized by the caller's lock.
			if (_saving) return;

			// TotalProcessorTime is the CPU time of the whole process, not wall-clock time, so the
			// warnings below fire only above 5000 ms of CPU for the clone and 10000 ms for the
			// whole tick.
			TimeSpan startCpuTime = Process.GetCurrentProcess().TotalProcessorTime;

			ResultsDoc clone;
			// The clone is taken inside a transaction on the document. The transaction ends before
			// saving, so the disk write works only on the clone.
			using (Transaction t = Transaction.On(doc))
			{
				TimeSpan startCloneTime = Process.GetCurrentProcess().TotalProcessorTime;
				clone = doc.Clone() as ResultsDoc;

				clone.CopyWriteToDiskKeyFrom(doc);
				TimeSpan endCloneTime = Process.GetCurrentProcess().TotalProcessorTime;
				// has to have been more than 5 seconds actual CPU.
				if ((endCloneTime - startCloneTime).TotalMilliseconds > 5000) NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, $"scheduled_OnAutoSaveTick:CLONE:END: {(endCloneTime - startCloneTime).TotalMilliseconds} ms");
			}

			// since the restore of this... should put back stuff like SaveAs, restore it
			clone.MustSaveAs = doc.MustSaveAs;
			// Save As state and the file name are copied back onto the clone explicitly after
			// cloning.
			clone.FileName = doc.FileName;

			// and we must reset the original file name. That never gets set until we do a "write report", "save" or "save as"
			// and CopyWriteToDiskKeyFrom makes it impossible to get the original results file adaptor's file name.
			if (doc.Results.ScalarPool.ContainsScalar(ScalarIds.OriginalFileName))
			{
				clone.Results.OriginalFileName = doc.Results.OriginalFileName;  // not sure we should do this, but it's better than letting it be wrong?
			}

			// we need to preserve this, if stuff like the Sample summary label needs it, because that is cached separately.
			clone.Results.FullFileName = doc.Results.FullFileName;

			try
			{
				_saving = true;
				// The same auto-save conditions are checked again, this time on the clone.
				if (clone.Dirty && clone.Results != null && clone.Results.Sample != null && clone.Results.Sample.SampleAutoSave && !clone.MustSaveAs && !clone.IsStartUpResults)
				{
					bool cancelSaveWithError = false;
					clone.NextSaveAutoSave = true;

					IInstrumentDocumentSupport instDocSupport = Instrument as IInstrumentDocumentSupport;
					if (instDocSupport != null)
						instDocSupport.BeforeSaveDocument(clone);

					// A false result means the save failed and triggers OnRunFileFailed, which
					// stops the test; thermal results files get the message saying the sequence
					// stopped.
					var flag = DocumentsManager.Save(clone, ref cancelSaveWithError, false);

					if (instDocSupport != null)
						instDocSupport.AfterSaveDocument(clone);

					if (!flag)
					{
						bool thermalResultsFile = clone.Results.IsThermalResultsFile;
						OnRunFileFailed(clone.SaveAsFileName, Properties.NotificationNumber.NotifyFailedDocAutoSave,
								string.Format(thermalResultsFile ? Properties.Resources.FailedToAutoSaveFileSequenceStopped : Properties.Resources.FailedToAutoSaveFile, clone.FileName));
					}
				}
			}
			finally
			{
				// The clone is disposed and _saving cleared even when the save throws, so later
				// ticks are not blocked.
				clone.Dispose();
				_saving = false;
				TimeSpan endCpuTime = Process.GetCurrentProcess().TotalProcessorTime;
				if ((endCpuTime - startCpuTime).TotalMilliseconds > 10000) NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000, $"scheduled_OnAutoSaveTick:END: {(endCpuTime - startCpuTime).TotalMilliseconds} ms");
			}
		}

		/// <summary>
		/// Stops the instrument on every call, before deciding whether to show a dialog.
		/// </summary>
		private void OnRunFileFailed(string fileName, ushort notificationNumber, string errorMessage)
		{
			// stop the instrument
			Instrument.StopTest(true);

			// display the dialog
			if (!FailDocumentAutoSaveDisplayed || String.Compare(FailDocumentFileName, fileName, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase) != 0)
			{
				try
				{
					FailDocumentAutoSaveDisplayed = true;
					FailDocumentFileName = fileName;
					NotifyDialog(NotificationLevel.Notification, notificationNumber, errorMessage);
				}
				finally { FailDocumentAutoSaveDisplayed = false; }
			}
		}
	}
}
