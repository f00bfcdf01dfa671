using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	/// Special DHR AR geometry handling.
	/// </summary>
	// ReSharper disable once CheckNamespace
	internal class ArGeometryManager : GeometryManager, IArGeometryManager
	{
		public const int GeometrySelectFlagSmartSwapNoInformConstant = 512;

		/// <summary>
		/// Geometry select flag for a REST API geometry selection.
		/// </summary>
		public const int GeometrySelectFlagRestApiConstant = 4096;

		/// <summary>
		/// Geometry manager name key.
		/// </summary>
		public const string ArGeometryManagerKey = @"ArGeometryManager";

		/// <summary>
		/// Geometry select flag for SmartSwap inform and flag set.
		/// </summary>
		private const int GeometrySelectFlagSmartSwap = 256;

		/// <summary>
		/// This shares the value 4096 with GeometrySelectFlagRestApiConstant, so a REST API
		/// selection both marks IsRestApiGeometrySelection and skips the mapping prompt in
		/// OnGeometryDocSelected.
		/// </summary>
		private const int GeometrySelectAutoPilot = 4096;

		/// <summary>
		/// These are static, so they are shared by every instance. They merge overlapping DHR data
		/// sends into one running send loop.
		/// </summary>
		private static bool _sendDhrGeometryDataRequired;
		/// <summary>
		/// This is true only while SendDhrGeometryData is inside its send loop. A call that arrives
		/// meanwhile only sets _sendDhrGeometryDataRequired.
		/// </summary>
		private static bool _sendingDhrGeometryData;

		/// <summary>
		/// These are the raw flags of the most recent SelectGeometryDoc call. Error reporting in
		/// the background send paths reads them later.
		/// </summary>
		private int _lastGeometrySelectFlags;

		/// <summary>
		/// Indicates that the last geometry select orginated from a REST API SetActive geometry request,
		/// so all geometry send errors should be suppressed (operator talks to the instrument via the REST API,
		/// not the TRIOS UI, and should not see TRIOS error dialogs that the instrument may immediately correct).
		/// </summary>
		private bool IsRestApiGeometrySelection
		{
			// A combined flag value still counts as a REST API selection as long as it contains
			// the 4096 bit.
			get { return (_lastGeometrySelectFlags & GeometrySelectAutoPilot) != 0; }
		}

		#region Designer Generated Code

		private System.Windows.Forms.ContextMenuStrip contextMenuStripGeometryList;
		private System.Windows.Forms.ToolStripMenuItem smartSwapEnabledToolStripMenuItem;
		private System.ComponentModel.IContainer components = null;

		#endregion Designer Generated Code

		/// <summary>
		/// Creates a new instance of the <see cref="ArGeometryManager"/> class.
		/// </summary>
		public ArGeometryManager()
		{
			// NaN means no gap has been sent yet, so the first DHR data send is never skipped as
			// unchanged.
			GapValueSentToGeometry = double.NaN;
			InitializeRecentList(LocalGeometryManagerKey);
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ArGeometryManager"/> class.
		/// </summary>
		public ArGeometryManager(SmartSwapHandlerBase smartSwapHandler, ArInstrument instrument)
		{
			// The event subscriptions below are made only when the instrument is online at
			// construction. Handlers for a gap or temperature subsystem that is absent are never
			// attached.
			components = null;

			CheckParameter.ForNull(smartSwapHandler, null);
			SmartSwapHandler = smartSwapHandler;
			smartSwapHandler.SmartSwapChanged += SmartSwapChanged;

			GapValueSentToGeometry = double.NaN;

			InitializeRecentList(LocalGeometryManagerKey);
			InitializeComponent();

			if (instrument.IsOnline)
			{
				if (instrument.GapControlInternal != null)
				{
					instrument.GapControl.GapMovingStateChanged += GapControlGapMovingStateChanged;
				}

				if (instrument.TemperatureControlInternal != null)
				{
					instrument.TemperatureControl.TemperatureSystemChanged += TemperatureControl_TemperatureSystemChanged;
				}

				if (MainApp.App is IKeyedOptionsApp kApp)
				{
					kApp.KeyedOptionsChanged += OnKeyedOptionsChanged;
				}
			}


			// A default parallel plate is created only when the list is empty, SmartSwap is off
			// and a user geometry directory is set. Without that directory there is nowhere to
			// save the file.
			if (Count == 0 &&
				!instrument.SmartSwapHandler.SmartSwapEnabled &&
			    !string.IsNullOrEmpty(UserGeometryDirectory))
			{
				// no geometries yet and SmartSwap is off: create a default parallel plate.
				var factory = new GeometryArFactory(false);
				if (factory.Create(GeometryType.ParallelPlate) is ArParallelPlate pp)
				{
					// Instrument defaults are applied before the default name and notes are built,
					// so those can reflect the defaulted values.
					instrument.SetGeometryDefaults(pp);
					var variablesHandler = ApplicationHelper.VariablesHandler;
					pp.Name = pp.GetDefaultName(variablesHandler, variablesHandler.VariablePreferences);
					pp.Notes = pp.GetDefaultNotes(variablesHandler, variablesHandler.VariablePreferences);
					var doc = new GeometryDoc
					          {
						          Geometry = pp,
						          InstrumentType = instrument.InstrumentType,
					          };
					// The document is saved before it is added and selected, so the list entry
					// refers to a file that exists.
					doc.SaveAs(doc.NewFileName(UserGeometryDirectory));
					AddGeometry(doc);
					SelectGeometry(pp);
				}
			}
		}

		/// <summary>
		/// Gets the geometry select flag SmartSwap flag without informing
		/// </summary>
		public static int GeometrySelectFlagSmartSwapNoInform
		{
			get { return GeometrySelectFlagSmartSwapNoInformConstant; }
		}

		#region IArGeometryManager Members

		/// <summary>
		/// Gets a value indicating whether this geometry manager allows normal force control.
		/// </summary>
		/// <value>
		/// <c>true</c> if this geometry manager allows normal force control; otherwise, <c>false</c>.
		/// </value>
		public bool AllowControlNormalForce
		{
			get 
			{
				var calibration = SelectedGeometry as IArGeometryCalibration;
				return calibration != null && calibration.AllowControlNormalForce;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance supports SmartSwap.
		/// </summary>
		public bool SupportsSmartSwap
		{
			get { return SmartSwapHandler.SupportsSmartSwap; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [smart swap enabled].
		/// </summary>
		public bool SmartSwapEnabled
		{
			get { return SmartSwapHandler.SmartSwapEnabled; }
			set { SmartSwapHandler.SmartSwapEnabled = value; }
		}

		/// <summary>
		/// Gets the local geometry manager key.
		/// </summary>
		public string LocalGeometryManagerKey
		{
			// The key depends on the active instrument type, so each instrument type keeps its own
			// recent-geometry list.
			get { return string.Concat(ArApplicationHelper.ActiveInstrument.InstrumentType.ToString(), "GeometryManager"); }
		}

		#endregion IArGeometryManager Members

		/// <summary>
		/// Gets a value indicating whether [supports calibration].
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports calibration]; otherwise, <c>false</c>.
		/// </value>
		protected override bool CalibrationTabSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether geometries can be chosen / changed.
		/// </summary>
		protected override bool CanSelectGeometry
		{
			get
			{
				// With a communications link and SmartSwap on, the instrument decides the
				// geometry, so manual selection is blocked. Without a link the base rule applies.
				if (SmartSwapHandler.Instrument.Comms != null)
					return !SmartSwapHandler.SmartSwapEnabled;
				return base.CanSelectGeometry;
			}
		}

		/// <summary>
		/// Gets the prompt to select or create a geometry.
		/// </summary>
		/// <value>
		/// The prompt to select or create a geometry.
		/// </value>
		public override string PromptSelectOrCreateGeometry
		{
			// Without a user geometry directory, the prompt asks for that directory first, because
			// new geometries could not be saved.
			get { return String.IsNullOrEmpty(UserGeometryDirectory) ? Properties.Resources.PromptSetDcrDirectory : base.PromptSelectOrCreateGeometry; }
		}

		private SmartSwapHandlerBase SmartSwapHandler { get; set; }

		/// <summary>
		/// Gets the Gap value that was send to the geometry during select geometry.
		/// </summary>
		/// <value>
		/// The gap value set to geometry.
		/// </value>
		private double GapValueSentToGeometry { get; set; }

		/// <summary>
		/// Gets a value indicating whether the instrument is online.
		/// </summary>
		/// <value>
		/// <c>true</c> if the instrument is online; otherwise, <c>false</c>.
		/// </value>
		private bool IsInstrumentOnline
		{
			get
			{
				ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
				return instrument != null && instrument.IsOnline;
			}
		}

		/// <summary>
		/// Gets or sets the scalars OnIdleTickSendGapValues wants to send.
		/// </summary>
		private List<Guid> ScalarsChangedWaitingToSend { get; set; }

		/// <summary>
		/// Gets or sets whether OnIdleTickSendGapValues wants to send the mapping.
		/// </summary>
		private bool DoSendMapping { get; set; }

		/// <summary>
		/// Gets or sets whether we are in a calls to OnSelectedGeometryChanged.
		/// </summary>
		private bool InSelectedGeometryChanged { get; set; }

		/// <summary>
		/// Prompts the user for mapping when needed.
		/// </summary>
		/// <param name="overriddenTitleString">The title to use instead of the default one, or empty.</param>
		public static void PromptMapping(string overriddenTitleString)
		{
			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
			if (instrument != null && instrument.IsOnline)
			{
				bool bendingGeometry = GeometryArHelper.IsBendingGeometry(instrument.CurrentGeometry);
				// Bending geometries always prompt, whatever the mapping preference. Other
				// geometries follow GetDoPromptMapping.
				if (bendingGeometry || GetDoPromptMapping(instrument))
				{
					string titleString;
					if (String.IsNullOrEmpty(overriddenTitleString))
					{
						titleString = instrument.IsDhrInstrument ? Properties.Resources.DHRInstrumentGeometryTitle : Properties.Resources.InstrumentGeometryTitle;
					}
					else
					{
						titleString = overriddenTitleString;
					}

					var automation = MainApp.App as IAppAutomation;
					// The prompt is shown only when the app supports automation and is not
					// currently automated. An app that is not IAppAutomation never prompts.
					if (automation is not null && !automation.IsAutomated)
					{
						if (instrument.UserInterfaceHandler.ShowPromptMapForm(titleString))
						{
							// Bending geometries get axial mapping; all others get rotational
							// mapping.
							if (bendingGeometry)
							{
								instrument.ShowAxialMapping();
							}
							else
							{
								instrument.ShowRotationalMapping();
							}
						}
					}
				}
			}
		}

		public override void SelectGeometryDoc(IGeometryDoc document, int flags)
		{
			_lastGeometrySelectFlags = flags;

			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;

			if (instrument is not null && instrument.IsOnline)
			{
				// Flags of 0 mark a user-interface selection. These are ignored while online with
				// SmartSwap on, because the instrument reports the fitted geometry itself.
				if (flags == 0 && SmartSwapHandler.SmartSwapEnabled)
				{
					// no user interface geometry selections with smartswap.
					return;
				}
			}

			// A null document means nothing is available to select. A default parallel plate is
			// saved into the user directory and added before selection goes on.
			if (document == null)
			{
				// no user, and smart swap is off, so create one.
				var factory = new GeometryArFactory(false);
				if (factory.Create(GeometryType.ParallelPlate) is ArParallelPlate ap)
				{
					var variablesHandler = ApplicationHelper.VariablesHandler;
					ap.Name = ap.GetDefaultName(variablesHandler, variablesHandler.VariablePreferences);
					ap.Notes = ap.GetDefaultNotes(variablesHandler, variablesHandler.VariablePreferences);
					document = new GeometryDoc
					           {
						           Geometry = ap,
						           InstrumentType = instrument.InstrumentType
					           };
					document.SaveAs(document.NewFileName(UserGeometryDirectory));
					AddGeometry(document);
				}
			}
			// The base selection runs first. The dialog and mapping prompt in
			// OnGeometryDocSelected then see the new selection.
			base.SelectGeometryDoc(document, flags);

			// OnGeometryDocSelected shows dialogs, so it is posted to the control's thread when
			// called from elsewhere. With BeginInvoke, this method returns before the dialogs
			// appear.
			if (InvokeRequired)
				BeginInvoke(new SelectGeometryDocDelegate(OnGeometryDocSelected), document, flags);
			else
				OnGeometryDocSelected(document, flags);
		}

		/// <summary>
		/// Called when [geometry document selected].
		/// </summary>
		/// <param name="document">The document.</param>
		/// <param name="flags">The flags.</param>
		public void OnGeometryDocSelected(IGeometryDoc document, int flags)
		{
			// This is an exact comparison. A SmartSwap flag combined with any other bit does not
			// show the loaded dialog.
			if (flags == GeometrySelectFlagSmartSwap)
			{
				// got a smart swap item, show the information dialog...
				using var loadedForm = DialogWrapper.CreateFromForm(new SmartSwapGeometryLoadedForm());
				loadedForm.ShowDialog(MainApp.App.MainForm, frm => { frm.GeometryName = document.Geometry.Name; }, () => DialogResult.OK);
			}
			// Automated and REST API selections, which carry bit 4096, skip the mapping prompt.
			if ((flags & GeometrySelectAutoPilot) == 0)      
				PromptMapping(string.Empty);
		}

		/// <summary>
		/// Tweaks the menu item.
		/// </summary>
		/// <param name="menuItem">The menu item.</param>
		/// <returns>
		/// <c>true</c> if the menu item's status changed; otherwise, <c>false</c>.
		/// </returns>
		public override bool TweakMenuItem(MenuItemWrapper menuItem)
		{
			bool tweakSatisfied = base.TweakMenuItem(menuItem);
			switch (menuItem.MenuCmd)
			{
				case @"RibbonGeometryNew":
				case @"ActivateGeometryFromList":
					// The result is ANDed, so a disable from the base tweak is kept and
					// AllowEnableUi can only disable further.
					menuItem.Enabled &= AllowEnableUi;
					return true;
				case @"GeometryNew":
				case @"ActiveGeometry":
					if (!AllowEnableUi)
					{
						menuItem.Enabled = false;
						return true;
					}
					// GeometryNew is then governed by the user's create permission, which
					// overrides the base result.
					if (menuItem.MenuCmd == @"GeometryNew")
					{
						menuItem.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CanCreateGeometriesSetting);
						tweakSatisfied = true;
					}
					// This check runs after the permission check, so SmartSwap with a link
					// disables both items even for permitted users.
					if (SmartSwapHandler.SmartSwapEnabled && SmartSwapHandler.Instrument.Comms != null)
					{
						menuItem.Enabled = false;
						tweakSatisfied = true;
					}
					break;

				case @"GeometryView":
					if (SmartSwapHandler.SmartSwapEnabled && SmartSwapHandler.Instrument.Comms != null)
					{
						menuItem.Enabled = SmartSwapHandler.CanViewGeometry;
						menuItem.Visible = true;
						tweakSatisfied = true;
					}
					break;

				case @"RibbonGeometryView":
					menuItem.Enabled = TweakRibbonGeometryView(menuItem);
					// The visibility rule here is the exact inverse of RibbonGeometryViewNoList,
					// so exactly one of the two ribbon items is shown.
					menuItem.Visible = !SmartSwapHandler.Instrument.IsOnline || !SmartSwapHandler.SupportsSmartSwap || !SmartSwapHandler.SmartSwapEnabled;
					tweakSatisfied = true;
					break;

				case @"RibbonGeometryViewNoList":
					menuItem.Enabled = TweakRibbonGeometryView(menuItem);
					menuItem.Visible = SmartSwapHandler.Instrument.IsOnline && SmartSwapHandler.SupportsSmartSwap && SmartSwapHandler.SmartSwapEnabled;
					tweakSatisfied = true;
					break;
			}
			return tweakSatisfied;
		}

		/// <summary>
		/// Handles a menu item command.
		/// </summary>
		/// <param name="mi">The menu item wrapper of the command.</param>
		/// <returns>
		/// true if the command was handled, false if the command was unknown.
		/// </returns>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			bool cmdHandled = false;
			switch (mi.MenuCmd)
			{
				case @"SmartSwapEnabled":
					SmartSwapHandler.ToggleSmartSwapEnabled();
					cmdHandled = true;
					break;

				case @"GeometryView":
					// When SmartSwap is off, this case is left unhandled and falls through to the
					// base handler.
					if (SmartSwapHandler.SmartSwapEnabled)
					{
						ViewSmartSwapGeometry();
						cmdHandled = true;
					}
					break;

				case @"RibbonGeometryViewNoList":
					// cmdHandled stays false here, so base.HandleCmd also receives this command
					// after ViewActiveGeometry.
					ViewActiveGeometry();
					break;
			}

			if (!cmdHandled)
			{
					cmdHandled = base.HandleCmd(mi);
			}

			return cmdHandled;
		}

		/// <summary>
		/// Views the current geometry, and opens a particular section.
		/// </summary>
		/// <param name="sectionToOpen">The section to open.</param>
		public void ViewCurrentGeometry(string sectionToOpen)
		{
			GeometryDoc geometryDoc = SelectedGeometryDoc as GeometryDoc;
			if (geometryDoc != null)
			{
				ShowCalibrations();
				geometryDoc.OpenSection(sectionToOpen);
			}
		}

		public void SendGeometrySettings()
		{
			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
			if (instrument != null)
			{
				// Nothing is sent before instrument initialisation completes or while no geometry
				// is selected.
				if (instrument.IsOnline && SelectedGeometry != null && instrument.InitializationComplete)
				{
					// do the send on a new (non-GUI) thread in order to fail faster in the non-responsive instrument case.
					if (!MainApp.App.MainForm.InvokeRequired)
					{
						// Only the UI thread starts a worker, and it joins it at once, so the
						// caller still blocks until the send ends. The worker copies the caller's
						// culture so numbers are formatted the same way.
						var newThread = new Thread(SendGeometrySettingsMethod)
						                {
							                CurrentCulture = Thread.CurrentThread.CurrentCulture,
							                Name = @"AR Send geometry settings"
						                };
						newThread.Start();
						newThread.Join();
					}
					else
					{
						// When not on the UI thread, the send already runs in the background, so
						// it runs inline.
						SendGeometrySettingsMethod();
					}
				}
			}
		}

		/// <summary>
		/// Sends whether the bearing friction correction is enabled for the selected geometry.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>A <see cref="ActualCommsError"/> object for the result.</returns>
		public ActualCommsError SendBearingFrictionCorrectionEnabled(CommsRequestFlags flags)
		{
			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
			if (instrument != null && instrument.IsOnline)
			{
				bool correctionEnabled = GeometryArHelper.GetBearingFrictionCorrectionEnabled(SelectedGeometry as RheologyGeometry);
				// The enabled state is sent as the configuration value 1 or 0.
				return instrument.SendNewCnfValue(ConfigurationParameterConstant.BearingFrictionCorrectionEnabled, correctionEnabled ? 1 : 0, flags);
			}

			return ActualCommsError.NoError;
		}

		/// <summary>
		/// Sends the total system inertia.
		/// </summary>
		/// <param name="instrumentInertia">the instrument's inertia.</param>
		/// <param name="geometryInertia">the geometry's inertia.</param>
		/// <param name="flags">The flags.</param>
		/// <returns>
		/// A command response object representing the response to the inertia command, or no error if the instrument is not available.
		/// </returns>
		internal static ActualCommsError SendTotalSystemInertia(double instrumentInertia, double geometryInertia, CommsRequestFlags flags)
		{
			ActualCommsError commandResult = ActualCommsError.NoError;

			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
			if (instrument != null && instrument.IsOnline)
			{
				// The instrument receives one combined inertia, the instrument part plus the
				// geometry part. For example, 1.2e-5 plus 3.0e-6 sends 1.5e-5.
				commandResult = instrument.SendNewPrmValue(ParameterConstant.Inertia, instrumentInertia + geometryInertia, flags);
			}

			return commandResult;
		}

		/// <summary>
		/// Sends the geometry DHR data.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>A <see cref="ActualCommsError"/> object for the result.</returns>
		public ActualCommsError SendDhrGeometryData(CommsRequestFlags flags)
		{
			return SendDhrGeometryData(flags, true);
		}

		/// <summary>
		/// Sends the geometry settings.
		/// </summary>
		/// <param name="doInvalidateZeroPoint"><c>true</c> to invalidate the zero point.</param>
		/// <param name="isFromInitInstrument"><c>true</c> if this method is called from initInstrument, <c>false</c> otherwise.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="includeMapping"><c>true</c> if we should include axial and rotational mapping, otherwise <c>false</c>.</param>
		/// <returns>
		/// A <see cref="ActualCommsError"/> object for the result.
		/// </returns>
		internal ActualCommsError SendGeometrySettings(bool doInvalidateZeroPoint, bool isFromInitInstrument, CommsRequestFlags flags, bool includeMapping)
		{
			var instrument = ArApplicationHelper.ActiveInstrument;
			ActualCommsError commandResult = ActualCommsError.NoError;

			// Background activity is suspended for the whole chain and resumed in finally, so it
			// restarts even if a send throws.
			if (instrument.IsOnline)
			{
				try
				{
					instrument.SuspendBackground(true);
					using (Transaction.On(SelectedGeometry as RheologyGeometry))
					{
						// Each step runs only if every earlier step succeeded. Reordering changes
						// which values reach the instrument after a partial failure.
						commandResult = SendTotalSystemInertia(flags);
						if (commandResult.IsNoError)
						{
							commandResult = SendBearingFriction(flags);
						}

						if (commandResult.IsNoError)
						{
							commandResult = SendBearingFrictionCorrectionEnabled(flags);
						}

						if (doInvalidateZeroPoint && commandResult.IsNoError)
						{
							// The zero point is invalidated only when requested and only after
							// inertia and friction were accepted.
							instrument.GapControlBackground.InvalidateZeroPoint(flags);
						}

						if (commandResult.IsNoError)
						{
							// Geometries without normal force control turn the gap monitor off but
							// keep the current gap value.
							if (!AllowControlNormalForce)
							{
								commandResult = instrument.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.LeaveGapValue);
							}
						}

						if (commandResult.IsNoError)
						{
							commandResult = SendDhrGeometryData(flags, includeMapping);
						}

					}
				}
				finally
				{
					instrument.ResumeBackground();
				}
			}

			// The temperature compensation sends run outside the online block and the
			// suspended-background section. They still require that every earlier step succeeded.
			if (commandResult.IsNoError)
			{
				commandResult = instrument.GapControlBackground.SendGapTemperatureCompensation(flags);
			}

			if (commandResult.IsNoError)
				commandResult = instrument.GapControlBackground.SendGapTemperatureCompensationEnabled(flags);

			
			if (!isFromInitInstrument && commandResult.IsNoError)
			{
				// MAPOFF is sent only outside instrument initialisation, on non-DHR instruments,
				// when the geometry type changed and the old or new type needs mapping only during
				// a run.
				if ((SelectedGeometry.Type != LastActiveGeometryType) && !instrument.IsDhrInstrument && (instrument.GetGeometryOnlyRequiresMapDuringRun(SelectedGeometry.Type) || instrument.GetGeometryOnlyRequiresMapDuringRun(LastActiveGeometryType)))
				{
					instrument.SendCommsRequest(@"MAPOFF", CommsRequestFlags.None);
				}
			}

			return commandResult;
		}

		/// <summary>
		/// Make list of gap values changed.
		/// </summary>
		/// <param name="scalarsChanged">the list of scalars that were changed.</param>
		/// <param name="includeMapping"><c>true</c> to include mapping; otherwise <c>false</c>.</param>
		internal void SendGeometryValues(List<Guid> scalarsChanged, bool includeMapping)
		{
			ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
			if (instrument != null)
			{
				if (instrument.IsOnline)
				{
					// fix of DHR defect 965: the call to SendGeometryValues is turned into an asynchronous event.
					// Since the geometry data is already updated, we can not simply push the parameters of the change on another thread
					// (I suppose we could, but, hey...). The only difference is that we now know what has changed.
					if (!MainApp.App.MainForm.InvokeRequired)
					{
						// This worker is not joined, so the caller returns before the values are
						// sent. The list is handed to the thread inside
						// SendGeometryValuesParameters.
						var newThread = new Thread(SendGeometryValuesMethod) { Name = @"AR Send geometry values (list)" };
						newThread.Start(new SendGeometryValuesParameters(scalarsChanged, includeMapping));
					}
					else
					{
						SendGeometryValuesMethod(new SendGeometryValuesParameters(scalarsChanged, includeMapping));
					}
				}
			}
		}

		/// <summary>
		/// Sends the total system inertia.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>A <see cref="ActualCommsError"/> object for the result.</returns>
		internal ActualCommsError SendTotalSystemInertia(CommsRequestFlags flags)
		{
			ActualCommsError commandResult = ActualCommsError.NoError;

			RheologyGeometry geometry = SelectedGeometry as RheologyGeometry;
			// Nothing is sent when offline or when the selection is not a RheologyGeometry, and
			// the result is then NoError.
			if (IsInstrumentOnline && geometry != null)
			{
				commandResult = SendTotalSystemInertia(ArApplicationHelper.ActiveInstrument.InstrumentInertia, geometry.Inertia, flags);
			}
			return commandResult;
		}

		/// <summary>
		/// Sends the selected geometry's bearing friction.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <returns>A <see cref="ActualCommsError"/> object for the result.</returns>
		internal ActualCommsError SendBearingFriction(CommsRequestFlags flags)
		{
			ActualCommsError commandResult = ActualCommsError.NoError;
			if (IsInstrumentOnline)
			{
				double bearingFriction = GeometryArHelper.GetBearingFriction(SelectedGeometry as RheologyGeometry);
				commandResult = ArApplicationHelper.ActiveInstrument.SendNewPrmValue(ParameterConstant.BearingFriction, bearingFriction, CommsRequestFlags.LastInBatch);
			}
			return commandResult;
		}

		/// <summary>
		/// Sends the DHR geometry data.
		/// </summary>
		/// <param name="flags">The flags.</param>
		/// <param name="includeMapping">Should we update mapping.</param>
		/// <returns>A <see cref="ActualCommsError"/> object for the result.</returns>
		internal ActualCommsError SendDhrGeometryData(CommsRequestFlags flags, bool includeMapping)
		{
			ActualCommsError commandResult = ActualCommsError.NoError;
			if (IsInstrumentOnline)
			{
				var instrument = ArApplicationHelper.ActiveInstrument;
				var geometry = SelectedGeometry as IDhrGeometry;
				// This reports a failed cast, but the null check that follows still guards the
				// send.
				CheckParameter.ForAsFailure(geometry, @"SelectedGeometry as IDhrGeometry");
				if (geometry is not null)
				{
					var comms = new DhrGeometryCommsRequest(instrument);

					double gap = instrument.InstrumentGap;

					// try to recognize calls that can be skipped
					if (comms.IsCommsSupported && (!includeMapping && !double.IsNaN(GapValueSentToGeometry) && !double.IsNaN(gap) && Math.Abs(GapValueSentToGeometry - gap) <= 0.00000001) == false)
					{
						// we are currently attempting to send, then we need to resend at the end... this manages consolidation of multiple requests.
						if (_sendingDhrGeometryData)
						{
							_sendDhrGeometryDataRequired = true;
						}
						else
						{
							_sendingDhrGeometryData = true;
							// When mapping is included and the instrument maps only during runs,
							// mapping is switched off first. The loop is entered only if that
							// succeeds.
							if (instrument.GeometryOnlyRequiresMapDuringRun & includeMapping)
								commandResult = instrument.SendCommsRequest(@"MAPOFF", CommsRequestFlags.None);
							if (commandResult.IsNoError)
							{
								do
								{
									// The flag is cleared before sending, so a request that
									// arrives during this pass triggers another pass.
									_sendDhrGeometryDataRequired = false;
									// The gap is recorded before the send, so a later
									// unchanged-gap call is skipped even if this send fails.
									GapValueSentToGeometry = gap;
									// This clears _sendingDhrGeometryData on every pass. A request
									// arriving after that point starts its own send instead of
									// setting the resend flag.
									instrument.SuspendBackground(false);
									try
									{
										if (geometry.DhrData is not null)
										{
											comms.DhrData = new DhrGeometryData(geometry.DhrData, includeMapping);
										}

										//  we do not want the mapping to be cleared each time we apply parameters to an instrument geometry
										//  so the flag will be now added when dealing with DHR geometries.
										bool hasMappingData = false;
										if (geometry.DhrData != null)
										{
											hasMappingData = comms.DhrData.HasMappingData;
										}

										// The old mapping table is cleared only when mapping is
										// being sent and the geometry carries no mapping of its
										// own. This keeps mapping from being wiped on every
										// parameter change.
										if (!hasMappingData & includeMapping)
											commandResult = RotationalMappingHandler.ClearMappingTable(instrument, flags);

										//  Doing full comms now.
										if (commandResult.IsNoError)
										{
											comms.Geometry = SelectedGeometry as RheologyGeometry; // Validated by process
											commandResult = comms.WriteGeometryData();
										}

										if (commandResult.IsNoError)
										{
											if (comms.ReplyCount > 0)
											{
												// A first reply of "1" means the instrument refused
												// the geometry data, and it is turned into an error.
												if (comms.GetReply(0) == "1")
												{
													commandResult = new ActualCommsError(ArCommsErrorCode.SendGeometryValueRejectedByLogic,
													                                     Properties.Resources.FailedWriteGeometryData,
													                                     comms.Command);
												}
												else
												{
													// When the geometry supplied its own mapping, it is
													// recorded as the last mapped geometry.
													if (hasMappingData)
													{
														// a new geometry; rotational map it!
														instrument.RotationalMappingStateHandler.LastMappingGeometry = SelectedGeometry.Name;
													}
												}
											}
										}

										// After a send with mapping, mapping is switched off again
										// unless a run is in progress. This result replaces any
										// earlier one, including a rejection.
										if (instrument.GeometryOnlyRequiresMapDuringRun && includeMapping && !instrument.IsRunning)
											commandResult = instrument.SendCommsRequest(@"MAPOFF", CommsRequestFlags.None);

									}
									finally
									{
										instrument.ResumeBackground();
										_sendingDhrGeometryData = false;
									}
								} while (_sendDhrGeometryDataRequired);
							}
						}
					}
				}
			}

			return commandResult;
		}

		/// <summary>
		/// Gets the context menu strip, adding the SmartSwap items when SmartSwap is supported.
		/// </summary>
		protected override ContextMenuStrip GetContextMenuStrip()
		{
			if (SmartSwapHandler.SupportsSmartSwap)
			{
				// The combined menu is owned by components, so it is disposed with this control.
				var menu = new ContextMenuStrip(components);
				AppendToolStripMenuItems(base.GetContextMenuStrip(), menu);
				AppendToolStripMenuItems(contextMenuStripGeometryList, menu);
				return menu;
			}
			return base.GetContextMenuStrip();
		}

		/// <summary>
		/// Called when [selected geometry changed].
		/// </summary>
		protected override void OnSelectedGeometryChanged()
		{
			// This flag stops delayed sends being queued from content changes raised during
			// selection. SendGeometrySettings already sends everything for the new geometry.
			InSelectedGeometryChanged = true;
			try
			{
				// Pending delayed values belong to the previous geometry, so they are dropped
				// before the selection changes.
				ClearDelayedSend();

				base.OnSelectedGeometryChanged();
				ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
				// Settings are sent only after initialisation and once the instrument has a
				// geometry manager.
				if (IsInstrumentOnline && instrument.GeometryManager is not null && instrument.InitializationComplete)
				{
					SendGeometrySettings();
				}
			}
			finally
			{
				InSelectedGeometryChanged = false;
			}
		}

		/// <summary>
		/// Called when [active geometry scalars changed].
		/// </summary>
		/// <param name="scalarsChanged">The scalars changed.</param>
		protected override void OnActiveGeometryContentsChanged(List<Guid> scalarsChanged)
		{
			base.OnActiveGeometryContentsChanged(scalarsChanged);

			//  For more performance, which gap parameters are sent is selected, 
			//  and there is also a delay before sending gap parameters was added.
			bool sendTempParameters = (scalarsChanged.Contains(RheologyScalarIds.Inertia) ||
			                           scalarsChanged.Contains(RheologyScalarIds.GapTemperatureCompensation) ||
			                           scalarsChanged.Contains(RheologyScalarIds.GapTemperatureCompensationEnabled) ||
			                           scalarsChanged.Contains(RheologyScalarIds.Compliance) ||
			                           scalarsChanged.Contains(ARScalarIds.BearingFriction)) ||
			                           scalarsChanged.Contains(ARScalarIds.BearingFrictionCorrection);
			// Inertia, compensation, compliance and friction changes are sent without mapping.
			// They are queued even when offline, and the send itself checks the online state
			// later.
			if (sendTempParameters)
			{
				SendGeometryValuesAfterDelay(scalarsChanged, false);
			}
			else
			{
				if (IsInstrumentOnline)
				{
					// Gap and constant changes are queued only while online and include mapping.
					bool sendGapParameter = (scalarsChanged.Contains(RheologyScalarIds.StrainConstant) ||
					                         scalarsChanged.Contains(RheologyScalarIds.StressConstant) ||
					                         scalarsChanged.Contains(RheologyScalarIds.LinearStrainConstant) ||
					                         scalarsChanged.Contains(RheologyScalarIds.LinearStressConstant) ||
					                         scalarsChanged.Contains(RheologyScalarIds.Gap) ||
					                         scalarsChanged.Contains(RheologyScalarIds.TrimGap)) ||
					                        scalarsChanged.Contains(RheologyScalarIds.BackoffDistance);
					if (sendGapParameter)
					{
						SendGeometryValuesAfterDelay(scalarsChanged, true);
					}
				}
			}
		}

		/// <summary>
		/// Sends the gap parameters after a delay.
		/// </summary>
		/// <param name="scalarsChanged">The scalars that changed.</param>
		/// <param name="includeMapping"><c>true</c> to include mapping; otherwise <c>false</c>.</param>
		internal void SendGeometryValuesAfterDelay(List<Guid> scalarsChanged, bool includeMapping)
		{
			// Changes raised during OnSelectedGeometryChanged are dropped, because the full
			// settings send covers them.
			if (!InSelectedGeometryChanged)
			{
				lock (LockKey)
				{
					if (ScalarsChangedWaitingToSend != null)
					{
						// The pending list can hold duplicate IDs. The send only tests membership,
						// so duplicates do no harm.
						ScalarsChangedWaitingToSend.AddRange(scalarsChanged);
						if (includeMapping)
						{
							// Mapping once requested stays requested until the batch is sent, even
							// if a later change needs no mapping.
							DoSendMapping = true;
						}
					}
					else
					{
						// The caller's list is kept by reference, and later changes are appended
						// to it.
						ScalarsChangedWaitingToSend = scalarsChanged;
						DoSendMapping = includeMapping;
					}

					// Removing and re-adding the client restarts the one-second wait, so a run of
					// quick edits becomes a single send.
					MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickSendGapValues);
					MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), OnIdleTickSendGapValues);
				}
			}
		}

		/// <summary>
		/// Called when it is time to send the gap values that haven't been sent yet.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnIdleTickSendGapValues(object sender, EventArgs e)
		{
			// The client removes itself, so each queued batch is sent at most once.
			MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickSendGapValues);
			bool sendMapping = false;
			List<Guid> scalarsChanged = null;
			lock (LockKey)
			{
				if (ScalarsChangedWaitingToSend != null)
				{
					sendMapping = DoSendMapping;
					scalarsChanged = ScalarsChangedWaitingToSend;
					// The batch is taken and cleared under the lock, so changes queued after this
					// start a new batch. The nested lock is re-entered by the same thread.
					ClearDelayedSend();
				}
			}

			if (scalarsChanged != null)
			{
				SendGeometryValues(scalarsChanged, sendMapping);
			}
		}

		/// <summary>
		/// Clears the delayed send.
		/// </summary>
		private void ClearDelayedSend()
		{
			lock (LockKey)
			{
				MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickSendGapValues);
				ScalarsChangedWaitingToSend = null;
				DoSendMapping = false;
			}
		}

		/// <summary>
		/// Shows a geometry send error with <see cref="TAMessageBox"/> on the main thread if needed,
		/// and offers to send the geometry settings again.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="failReason">The fail reason.</param>
		protected void ShowErrorThreadSafe(string title, ActualCommsError failReason)
		{
			// Errors from REST API selections or an active REST automation context are only traced
			// and never shown.
			if (IsRestApiGeometrySelection || RestApiAutomatedContext.IsActive)
			{
				// REST API geometry sends suppress the user-facing error dialog; the error is traced instead.
				Trace.WriteLine("REST geometry send error suppressed: " + title + " — " + failReason.DisplayText);
			}
			else if (MainApp.App.InvokeRequiredForUI)
			{
				// The dialog must be shown on the UI thread, so the method re-enters itself there
				// with the same arguments.
				MainApp.App.BeginInvokeForUI(new ShowErrorDelegate(ShowErrorThreadSafe), title, failReason);
			}
			else
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Critical, failReason.ErrorCode, title + "\n" + failReason.DisplayText, null, false);
				var result = TAMessageBox.Show(Properties.Resources.SendGeometryErrorPrompt, title, MessageBoxButtons.YesNo, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Geometries_ARGeometryManager_PromptSendGeometryError(), MessageBoxIcon.Error);
				if (result == DialogResult.Yes)
				{
					// Choosing Yes resends all settings. A further failure shows this prompt
					// again.
					SendGeometrySettings();
				}
			}
		}


		/// <summary>
		/// Determines if new geometries can be created.
		/// </summary>
		/// <returns><c>true</c> if new geometries can be created, otherwise <c>false</c>.</returns>
		public override bool GetCanCreateNewGeometry()
		{
			IInstrument instrument = InstrumentApp.Instrument;
			// An online instrument that is not the master cannot create geometries.
			if (instrument.IsOnline && !instrument.IsMaster)
			{
				return false;
			}

			if (!MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CanCreateGeometriesSetting)
			    || String.IsNullOrEmpty(UserGeometryDirectory))
			{
				return false;
			}

			if (SmartSwapHandler.SmartSwapEnabled && SmartSwapHandler.Instrument.Comms != null)
			{
				return false;
			}

			return base.GetCanCreateNewGeometry();
		}

		/// <summary>
		/// Gets a value indicating whether to prompt for mapping.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <returns>
		/// <c>true</c> if prompt needed for mapping, otherwise <c>false</c>.
		/// </returns>
		private static bool GetDoPromptMapping(ArInstrument instrument)
		{
			bool doPromptMapping = true;
			// The prompt is suppressed when the preference is off, when the geometry disallows
			// rotational mapping, or when its DHR data already holds mapping. Otherwise it
			// defaults to prompting.
			if (instrument.RotationalMappingStateHandler.DoPromptMapping)
			{
				IArGeometryCalibration geometry = instrument.CurrentGeometry as IArGeometryCalibration;
				if (geometry != null)
				{
					doPromptMapping = geometry.AllowRotationalMapping;
				}

				if (doPromptMapping)
				{
					IDhrGeometry dhrGeometry = instrument.CurrentGeometry as IDhrGeometry;
					if (dhrGeometry != null)
					{
						if (dhrGeometry.HasDhrData)
						{
							doPromptMapping = !dhrGeometry.DhrData.HasMappingData;
						}
					}
				}
			}
			else
			{
				// User set preferences to no mapping prompt.
				doPromptMapping = false;
			}

			return doPromptMapping;
		}

		/// <summary>
		/// Views the SmartSwap geometry.
		/// </summary>
		private void ViewSmartSwapGeometry()
		{
			GeometryDoc geometry = SelectedGeometryDoc as GeometryDoc;
			if (geometry != null)
			{
				ViewGeometry(geometry);
			}
		}

		/// <summary>
		/// Sends the geometry settings and reports any failure.
		/// </summary>
		private void SendGeometrySettingsMethod()
		{
			try
			{
				// This is a full send with mapping and without zero-point invalidation. Exceptions
				// are caught below, so the worker thread never ends with an unhandled exception.
				ActualCommsError failReason = SendGeometrySettings(false, false, CommsRequestFlags.None, true);
				if (!failReason.IsNoError)
				{
					ShowErrorThreadSafe(Properties.Resources.SendGeometryTitle, failReason);
				}
			}
			catch (Exception comex)
			{
				// Exceptions are shown only for user-driven selections. Automated and REST API
				// paths drop them.
				if (!IsRestApiGeometrySelection && !RestApiAutomatedContext.IsActive)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Critical, 35218, Properties.Resources.SendGeometrySettingsFailed, comex, true, false);
				}
			}
		}

		/// <summary>
		/// Sends the gap values to the instrument. The data is sent on a worker thread.
		/// </summary>
		/// <param name="parameter">the scalars to send</param>
		private void SendGeometryValuesMethod(object parameter)
		{
			try
			{
				if (!IsInstrumentOnline)
				{
					return;
				}

				var instrument = ArApplicationHelper.ActiveInstrument;

				var whatToSend = parameter as SendGeometryValuesParameters;

				// This reports a null argument but does not stop execution. The following null
				// check still guards the send.
				CheckParameter.ForNull(whatToSend, "whatToSend");

				if (whatToSend != null)
				{
					var scalarIds = whatToSend.ScalarIds;
					CheckParameter.ForNull(scalarIds, @"scalar list");

					var geometry = SelectedGeometry as RheologyGeometry; // Validated by process
					if (scalarIds != null && geometry != null)
					{
						ActualCommsError failReason = ActualCommsError.NoError;
						try
						{
							// Background activity stays suspended through all the sends and the
							// error report, and is resumed in finally.
							instrument.SuspendBackground(true);

							using (Transaction.On(geometry))
							{
								// these can be sent individually.
								if (scalarIds.Contains(RheologyScalarIds.Inertia))
								{
									failReason = SendTotalSystemInertia(CommsRequestFlags.None);
								}

								if (failReason.IsNoError && scalarIds.Contains(ARScalarIds.BearingFriction))
								{
									failReason = SendBearingFriction(CommsRequestFlags.None);
								}

								if (failReason.IsNoError && scalarIds.Contains(ARScalarIds.BearingFrictionCorrection))
								{
									failReason = SendBearingFrictionCorrectionEnabled(CommsRequestFlags.None);
								}

								if (failReason.IsNoError && scalarIds.Contains(RheologyScalarIds.GapTemperatureCompensation))
								{
									failReason = instrument.GapControlBackground.SendGapTemperatureCompensation(CommsRequestFlags.None);
								}

								if (failReason.IsNoError && scalarIds.Contains(RheologyScalarIds.GapTemperatureCompensationEnabled))
								{
									failReason = instrument.GapControlBackground.SendGapTemperatureCompensationEnabled(CommsRequestFlags.None);
								}

								// These should get sent together.
								bool sendGapParameter = (scalarIds.Contains(RheologyScalarIds.StrainConstant) ||
								                         scalarIds.Contains(RheologyScalarIds.StressConstant) ||
								                         scalarIds.Contains(RheologyScalarIds.LinearStrainConstant) ||
								                         scalarIds.Contains(RheologyScalarIds.LinearStressConstant) ||
								                         scalarIds.Contains(RheologyScalarIds.Gap) ||
								                         scalarIds.Contains(RheologyScalarIds.TrimGap) ||
														 scalarIds.Contains(RheologyScalarIds.ControlGapState)) ||
								                        scalarIds.Contains(RheologyScalarIds.BackoffDistance);

								if (failReason.IsNoError && sendGapParameter)
								{
									failReason = SendDhrGeometryData(CommsRequestFlags.None, whatToSend.IncludeMapping);
								}

							}

							// show any failure of the send to the user
							if (!failReason.IsNoError)
								ShowErrorThreadSafe(Properties.Resources.SendGeometryTitle, failReason);
						}
						finally
						{
							instrument.ResumeBackground();
						}
					}
				}
			}
			catch (Exception comex)
			{
				if (!IsRestApiGeometrySelection && !RestApiAutomatedContext.IsActive)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Critical, 35219, Properties.Resources.SendGeometryValuesFailed, comex, true, false);
				}

			}
		}

		/// <summary>
		/// Handles the GapMovingStateChanged event of the GapControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="GapMovingStateChangedEventArgs"/> instance containing the event data.</param>
		private void GapControlGapMovingStateChanged(object sender, GapMovingStateChangedEventArgs e)
		{
			if (IsInstrumentOnline)
			{
				ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
				if (instrument.IsDhrInstrument)
				{
					if (instrument.GapControl != null)
					{
						// When the DHR gap stops moving, the DHR geometry data is sent without
						// mapping through the ControlGapState path.
						if (e.GapMovingState == HeadMovingState.None)
						{
							SendGeometryValues(new List<Guid> { RheologyScalarIds.ControlGapState }, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles the TemperatureSystemChanged event of the TemperatureControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TemperatureSystemChangedEventArgs"/> instance containing the event data.</param>
		private void TemperatureControl_TemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e)
		{
			if (IsInstrumentOnline)
			{
				ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
				if (instrument.GapControlInternal != null)
				{
					// A temperature system change can alter gap compensation, so the compensation
					// value is sent again.
					instrument.GapControlInternal.SendGapTemperatureCompensation(CommsRequestFlags.None);
				}
			}
		}

		/// <summary>
		/// Handles the SmartSwapChanged event of the SmartSwap control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SmartSwapEventArgs"/> instance containing the event data.</param>
		void SmartSwapChanged(object sender, SmartSwapEventArgs e)
		{
		}

		/// <summary>
		/// Creates the geometry parameters helper.
		/// </summary>
		/// <returns>
		/// An <see cref="IGeometryParametersHelperBase"/> object.
		/// </returns>
		protected override IGeometryParametersHelperBase CreateParametersHelper()
		{
			return new ArGeometryParametersHelper();
		}

		/// <summary>
		/// Selects the last geometry.
		/// </summary>
		protected override void SelectLastGeometry()
		{
			long serialNumber;
			// With SmartSwap on and a numeric serial number, a geometry matching the serial
			// becomes the last geometry. With no match, the handler creates one and the base
			// selection is skipped.
			if (SmartSwapHandler.SmartSwapEnabled && long.TryParse(SmartSwapHandler.SerialNumberText, out serialNumber))
			{
				var geometries = FindGeometries(serialNumber);
				if (geometries.Length > 0)
				{
					MainApp.App.Prefs.SetUserSetting(GeometryManagerKey, @"LastGeometry", geometries[0].FileName);
				}
				else
				{
					SmartSwapHandler.ForceCreateGeometry();
					return;
				}
			}
			base.SelectLastGeometry();
		}

		/// <summary>
		/// Ensures the last selected geometry available.
		/// </summary>
		/// <param name="selectedGeometryFilename">The selected geometry filename.</param>
		protected override void EnsureLastSelectedGeometryAvailable(string selectedGeometryFilename)
		{
			long serialNumber;
			if (SmartSwapHandler.SmartSwapEnabled && long.TryParse(SmartSwapHandler.SerialNumberText, out serialNumber))
			{
				// When no geometry matches the SmartSwap serial, the last selected file is copied
				// into the user directory and added. If the copy or add fails, the list stays
				// unchanged.
				if (selectedGeometryFilename != null && FindGeometries(serialNumber).Count() == 0)
				{
					string newFileName = System.IO.Path.Combine(UserGeometryDirectory, System.IO.Path.GetFileName(selectedGeometryFilename));
					try
					{
						System.IO.File.Copy(selectedGeometryFilename, newFileName);
						AddGeometry(newFileName);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>     
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; 
		/// <c>false</c> to release only unmanaged resources.</param>  
		protected override void Dispose(bool disposing)
		{
			// components owns the designer menus and the combined context menu, so it is disposed
			// here before the base.
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Initializes the component in the same manner as the Microsoft VS designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArGeometryManager));
			this.contextMenuStripGeometryList = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.smartSwapEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripGeometryList.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStripGeometryList
			// 
			this.contextMenuStripGeometryList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smartSwapEnabledToolStripMenuItem});
			this.contextMenuStripGeometryList.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStripGeometryList, "contextMenuStripGeometryList");
			// 
			// smartSwapEnabledToolStripMenuItem
			// 
			this.smartSwapEnabledToolStripMenuItem.Name = "smartSwapEnabledToolStripMenuItem";
			resources.ApplyResources(this.smartSwapEnabledToolStripMenuItem, "smartSwapEnabledToolStripMenuItem");
			this.smartSwapEnabledToolStripMenuItem.Tag = "SmartSwapEnabled";
			// 
			// ArGeometryManager
			// 
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Name = "ArGeometryManager";
			this.contextMenuStripGeometryList.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// The explicit interface members expose base members through IArGeometryManager without
        /// overriding them.
        /// </summary>
        void IArGeometryManager.OnCalibrationStarted(RheologyGeometry geometry) => base.OnCalibrationStarted(geometry);

        void IArGeometryManager.SelectGeometry(IGeometry geometry) => base.SelectGeometry(geometry);

        /// <summary>
        /// Private object for passing parameters to the SendGeometryValuesMethod when using a 
        /// parameterized thread start.
        /// </summary>
        private class SendGeometryValuesParameters
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SendGeometryValuesParameters"/> class.
            /// </summary>
            /// <param name="scalarIds">The scalar ids.</param>
            /// <param name="includeMapping">if set to <c>true</c> [include mapping].</param>
            public SendGeometryValuesParameters(List<Guid> scalarIds, bool includeMapping)
            {
                ScalarIds = scalarIds;
                IncludeMapping = includeMapping;
            }

            /// <summary>
            /// Gets the scalar ids.
            /// </summary>
            /// <value>
            /// The scalar ids.
            /// </value>
            public List<Guid> ScalarIds { get; private set; }

            /// <summary>
            /// Gets a value indicating whether to include mapping.
            /// </summary>
            /// <value>
            /// <c>true</c> if mapping is to be included at the send; otherwise, <c>false</c>.
            /// </value>
            public bool IncludeMapping { get; private set; }
        }

        private delegate void SelectGeometryDocDelegate(IGeometryDoc document, int flags);

        private delegate void ShowErrorDelegate(string title, ActualCommsError failReason);
    }
}
