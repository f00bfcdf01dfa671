/*
 * Part of the application wrapper that maps the instrument type to a help topic name and starts
 * experiment runs from the active results document. It also creates new, forced or cloned
 * experiment documents and forwards document load, save and context calls to the managers. It also
 * walks ribbon and tool-strip widget trees to refresh their enabled state. A run start goes from
 * ControlStartRemote or ControlStart, through InvokeForUI, to ControlStartMethod, which validates
 * the document, may clone and auto-save it, records a last-run copy and then calls
 * Instrument.RunTest. ReplaceLastRunExperiment keeps that copy in _lastRunExperiment and on disk
 * at LastRunExperimentPath, and CloneLastExperiment reloads it from disk when the field is null.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.RibbonSupport;
using CalroVex.Common.RenmeDor;
using Infragistics.Win.UltraWinEditors;
using CalroVex.CommonComponents.General.FastSerialization;
using ActiproSoftware.UIStudio.Dock;
using Trios.DocumentManagers;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.ApplicationSupport;
using System.IO;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.RenmeDor.PyThunk;
namespace Trios
{
	public partial class EuphylliaAppWrap : CalroVex.CommonComponents.TriosScripting.IScriptApp
	{

		#region Accessors

		/// <summary>
		/// Maps Instance.Instrument.InstrumentType to the instrument name used for help topics;
		/// several types share a name, e.g. the UD rheometers, RSA_G2_WP3D and ARES_FT all give
		/// "TMA", and DiscoveryDSC gives "SDT".
		/// </summary>
		public string HelpInstrumentName
		{
			get
			{
				// The switch has no default, so any type not listed keeps this initial value and
				// returns "ARESG2".
				string helpInstrumentName = "ARESG2";

				switch (Instance.Instrument.InstrumentType)
				{
					case InstrumentType.AresG2:
						helpInstrumentName = "ARESG2";
						break;

					case InstrumentType.AresG3:
						helpInstrumentName = "ARESG3";
						break;

					case InstrumentType.DMA:
						helpInstrumentName = "DMA";
						break;

					case InstrumentType.NGDSC:
						helpInstrumentName = "DSC";
						break;

					case InstrumentType.SDT:
						helpInstrumentName = "SDT";
						break;

					case InstrumentType.NGTGA:
						helpInstrumentName = "TGA";
						break;

					case InstrumentType.TMA450:
						helpInstrumentName = "TMA";
						break;

					case InstrumentType.RSAG2:
						helpInstrumentName = "RSAG2";
						break;

					case InstrumentType.UD1_Rheometer:
					case InstrumentType.UD2_Rheometer:
					case InstrumentType.UD3_Rheometer:
					case InstrumentType.RSA_G2_WP3D:
					case InstrumentType.ARES_FT:
						helpInstrumentName = "TMA";
						break;

					case InstrumentType.TMARH:
						helpInstrumentName = "TMA-RH";
						break;

					case InstrumentType.HPTGA750_7500:
						helpInstrumentName = "HP-TGA";
						break;

					case InstrumentType.DHR1:
					case InstrumentType.DHR2:
					case InstrumentType.DHR3:
					case InstrumentType.HR10:
					case InstrumentType.HR20:
					case InstrumentType.HR_Hybrid:
					case InstrumentType.HR_Hybrid_LF:
					case InstrumentType.HR_Hybrid_HF:
					case InstrumentType.Tension_Forge:
					case InstrumentType.Compression_Forge:
						helpInstrumentName = "HR-DHR";
						break;

					case InstrumentType.DCR:
						helpInstrumentName = "DCR";
						break;

					case InstrumentType.TriosSa:
						helpInstrumentName = "SA";
						break;

					case InstrumentType.DSC:
						// The Mercury DSC covers more than one model, so the type name string picks between
						// the "DSC25P" topic and the shared "DSC 25 250 2500" topic.
						helpInstrumentName = Instrument.InstrumentTypeName == "DSC25P" ? "DSC25P" : "DSC 25 250 2500";
						break;

					case InstrumentType.MercuryDSCCoinCell:
						helpInstrumentName = "Coin Cell DSC";
						break;

					case InstrumentType.DSCMultiSample:
						helpInstrumentName = "X3 DSC";
						break;

					case InstrumentType.MercuryTGA:
						helpInstrumentName = "TGA 55 550 5500";
						break;

					case InstrumentType.DiscoveryDSC:
						helpInstrumentName = "SDT";
						break;

					case InstrumentType.TGA650_ESG_DSC:
						helpInstrumentName = "ESG";
						break;
				}
				return helpInstrumentName;
			}
		}
		#endregion

		#region Execution Operations
		/// <summary>
		/// Starts a run only when Instrument.CanRun is true, the active document passes CanStartRun
		/// and its own CheckCanRun; otherwise it returns silently with nothing changed.
		/// </summary>
		private void ControlStartMethod()
		{
			try
			{
				if (Instrument.CanRun)
				{
					// The cast gives null when the active document is not a ResultsDoc, and that
					// null is what CanStartRun receives.
					ResultsDoc docToRun = ActiveDoc as ResultsDoc;
					if (CanStartRun(docToRun))
					{
						if (docToRun.CheckCanRun())
						{
							//We need to test if we can run this result based on an Geometries used. (for example, two auto tensioners at a time).

							//Test if we could possibly run the batching template.  If we can't, Check with User if they still want to run the 
							//actual experiment even though the post test batching template is invalid.
							if (!CheckBatchingValid(docToRun.Results.Procedure))
							{
								// Any answer other than Yes aborts the start before the error file
								// is deleted, the document is cloned or anything is saved.
								if (TAMessageBox.Show(MainApp.App.MainForm, CalroVex.CommonComponents.General.Properties.Resources.Warning, CalroVex.CommonComponents.General.Properties.Resources.PostTestTemplateFilePathsAreInvalidContinueExperiment, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
									() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_EuphylliaAppWrap_Menu_PromptPostTestTemplateFilePathsAreInvalidContinueExperiment()) != DialogResult.Yes)
								{
									return;
								}
							}


							DeleteErrorFile();

							//Clone docToRun if it is in running state
							if (docToRun.RunningState == RunningState.running)
							{
								// While the active document is still running, the rest of the
								// start works on a fresh experiment clone that is given default
								// views and added to the app, so the running document is not
								// restarted.
								ResultsDoc clone = this._resultsManager.CloneAsNewExperiment(docToRun);
								clone.CreateDefaultViews();
								this.Add(clone);
								docToRun = clone;
							}

							AddCompanyNameAndVersion(docToRun);


							// On a bad location CheckRunFileLocation has already reported it
							// through OnRunFileFailed, so nothing further happens here.
							if (CheckRunFileLocation(docToRun.SaveAsFileName))
							{
								bool canceled = false;
								if (docToRun.Results != null && docToRun.Results.Sample != null && docToRun.Results.Sample.SampleAutoSave)
								{
									docToRun.MustSaveAs = false;    // do not prompt user for file name when the file is a template
									if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning)) // do not want to suppress save as if guardian and file versioning enabled
									{
										DocumentsManager.Save(docToRun, ref canceled, SuppressSaveAs.SaveAs);
									}
								}

								// canceled stays false when no save was attempted, so the run
								// still starts; it only blocks the run when the user cancels the
								// auto-save dialog.
								if (canceled == false)
								{
									// Auto-save scheduling and the last-run copy happen before
									// StartRun and RunTest, so the copy is recorded even if the
									// instrument then refuses to start.
									ScheduleAutoSave();

									ReplaceLastRunExperiment(docToRun);
									docToRun.StartRun();
									if (!Instrument.RunTest(docToRun))
									{
										// On a refused start the document is marked failed and
										// closed, and the context is forced back to "Experiments".
										docToRun.RunFailed();
										this._resultsManager.CloseDocument(docToRun);
										CurrentContext = "Experiments";	//Need to make sure that we aren't stuck in the Edit context due to Instrument not being able to be started.
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The failure is reported as an error notification with code 1000 and then
				// rethrown, so callers such as ControlStartRemote still see the exception.
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1000, "Control start failed.", ex, false);
				throw;
			}
		}


		/// <summary>
		/// check the batching, if it requires the templates and the paths exist.
		/// Unlike the check when the Procedure is clicked, we don't have to fix this setting.  
		/// We can assume that we can both carry on our experiment but we just not execute the template file if they don't exist.
		/// </summary>
		/// <param name="procedure"></param>
		/// <returns></returns>
		private bool CheckBatchingValid(IProcedure procedure)
		{
			// Procedures without batching always pass; with batching, the analysis, report and
			// control chart template paths must all be valid, and the first invalid one returns
			// false.
			if (procedure.HasBatching)
			{
				if (!procedure.AnalysisTemplatePathValid)
					return false;
				if (!procedure.ReportTemplatePathValid)
					return false;
				if (!procedure.ControlChartPathValid)
					return false;
			}
			
			return true;
		}

		private void ControlStart()
		{
			// Runs the start through InvokeForUI with no arguments, so it can be called from paths
			// such as the remote start that may not be on the UI thread.
			ControlStartDelegate del = ControlStartMethod;
			InvokeForUI(del, null);
		}

		private bool CheckRunFileLocation(string fileName)
		{       
			ushort errorCode;
			string path;
				// FileUtils reports the failing error code and path through out parameters, which
				// are passed on to OnRunFileFailed only when the check fails.
				bool checkRunFileLocationFile = CalroVex.Utils.FileUtils.CheckRunFileLocation(fileName, out errorCode, out path);

			if (!checkRunFileLocationFile)
			{
				this.OnRunFileFailed(fileName, errorCode, path);
			}
			return checkRunFileLocationFile;

		}

		private void ReplaceLastRunExperiment(ResultsDoc document)
		{
			// Disposes the previous copy, then stores a new experiment clone of the document being
			// run.
			if (_lastRunExperiment != null)
			{
				_lastRunExperiment.Dispose();
			}
			_lastRunExperiment = document.CloneAsNewExperiment();
		
			// The copy is written to disk only when its folder exists or can be created; otherwise
			// it is kept only in memory, and CloneLastExperiment still uses it until the app
			// closes.
			if (DocumentsManager.AssurePathIsCreated(LastRunExperimentPath))
			{
				// SuppressComment is set only for the duration of SaveAs and cleared right after.
				_lastRunExperiment.ResultsLog.SuppressComment = true;
				_lastRunExperiment.SaveAs(LastRunExperimentPath, null);
				_lastRunExperiment.ResultsLog.SuppressComment = false;
			}
		}

		public void ScheduleAutoSave(int seconds = 60)
		{
			// Registers the idle auto-save tick once; the flag makes later calls no-ops, so e.g. a
			// first call with the default registers a 60-second interval and a later
			// ScheduleAutoSave(30) does not change it.
			if (!saveOnlineDocTickActivated)
			{
				IdleScheduler.AddClientForIdleProcessing(10, new TimeSpan(0, 0, seconds), scheduler_OnAutoSaveTick);
				saveOnlineDocTickActivated = true;
			}
		}

		#endregion

		#region IMainApp Members

		/// <summary>
		/// Function returns IAppDocWindow found of document, or null.
		/// </summary>
		/// <param name="docToFind">Document to find</param>
		/// <returns>Returns IAppDocWindow found of document, or null</returns>
		public IAppDocWindow FindDocumentWindow(IAppDoc docToFind)
		{
			// Returns null when the app instance or its window manager is not yet available.
			if (Instance != null && Instance.WindowManager != null)
				return Instance.WindowManager.FindDocumentWindow(docToFind);

			return null;
		}
		#endregion

		#region IDocViewApp Members

		public void LoadFiles(DocumentType type, string[] fileNames)
		{
			// This and the following load and save members forward to Instance.DocumentsManager
			// and do nothing, or return null or false, when Instance or its DocumentsManager is
			// null.
			if (Instance != null && Instance.DocumentsManager != null)
				Instance.DocumentsManager.LoadFiles(type, fileNames);
		}
		public List<IAppDoc> LoadFilesSynchronous(DocumentType type, string[] fileNames)
		{
			// Returns null, not an empty list, when no documents manager is available.
			return Instance != null && Instance.DocumentsManager != null ? Instance.DocumentsManager.LoadFilesSynchronous(type, fileNames) : null;
		}

		public IAppDoc LoadFileSynchronous(DocumentType type, string fileName)
		{
			return Instance != null && Instance.DocumentsManager != null ? Instance.DocumentsManager.LoadFileSynchronous(type, fileName) : null;
		}
		public void LoadAndCloseThermalFiles(DocumentType type, string fileName)
		{
			if (Instance != null && Instance.DocumentsManager != null)
				Instance.DocumentsManager.LoadAndCloseThermalFiles(type, fileName);
		}
		public bool SaveThermalFile(IAppDoc document)
		{
			if (Instance != null && Instance.DocumentsManager != null)
				return Instance.DocumentsManager.SaveThermalFile(document);
			return false;
		}
		public bool SaveFile(IAppDoc document, bool raiseNotification)
		{
			if (Instance != null && Instance.DocumentsManager != null)
				return Instance.DocumentsManager.SaveFile(document, raiseNotification);
			return false;
		}

		public List<IAppDoc> GetSelectedDocuments()
		{
			// Returns null, not an empty list, when there is no results manager.
			if (Instance != null && Instance.ResultsManager != null)
				return Instance.ResultsManager.GetSelectedDocuments();

			return null;
		}


		public string CurrentContext
		{
			get
			{
				// Uses the ResultsManager property rather than Instance.ResultsManager; reads give
				// an empty string and writes are dropped while it is null.
				return ResultsManager != null ? ResultsManager.CurrentContext : string.Empty;
			}
			set
			{
				if (ResultsManager != null)
				{
					ResultsManager.CurrentContext = value;
				}
			}
		}

		public void SetContextTitle(string context, string title)
		{
			if (ResultsManager != null)
			{
				ResultsManager.SetContextTitle(context, title);
			}
		}

		/// <summary>
		/// This is used for the new data processing feature to allow
		/// to apply a transformation to one or more selected files.
		/// The behavior depends on the app document
		/// </summary>
		/// <param name="selectedFiles"></param>
		/// <param name="transformation"></param>
		public void TransformEx(string[] selectedFiles, string transformation)
		{
			if (Instance != null && Instance.ResultsManager != null)
				Instance.ResultsManager.TransformEx(selectedFiles, transformation);
		}

		#endregion

		#region Experiment Documents

		private void ControlStartRemote()
		{
			// Switches to the "Experiments" context and, for instruments with the extended run
			// interface, brackets the start with RemoteRunStarted and RemoteRunEnded.
			if (Instrument.CanRun)
			{
				CurrentContext = "Experiments";
				IInstrumentRunExtended runExtended = Instrument as IInstrumentRunExtended;
				if (runExtended != null)
				{
					runExtended.RemoteRunStarted();
				}
				try
				{
					ControlStart();
				}
				finally
				{
					// The finally block makes RemoteRunEnded run even when ControlStart throws.
					if (runExtended != null)
					{
						runExtended.RemoteRunEnded();
					}
				}
			}
		}

		private void NewExperimentFile()
		{
			NewEmptyExperimentFile();
		}

		public void NewEmptyExperimentFile()
		{
			// Nothing is created when geometry is required but none is selected.
			if (CheckActiveGeometry())
			{
				ResultsDoc document = new ResultsDoc(_instrument.InstrumentType);
				document.CreateExperiment();
				// Passing false lets AllowOnlyOneNotRunExperiment prompt the user; when it
				// refuses, the new document is dropped but the Results tool window is still shown.
				if (Documents.AllowOnlyOneNotRunExperiment(document, false))
				{
					Instance.NotifyNoDialog(NotificationLevel.Information, 10131, Properties.Resources.NotifyNewDocCreated, null, false);
					ConnectActiveGeometry(document);
					CompleteNewResultsDocumentCreate(document);
				}
				ShowToolWindow("Results");
			}
		}

		/// <summary>
		/// Unlike NewEmptyExperimentFile this skips the one-not-run-experiment check and returns
		/// the new document, or null when the geometry check fails.
		/// </summary>
		public ResultsDoc CreateForceNewEmptyExperimentFile()
		{
			if (CheckActiveGeometry())
			{
				ResultsDoc document = new ResultsDoc(_instrument.InstrumentType);
				document.CreateExperiment();
				ConnectActiveGeometry(document);
				CompleteNewResultsDocumentCreate(document);
				return document;
			}
			return null;
		}

		public bool CheckActiveGeometry()
		{
			bool geometryOk = true;
			// Only instruments implementing IInstrumentGeometry need a selected geometry; all
			// others pass without a prompt.
			if (_instrument is IInstrumentGeometry)
			{
				if (GeometryManager.SelectedGeometry == null)
				{
					TAMessageBox.Show(MainForm, Properties.Resources.NewExperimentTitle, GeometryManager.PromptSelectOrCreateGeometry, MessageBoxIcon.Warning);
					geometryOk = false;
				}
			}
			return geometryOk;
		}

		public void ConnectActiveGeometry(ResultsDoc document)
		{
			IInstrumentGeometry instrumentGeometry = _instrument as IInstrumentGeometry;
			// A geometry already attached to the document is kept; otherwise the selected geometry
			// is used, then the first one in GeometryManager, and none when the manager is empty.
			if (instrumentGeometry != null && document.SourceGeometry == null)
			{
				if (GeometryManager.SelectedGeometry != null)
				{
					document.SourceGeometry = GeometryManager.SelectedGeometryDoc;
				}
				else if (GeometryManager.Count > 0)
				{
					document.SourceGeometry = GeometryManager[0];
				}
			}
		}

		public void CompleteNewResultsDocumentCreate(ResultsDoc document)
		{
			// The document is added and shown before its Results are stamped with the instrument
			// serial number, name, type and location.
			document.CreateDefaultViews();
			Add(document);
			_windowManager.DisplayDocumentWindow(document);
			// A null serial number leaves the document's existing value in place.
			if (Instrument.SerialNumber != null)
			{
				document.Results.InstrumentSerialNumber = Instrument.SerialNumber;
			}
			document.Results.InstrumentName = Instrument.Name;
			document.Results.InstrumentType = Instrument.InstrumentType;
			IInstrumentLocation instrumentLocation = Instrument as IInstrumentLocation;
			if (instrumentLocation != null)
			{
				document.Results.InstrumentLocation = instrumentLocation.Location;
			}
			// Resetting RunDateTime to DateTime.MinValue keeps a cloned document from carrying the
			// earlier run's time.
			document.Results.RunDateTime = DateTime.MinValue;
			AddCompanyNameAndVersion(document);
			document.UpdateSampleFileName();
			Instance.DumpWorkingSetOnNextIdle = true;
			// Clearing Dirty last keeps the stamping above from leaving the new document with
			// unsaved changes.
			if (document != null)
				document.Dirty = false;
		}

		public void CloneLastExperiment(bool noUserPrompt = false)
		{
			// Uses the in-memory last-run copy, otherwise loads it from LastRunExperimentPath;
			// noUserPrompt is passed on to AllowOnlyOneNotRunExperiment.
			if (CheckActiveGeometry())
			{
				// The file is read only when no copy is held in memory and the file exists.
				if (_lastRunExperiment == null && File.Exists(LastRunExperimentPath))
				{
					try
					{
						_lastRunExperiment = (ResultsDoc)ResultsManager.Create(ResultsDocType.Experiment, ResultsDocCreationType.Default);
						if (!_lastRunExperiment.Load(LastRunExperimentPath, new FastSerializationLog()))
						{
							// A failed load or an exception leaves the field null, which sends
							// control to NewEmptyExperimentFile below.
							_lastRunExperiment = null;
						}
					}
					catch
					{
						_lastRunExperiment = null;
					}
				}

				if (_lastRunExperiment != null)
				{
					ResultsDoc clone = _resultsManager.CloneAsNewExperiment(_lastRunExperiment);
					if (Documents.AllowOnlyOneNotRunExperiment(clone, noUserPrompt))
					{
						Instance.NotifyNoDialog(NotificationLevel.Information, 10130, Properties.Resources.NotifyNewDocCreatedUsingLast, null, false);
						ConnectActiveGeometry(clone);
						CompleteNewResultsDocumentCreate(clone);
					}
				}
				else
				{
					NewEmptyExperimentFile();
				}
			}
		}

		public ResultsDoc NewOverlayDoc()
		{
			// The overlay gets a unique display name but is not added to the app or displayed
			// here.
			ResultsDoc overlay = new ResultsDoc(ResultsDocType.Overlay);
			overlay.FileName = ResultsManager.GetUniqueDisplayFileName(Properties.Resources.NewOverlayFilename);
			return overlay;
		}

		#endregion

		#region Command State

		public void CheckAllVisibleButtons(object collectionToCheck)
		{
			// Null or any other collection type is ignored; with CheckRibbonWidget this recursion
			// walks the whole widget tree.
			if (collectionToCheck != null)
			{
				if (collectionToCheck is Divelements.SandRibbon.WidgetCollection)
				{
					foreach (Divelements.SandRibbon.WidgetBase widget in collectionToCheck as Divelements.SandRibbon.WidgetCollection)
						CheckRibbonWidget(widget);
				}
				else if (collectionToCheck is ToolStripItemCollection)
				{
					foreach (ToolStripItem item in collectionToCheck as ToolStripItemCollection)
						CheckToolStripItem(item);
				}
			}
		}

		private void CheckRibbonWidget(Divelements.SandRibbon.WidgetBase widget)
		{
			// A shortcut is replaced by its target, so its target gets the checks and the
			// recursion below.
			if (widget is Divelements.SandRibbon.Shortcut)
				widget = (widget as Divelements.SandRibbon.Shortcut).Target;

			if (widget != null && widget.Tag != null)
			{
				Divelements.SandRibbon.Button button = widget as Divelements.SandRibbon.Button;
				Divelements.SandRibbon.Menu buttonMenu = null;
				// Only a drop-down button whose first popup item is a non-empty Menu is enabled
				// from its children, e.g. a button whose menu holds one enabled but hidden item
				// ends disabled.
				if (button != null && button.DropDownStyle != Divelements.SandRibbon.DropDownStyle.None && button.PopupWidget != null && button.PopupWidget.Items != null && button.PopupWidget.Items.Count != 0)
					buttonMenu = button.PopupWidget.Items[0] as Divelements.SandRibbon.Menu;

				if (buttonMenu != null && buttonMenu.Items != null && buttonMenu.Items.Count > 0)
				{
					Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(widget));
					bool anyEnabled = false;
					foreach (Divelements.SandRibbon.WidgetBase item in buttonMenu.Items)
					{
						// Before the app is initialised anyEnabled is reset on each item, so the
						// parent widget ends disabled.
						if (!Instance.IsInit)
						{
							anyEnabled = false;
						}
						else
						{
							Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(item));
							if (item.Enabled && item.Visible)
								anyEnabled = true;
						}
					}
					widget.Enabled = anyEnabled;
				}
				else
				{
					Divelements.SandRibbon.MenuItem menuItem = widget as Divelements.SandRibbon.MenuItem;
					Divelements.SandRibbon.Menu subMenu = null;
					if (menuItem != null && menuItem.Items != null && menuItem.Items.Count > 0)
						subMenu = menuItem.Items[0] as Divelements.SandRibbon.Menu;

					// For a menu item with a submenu, visibility is not checked: one enabled child
					// enables the parent.
					if (subMenu != null && subMenu.Items != null && subMenu.Items.Count > 0)
					{
						bool anyEnabled = false;
						foreach (Divelements.SandRibbon.WidgetBase item in subMenu.Items)
						{
							if (!Instance.IsInit)
							{
								anyEnabled = false;
							}
							else
							{
								Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(item));
								if (item.Enabled)
									anyEnabled = true;
							}
						}
						widget.Enabled = anyEnabled;
					}
					else if (!(widget is Divelements.SandRibbon.RibbonChunk))
					{
						if (Instance.IsInit)
							Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(widget));
						else
							widget.Enabled = false;
					}
					else if (Instance.IsInit)
					{
						Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(widget));
					}
				}
			}

			// These recursions run whether or not the widget has a tag, so untagged containers
			// still have their children checked.
			Divelements.SandRibbon.ParentWidgetBase parentWidget = widget as Divelements.SandRibbon.ParentWidgetBase;
			if (parentWidget != null)
				CheckAllVisibleButtons(parentWidget.Items);

			Divelements.SandRibbon.Button popupButton = widget as Divelements.SandRibbon.Button;
			if (popupButton != null && popupButton.PopupWidget != null)
				CheckAllVisibleButtons(popupButton.PopupWidget.Items);

			Divelements.SandRibbon.MenuItem parentMenuItem = widget as Divelements.SandRibbon.MenuItem;
			if (parentMenuItem != null && parentMenuItem.Items != null)
				CheckAllVisibleButtons(parentMenuItem.Items);

			Divelements.SandRibbon.RibbonGallery gallery = widget as Divelements.SandRibbon.RibbonGallery;
			if (gallery != null && gallery.PopupWidget != null)
				CheckAllVisibleButtons(gallery.PopupWidget.Items);
		}

		public void CheckToolStripItem(ToolStripItem item)
		{
			// A ToolStripMenuItem is also a ToolStripDropDownItem, so it must be tested first to
			// reach CheckDropDownList; other drop-down items are tweaked and then their children
			// checked.
			if (item != null)
			{
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null)
				{
					CheckDropDownList(menuItem);
				}
				else
				{
					ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
					if (dropDownItem != null)
					{
						TweakMenuItem(new MenuItemWrapper(dropDownItem));
						CheckToolStripDropDownItem(dropDownItem);
					}
					else if (item.Tag != null && !(item is ToolStripComboBox))
					{
						TweakMenuItem(new MenuItemWrapper(item));
					}
				}
			}
		}

		#endregion

	}
}
