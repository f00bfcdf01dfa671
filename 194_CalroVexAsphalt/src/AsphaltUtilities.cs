/*
 * Runs the asphalt rheometer's utility operations and offers static helpers for the temperature
 * system, configuration parameters and WinForms UI. The operations are setting temperature,
 * filling or draining the bath, zeroing the gap, start-up, shut-down, moving the head and
 * reprinting an old results file. Action records the chosen type in CurrentType, attaches the
 * instrument's zero gap handler for the multi-step utilities, and starts a worker thread running
 * ActionCurrent. ActionCurrent dispatches on CurrentType, then resets it to Select and raises
 * ActionCompleted. During a zero gap, the handler's GapStateChanged event sets
 * WaitingForHeadMovement, and the UI's Continue or Cancel then resumes or aborts the handler. The
 * nested initializer and reader classes do temperature-system comms on their own thread, which the
 * caller joins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Panels;
using CalroVex.Asphalt.Properties;
using CalroVex.Asphalt.Reports;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc;
using static CalroVex.Misc.CustomControls.DynamicRangerControl;
using CalroVex.Rheology;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.FastTrackResources;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.Asphalt
{
	/// <summary>
	/// AsphaltUtilities does actual interaction with instrument.
	/// </summary>
	public class AsphaltUtilities : ActivityHandlerBase
	{
		#region Fields

		/// <summary>
		/// Backing field for CurrentType. Writes go through the setter so that UtilityTypeChanged
		/// fires, and IsRunning is derived from this value.
		/// </summary>
		private AsphaltUtilityType _currentType;
		/// <summary>
		/// Holds the temperature set point entered on the form. Dispose disposes and nulls it,
		/// after which Temperature reports NaN and SetTemperature sends nothing.
		/// </summary>
		private ScalarHelper _formScalars = new ScalarHelper();
		/// <summary>
		/// Holds an AsphaltUtilityStage value as an int. CurrentPrompt casts it back to choose its
		/// text.
		/// </summary>
		private int _stage;

		/// <summary>
		/// Cached main panel, reused by GetMainPanel until it is disposed.
		/// </summary>
		private UtilitiesPanel _mainPanel;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AsphaltUtilities" /> class.
		/// </summary>
		/// <param name="mainHandler">The main handler.</param>
		public AsphaltUtilities(AsphaltMain mainHandler)
		{
			MainHandler = mainHandler;
			// Registers the set point scalar so that Temperature can later read it with GetDouble.
			FormScalars.AddScalar(AsphaltScalarIds.AsphaltTemperatureSetPoint);
		}

		#endregion //Constructors

		#region Public Methods

		#region External interface methods

		/// <summary>
		/// Returns true when currently executing method
		/// </summary>
		/// <value>True if something is executing, false otherwise</value>
		public override bool IsRunning
		{
			// True from the moment Action sets a non-Select type until ActionCurrent's finally
			// block, or Cancel, puts it back to Select.
			get { return CurrentType != AsphaltUtilityType.Select; }
		}

		/// <summary>
		/// Gets the activity panel.
		/// </summary>
		/// <returns>Activity panel.</returns>
		public override Control GetActivityPanel()
		{
			// Builds a new status panel on every call, unlike GetMainPanel, which caches its
			// panel.
			return new UtilitiesStatusPanel(this);
		}

		/// <summary>
		/// Gets the main panel.
		/// </summary>
		/// <returns>Main panel.</returns>
		public Control GetMainPanel()
		{
			// Recreates the panel only when none exists or the cached one has been disposed, for
			// example after its form was closed.
			if (_mainPanel == null || _mainPanel.IsDisposed)
				_mainPanel = new UtilitiesPanel(this);

			return _mainPanel;
		}

		/// <summary>
		/// Cancels the current activity.
		/// </summary>
		public override void Cancel()
		{
			// While the user is being asked to move the head, the zero gap handler is cancelled
			// first. The Continue flag and the display are then reset so the prompt does not stay
			// on screen.
			if (WaitingForHeadMovement)
			{
				if (ZeroGapHandler != null)
					ZeroGapHandler.Cancel();

				FinishWaitingForHeadMovement();
			}

			// Setting Select raises UtilityTypeChanged and makes IsRunning false at once. The
			// worker thread can still be running, and its later reset to Select raises no second
			// change event because the value is unchanged.
			CurrentType = AsphaltUtilityType.Select;
			base.Cancel();
		}

		/// <summary>
		/// Called when continue is required after having a finished a continue prompt.
		/// </summary>
		public override void Continue()
		{
			// After a head-movement prompt, the display is first returned to the zeroing stage,
			// and then the handler is told the user has finished. Every other continue prompt,
			// such as those from WaitForContinue, goes to the base class.
			if (WaitingForHeadMovement)
			{
				FinishWaitingForHeadMovement();

				if (ZeroGapHandler != null)
				{
					ZeroGapHandler.UserMovementComplete();
				}
			}
			else
			{
				base.Continue();
			}
		}

		public void CompleteAction()
		{
		}

		/// <summary>
		/// Starts the given utility on a background thread.
		/// </summary>
		/// <param name="type">The utility type.</param>
		public void Action(AsphaltUtilityType type)
		{
			// Without an instrument or its controllers nothing happens at all: no thread starts
			// and ActionCompleted is not raised.
			if (InstrumentAr != null && InstrumentControllers != null)
			{
				InstrumentAr.UserAborted = false;
				PromptMessage = string.Empty;

				// Select is ignored, so passing it neither starts a thread nor raises
				// ActionCompleted.
				if (type != AsphaltUtilityType.Select)
				{
					CurrentType = type;
					// LastActionedType keeps the requested type after CurrentType has been reset
					// to Select on completion.
					LastActionedType = type;
					FailReason = ActualCommsError.NoError;

					// The old file printout shows dialogs and runs on the calling thread, not the
					// worker thread. It then resets the type and raises ActionCompleted itself.
					if (type == AsphaltUtilityType.OldFilePrintout)
					{
						OldFilePrintout();
						CurrentType = AsphaltUtilityType.Select;
						OnActionCompleted(type);
						return;
					}

					// Only zero gap, start-up and shut-down map to a selection. For other types
					// the string stays empty, so no handler is attached and MainHandler's
					// selection is left unchanged.
					var selection = string.Empty;
					switch (CurrentType)
					{
						case AsphaltUtilityType.ZeroGap:
							selection = "Utilities.ZeroGap";
							break;

						case AsphaltUtilityType.StartUp:
							selection = "Utilities.StartUp";
							break;

						case AsphaltUtilityType.ShutDown:
							selection = "Utilities.ShutDown";
							break;
					}

					if (!string.IsNullOrEmpty(selection))
					{
						// The handler comes from the instrument by name. If it is not an
						// IZeroGapHandler, the cast gives null and SetZeroGapHandler only
						// disconnects any previous handler.
						if (CurrentType == AsphaltUtilityType.ZeroGap || CurrentType == AsphaltUtilityType.StartUp || CurrentType == AsphaltUtilityType.ShutDown)
							SetZeroGapHandler(InstrumentAr.GetHandler("ARZeroGap") as IZeroGapHandler);

						// The title message is set only when the application's main form is a
						// MainAsphaltForm.
						var mainForm = MainApp.App.MainForm as MainAsphaltForm;
						if (mainForm != null)
							mainForm.Message = "Utililties";

						MainHandler.SetSelection(selection);
					}

					// ActionCurrent reads CurrentType as its first step, so CurrentType must be
					// set before the thread starts, as it is above.
					var thread = new Thread(ActionCurrent)
					{
						Name = "Asphalt Utilities"
					};
					thread.Start();
				}
			}
		}

		/// <summary>
		/// Gets whether the given utility shows the status panel.
		/// </summary>
		/// <param name="type">The utility type.</param>
		/// <returns>True if the status is shown, false otherwise.</returns>
		public bool GetActionShowsStatus(AsphaltUtilityType type)
		{
			// Only the three multi-step utilities that use the zero gap handler show the status
			// panel.
			switch (type)
			{
				case AsphaltUtilityType.ZeroGap:
				case AsphaltUtilityType.StartUp:
				case AsphaltUtilityType.ShutDown:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the utility type from a tag.
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <returns>The matching utility type, or Select if none matches.</returns>
		public static AsphaltUtilityType GetUtilityType(string tag)
		{
			AsphaltUtilityType type;
			// Parsing trims the tag and ignores case, so " zerogap " gives ZeroGap. As with any
			// Enum.TryParse, numeric strings also parse to the matching enum value. A null, empty
			// or unmatched tag gives Select.
			if (!string.IsNullOrEmpty(tag) && Enum.TryParse(tag.Trim(), true, out type))
				return type;

			return AsphaltUtilityType.Select;
		}

		#endregion //External interface methods

		/// <summary>
		/// Gets the current type.
		/// </summary>
		/// <value>
		/// The type of the current.
		/// </value>
		public AsphaltUtilityType CurrentType
		{
			get { return _currentType; }

			set
			{
				// The event fires only on a real change, so assigning Select when the value is
				// already Select raises nothing.
				if (_currentType != value)
				{
					_currentType = value;
					OnUtilityTypeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the last actioned.
		/// </summary>
		/// <value>
		/// The type of the last actioned.
		/// </value>
		public AsphaltUtilityType LastActionedType { get; set; }

		/// <summary>
		/// Gets the form scalars.
		/// </summary>
		/// <value>
		/// The form scalars.
		/// </value>
		public ScalarHelper FormScalars
		{
			get { return _formScalars; }
		}

		#region Common interface methods

		/// <summary>
		/// Fills the environmental cell.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="handler">The handler.</param>
		/// <param name="stage">The stage.</param>
		public static ActualCommsError FillCell(IArInstrumentControllers instrument, IWaitHandler handler, int stage = -1)
		{
			// What filling means depends on the temperature system. UHP plate, hood and roger
			// systems need nothing. A water bath is filled through comms, an oven prompts the user
			// to close its doors, and Peltier-based systems prompt the user to fit the cover. A
			// read failure is returned without acting, and a system not listed, including None
			// from a null instrument, returns NoError.
			TemperatureSystem temperatureSystem;
			var failReason = ReadTemperatureSystem(instrument, out temperatureSystem);

			if (failReason.IsNoError)
			{
				switch (temperatureSystem)
				{
					case TemperatureSystem.UhpPlate:
					case TemperatureSystem.UhpHood:
					case TemperatureSystem.UhpRoger:
						break;

					case TemperatureSystem.UhpWater:
						// Only the water-bath case can change failReason after the read. The
						// prompt cases leave it as NoError.
						failReason = instrument.TemperatureControlBackground.FillBath();
						break;

					case TemperatureSystem.UppOven:
						PromptCloseOvenDoors(handler, stage);
						break;

					case TemperatureSystem.UppPeltier:
					case TemperatureSystem.UppForcedConvection:
					case TemperatureSystem.UhpPeltier:
						// The stage argument and the extra value are passed straight to the
						// handler's WaitForContinue.
						handler.WaitForContinue(Resources.FitPeltierCover, stage, 3);
						break;
				}
			}

			return failReason;
		}

		/// <summary>
		/// Drains the environmental cell.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="handler">The handler.</param>
		/// <param name="stage">The stage.</param>
		public static ActualCommsError DrainCell(IArInstrumentControllers instrument, IWaitHandler handler, int stage = -1)
		{
			// Mirrors FillCell in reverse: the bath is drained, the oven doors are opened or the
			// Peltier cover is removed. The same systems are skipped.
			TemperatureSystem temperatureSystem;
			var failReason = ReadTemperatureSystem(instrument, out temperatureSystem);

			if (failReason.IsNoError)
			{
				switch (temperatureSystem)
				{
					case TemperatureSystem.UhpPlate:
					case TemperatureSystem.UhpHood:
					case TemperatureSystem.UhpRoger:
						break;

					case TemperatureSystem.UhpWater:
						failReason = instrument.TemperatureControlBackground.DrainBath();
						break;

					case TemperatureSystem.UppOven:
						PromptOpenOvenDoors(handler, stage);
						break;

					case TemperatureSystem.UppPeltier:
					case TemperatureSystem.UppForcedConvection:
					case TemperatureSystem.UhpPeltier:
						handler.WaitForContinue(Resources.RemovePeltierCover, stage, 2);
						break;
				}
			}

			return failReason;
		}

		/// <summary>
		/// Determines whether the oven is fitted.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="failReason">The fail reason.</param>
		/// <returns>True if has oven fitted, false otherwise.</returns>
		public static bool HasOvenFitted(IArInstrumentControllers instrument, out ActualCommsError failReason)
		{
			// Returns false both when the read fails and when there is no instrument, in which
			// case the system reads as None. Callers must check failReason to tell these cases
			// apart.
			var returnValue = false;

			TemperatureSystem temperatureSystem;
			failReason = ReadTemperatureSystem(instrument, out temperatureSystem);

			if (failReason.IsNoError)
			{
				returnValue = temperatureSystem == TemperatureSystem.UppOven;
			}

			return returnValue;
		}

		/// <summary>
		/// Prompts to close the oven doors.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="stage">The stage.</param>
		public static void PromptCloseOvenDoors(IWaitHandler handler, int stage = -1)
		{
			handler.WaitForContinue(Resources.CloseOvenDoors, stage, 3);
		}

		/// <summary>
		/// Prompts to open the oven doors.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="stage">The stage.</param>
		public static void PromptOpenOvenDoors(IWaitHandler handler, int stage = -1)
		{
			handler.WaitForContinue(Resources.OpenOvenDoors, stage, 2);
		}

		/// <summary>
		/// Reads the temperature system.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="temperatureSystem">The temperature system.</param>
		/// <returns>Failure reason if fail, NoError otherwise</returns>
		public static ActualCommsError ReadTemperatureSystem(IArInstrumentControllers instrument, out TemperatureSystem temperatureSystem)
		{
			// A null instrument is not treated as an error. The system is reported as None with
			// NoError, so FillCell and DrainCell become no-ops.
			if (instrument != null)
				return instrument.TemperatureControlBackground.ReadTemperatureSystem(out temperatureSystem);

			temperatureSystem = TemperatureSystem.None;
			return ActualCommsError.NoError;
		}

		/// <summary>
		/// Initializes the temperature system.
		/// </summary>
		public static ActualCommsError InitializeTemperatureSystem()
		{
			// If the application has no instrument, or the instrument is not an online
			// IInstrumentAr, nothing is sent and NoError is returned.
			var app = MainApp.App as IHasInstrument;
			if (app != null)
			{
				var instrument = app.Instrument as IInstrumentAr;
				if (instrument != null && instrument.IsOnline)
				{
					// Initialize starts a thread and joins it, so this call blocks the caller
					// until the settings have been sent or have failed.
					var initializer = new TemperatureSystemInitializer(instrument);
					initializer.Initialize();
					return initializer.FailReason;
				}
			}

			return ActualCommsError.NoError;
		}

		/// <summary>
		/// Initializes the temperature system on the calling thread.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="temperatureSystem">The temperature system.</param>
		public static ActualCommsError InitializeTemperatureSystemBackground(IInstrument instrument, TemperatureSystem temperatureSystem)
		{
			// Runs directly on the caller's thread and uses the system passed in, without reading
			// it from the instrument. If the instrument is not an IInstrumentArComms, the
			// initializer has no comms and the result is NoError.
			var initializer = new TemperatureSystemInitializer(instrument as IInstrumentAr);
			initializer.InitializeBackground(temperatureSystem);
			return initializer.FailReason;
		}

		/// <summary>
		/// Reads the temperature settings.
		/// </summary>
		public static ActualCommsError ReadTemperatureSettings()
		{
			var app = MainApp.App as IHasInstrument;
			if (app != null)
			{
				var instrument = app.Instrument as IInstrumentAr;
				if (instrument != null && instrument.IsOnline)
				{
					// As with initialization, Read starts a thread and joins it before FailReason
					// is returned.
					var initializer = new TemperatureSettingsReader(instrument);
					initializer.Read();
					return initializer.FailReason;
				}
			}

			return ActualCommsError.NoError;
		}

		#endregion //Common interface methods

		#region General

		/// <summary>Sends the configuration parameter.</summary>
		/// <param name="scalarId">The scalar identifier.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="failReason">The failure reason.</param>
		/// <param name="instrumentComms">The instrument communications.</param>
		private static ActualCommsError SendConfigurationParameter(Guid scalarId, ParameterConstant parameter, ActualCommsError failReason, IInstrumentArComms instrumentComms)
		{
			// Each call in a chain passes in the previous result. After the first failure the
			// later sends are skipped and that first error is passed through unchanged.
			if (failReason.IsNoError)
			{
				// The PRM overload sends the configuration value as a double.
				var value = AsphaltApp.Instance.Configuration.GetConfigurationDoubleValue(scalarId);
				failReason = instrumentComms.SendNewPrmValue(parameter, value, CommsRequestFlags.None);
			}
			return failReason;
		}

		/// <summary>Sends the configuration parameter.</summary>
		/// <param name="scalarId">The scalar identifier.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="failReason">The failure reason.</param>
		/// <param name="instrumentComms">The instrument communications.</param>
		private static ActualCommsError SendConfigurationParameter(Guid scalarId, ConfigurationParameterConstant parameter, ActualCommsError failReason, IInstrumentArComms instrumentComms)
		{
			if (failReason.IsNoError)
			{
				// The CNF overload sends the configuration value as an int, matching
				// SendNewCnfValue.
				var value = AsphaltApp.Instance.Configuration.GetConfigurationIntValue(scalarId);
				failReason = instrumentComms.SendNewCnfValue(parameter, value, CommsRequestFlags.None);
			}
			return failReason;
		}

		/// <summary>Reads the configuration parameter.</summary>
		/// <param name="scalarId">The scalar identifier.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="failReason">The failure reason.</param>
		/// <param name="instrumentComms">The instrument communications.</param>
		private static ActualCommsError ReadConfigurationParameter(Guid scalarId, ParameterConstant parameter, ActualCommsError failReason, IInstrumentArComms instrumentComms)
		{
			if (failReason.IsNoError)
			{
				double value;
				// The configuration scalar is updated only when the read succeeds. A failed read
				// leaves the stored value as it was.
				failReason = instrumentComms.ReadPrmValue(parameter, CommsRequestFlags.None, out value);
				if (failReason.IsNoError)
					AsphaltApp.Instance.Configuration.ConfigurationScalars.SetDouble(scalarId, value);
			}
			return failReason;
		}

		/// <summary>Reads the configuration parameter.</summary>
		/// <param name="scalarId">The scalar identifier.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="failReason">The failure reason.</param>
		/// <param name="instrumentComms">The instrument communications.</param>
		private static ActualCommsError ReadConfigurationParameter(Guid scalarId, ConfigurationParameterConstant parameter, ActualCommsError failReason, IInstrumentArComms instrumentComms)
		{
			if (failReason.IsNoError)
			{
				int value;
				// The integer counterpart of the PRM read, storing the value with SetInt.
				failReason = instrumentComms.ReadCnfValue(parameter, CommsRequestFlags.None, out value);
				if (failReason.IsNoError)
					AsphaltApp.Instance.Configuration.ConfigurationScalars.SetInt(scalarId, value);
			}
			return failReason;
		}

		/// <summary>
		/// Remove extension from file name.
		/// </summary>
		/// <param name="fullFileName">Name of the full file.</param>
		/// <returns>Full name without extension.</returns>
		public static string RemoveExtensionFromFileName(string fullFileName)
		{
			// For example, "C:\data\run.rsl" becomes "C:\data\run", and "run.rsl" becomes "run"
			// because the folder is empty. Null or empty input, or a root path whose directory
			// name is null, returns null.
			if (!string.IsNullOrEmpty(fullFileName))
			{
				var folder = Path.GetDirectoryName(fullFileName);
				var name = Path.GetFileNameWithoutExtension(fullFileName);
				if (folder != null)
					return Path.Combine(folder, name);
			}
			return null;
		}

		/// <summary>
		/// Sets the fore color of the group boxes, labels, radio buttons and check boxes within a control.
		/// </summary>
		/// <param name="control">The parent control.</param>
		/// <param name="newColor">The new color.</param>
		public static void SetGroupBoxForeColor(Control control, Color newColor)
		{
			// Walks the control tree recursively. Group boxes, labels, radio buttons and check
			// boxes are recoloured and not searched further. A control whose name contains "graph"
			// (matched case-sensitively), or any other control, is searched for children instead.
			foreach (Control child in control.Controls)
			{
				var isTextControl = child is GroupBox || child is Label || child is RadioButton || child is CheckBox;
				if (isTextControl && !child.Name.Contains("graph"))
					child.ForeColor = newColor;
				else
					SetGroupBoxForeColor(child, newColor);
			}
		}

		/// <summary>
		/// Combines two error messages.
		/// </summary>
		/// <param name="errorMessage">The first error message.</param>
		/// <param name="errorMessage2">The second error message.</param>
		/// <returns>The combined error message.</returns>
		public static string CombineErrorMessages(string errorMessage, string errorMessage2)
		{
			// For example, "A" and "B" under a culture whose list separator is "," give "A, B". If
			// the second message is null or empty, the first is returned unchanged, even when it
			// is null.
			if (!string.IsNullOrEmpty(errorMessage2))
			{
				if (!string.IsNullOrEmpty(errorMessage))
					errorMessage = errorMessage + CultureInfo.CurrentCulture.TextInfo.ListSeparator + " " + errorMessage2;
				else
					errorMessage = errorMessage2;
			}
			return errorMessage;
		}

		public static void FilterNumericTextBoxInput(object sender, KeyPressEventArgs e)
		{
		}

		#endregion //General

		#endregion // Public Methods

		#region Protected Methods

        /// <summary>
        /// Raises the head.
        /// </summary>
        /// <param name="imageType">Type of the image.</param>
        protected override void RaiseHead(AsphaltImage imageType)
		{
			// This override ignores imageType and raises the head through GapControlBackground,
			// passing false. It records only the fail reason.
			FailReason = InstrumentControllers.GapControlBackground.RaiseHead(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="isDisposing">If true, is called from Dispose() else called from destructor.</param>
		protected override void Dispose(bool isDisposing)
		{
			// The scalars are disposed and nulled so that Temperature returns NaN afterwards. The
			// zero gap event is unhooked so the handler stops calling back into this object.
			if (_formScalars != null)
			{
				_formScalars.Dispose();
				_formScalars = null;
			}

			DisconnectZeroGapHandler();

			base.Dispose(isDisposing);
		}

		#endregion //Protected Methods

		#region Properties

		private AsphaltMain MainHandler { get; set; }
		private IZeroGapHandler ZeroGapHandler { get; set; }
		/// <summary>
		/// Set by the GapStateChanged handler, which runs on whatever thread the handler raises it
		/// from. It is read by Continue and Cancel when the user responds.
		/// </summary>
		private bool WaitingForHeadMovement { get; set; }
		private double Temperature
		{
			get
			{
				// Returns NaN once the scalars have been disposed. SetTemperature treats NaN as
				// nothing to send.
				return _formScalars != null ? _formScalars.GetDouble(AsphaltScalarIds.AsphaltTemperatureSetPoint) : double.NaN;
			}
		}

		/// <summary>
		/// Gets the current stage.
		/// </summary>
		/// <value>
		/// The current stage.
		/// </value>
		protected override int Stage
		{
			get { return _stage; }
			set
			{
				// OnStageChanged runs on every assignment, including one that repeats the same
				// stage.
				_stage = value;
				OnStageChanged();
			}
		}

		/// <summary>
		/// Gets the current prompt.
		/// </summary>
		public string CurrentPrompt
		{
			get
			{
				// An explicit prompt message takes priority over the stage text. Action and
				// OnActionCompleted both clear it.
				if (!string.IsNullOrEmpty(PromptMessage))
					return PromptMessage;

				// Stages with no case here, such as Nothing, WaitingForHeadMovement, StartUpHelp
				// and RaiseHeadNoSample, give an empty prompt.
				switch ((AsphaltUtilityStage)Stage)
				{
					case AsphaltUtilityStage.AttachGeometry:
						return Resources.InitializingGeometry;

					case AsphaltUtilityStage.SetGap:
						return Resources.SettingGap;

					case AsphaltUtilityStage.ZeroingGap:
						return Resources.ZeroingGap;

					case AsphaltUtilityStage.RaiseHead:
						return Resources.PromptRaisingHead;

					case AsphaltUtilityStage.StartUp:
						return Resources.AsphaltUtilities_StartUp_Title;

					case AsphaltUtilityStage.ShutDown:
						return Resources.AsphaltUtilities_ShutDown_Title;

					default:
						return string.Empty;
				}
			}
		}

		#endregion //Properties

		#region Private Methods

		/// <summary>
		/// Sets the zero gap handler.
		/// </summary>
		/// <param name="zeroGapHandler">The zero gap handler.</param>
		private void SetZeroGapHandler(IZeroGapHandler zeroGapHandler)
		{
			// The old handler is unhooked first, so this object is subscribed to at most one
			// handler at a time.
			DisconnectZeroGapHandler();

			if (zeroGapHandler != null)
			{
				zeroGapHandler.GapStateChanged += zeroGapHandler_GapStateChanged;
				ZeroGapHandler = zeroGapHandler;
			}
		}

		/// <summary>
		/// Disconnects the zero gap handler.
		/// </summary>
		private void DisconnectZeroGapHandler()
		{
			if (ZeroGapHandler != null)
			{
				ZeroGapHandler.GapStateChanged -= zeroGapHandler_GapStateChanged;
				ZeroGapHandler = null;
			}
		}

		/// <summary>
		/// Actions the current utility, on the calling thread.
		/// </summary>
		private void ActionCurrent()
		{
			// The type is captured before the work starts because the outer finally resets
			// CurrentType to Select before ActionCompleted reports which utility finished.
			var completedType = CurrentType;

			try
			{
				// If the instrument is offline, no utility runs, but the outer finally still
				// resets the type and raises ActionCompleted.
				if (InstrumentAr != null && InstrumentAr.IsOnline && InstrumentControllers != null)
				{
					// The two head-positioning moves leave the current display and stage alone and
					// skip the temperature system read, so they can run without disturbing what is
					// shown.
					if (CurrentType != AsphaltUtilityType.GoToBackoffDistance && CurrentType != AsphaltUtilityType.GoToGeometryGap)
					{
						SetUpDisplayForStage(String.Empty, AsphaltImage.None, false);
						Stage = (int)AsphaltUtilityStage.Nothing;
					}

					try
					{
						InstrumentAr.UserAborted = false;
						Cancelled = false;
						FailReason = ActualCommsError.NoError;

						if (CurrentType != AsphaltUtilityType.GoToBackoffDistance && CurrentType != AsphaltUtilityType.GoToGeometryGap)
						{
							ReadTemperatureSystem();
						}

						// A type with no case here, such as Select, falls through and does
						// nothing.
						switch (CurrentType)
						{
							case AsphaltUtilityType.SetTemperature:
								SetTemperature();
								break;

							case AsphaltUtilityType.FillBath:
								FillBath();
								break;

							case AsphaltUtilityType.DrainBath:
								DrainBath();
								break;

							case AsphaltUtilityType.ZeroGap:
								ZeroGap();
								break;

							case AsphaltUtilityType.StartUp:
								StartUp();
								break;

							case AsphaltUtilityType.ShutDown:
								ShutDown();
								break;

							case AsphaltUtilityType.GoToBackoffDistance:
								GoToBackoffDistance();
								break;

							case AsphaltUtilityType.GoToGeometryGap:
								GoToGeometryGap();
								break;
						}
					}
					finally
					{
						// The display and stage are restored even if a utility throws. The outer
						// finally then resets the type and raises completion before the exception
						// leaves the thread.
						if (CurrentType != AsphaltUtilityType.GoToBackoffDistance && CurrentType != AsphaltUtilityType.GoToGeometryGap)
						{
							SetUpDisplayForStage(String.Empty, AsphaltImage.None, false);
							Stage = (int)AsphaltUtilityStage.Nothing;
						}
					}
				}
			}
			finally
			{
				CurrentType = AsphaltUtilityType.Select;
				OnActionCompleted(completedType);
			}
		}

		/// <summary>
		/// Sets the temperature.
		/// </summary>
		private void SetTemperature()
		{
			// A NaN set point ends the method early with FailReason still NoError.
			var temperature = Temperature;
			if (double.IsNaN(temperature))
				return;

			// Forced convection has a continuous-operation upper limit derived from the circulator
			// mode and set temperature. A set point above it is sent only if the user answers Yes.
			// The lambda gives the modal dialog a default result through the provider.
			if (InstrumentControllers.TemperatureControl.CurrentTemperatureSystem == TemperatureSystem.UppForcedConvection)
			{
				var options = ((IArOptions)InstrumentAr).InstrumentOptions;
				var upperLimit = options.GetUppContTempUpperLimit(options.UppCirculatingMode, options.UppCirculatorSetTemperature);
				if (temperature > upperLimit)
				{
					var warningMessage = string.Format(Resources.CommandedTemperatureOutOfUPPContinuousOperationRangeWarning, upperLimit);
					if (TAMessageBox.ShowWithRequest(MainApp.App.MainForm, "CalroVex TRIOS", string.Format(Resources.ParamCheckWarningTemplate, warningMessage), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
						() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_FastTrack_ModalDialogDefaultResultProvider>().Asphalt_AsphaltUtilities_GetTemperatureOutOfUPPConfirmation()) != DialogResult.Yes)
					{
						return;
					}
				}
			}

			// The status panel shows the ramp only when the instrument accepted the set point.
			FailReason = InstrumentControllers.TemperatureControlBackground.SetTemperature(temperature);

			if (FailReason.IsNoError)
				AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.RampTemperature(temperature, State.Ramping);
		}

		/// <summary>
		/// Fills the bath.
		/// </summary>
		private void FillBath()
		{
			FailReason = InstrumentControllers.TemperatureControlBackground.FillBath();
		}

		/// <summary>
		/// Drains the bath.
		/// </summary>
		private void DrainBath()
		{
			FailReason = InstrumentControllers.TemperatureControlBackground.DrainBath();
		}

		/// <summary>
		/// Does the zero gap.
		/// </summary>
		private void ZeroGap()
		{
			// The sequence is zero the gap without raising the head, drain or open the cell, then
			// raise the head. Each later step is skipped once a step fails or the run is cancelled
			// or stopped.
			ZeroGapStage(ZeroGapRaiseHeadAction.None);

			if (FailReason.IsNoError && !Cancelled && !Stopped)
				FailReason = DrainCell(InstrumentControllers, this, (int)AsphaltUtilityStage.Nothing);

			if (FailReason.IsNoError && !Cancelled && !Stopped)
			{
				Stage = (int)AsphaltUtilityStage.RaiseHeadNoSample;
				// This calls the base class's RaiseHead rather than this class's override, which
				// only calls GapControlBackground.
				base.RaiseHead(AsphaltImage.RaiseHeadNoSample);
			}

			// The stage returns to Nothing whatever happened in the steps above.
			Stage = (int)AsphaltUtilityStage.Nothing;
		}

		/// <summary>
		/// Does an instrument zero gap.
		/// </summary>
		/// <param name="raiseHeadAction">The raise head action.</param>
		private void ZeroGapStage(ZeroGapRaiseHeadAction raiseHeadAction)
		{
			// Without an attached handler, set only by Action for the three multi-step types,
			// nothing is done and FailReason is left as it was.
			if (ZeroGapHandler != null)
			{
				// The flag is cleared in case an earlier run ended while it was still set.
				WaitingForHeadMovement = false;
				ZeroGapHandler.RaiseHeadAction = raiseHeadAction;
				ZeroGapHandler.AllowUserHeadMovement = true;

				// If the handler's pre-zero prompt returns false, no zeroing takes place,
				// FailReason is untouched and the handler stays connected.
				if (ZeroGapHandler.PromptBeforeZeroGap())
				{
					try
					{
						SetZeroingGap();
						// Runs on this worker thread. While it runs, GapStateChanged can ask for
						// head movement, and Continue then calls UserMovementComplete to let it go
						// on.
						ZeroGapHandler.PerformOnThread();
					}
					finally
					{
						// The handler's result is copied and the handler unhooked even if
						// PerformOnThread throws. From then on, Cancel and Continue no longer
						// reach it.
						FailReason = ZeroGapHandler.FailReason;
						DisconnectZeroGapHandler();
					}
				}
			}
		}

		/// <summary>
		/// Set the zeroing gap stage.
		/// </summary>
		private void SetZeroingGap()
		{
			// Used both when zeroing starts and when the user finishes moving the head, so the
			// same stage and image are shown in both cases.
			Stage = (int)AsphaltUtilityStage.ZeroingGap;
			SetUpDisplayForStage(String.Empty, AsphaltImage.ZeroGap, true);
		}


		/// <summary>
		/// Handles the GapStateChanged event of the zeroGapHandler control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ZeroGapEventArgs"/> instance containing the event data.</param>
		private void zeroGapHandler_GapStateChanged(object sender, ZeroGapEventArgs e)
		{
			var zeroGapHandler = sender as IZeroGapHandler;
			if (zeroGapHandler != null)
			{
				// Only ReadyForUserChange is handled. Every other gap state is ignored.
				if (zeroGapHandler.GapState == GapStatus.ReadyForUserChange)
				{
					// Wait for OK
					WaitingForHeadMovement = true;
					// Allowing Continue lets the user's Continue reach the WaitingForHeadMovement
					// branch, which resumes the handler.
					DoAllowContinue = true;

					Stage = (int)AsphaltUtilityStage.WaitingForHeadMovement;
					SetUpDisplayForStage(Resources.PromptMoveHeadForZeroGap, AsphaltImage.None, true);
				}
			}
		}

		/// <summary>
		/// Finishes waiting for head movement.
		/// </summary>
		private void FinishWaitingForHeadMovement()
		{
			// Both the head-movement flag and DoAllowContinue are cleared before the zeroing
			// display is restored.
			WaitingForHeadMovement = false;
			DoAllowContinue = false;
			SetZeroingGap();
		}

		/// <summary>
		/// Sends the gap and wait.
		/// </summary>
		/// <param name="gap">The gap.</param>
		private void SendGapAndWait(double gap)
		{
			Stage = (int)AsphaltUtilityStage.SetGap;
			SetUpDisplayForStage(String.Empty, AsphaltImage.LowerHeadNoSample, true);

			var sendGapParameters = new SendGapParameters(gap)
			{
				WaitForGap = true
			};
			// The parameters are passed by ref so the call can write its FailReason back into
			// them, which is read on the next line.
			InstrumentControllers.GapControlBackground.SendGapAndWait(ref sendGapParameters);

			FailReason = sendGapParameters.FailReason;
		}

		/// <summary>
		/// Starts up the instrument.
		/// </summary>
		private void StartUp()
		{
			// The sequence is an explanatory prompt, an INIT request, draining the cell, then
			// zeroing the gap with the head raised at the end. The ready prompt follows only if
			// every step succeeded without cancel or stop.
			var comms = Instrument as IInstrumentArComms;
			if (comms != null)
			{
				Stage = (int)AsphaltUtilityStage.StartUpHelp;
				WaitForContinue(Resources.AsphaltUtilities_StartUp_Title + "\r\n" + Resources.AsphaltUtilities_StartUp_EncoderIndexWarning);

				FailReason = comms.SendCommsRequest("INIT", CommsRequestFlags.WaitForCompletion);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					FailReason = DrainCell(InstrumentControllers, this, -1);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					ZeroGapStage(ZeroGapRaiseHeadAction.RaiseOnCompletion);

				// The display is cleared whether or not the earlier steps succeeded.
				SetUpDisplayForStage(String.Empty, AsphaltImage.None, true);
				if (FailReason.IsNoError && !Cancelled && !Stopped)
					WaitForContinue(Resources.AsphaltUtilities_StartUp_RheometerReady);
			}
		}

		/// <summary>
		/// Shuts down the instrument.
		/// </summary>
		private void ShutDown()
		{
			// The sequence is INIT, raise the head, drain the cell and prompt to attach the
			// plates. It then switches to Float compression, moves to the gap value passed to
			// SendGapAndWait, zeroes, sends the final gap, and restores Force mode.
			var comms = Instrument as IInstrumentArComms;
			if (comms != null)
			{
				Stage = (int)AsphaltUtilityStage.ShutDown;

				FailReason = comms.SendCommsRequest("INIT", CommsRequestFlags.WaitForCompletion);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
				{
					Stage = (int)AsphaltUtilityStage.RaiseHeadNoSample;
					SetUpDisplayForStage(String.Empty, AsphaltImage.RaiseHeadNoSample, true);
					FailReason = InstrumentControllers.GapControlBackground.RaiseHead(true);
				}

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					FailReason = DrainCell(InstrumentControllers, this, -1);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					WaitForContinue(Resources.AsphaltUtilities_ShutDown_AttachPlates, (int)AsphaltUtilityStage.AttachGeometry, 1);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					SetSampleCompressionMode(SampleCompressionMode.Float);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					SendGapAndWait(0.001);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					ZeroGapStage(ZeroGapRaiseHeadAction.None);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
				{
					Stage = (int)AsphaltUtilityStage.SetGap;
					SetUpDisplayForStage(String.Empty, AsphaltImage.LowerHeadNoSample, true);
					FailReason = InstrumentControllers.GapControlBackground.SendGap(0.00002, CommsRequestFlags.WaitForCompletion);
				}

				// Stage and display are reset even after a failure, cancel or stop.
				Stage = (int)AsphaltUtilityStage.ShutDown;
				SetUpDisplayForStage(String.Empty, AsphaltImage.None, true);

				// This checks only FailReason, not Cancelled or Stopped. A run cancelled after
				// switching to Float is therefore still returned to Force mode.
				if(FailReason.IsNoError)
					SetSampleCompressionMode(SampleCompressionMode.Force);

				if (FailReason.IsNoError && !Cancelled && !Stopped)
					WaitForContinue(Resources.AsphaltUtilities_ShutDown_Complete);
			}
		}

		private void GoToBackoffDistance()
		{
			var comms = Instrument as IInstrumentArComms;
			if (comms != null)
			{
				// Without a valid current gap no move is made and FailReason stays NoError.
				if (InstrumentControllers.GapControl.CurrentGap.IsGapValid)
				{
					FailReason = InstrumentControllers.GapControlBackground.RaiseHead(false);
				}
			}
		}

		private void GoToGeometryGap()
		{
			var comms = Instrument as IInstrumentArComms;
			if (comms != null)
			{
				if (InstrumentControllers.GapControl.CurrentGap.IsGapValid)
				{
					// Moves to the current geometry gap only when the current gap is valid, as
					// GoToBackoffDistance does for raising the head.
					FailReason = InstrumentControllers.GapControlBackground.GoToCurrentGeometryGap(false);
				}
			}
		}

		private void SetSampleCompressionMode(SampleCompressionMode mode)
		{
			FailReason = InstrumentControllers.GapControlBackground.SendSampleCompressionMode(mode);
			// Force mode is followed by a normal force value, but only when the mode change itself
			// succeeded. Float mode sends nothing more.
			if (FailReason.IsNoError && mode == SampleCompressionMode.Force)
			{
				FailReason = InstrumentControllers.GapControlBackground.SendSampleCompressionNormalForce(1.0);
			}
		}

		public event EventHandler UtilityTypeChanged;
		/// <summary>
		/// Raised on the thread that changed CurrentType, which is the worker thread when
		/// ActionCurrent finishes. UI subscribers must marshal to the UI thread.
		/// </summary>
		private void OnUtilityTypeChanged()
		{
			EventHandler handler = UtilityTypeChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public event EventHandler<UtilityActionCompletedEventArgs> ActionCompleted;
		private void OnActionCompleted(AsphaltUtilityType type)
		{
			// PromptMessage is cleared before subscribers run, so CurrentPrompt falls back to the
			// stage text. For threaded actions this event is raised on the worker thread.
			PromptMessage = string.Empty;
			EventHandler<UtilityActionCompletedEventArgs> handler = ActionCompleted;
			if (handler != null)
				handler(this, new UtilityActionCompletedEventArgs { ActionType = type });
		}

		#endregion //Private Methods

		#region Private Static Methods

		/// <summary>
		/// OldFilePrintout
		/// </summary>
		private static void OldFilePrintout()
		{
			try
			{
				// The flow is to pick a file, load it, find its test definition, optionally add
				// the companion procedure file, then print or generate a PDF.
				var fileName = SelectFile();
				if (fileName != null)
				{
					string localTestName;
					var files = new List<IResultsDoc>();
					LoadResultsDocument(fileName, files, false, out localTestName);
					// An empty list means the first load was rejected, so the user is told the
					// file has no report.
					if (files.Count > 0)
					{
						try
						{
						var item = AsphaltActivities.FindTestDefinition(localTestName);
						if (item != null)
						{
							if (item.OptionalProcedure != null)
							{
								// For example, "C:\r\test.rsl" with a procedure named "P" gives
								// "C:\r\test P" plus the results file extension.
								var otherFileName = RemoveExtensionFromFileName(fileName);
								if (otherFileName != null)
								{
									otherFileName += " " + item.OptionalProcedure.FileName + ResultsDocConstants.FileExtension;

									if (File.Exists(otherFileName))
									{
										// ignoreExtraName is true here, so the companion file is
										// accepted even though its test name carries a variant.
										LoadResultsDocument(otherFileName, files, true, out localTestName);
									}
								}
							}

							using (var helper = new TestReportHelper { TestHelper = new TestHelper(item), ResultsDocuments = files })
							{
								// The selected file name is passed as the PDF target only when PDF
								// generation is enabled. Otherwise an empty string is passed.
								ReportPrint.Print(helper, AsphaltApp.Instance.Configuration.DoPrintReport, AsphaltApp.Instance.Configuration.DoGeneratePdf ? fileName : string.Empty);
							}
						}
						else
						{
							TAMessageBox.Show(MainApp.App.MainForm, Resources.AsphaltUtilities_OldFilePrintout_Old_file_printout, String.Format(Resources.AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_for_a_known_test__1_, fileName, localTestName), MessageBoxIcon.Exclamation);
						}

						}
						finally
						{
						// Dispose loaded files
						foreach (var file in files)
						{
							// Every loaded document is disposed, whether or not the report
							// succeeded.
							var disposable = file as IDisposable;
							if (disposable != null)
								disposable.Dispose();
						}
						}
					}
					else
					{
						TAMessageBox.Show(MainApp.App.MainForm, Resources.AsphaltUtilities_OldFilePrintout_Old_file_printout, string.Format(Resources.AsphaltUtilities_OldFilePrintout_The_file__0__does_not_appear_to_be_an_Asphalt_file_or_it_is_a_file_without_a_report_available, fileName), MessageBoxIcon.Exclamation);
					}
				}
			}
			catch (Exception e)
			{
				// Out-of-memory is rethrown. Every other failure is reported to the user in an
				// error dialog.
				if (e is OutOfMemoryException) { throw; }
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 34027, Resources.FailedGenerateReport, e, false, true);
			}
		}

		/// <summary>
		/// Load results document
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="files">The files.</param>
		/// <param name="ignoreExtraName">name of the ignore extra.</param>
		/// <param name="testName">results files testname.</param>
		private static void LoadResultsDocument(string fileName, ICollection<IResultsDoc> files, bool ignoreExtraName, out string testName)
		{
			AsphaltResultsDoc doc = new AsphaltResultsDoc(InstrumentType.AR);
            IFastSerializationLog fastSerializationLog = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog();
            if (doc.Load(fileName, fastSerializationLog))
			{
				string variant;
				testName = AsphaltRun.GetTestName(doc, out variant);
				// A document is kept only if it has a test name and either has no variant or
				// variants are allowed. Otherwise it is disposed and testName is set to empty.
				if (!string.IsNullOrEmpty(testName) && (string.IsNullOrEmpty(variant) || ignoreExtraName))
				{
					files.Add(doc);
					return;
				}
			}

			testName = string.Empty;
			doc.Dispose();
		}

		/// <summary>
		/// Select file
		/// </summary>
		private static string SelectFile()
		{
			// The dialog allows a single existing file, filtered to results files, and
			// RestoreDirectory resets the working directory after it closes.
			var dialog = new OpenFileDialog
			{
				Title = Resources.OpenLegacyFile,
				Filter = Resources.TriosResultsFilter,
				FilterIndex = 0,
				RestoreDirectory = true,
				CheckFileExists = true,
				AddExtension = true,
				Multiselect = false
			};

			// Returns null when the user cancels, and OldFilePrintout then does nothing.
			return dialog.ShowDialog(MainApp.App.MainForm) != DialogResult.OK
				? null
				: dialog.FileName;
		}

		//Need to stop UI components from flickering on loading.
		const int WM_SETREDRAW = 0x000B;

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, Int32 wMsg, bool wParam, Int32 lParam);

		/// <summary>
		/// Sends WM_SETREDRAW with false to stop the control repainting. It must be paired with
		/// ResumeDrawing, or the control stays frozen.
		/// </summary>
		public static void SuspendDrawing(Control parent)
		{
			SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
		}

		public static void ResumeDrawing(Control parent)
		{
			// Turning redraw back on does not repaint by itself, so Refresh redraws everything
			// that was skipped.
			SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
			parent.Refresh();
		}

		#endregion //Private Static Methods

		/// <summary>
		/// Sends stored temperature settings to the instrument for UHP Peltier or UPP forced
		/// convection systems. The result is kept in FailReason for the caller.
		/// </summary>
		private class TemperatureSystemInitializer
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="TemperatureSystemInitializer"/> class.
			/// </summary>
			/// <param name="instrument">The instrument.</param>
			public TemperatureSystemInitializer(IInstrumentAr instrument)
			{
				Instrument = instrument;
				InstrumentComms = instrument as IInstrumentArComms;
			}

			#endregion //Constructors

			#region Properties

			/// <summary>
			/// Gets the fail reason.
			/// </summary>
			/// <value>
			/// The fail reason.
			/// </value>
			public ActualCommsError FailReason
			{
				get;
				private set;
			}

			#endregion //Properties

			#region Public Methods

			/// <summary>
			/// Initializes this instance.
			/// </summary>
			public void Initialize()
			{
				// The caller blocks on Join, so FailReason is complete by the time Initialize
				// returns.
				var thread = new Thread(InitializeTemperatureSystemMethod)
				{
					Name = "Asphalt Initialize Temperature System"
				};

				thread.Start();
				thread.Join();
			}

			/// <summary>
			/// Initializes the temperature system.
			/// </summary>
			private void InitializeTemperatureSystemMethod()
			{
				try
				{
					if (Instrument != null && InstrumentComms != null)
					{
						Instrument.UserAborted = false;
						FailReason = ActualCommsError.NoError;

						TemperatureSystem temperatureSystem;
						// The system is read first because InitializeBackground acts only for the
						// two system types it recognises.
						FailReason = ReadTemperatureSystem(Instrument as IArInstrumentControllers, out temperatureSystem);

						if (FailReason.IsNoError)
						{
							FailReason = InitializeBackground(temperatureSystem);
						}
					}
				}
				catch (Exception e)
				{
					// Any exception is turned into an error result and reported without a dialog,
					// so the joining caller still gets a FailReason.
					FailReason = new ActualCommsError(34037, Resources.FailedSendUhpSettings, string.Empty);
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 34037, Resources.FailedSendUhpSettings, e, false);
				}
			}

			/// <summary>
			/// Initializes the temperature system on the calling thread.
			/// </summary>
			/// <param name="temperatureSystem">The temperature system.</param>
			public ActualCommsError InitializeBackground(TemperatureSystem temperatureSystem)
			{
				var failReason = ActualCommsError.NoError;

				// Only UHP Peltier and UPP forced convection send settings. Every other system
				// returns NoError without sending anything.
				if (temperatureSystem == TemperatureSystem.UhpPeltier)
				{
					failReason = InitializeUhpTemperatureSystemBackground();
				}
				else if (temperatureSystem == TemperatureSystem.UppForcedConvection)
				{
					failReason = InitializeUppTemperatureSystemBackground();
				}

				return failReason;
			}

			#endregion //Public Methods

			#region Private Properties

			private IInstrumentAr Instrument { get; set; }
			private IInstrumentArComms InstrumentComms { get; set; }

			#endregion //Private Properties

			/// <summary>
			/// Initializes the uhp temperature system background.
			/// </summary>
			private ActualCommsError InitializeUhpTemperatureSystemBackground()
			{
				var failReason = ActualCommsError.NoError;

				if (InstrumentComms != null)
				{
					// These three sends are chained: if the range send fails, the other two are
					// skipped and the range error is returned.
					failReason = SendConfigurationParameter(ARScalarIds.CoolingWaterOrUHPRange, ParameterConstant.CoolingWaterOrUhpRange, failReason, InstrumentComms);
					failReason = SendConfigurationParameter(ARScalarIds.CoolingWaterOrUHPTemperature, ParameterConstant.CoolingWaterOrUhpTemperature, failReason, InstrumentComms);
					failReason = SendConfigurationParameter(ARScalarIds.UHPThermalMass, ParameterConstant.UhpThermalMass, failReason, InstrumentComms);
				}

				return failReason;
			}

			/// <summary>
			/// Initializes the upp temperature system background.
			/// </summary>
			private ActualCommsError InitializeUppTemperatureSystemBackground()
			{
				var failReason = ActualCommsError.NoError;

				if (InstrumentComms != null)
				{
					failReason = SendConfigurationParameter(ARScalarIds.UPPCirculatorSetTemperature, ParameterConstant.UppCirculatorTemperature, failReason, InstrumentComms);
					// The overload is chosen by the parameter type. ParameterConstant values go
					// out as doubles, and ConfigurationParameterConstant values go out as ints.
					failReason = SendConfigurationParameter(ARScalarIds.UPPFluidCirculatorOperatingMode, ConfigurationParameterConstant.UPP_CIRCULATOR_MODE, failReason, InstrumentComms);
					failReason = SendConfigurationParameter(ARScalarIds.UPPCoolingFluid, ConfigurationParameterConstant.UPP_COOLING_FLUID_TEMP_RANGE, failReason, InstrumentComms);
				}

				return failReason;
			}
		}

		/// <summary>
		/// Reads the UHP and UPP temperature settings back from the instrument into the
		/// application's configuration scalars.
		/// </summary>
		private class TemperatureSettingsReader
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="TemperatureSettingsReader"/> class.
			/// </summary>
			/// <param name="instrument">The instrument.</param>
			public TemperatureSettingsReader(IInstrumentAr instrument)
			{
				Instrument = instrument;
				InstrumentComms = instrument as IInstrumentArComms;
			}

			#endregion //Constructors

			#region Properties

			/// <summary>
			/// Gets the fail reason.
			/// </summary>
			/// <value>
			/// The fail reason.
			/// </value>
			public ActualCommsError FailReason
			{
				get;
				private set;
			}

			#endregion //Properties

			#region Public Methods

			/// <summary>
			/// Like Initialize, Read starts a thread and joins it, so FailReason is set when it
			/// returns.
			/// </summary>
			public void Read()
			{
				var thread = new Thread(ReadTemperatureSettingsMethod)
				{
					Name = "Asphalt Read Temperature Settings"
				};

				thread.Start();
				thread.Join();
			}

			/// <summary>
			/// Reads the temperature settings.
			/// </summary>
			private void ReadTemperatureSettingsMethod()
			{
				try
				{
					if (Instrument != null && InstrumentComms != null)
					{
						Instrument.UserAborted = false;

						FailReason = ReadTemperatureSettingsBackground();
					}
				}
				catch (Exception e)
				{
					// Uses the same error code and message as the initializer's failure path.
					FailReason = new ActualCommsError(34037, Resources.FailedSendUhpSettings, string.Empty);
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 34037, Resources.FailedSendUhpSettings, e, false);
				}
			}

			#endregion //Public Methods

			#region Private Properties

			private IInstrumentAr Instrument { get; set; }
			private IInstrumentArComms InstrumentComms { get; set; }

			#endregion //Private Properties

			/// <summary>
			/// Reads the temperature settings.
			/// </summary>
			private ActualCommsError ReadTemperatureSettingsBackground()
			{
				var failReason = ActualCommsError.NoError;

				if (InstrumentComms != null)
				{
					// Eight chained reads. After the first failure the remaining reads are
					// skipped, while values read before it stay stored in the configuration.
					failReason = ReadConfigurationParameter(ARScalarIds.CoolingWaterOrUHPRange, ParameterConstant.CoolingWaterOrUhpRange, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.CoolingWaterOrUHPTemperature, ParameterConstant.CoolingWaterOrUhpTemperature, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UHPThermalMass, ParameterConstant.UhpThermalMass, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UHPGradientCalibrationSpan, ParameterConstant.UhpGradientCalibrationSpan, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UHPGradientCalibrationOffset, ParameterConstant.UhpGradientCalibrationOffset, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UPPCirculatorSetTemperature, ParameterConstant.UppCirculatorTemperature, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UPPFluidCirculatorOperatingMode, ConfigurationParameterConstant.UPP_CIRCULATOR_MODE, failReason, InstrumentComms);
					failReason = ReadConfigurationParameter(ARScalarIds.UPPCoolingFluid, ConfigurationParameterConstant.UPP_COOLING_FLUID_TEMP_RANGE, failReason, InstrumentComms);
				}

				return failReason;
			}
		}

	}
}
