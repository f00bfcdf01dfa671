/*
 * Shows the stored state of one calibration type and lets the user check, verify, recalibrate, or
 * edit its current span, offset or compensation values. The constructor keeps the calibration type
 * and handler, picks the matching calibration wrapper and builds the scalar helpers over the
 * current-values panel, subscribes to change events, then lays out the buttons and fills the
 * status labels. The order matters: the wrappers come from Handler, and HookEventHandlers only
 * subscribes to wrappers that are already assigned. Every change notification ends in one handler
 * that returns the edit panel to display mode and redraws it, and disposal unsubscribes all of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using AsphaltAdd;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Asphalt.Properties;
using CalroVex.Asphalt.Panels;

#pragma warning disable 1634
namespace CalroVex.Asphalt
{
	public partial class CalibrateReportPanel : UserControl
	{
		/// <summary>
		/// Drives UpdateControls. EDIT enables both edit boxes and shows only Accept; DISPLAY
		/// disables them and shows Default and Change; WAIT_FOR_ACCEPT hides all three buttons
		/// until a state-change or saved event switches back to DISPLAY.
		/// </summary>
		private enum CurrentValuesState
		{
			EDIT,
			DISPLAY,
			WAIT_FOR_ACCEPT
		}

		private List<ILimitsPool> _limits;
		private WinFormScalarFormControlHelper _panelHelper;
		/// <summary>
		/// Overwritten by both ShowCheckButton and ShowCalibrationStatus, so it holds the state
		/// from whichever of them ran last.
		/// </summary>
		private AsphaltCalibrateMonitor.CalibrationState _calState;

		/// <summary>
		/// Handler must be set before InitializeCurrentValuePanel, which asks it for the wrapper.
		/// InitializeComponent must run first because the controls it creates are renamed and moved
		/// afterwards.
		/// </summary>
		public CalibrateReportPanel(AsphaltCalibrationType calibrationType, AsphaltCalibrate handler)
		{
			CalibrationType = calibrationType;
			Handler = handler;
			InitializeComponent();
			InitializeCurrentValuePanel();
			HookEventHandlers(true);
			ShowCheckButton();
			ShowCalibrationStatus();
            label1.ForeColor = label2.ForeColor = label3.ForeColor = MainAsphaltForm.PrimaryButtonColor;
			AsphaltUtilities.SetGroupBoxForeColor(this,MainAsphaltForm.PrimaryButtonColor);
		}

        /// <summary>		
        /// Designer Ctor
		/// </summary>
		[Obsolete("Designer only", true)]
		public CalibrateReportPanel()
		{
			// Obsolete with error set to true makes any call from code a compile error, so only
			// the designer reaches this constructor, and the assert flags it in debug builds.
			Debug.Assert(false);
		}

		private AsphaltCalibrate Handler { get; set; }

		private AsphaltGapTemperatureCompensationWrapper GapTempCalibrationHandler { get; set; }

		private TemperatureCalibrationWrapper TempCalibrationHandler { get; set; }

		private UhpZeroHeatFlowWrapper UhpCalibrationHandler { get; set; }

		protected IInstrument Instrument
		{
			get
			{
				// Looked up again on every access; gives null when the running application does
				// not implement IHasInstrument.
				var m = CalroVex.Utils.MainApp.App as IHasInstrument;
				return m == null ? null : m.Instrument;
			}
		}

		protected IInstrumentAr InstrumentAr
		{
			get { return Instrument as IInstrumentAr; }
		}

		protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

		/// <summary>
		/// Derived from CalibrationType each time, so it follows the type passed to the
		/// constructor.
		/// </summary>
		private SpanAndOffsetType RangeType
		{
			get { return TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(CalibrationType); }
		}

		protected WinFormScalarFormControlHelper ScalarPanelHelperSettings { get; private set; }

		private bool IsTemperatureCheck
		{
			get { return TemperatureCalibrationWrapper.GetIsTemperatureCheckFromCalibrationType(CalibrationType); }
		}

		private CurrentValuesState currentValuesState { get; set; }

		private AsphaltCalibrationType CalibrationType { get; set; }

		private bool ChangingValues { get; set; }

		/// <summary>
		/// Skipped in design mode, and for calibration types whose edit panel was hidden in
		/// InitializeCurrentValuePanel.
		/// </summary>
		private void CalibrateReportPanel_Load(object sender, EventArgs e)
		{
			if (!DesignMode && currentValuesControlpanel.Visible && Handler != null)
			{
				UpdateControls();
				// Accept and Default share one spot; UpdateControls never shows both at once.
				currentValuesAcceptButton.Location = currentValuesClearButton.Location;
				ShowCalibrationStatus();
			}
		}

		/// <summary>
		/// Every change source is routed here. Resetting to DISPLAY is what ends WAIT_FOR_ACCEPT
		/// after a save is reported.
		/// </summary>
		private void CalibrationMonitor_CalibrationStateChanged(object sender, EventArgs e)
		{
			ShowCalibrationStatus();
			currentValuesState = CurrentValuesState.DISPLAY;
			UpdateControls();
		}

		private void zhf_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			// Passes nulls because the shared handler ignores its arguments.
			CalibrationMonitor_CalibrationStateChanged(null, null);
		}

		private void TempCalibrationHandler_ScalarsSaved(object sender, EventArgs e)
		{
			CalibrationMonitor_CalibrationStateChanged(null, null);
		}

		private void UhpCalibrationHandler_ScalarsSaved(object sender, EventArgs e)
		{
			CalibrationMonitor_CalibrationStateChanged(null, null);
		}

		private void GapTempCalibrationHandler_ScalarsSaved(object sender, EventArgs e)
		{
			CalibrationMonitor_CalibrationStateChanged(null, null);
		}

		private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			CalibrationMonitor_CalibrationStateChanged(null, null);
		}

		private void checkButton_Click(object sender, EventArgs e)
		{
			// TemperatureRange1 maps to TemperatureCheckRange1; any other type, in practice
			// TemperatureRange2, maps to TemperatureCheckRange2. ShowCheckButton shows this button
			// only for the two temperature ranges.
			Handler.CalibrationType = CalibrationType == AsphaltCalibrationType.TemperatureRange1 ? AsphaltCalibrationType.TemperatureCheckRange1 : AsphaltCalibrationType.TemperatureCheckRange2;
			Handler.SetCalibrationPanel();
			Handler.SetMarquee("Check in Progress");
		}
		private void verifyButton_Click(object sender, EventArgs e)
		{
			Handler.CalibrationType = CalibrationType == AsphaltCalibrationType.TemperatureRange1 ? AsphaltCalibrationType.TemperatureVerifyRange1 : AsphaltCalibrationType.TemperatureVerifyRange2;
			Handler.SetCalibrationPanel();
			Handler.SetMarquee("Verify in Progress");
		}

		private void calibrateButton_Click(object sender, EventArgs e)
		{
			// Unlike check and verify, this leaves Handler.CalibrationType unchanged before
			// opening the calibration panel.
			Handler.SetCalibrationPanel();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Handler.PopPanel();
		}

		/// <summary>
		/// Dispatches on the button's Text, so the designer texts "Change", "Default" and "Accept"
		/// must match these cases exactly; any other text throws.
		/// </summary>
		private void currValuesButton_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			string btnText = btn.Text;
			switch (btnText)
			{
				case "Change":
					currentValuesState = CurrentValuesState.EDIT;
					UpdateControls();
					break;
				case "Default":
					currentValuesState = CurrentValuesState.DISPLAY;
					switch (CalibrationType)
					{
						case AsphaltCalibrationType.TemperatureRange1:
						case AsphaltCalibrationType.TemperatureRange2:
							// Resets the stored span and offset for this range through the
							// wrapper's scalar pool, then redraws in DISPLAY mode.
							TemperatureCalibrationWrapper.ClearCalibration(InstrumentAr, RangeType, TempCalibrationHandler.ScalarPool);
							break;
						case AsphaltCalibrationType.UhpZeroHeatFlow:
							UhpCalibrationHandler.ClearCalibration(InstrumentAr);
							break;
						case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
						case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
							GapTempCalibrationHandler.ClearCalibration(InstrumentAr);
							break;
					}
					UpdateControls();
					break;
				case "Accept":
					// Only goes on when errorProvider1 has no error on either edit box; otherwise
					// the panel stays in EDIT so the user can correct the input.
					if (string.IsNullOrEmpty(errorProvider1.GetError(editBox1))
					    && string.IsNullOrEmpty(errorProvider1.GetError(editBox2)))
					{
						currentValuesState = CurrentValuesState.WAIT_FOR_ACCEPT;
						switch (CalibrationType)
						{
							case AsphaltCalibrationType.TemperatureRange1:
							case AsphaltCalibrationType.TemperatureRange2:
								TempCalibrationHandler.SaveUserValues(InstrumentAr, RangeType);
								break;
							case AsphaltCalibrationType.UhpZeroHeatFlow:
								UhpCalibrationHandler.SaveEnteredSpanAndOffset();
								break;
							case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
							case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
								// For gap compensation types only editBox2 is visible, so only its
								// error is tested here.
								if (string.IsNullOrEmpty(errorProvider1.GetError(editBox2)))
								{
									ChangingValues = false;
									GapTempCalibrationHandler.SaveUserValues(InstrumentAr);
									UpdateControls();
								}
								break;
						}
						// With the state now WAIT_FOR_ACCEPT this hides every button until a saved
						// or state-changed event comes back.
						UpdateControls();
					}
					break;
				default:
					throw new Exception("Unexpected Button.Text: " + btn.Text);
			}
			// Runs after every branch, including an Accept that was refused because of input
			// errors.
			Handler.CalibrationMonitor.ForceUpdate();
		}

		/// <summary>
		/// Hidden buttons keep their colour, so a button made visible later starts in its normal
		/// colour.
		/// </summary>
		private void OnMouseEnter(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if (btn.Visible)
			{
				btn.ForeColor = MainAsphaltForm.HoverButtonColor;
			}
		}

		private void OnMouseLeave(object sender,EventArgs e)
		{
			Button btn = sender as Button;
			if (btn.Visible)
			{
				btn.ForeColor = MainAsphaltForm.PrimaryButtonColor;
			}
		}

		/// <summary>
		/// Chooses the wrapper from CalibrationType and renames the edit boxes and units label with
		/// Link_ names before the scalar helpers are created over the panel that holds them. Types
		/// without a case hide the whole edit panel.
		/// </summary>
		private void InitializeCurrentValuePanel()
		{
			switch (CalibrationType)
			{
				case AsphaltCalibrationType.TemperatureRange1:
				case AsphaltCalibrationType.TemperatureRange2:
					editBox1.Name = "Link_AsphaltOldTemperatureSpan_E";
					editBox2.Name = "Link_AsphaltOldTemperatureOffset_E";
					unitsLabel.Name = "Link_AsphaltOldTemperatureOffset_U";
					TempCalibrationHandler = Handler.GetCalibrationHandler() as TemperatureCalibrationWrapper;
					// The null test that follows skips helper setup when the handler's wrapper is
					// not of the expected type.
					CheckParameter.ForNull(TempCalibrationHandler, null);
					if (TempCalibrationHandler != null)
					{
						// For temperature ranges two helpers are built over the same panel:
						// _panelHelper, which carries instrument limits, and ScalarPanelHelper.
						InitializePanelHelper(TempCalibrationHandler.ScalarPool);
						ScalarPanelHelper = PanelHelper.InitializePanelHelper(currentValuesControlpanel,
							TempCalibrationHandler.ScalarPool,
							this,
							errorProvider1,
							false,
							true);
					}
					break;
				case AsphaltCalibrationType.UhpZeroHeatFlow:
					editBox1.Name = "Link_AsphaltUHPGradientCalibrationSpan_E";
					editBox2.Name = "Link_AsphaltUHPGradientCalibrationOffset_E";
					unitsLabel.Name = "Link_AsphaltUHPGradientCalibrationOffset_U";
					UhpCalibrationHandler = Handler.GetCalibrationHandler() as UhpZeroHeatFlowWrapper;
					CheckParameter.ForNull(UhpCalibrationHandler, null);
					if (UhpCalibrationHandler != null)
					{
						// UHP gets one helper over the whole table and a second over the values
						// panel inside it.
						ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, 
							UhpCalibrationHandler.ScalarPool,
							this,
							errorProvider1,
							false,
							true);

						ScalarPanelHelperSettings = PanelHelper.InitializePanelHelper(currentValuesControlpanel,
							UhpCalibrationHandler.ScalarPool,
							this,
							errorProvider1,
							false,
							true);
					}
					break;
				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					// Gap compensation has a single value, so the span box and its label are
					// hidden and the remaining controls slide left.
					editBox1.Visible = label7.Visible = false;
					label8.Text = "Compensation";
					// With the designer positions, 175 - 6 - 84 = 85, so editBox2 moves from 240
					// to 155, the units label from 341 to 256, Default from 403 to 318, Change
					// from 518 to 433, and the group box narrows from 635 to 635 - 85 + 10 = 560.
					int labelShift = label8.Location.X - label7.Location.X - 84;
					label8.Location = label7.Location;
					editBox2.Location = new System.Drawing.Point(editBox2.Location.X - labelShift, editBox2.Location.Y);
					unitsLabel.Location = new System.Drawing.Point(unitsLabel.Location.X - labelShift, unitsLabel.Location.Y);
					currentValuesClearButton.Location = new System.Drawing.Point(currentValuesClearButton.Location.X - labelShift, currentValuesClearButton.Location.Y);
					currentValuesChangeButton.Location = new System.Drawing.Point(currentValuesChangeButton.Location.X - labelShift, currentValuesChangeButton.Location.Y);
					// Done after Default has moved so Accept lands on its new spot.
					currentValuesAcceptButton.Location = currentValuesClearButton.Location;
					groupBoxCurrentValues.Size = new System.Drawing.Size(groupBoxCurrentValues.Size.Width - labelShift + 10,
						groupBoxCurrentValues.Size.Height);
					editBox2.Name = "Link_ARGapTemperatureCompensationPreviousValue_E";
					unitsLabel.Name = "Link_ARGapTemperatureCompensationPreviousValue_U";
					GapTempCalibrationHandler = Handler.GetCalibrationHandler() as AsphaltGapTemperatureCompensationWrapper;
					CheckParameter.ForNull(
						GapTempCalibrationHandler,
						"CalibrationHandler must be a AsphaltGapTemperatureCompensationWrapper");
					if (GapTempCalibrationHandler != null)
						ScalarPanelHelper = PanelHelper.InitializePanelHelper(currentValuesControlpanel,
							GapTempCalibrationHandler.ScalarPool,
							this,
							errorProvider1,
							false,
							true);
					break;
				default:
					currentValuesControlpanel.Visible = false;
					break;
			}
			currentValuesState = CurrentValuesState.DISPLAY;
		}

		/// <summary>
		/// Only a calibrated temperature range gets the Check button, plus Verify when the auto
		/// asphalt calibration kit is in use; every other case hides both.
		/// </summary>
		private void ShowCheckButton()
		{
			_calState = Handler.CalibrationMonitor.GetCalibrationState(CalibrationType);
            if (CalibrationType == AsphaltCalibrationType.TemperatureRange1 || CalibrationType == AsphaltCalibrationType.TemperatureRange2)

            {
				if (_calState.IsCalibrated)
				{
					// Check must take Calibrate's old spot before Calibrate moves. With the
					// designer positions Check goes to x 17 and Calibrate to x 237.
					checkButton.Location = calibrateButton.Location;
					calibrateButton.Location = cancelButton.Location;

					if (TemperatureCalibrationWrapper.UseAutoAsphaltCalibrationKit)
                    {
						// Uses Cancel's old x before Cancel moves: Verify goes to 2 × 237 - 17 =
						// 457 and Cancel to 3 × 237 - 17 = 694, keeping a 220 pixel step.
						verifyButton.Location = new System.Drawing.Point(2 * cancelButton.Location.X - checkButton.Location.X, cancelButton.Location.Y);
						cancelButton.Location = new System.Drawing.Point(3 * cancelButton.Location.X - checkButton.Location.X, cancelButton.Location.Y);
						checkButton.Visible = true;
						verifyButton.Visible = true;
					} 
					else
                    {
						// Without the kit Cancel takes the 457 spot that Verify would have used.
						cancelButton.Location = new System.Drawing.Point(2 * cancelButton.Location.X - checkButton.Location.X, cancelButton.Location.Y);
						checkButton.Visible = true;
						verifyButton.Visible = false;
					}
				}
				else
				{
					checkButton.Visible = false;
					verifyButton.Visible = false;
				}
			}
            else
            {
				checkButton.Visible = false;
				verifyButton.Visible = false;
			}
		}

		/// <summary>
		/// Picks the image and the three text lines from the monitor's current state for this
		/// calibration type.
		/// </summary>
		protected void ShowCalibrationStatus()
		{
			//Force update so we can see application of new calibration values immediately
			Handler.CalibrationMonitor.ForceUpdate();

			_calState = Handler.CalibrationMonitor.GetCalibrationState(CalibrationType);
			pictureBox1.Image = _calState.CalibrationRequired ?
				Resources.warning256
				: Resources.CheckMark_200x178;
			// Required and out of date reads "out of calibration.", required but not out of date
			// reads "uncalibrated.", and not required reads "calibrated.".
			label1.Text = Handler.AsphaltCalibrationTypeFriendlyName(CalibrationType) +
				" is currently " + (_calState.CalibrationRequired
					? _calState.OutOfDate ? "out of calibration." : "uncalibrated."
					: "calibrated.");
			
			// DateTime.MinValue marks that no calibration date has been recorded.
			if (_calState.LastDate != DateTime.MinValue)
            {
				label2.Text = "It was " + (_calState.OutOfDate ? "last " : "") +
					"calibrated on " + _calState.LastDate.ToString(System.Globalization.CultureInfo.CurrentCulture) + 
					" with a value of:";

				string calValue = GetCalibrationValue(CalibrationType);
				// Even when the state says calibrated, an empty value turns the picture to the
				// warning image. Types with no case in GetCalibrationValue return null, which
				// fails this test and goes to the else branch.
				if (calValue == String.Empty)
                {
					label3.Text = "ERROR: Please recalibrate.";
					pictureBox1.Image = Resources.warning256;
				}
				else
					label3.Text = calValue;
			}
			else
            {
				label2.Text = " There is no record of a previous calibration.";
				label3.Text = "";
            }

				
		}

		/// <summary>
		/// Builds the limits list from the instrument's data support and wires the helper to
		/// errorProvider1, the same provider that Accept checks for input errors.
		/// </summary>
		protected void InitializePanelHelper(ScalarPool scalars)
		{
			var limitsPool = GetInstrumentDataSupport(InstrumentAr).Limits;
			_limits = new List<ILimitsPool> { limitsPool };
			var vsm = ApplicationHelper.VariablesHandler;
			_panelHelper = new WinFormScalarFormControlHelper(scalars,
				vsm,
				vsm.VariablePreferences,
				_limits,
				null,
				0,
				this)
			{
				ErrorProvider = errorProvider1
			};
			if (_panelHelper != null)
			{
				_panelHelper.InitializeForm(currentValuesControlpanel);
			}
		}

		private void UpdateControls()
		{
			// Layout is suspended so the enable and visibility changes are laid out once, when it
			// resumes.
			SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			switch (currentValuesState)
			{
				case CurrentValuesState.EDIT:
					editBox1.Enabled = editBox2.Enabled = true;
					currentValuesAcceptButton.Visible = true;
					currentValuesClearButton.Visible = false;
					currentValuesChangeButton.Visible = false;
					break;
				case CurrentValuesState.DISPLAY:
					editBox1.Enabled = editBox2.Enabled = false;
					currentValuesAcceptButton.Visible = false;
					currentValuesClearButton.Visible = true;
					currentValuesChangeButton.Visible = true;
					break;
				case CurrentValuesState.WAIT_FOR_ACCEPT:
					editBox1.Enabled = editBox2.Enabled = false;
					currentValuesAcceptButton.Visible = false;
					currentValuesClearButton.Visible = false;
					currentValuesChangeButton.Visible = false;
					break;
				default:
					throw new Exception("Unexpected CurrentValuesState: " + currentValuesState.ToString());
			}
			tableLayoutPanel1.ResumeLayout();
			ResumeLayout();
		}

		/// <summary>
		/// Plate8 types look up the geometry with diameter 0.008 and Plate25 types with 0.025.
		/// Types with no case return null.
		/// </summary>
		private string GetCalibrationValue(AsphaltCalibrationType calibrationType)
		{
			string value = null;
			switch (calibrationType)
			{
				case AsphaltCalibrationType.InstrumentInertia:
					value = GetInstrumentInertia();
					break;
				case AsphaltCalibrationType.Plate8Inertia:
					value = GetGeometryInertia(0.008);
					break;
				case AsphaltCalibrationType.Plate8Friction:
					value = GetGeometryFriction(0.008);
					break;
				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					value = GetGeometryGapTemperatureCompensation(0.008);
					break;
				case AsphaltCalibrationType.Plate25Inertia:
					value = GetGeometryInertia(0.025);
					break;
				case AsphaltCalibrationType.Plate25Friction:
					value = GetGeometryFriction(0.025);
					break;
				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					value = GetGeometryGapTemperatureCompensation(0.025);
					break;
				case AsphaltCalibrationType.TemperatureRange1:
                    {
						value = GetSpanAndOffset(SpanAndOffsetType.TemperatureRange1);
                        break;
					}
				case AsphaltCalibrationType.TemperatureRange2:
                    {
						value = GetSpanAndOffset(SpanAndOffsetType.TemperatureRange2);
						break;
					}
				case AsphaltCalibrationType.UhpZeroHeatFlow:
                    {
						value = GetSpanAndOffset(SpanAndOffsetType.UhpZeroheatFlow);
						break;
					}
			}
			return value;
		}

		/// <summary>
		/// Returns empty when the instrument does not implement IArInstrumentSettings or the
		/// inertia is NaN, which ShowCalibrationStatus reports as an error.
		/// </summary>
		private string GetInstrumentInertia()
		{
			IArInstrumentSettings instrumentSettings = Instrument as IArInstrumentSettings;
			if (instrumentSettings == null || double.IsNaN(instrumentSettings.InstrumentInertia))
				return String.Empty;
			return AsphaltVariableSupport.Instance.FormatValueAndUnits(instrumentSettings.InstrumentInertia,
				RheologyVariableConstants.Inertia);
		}

		private static string GetGeometryInertia(double diameter)
		{
			RheologyGeometry geometryA = GetGeometry(diameter);
			if (geometryA == null || double.IsNaN(geometryA.Inertia))
				return String.Empty;
			return AsphaltVariableSupport.Instance.FormatValueAndUnits(geometryA.Inertia,
				RheologyVariableConstants.Inertia);
		}

		private static string GetGeometryFriction(double diameter)
		{
			RheologyGeometry geometryA = GetGeometry(diameter);
			// A NaN friction counts as missing, just as a missing geometry does.
			if (geometryA == null || double.IsNaN(GeometryArHelper.GetBearingFriction(geometryA)))
				return String.Empty;
			return AsphaltVariableSupport.Instance.FormatValueAndUnits(GeometryArHelper.GetBearingFriction(geometryA),
				ARVariableConstants.BearingFriction);
		}

		private static string GetGeometryGapTemperatureCompensation(double diameter)
		{
			RheologyGeometry geometryA = GetGeometry(diameter);
			if (geometryA == null || double.IsNaN(geometryA.GapTemperatureCompensation))
				return String.Empty;
			// The stored value is multiplied by 1e-6 before it is formatted, so a stored 5 is
			// shown as 5e-6 in the variable's units.
			return AsphaltVariableSupport.Instance.FormatValueAndUnits(geometryA.GapTemperatureCompensation * 1e-6,
				RheologyVariableConstants.GapTemperatureCompensation);
		}

		private static RheologyGeometry GetGeometry(double diameter)
		{
			// Creates a new helper on each call and looks up the parallel plate geometry with the
			// given diameter.
			AsphaltGeometryHelper geometryHelper = new AsphaltGeometryHelper();
			return geometryHelper.GetGeometry("ParallelPlate", diameter);
		}

		private string GetSpanAndOffset(SpanAndOffsetType rangeType)
		{
			double span;
			double offset;
			// Gives empty when the load reports failure; otherwise the span text is the first
			// format argument and the offset text the second.
			if (TemperatureCalibrationWrapper.LoadSpanAndOffset(Handler.InstrumentAr, rangeType, out span, out offset))
			{
				string spanAndUnits = AsphaltVariableSupport.Instance.FormatValueAndUnits(span,
					ARVariableConstants.PeltierSpan);
				string offsetAndUnits = AsphaltVariableSupport.Instance.FormatValueAndUnits(offset,
					ARVariableConstants.PeltierOffset);
				return string.Format(Resources.SpanAndOffset, spanAndUnits, offsetAndUnits);
			}
			return String.Empty;
		}

		protected static IInstrumentDataSupport GetInstrumentDataSupport(IInstrument instrument)
		{
			// Checks that the cast succeeds before returning the same cast.
			CheckParameter.ForAsFailure(instrument as IInstrumentDataSupport, null);
			return instrument as IInstrumentDataSupport;
		}

		/// <summary>
		/// Only wrappers assigned in InitializeCurrentValuePanel are subscribed, so at most one of
		/// the three is hooked. The unhook branch mirrors the hook branch, so both run against the
		/// same set.
		/// </summary>
		private void HookEventHandlers(bool hook = true)
		{
			if (hook)
			{
				Handler.CalibrationMonitor.CalibrationStateChanged += CalibrationMonitor_CalibrationStateChanged;
				if (TempCalibrationHandler != null)
					TempCalibrationHandler.ScalarsSaved += TempCalibrationHandler_ScalarsSaved;
				if (UhpCalibrationHandler != null)
				{
					// UHP is the only wrapper whose own state-change event is also followed.
					UhpCalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
					UhpCalibrationHandler.ScalarsSaved += UhpCalibrationHandler_ScalarsSaved;
				}
				if (GapTempCalibrationHandler != null)
				{
					GapTempCalibrationHandler.ScalarsSaved += GapTempCalibrationHandler_ScalarsSaved;
				}
			}
			else
			{
				Handler.CalibrationMonitor.CalibrationStateChanged -= CalibrationMonitor_CalibrationStateChanged;
				if (TempCalibrationHandler != null)
					TempCalibrationHandler.ScalarsSaved -= TempCalibrationHandler_ScalarsSaved;
				if (UhpCalibrationHandler != null)
				{
					UhpCalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
					UhpCalibrationHandler.ScalarsSaved -= UhpCalibrationHandler_ScalarsSaved;
				}
				if (GapTempCalibrationHandler != null)
					GapTempCalibrationHandler.ScalarsSaved -= GapTempCalibrationHandler_ScalarsSaved;
			}
		}

		/// <summary>
		/// Called from Dispose whatever the disposing flag is, so the handlers are removed even
		/// when no managed components were created.
		/// </summary>
		private void DisposeMain()
		{
			HookEventHandlers(false);
		}
	}
}
