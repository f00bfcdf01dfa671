using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;

using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

using CalroVex.Asphalt.Panels;

using AsphaltLabView = CalroVex.Misc.CustomControls.AsphaltLabView;


namespace CalroVex.Asphalt
{
	/// <summary>
	/// Class to control the asphalt calibration process.
	/// </summary>
	public class AsphaltCalibrate : ActivityHandlerBase
	{
		private AsphaltCalibrationType _currentCalibrationType;
		private AsphaltCalibrateMonitor _calibrationMonitor;
		private string _marqueeText;
		private Bitmap _watermarkBitmap;
		private string _watermarkLabel;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="AsphaltCalibrate"/> class.
		/// </summary>
		/// <param name="activitiesHandler">The activities handler.</param>
		public AsphaltCalibrate(AsphaltActivities activitiesHandler)
		{
			ActivitiesHandler = activitiesHandler;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the main panel hosting the calibration panel.
		/// </summary>
		private MainPanel MainPanel
		{
			get
			{
				// Null when the host panel is not a MainPanel, and SetSelection and
				// ShowingTopLevelPanel then throw. CalibrationHostPanel must also be set before
				// either is called.
				return CalibrationHostPanel.HostPanel as MainPanel;
			}
		}

		/// <summary>
		/// Gets or sets the panel hosting the calibration panels.
		/// </summary>
		public CalibratePanel CalibrationHostPanel
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the activities handler.
		/// </summary>
		private AsphaltActivities ActivitiesHandler
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the calibration monitor.
		/// </summary>
		/// <value>The calibration monitor.</value>
		public AsphaltCalibrateMonitor CalibrationMonitor
		{
			get
			{
				// Created on first access and reused after that. The check is not locked, so this
				// must only be reached from one thread.
				if (_calibrationMonitor == null)
				{
					_calibrationMonitor = new AsphaltCalibrateMonitor();
				}
				return _calibrationMonitor;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Signifies that the running state of the activity may have changed.
		/// </summary>
		public event EventHandler CalibrationTypeChanged;

		/// <summary>
		/// Raises the <see cref="CalibrationTypeChanged"/> event.
		/// </summary>
		private void OnCalibrationTypeChanged()
		{
			EventHandler handler = CalibrationTypeChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion

		#region TestActivity Overrides
		/// <summary>
		/// Gets a value indicating whether this instance is running.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is running; otherwise, <c>false</c>.
		/// </value>
		public override bool IsRunning
		{
			get
			{
				// The menu types never count as running, even when a handler is still attached
				// from an earlier calibration.
				if (CalibrationType == AsphaltCalibrationType.Select || CalibrationType == AsphaltCalibrationType.Plate25Select || CalibrationType == AsphaltCalibrationType.Plate8Select)
					return false;

				return CalibrationHandler != null && CalibrationHandler.IsRunning;
			}
		}

		/// <summary>
		/// Gets or sets the type of the calibration.
		/// </summary>
		/// <value>
		/// The type of the calibration.
		/// </value>
		public AsphaltCalibrationType CalibrationType
		{
			get
			{
				return _currentCalibrationType;
			}
			set
			{
				if (_currentCalibrationType != value)
				{
					_currentCalibrationType = value;
					OnCalibrationTypeChanged();
				}
			}
		}

		/// <summary>
		/// Gets asphalt labview state.
		/// </summary>
		/// <value>
		/// The data to use for asphalt labview state
		/// </value>
		public override AsphaltLabView.ViewState LabViewState
		{
			get
			{
				// Fail and Pass are reported only while a handler is running; otherwise the view
				// shows Done.
				if (IsRunning && CalibrationHandler != null)
				{
					if (CalibrationHandler.IsCalibrating)
					{
						return CalibrationHandler.LabViewStateCalibrating;
					}
					else if (CalibrationHandler.IsFailed)
					{
						return AsphaltLabView.ViewState.Fail;
					}
					else
					{
						return AsphaltLabView.ViewState.Pass;
					}
				}
				return AsphaltLabView.ViewState.Done;
			}
		}

		/// <summary>
		/// Gets the stage to describe the activity sub state.
		/// </summary>
		/// <value>
		/// The stage.
		/// </value>
		protected override int Stage
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether the activity should show the total time.
		/// </summary>
		public override bool DoShowTime
		{
			get 
			{
				// Time is shown only when the handler reports a positive total. With no handler
				// the total is 0.
				return TotalTime > 0;
			}
		}

		/// <summary>
		/// Gets the total time for the activity.
		/// </summary>
		/// <value>The total time.</value>
		public override int TotalTime
		{
			get 
			{
				if (CalibrationHandler == null)
					return 0;

				return CalibrationHandler.TotalTime;
			}
		}

		/// <summary>
		/// Gets the remaining time (if DoShowTime is true).
		/// </summary>
		/// <value>The remaining time.</value>
		public override int RemainingTime
		{
			get 
			{
				if (CalibrationHandler == null)
					return 0;

				return CalibrationHandler.RemainingTime;
			}
		}

		public override bool DoPromptUser
		{
			get
			{
				return (CalibrationHandler != null) && CalibrationHandler.DoPromptUser;
			}
		}

		public override bool DoFlashTime
		{
			get
			{
				return (CalibrationHandler != null) && CalibrationHandler.DoFlashTime;
			}
		}

		/// <summary>
		/// Gets or sets the current calibration.
		/// </summary>
		/// <value>The current calibration (null if there is none).</value>
		AsphaltCalibrationWrapper CalibrationHandler
		{
			get;	
			set;
		}
		#endregion

		#region The normal operations

		/// <summary>
		/// Sets the next calibration type for display and the cancel back to to selection
		/// </summary>
		/// <param name="calType">The calibration type to select</param>
		/// <param name="watermarkImage">The image to use on the watermark</param>
		/// <param name="watermarkText">The text to display in the watermark</param>
		public void SetSelection(AsphaltCalibrationType calType, Image watermarkImage, string watermarkText)
		{
			// Set first, because GetMenuOrReportPanel below picks its panel from the new type.
			CalibrationType = calType;
			switch (calType)
			{
				case AsphaltCalibrationType.Plate8Select:
					_marqueeText = "Choose a calibration type to continue or \"Back\" to cancel";
					// The incoming watermark text is replaced on the plate menus and prefixed on
					// the plate calibrations. Other types keep the caller's text.
					watermarkText = "8mm Parallel Plate";
					break;

				case AsphaltCalibrationType.Plate8Inertia:
				case AsphaltCalibrationType.Plate8Friction:
				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					watermarkText = "8mm Parallel Plate " + watermarkText;
					break;

				case AsphaltCalibrationType.Plate25Select:
					_marqueeText = "Choose a calibration type to continue or \"Back\" to cancel";
					watermarkText = "25mm Parallel Plate";
					break;

				case AsphaltCalibrationType.Plate25Inertia:
				case AsphaltCalibrationType.Plate25Friction:
				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					watermarkText = "25mm Parallel Plate " + watermarkText;
					break;

				default:
					// Any type not named above also gets this text, including Select.
					_marqueeText = "Recalibrate or Cancel to Continue";
					break;
			}
			CalibrationHostPanel.PushPanel(GetMenuOrReportPanel());
			MainPanel.ShowTabButtons(false);
			SetMarquee();
			// The image is copied into a new Bitmap, so this object holds its own copy independent
			// of the caller's Image. watermarkImage must not be null, or the Bitmap constructor
			// throws.
			SetWatermark(new Bitmap(watermarkImage), watermarkText);

			ActivitiesHandler.CurrentActivity = AsphaltAdd.AsphaltActivityType.CalibrationSelection;
		}

		public void ShowingTopLevelPanel(bool show)
		{
			MainPanel.ShowTabButtons(show);

			if (show)
			{
				// Reset the activity type
				ActivitiesHandler.CurrentActivity = AsphaltAdd.AsphaltActivityType.Activities;
				// Clears both the stored and the shown watermark on return to the top level, so a
				// later SetWatermark() with no arguments does not bring the old one back.
				SetWatermark(null, "");
			}
		}

		public void PopPanel()
		{
			if (CalibrationHostPanel != null)
			{
				CalibrationHostPanel.PopPanel();
			}
		}

		/// <summary>
		/// Gets the calibration type from the string tag.
		/// </summary>
		/// <param name="tag">The tag.</param>
		/// <returns>The AsphaltCalibrationType specified in the tag.</returns>
		public static AsphaltCalibrationType GetCalibrationType(string tag)
		{
			// Null, empty or unparsable tags all give Select. Parsing trims the tag and ignores
			// case, so " plate8inertia " matches Plate8Inertia.
			if (!string.IsNullOrEmpty(tag))
			{
				AsphaltCalibrationType cal;
				if (Enum.TryParse(tag.Trim(), true, out cal))
				{
					return cal;
				}
				else
				{
					Trace.WriteLine("Invalid calibration type name " + tag);
				}
			}

			return AsphaltCalibrationType.Select;
		}

		/// <summary>
		/// Gets the activity panel.
		/// </summary>
		/// <returns>Always null.</returns>
		public override Control GetActivityPanel()
		{
			return null;
		}
        #endregion

        #region Marquee and Watermark
		/// <summary>
		/// Stores the marquee text and shows it.
		/// </summary>
		/// <param name="text">The marquee text.</param>
		public void SetMarquee(string text)
		{
			_marqueeText = text;
			SetMarquee();
		}

        /// <summary>
        /// Sets the marquee using the last selected text.
        /// </summary>
        public void SetMarquee()
		{
			AsphaltApp.Instance.MainAsphaltForm.Message = _marqueeText;
		}

		/// <summary>
		/// Stores the watermark selection and shows it.
		/// </summary>
		/// <param name="bitmap">The watermark image.</param>
		/// <param name="label">The watermark text.</param>
		public void SetWatermark(Bitmap bitmap, string label)
		{
			_watermarkBitmap = bitmap;
			_watermarkLabel = label;
			SetWatermark();
		}

		/// <summary>
		/// Sets the watermark from the saved selection.
		/// </summary>
		public void SetWatermark()
		{
			AsphaltApp.Instance.MainAsphaltForm.SetWaterMark(_watermarkBitmap, _watermarkLabel);
			AsphaltApp.Instance.MainAsphaltForm.Invalidate();
        }

        #endregion

        /// <summary>
        /// Sets the current selection for calibration.
        /// </summary>
        public void SetCalibrationPanel()
		{
			UserControl panel;
			string panelDescription;
			switch (_currentCalibrationType)
			{
				case AsphaltCalibrationType.InstrumentInertia:
					panel = new CalibrateInstrumentInertia(this, Properties.Resources.CalibratingInstrumentInertia);
					panelDescription = "Calibrating Instrument Inertia";
					break;
					
				case AsphaltCalibrationType.Plate8Inertia:
					panel = new CalibratePanelInertia(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateInertia, 8));
					panelDescription = "Calibrating 8mm Parallel Plate Inertia";
					break;

				case AsphaltCalibrationType.Plate8Friction:
					panel = new CalibratePanelBearingFriction(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateFriction, 8));
					panelDescription = "Calibrating 8mm Parallel Plate Friction";
					break;

				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					panel = new CalibratePanelGapTemperatureCompensation(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateGapTemperatureCompensation, 8));
					panelDescription = "Calibrating 8mm Parallel Plate Gap Temperature";
					break;

				case AsphaltCalibrationType.Plate25Inertia:
					panel = new CalibratePanelInertia(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateInertia, 25));
					panelDescription = "Calibrating 25mm Parallel Plate Inertia";
					break;

				case AsphaltCalibrationType.Plate25Friction:
					panel = new CalibratePanelBearingFriction(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateFriction, 25));
					panelDescription = "Calibrating  25mm Parallel Plate Friction";
					break;

				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					panel = new CalibratePanelGapTemperatureCompensation(this, string.Format(CultureInfo.CurrentCulture, Properties.Resources.CalibratingParallelPlateGapTemperatureCompensation, 25));
					panelDescription = "Calibrating 25mm Parallel Plate Gap Temperature";
					break;

				case AsphaltCalibrationType.TemperatureRange1:
					panel = new CalibratePanelTemperature(this, Properties.Resources.CalibratingTemperature, _currentCalibrationType);
					panelDescription = "Calibrating Temperature Range 1";
					break;

				case AsphaltCalibrationType.TemperatureRange2:
					panel = new CalibratePanelTemperature(this, Properties.Resources.CalibratingTemperature, _currentCalibrationType);
					panelDescription = "Calibrating Temperature Range 2";
					break;

				case AsphaltCalibrationType.TemperatureCheckRange1:
					panel = new CalibratePanelTemperature(this, Properties.Resources.TemperatureCheck, _currentCalibrationType);
					panelDescription = "Check Temperature Range 1";
					break;

				case AsphaltCalibrationType.TemperatureCheckRange2:
					panel = new CalibratePanelTemperature(this, Properties.Resources.TemperatureCheck, _currentCalibrationType);
					panelDescription = "Check Temperature Range 2";
					break;

				case AsphaltCalibrationType.UhpZeroHeatFlow:
					panel = new CalibratePanelUhpZeroHeatFlow(this, Properties.Resources.CalibratingUhpZeroHeatFlow);
					panelDescription = "Calibrating UHP Zero Heat Flow";
					break;

				case AsphaltCalibrationType.TemperatureVerifyRange1:
					panel = new CalibratePanelTemperature(this, Properties.Resources.TemperatureCheck, _currentCalibrationType);
					panelDescription = "Verify Temperature Range 1";
					break;

				case AsphaltCalibrationType.TemperatureVerifyRange2:
					panel = new CalibratePanelTemperature(this, Properties.Resources.TemperatureCheck, _currentCalibrationType);
					panelDescription = "Verify Temperature Range 2";
					break;

				// Menu types have no calibration panel, so the host panel and marquee are left as
				// they are.
				default:
					return;
			}
			
			CalibrationHostPanel.SetPanel(panel, true);

			SetMarquee(panelDescription);

		}

		#region The panels to the activity.
		/// <summary>
		/// Gets the calibrate panel.
		/// </summary>
		/// <returns>The next panel to show.</returns>
		public UserControl GetMenuOrReportPanel()
		{
			switch (_currentCalibrationType)
			{
				case AsphaltCalibrationType.Select:
					return new CalibrateMainMenuPanel(AsphaltCalibrationType.Select, this);

				case AsphaltCalibrationType.Plate8Select:
					return new CalibrateParallelPlateSubMenu(AsphaltCalibrationType.Plate8Select, this);

				case AsphaltCalibrationType.Plate25Select:

					return new CalibrateParallelPlateSubMenu(AsphaltCalibrationType.Plate25Select, this);

				case AsphaltCalibrationType.InstrumentInertia:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate8Inertia:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate8Friction:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate25Inertia:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate25Friction:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.UhpZeroHeatFlow:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.TemperatureRange1:
					return new CalibrateReportPanel(_currentCalibrationType, this);

				case AsphaltCalibrationType.TemperatureRange2:
					return new CalibrateReportPanel(_currentCalibrationType, this);
								
				// Types with no case here give null, including the check and verify temperature
				// types; the caller then pushes a null panel.
				default:
					return null;
			}
		}
		#endregion

		#region Cancel / Calibration Functionality overrides

		/// <summary>
		/// Does the cancel (primarily to do the calibration work).
		/// </summary>
		public override void Cancel()
		{
			// Deal with the calibration
			CancelCalibration();

			// Handle the normal cancel
			base.Cancel();

			// Cancel back to selection panel
			switch (_currentCalibrationType)
			{
				case AsphaltCalibrationType.Plate8Inertia:
				case AsphaltCalibrationType.Plate8Friction:
				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					CalibrationType = AsphaltCalibrationType.Plate8Select;
					break;

				case AsphaltCalibrationType.Plate25Inertia:
				case AsphaltCalibrationType.Plate25Friction:
				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					CalibrationType = AsphaltCalibrationType.Plate25Select;
					break;

				case AsphaltCalibrationType.Select:
				case AsphaltCalibrationType.Plate8Select:
				case AsphaltCalibrationType.Plate25Select:
				case AsphaltCalibrationType.InstrumentInertia:
				case AsphaltCalibrationType.UhpZeroHeatFlow:
				case AsphaltCalibrationType.TemperatureRange1:
				case AsphaltCalibrationType.TemperatureRange2:
				case AsphaltCalibrationType.TemperatureCheckRange1:
				case AsphaltCalibrationType.TemperatureCheckRange2:
				case AsphaltCalibrationType.TemperatureVerifyRange1:
				case AsphaltCalibrationType.TemperatureVerifyRange2:
					CalibrationType = AsphaltCalibrationType.Select;
					break;

				default:
					// Any enum value added later must be listed above, or cancel throws here.
					throw new Exception("Unexpected AsphaltCalibrationType: " + _currentCalibrationType.ToString());
			}
		}

		/// <summary>
		/// Cancel the asphalt calibration.
		/// </summary>
		private void CancelCalibration()
		{
			// Set even when there is no handler, so the activity is marked cancelled in every
			// case.
			Cancelled = true;
			if (CalibrationHandler != null)
			{
				CalibrationHandler.Cancel();
			}
		}

		#endregion

		#region Dispose the calibration
		protected override void Dispose(bool isDisposing)
        {
            // Stops temperature monitoring before base disposal, so monitoring that
            // BackgroundStartCalibration started does not outlive the activity.
            StopMonitorTemperature();
            base.Dispose(isDisposing);
		}
		#endregion

		#region Normal Methods
		/// <summary>
		/// Performs a continue.
		/// </summary>
		public override void Continue()
		{
			if (CalibrationHandler != null)
			{
				if (CalibrationHandler.IsCalibrating)
				{
					CalibrationHandler.Perform();
				}
				else
				{
					// Do a background calibration...
					(new Thread(BackgroundStartCalibration) { Name = "AsphaltCalibrate" }).Start();
				}
			}

			base.Continue();
		}

		/// <summary>
		/// Background starts the calibration.
		/// </summary>
		private void BackgroundStartCalibration()
		{
			// Runs on its own thread, started from Continue. The geometry has to be selected on
			// the instrument before Perform, so the handler measures with the plate that matches
			// the calibration type.
			LoadGeometryIfRequired();
            // Clears any abort flag left from an earlier cancel. Without this, Perform could stop
            // at once as if the user had aborted again.
            InstrumentAr.UserAborted = false;

			StartMonitorTemperature();
			CalibrationHandler.Perform();			
		}

		public void ContinueYes()
		{
			if (CalibrationHandler != null)
			{
				CalibrationHandler.ActionYes();
			}

			// The Yes or No answer goes to the handler before Continue, so the step that follows
			// acts on the user's choice.
			Continue();
		}

		public void ContinueNo()
		{
			if (CalibrationHandler != null)
			{
				CalibrationHandler.ActionNo();
			}

			Continue();
		}

		/// <summary>
		/// Completes the calibration once the machine enters the complete state.
		/// </summary>
		public void CompleteCalibration()
		{
			// Clears the ramp status before monitoring stops. The forced update then shows the
			// final state, not one still waiting on a monitor tick.
			ClearTemperatureRampInStatus();
			StopMonitorTemperature();
			CalibrationMonitor.ForceUpdate();
		}

		/// <summary>
		/// Deals with accepting the calibration.
		/// </summary>
		public void AcceptCalibration()
		{
			if (CalibrationHandler != null)
			{
				CalibrationHandler.Accept();
            }
        }

		/// <summary>
		/// Do a click on the specified tag string.
		/// </summary>
		/// <param name="tag">The tag string direction of which calibration.</param>
		public void Calibrate(string tag)
		{
			AsphaltCalibrationType cal = GetCalibrationType(tag);
			// Select doubles as the parse-failure result, so a bad tag leaves the current type
			// unchanged.
			if (cal != AsphaltCalibrationType.Select)
			{
				CalibrationType = cal;
			}
		}

		/// <summary>
		/// Handles the state changed and progress from the machine.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="oldState">The old state.</param>
		public void HandleStateChanged(string title, CalibratingState oldState)
		{
			// Cancel out old prompts once the calibration state changes to Calibrating
			if (CalibrationHandler != null && CalibrationHandler.CalibratingState == CalibratingState.Calibrating && oldState != CalibrationHandler.CalibratingState)
			{
				FailMessageShown = false;
				AnyPromptDisplayedToUser = false;
				LastPromptDisplayedToUser = string.Empty;
			}

			// Handle incompleate calibrations without notifications (such as cancel)
			if (CalibrationHandler != null && CalibrationHandler.CalibratingState == CalibratingState.Fail && !FailMessageShown)
			{
				// The flag is set before the message box is shown. State changes raised while the
				// box is open then skip this block, so the same failure is not reported twice.
				FailMessageShown = true;
				try
				{
					InformCalibrationFailed(title);
					FailMessageShown = false;
					// Moves the handler out of Fail once the user has been told. Without this, the
					// next state change would report the same failure again.
					CalibrationHandler.ForceStateChanged(CalibratingState.Fail, CalibratingState.Maintenance);
				}
				finally
				{
					// Cleared in the finally block as well, so an exception from the notify or the
					// dialog cannot leave failure reporting switched off for good.
					FailMessageShown = false;
				}
			}

			if (CalibrationHandler != null)
			{
				// Any state other than these three working states counts as finished. The
				// temperature status is cleared, monitoring stops and the monitor is refreshed.
				if (CalibrationHandler.CalibratingState != CalibratingState.Calibrating && CalibrationHandler.CalibratingState != CalibratingState.SquarifBtwnPlates && CalibrationHandler.CalibratingState != CalibratingState.ZeroGapSampToBase)
				{
                    // Handle the more normal complete states
                    CompleteCalibration();
				}
				else if (CalibrationHandler is IGapTemperatureCompensation gapTemperatureCompensationHandler)
				{
                    // Clear the temperature status at Zero Gap
                    if (CalibrationHandler.CalibratingState == CalibratingState.Calibrating && gapTemperatureCompensationHandler.SubState == GapTemperatureCompensationSubState.EstablishZeroGap)
					{
						ClearTemperatureRampInStatus();
                    }
                }
            }
        }

        // A helper method to handle a calibration type
        public string AsphaltCalibrationTypeFriendlyName(AsphaltCalibrationType calType)
		{
			string typeName;
			switch (calType)
			{
				case AsphaltCalibrationType.InstrumentInertia:
					typeName = "Instrument Inertia";
					break;
				case AsphaltCalibrationType.Plate8Inertia:
					typeName = "8mm Parallel Plate Inertia";
					break;
				case AsphaltCalibrationType.Plate8Friction:
					typeName = "8mm Parallel Plate Friction";
					break;
				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					typeName = "8mm Parallel Plate Gap Temperature";
					break;
				case AsphaltCalibrationType.Plate25Inertia:
					typeName = "25mm Parallel Plate Inertia";
					break;
				case AsphaltCalibrationType.Plate25Friction:
					typeName = "25mm Parallel Plate Friction";
					break;
				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					typeName = "25mm Parallel Plate Gap Temperature";
					break;
				case AsphaltCalibrationType.UhpZeroHeatFlow:
					typeName = Properties.Resources.UhpZeroHeatFlowCalibrationTitle;
					break;
				case AsphaltCalibrationType.TemperatureRange1:
				case AsphaltCalibrationType.TemperatureRange2:
					// Both temperature ranges use the range text, which includes the limits when
					// they can be loaded. Other types with no case, such as verify, get an empty
					// name.
					typeName = GetTemperatureRangeText(calType);
					break;
		        case AsphaltCalibrationType.TemperatureCheckRange1:
			        typeName = "Temperature Check 1";
			        break;
		        case AsphaltCalibrationType.TemperatureCheckRange2:
			        typeName = "Temperature Check 2";
			        break;
                default:
					typeName = "";
					break;
			}
			return typeName;
		}

		/// <summary>
		/// fetches the range as a displayable string or returns a string.Empty
		/// </summary>
		/// <param name="calType">The type to get</param>
		/// <returns>the display string</returns>
		protected string GetTemperatureRangeText(AsphaltCalibrationType calType)
		{
		    // Returns null for any type that is not a temperature range, unlike the empty string
		    // used in the friendly name.
		    if (calType == AsphaltCalibrationType.TemperatureRange1 || calType == AsphaltCalibrationType.TemperatureRange2)
		    {
		        string rangeText = GetTemperatureRange(calType);
		        if (!string.IsNullOrEmpty(rangeText))
		        {
		            return string.Format(Properties.Resources.TemperatureRangeWithValues,
		                (calType == AsphaltCalibrationType.TemperatureRange1 ? 1 : 2),
		                rangeText);
                }
		        return string.Format(Properties.Resources.TemperatureRangeWithoutValues,
			        (calType == AsphaltCalibrationType.TemperatureRange1 ? 1 : 2));
            }
		    return null;
		}

        /// <summary>
        /// Gets the temperature range as a string.
        /// </summary>
        /// <param name="calibrationType">Type of the calibration.</param>
        /// <returns>
        /// The formatted string if the range is available; otherwise an empty string
        /// </returns>
        private string GetTemperatureRange(AsphaltCalibrationType calibrationType)
        {
            SpanAndOffsetType spanAndOffsetType = TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(calibrationType);
            if (TemperatureCalibrationWrapper.LoadTemperatureRange(AsphaltApp.Instance.Instrument as IInstrumentAr,
                spanAndOffsetType, out double lowLimit, out double highLimit))
            {
                CommonComponents.Variables.Variable testTemperature = CommonComponents.Variables.VariablesManager.Instance.FindVariable(AsphaltVariableConstants.AsphaltTestTemperature);
                // Units are added to the upper limit only, giving text such as "20 - 80 °C". Both
                // values use the display format of the test temperature variable.
                return string.Format("{0} - {1}", FormatValue(testTemperature, lowLimit, false), FormatValue(testTemperature, highLimit, true));
            }
            // Empty when the range cannot be loaded, so the caller uses the text without values.
            return string.Empty;
        }

        /// <summary>
        /// Formats the value and optionally appends the units
        /// </summary>
        /// <param name="variable">The vrariable being displayed</param>
        /// <param name="value">The value to format</param>
        /// <param name="includeUnits">set for including units</param>
        /// <returns>the formatted string</returns>
        private static string FormatValue(CommonComponents.Variables.IVariableDisplay variable, double value, bool includeUnits)
        {
	        if (!includeUnits)
	        {
		        return AsphaltVariableSupport.Instance.FormatValueOnly(value, variable);
	        }
	        return AsphaltVariableSupport.Instance.FormatValueAndUnits(value, variable);
        }

        /// <summary>
        /// The flag to indicate that failure has been indicated to the user or the error is being displayed
        /// </summary>
        private bool FailMessageShown
        {
            get;
            set;
        }

        /// <summary>
        /// Informs the user that the calibration failed.
        /// </summary>
        /// <param name="title">The title of the message.</param>
        protected void InformCalibrationFailed(string title)
		{
			// FailReason must be set whenever the state is Fail, because it is read here without a
			// null check.
			string reason = CalibrationHandler.FailReason.DisplayText;
			string message = title + " - " + CalibrationHandler.FailReason.DisplayText;

			// Logs the failure through a notification that shows no dialog. The dialog below is
			// limited by DisplayMessageToUser.
			Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, CalibrationHandler.FailReason.ErrorCode, message, null, false);

		    DisplayMessageToUser(title, reason);
		}

        protected void DisplayMessageToUser(string title, string message)
        {
            // Limit the TAMessage box to once per failure...
            if (!AnyPromptDisplayedToUser || string.CompareOrdinal(LastPromptDisplayedToUser, message) != 0)
            {
                LastPromptDisplayedToUser = message;
                AnyPromptDisplayedToUser = true;

                Utils.TAMessageBox.Show(Utils.MainApp.App.MainForm, title, message, MessageBoxIcon.None);
            }
        }

		protected bool AnyPromptDisplayedToUser
		{
			get;
			set;
        }

        protected string LastPromptDisplayedToUser
        {
            get;
            set;
        }


        #endregion

        #region Calibration Wrapper logic
        /// <summary>
        /// Gets the calibration from the selected type
        /// </summary>
        /// <returns>Get the handler and wrap the returned object.</returns>
        internal AsphaltCalibrationWrapper GetCalibrationHandler()
		{
			// Remove the existing one.
			RemoveCalibrationHandler();

			ICalibrationBase handler = null;

			switch (CalibrationType)
			{
				case AsphaltCalibrationType.InstrumentInertia:
					handler = InstrumentAr.GetHandler("ARCalibrateInstrumentInertia") as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate8Inertia:
					// Plate geometries are looked up by diameter in metres: 8e-3 is 8 mm and 25e-3
					// is 25 mm.
					RheologyGeometry g8i = GetGeometry(8e-3);
					handler = (InstrumentAr.GetHandler("ARCalibrateGeometryInertia", g8i)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate8Friction:
					RheologyGeometry g8f = GetGeometry(8e-3);
					handler = (InstrumentAr.GetHandler("ARBearingFrictionCorrection", g8f)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
					RheologyGeometry g8t = GetGeometry(8e-3);
					handler = (InstrumentAr.GetHandler("ARCalibrateGapTemperatureCompensation", g8t)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate25Inertia:
					RheologyGeometry g25i = GetGeometry(25e-3);
					handler = (InstrumentAr.GetHandler("ARCalibrateGeometryInertia", g25i)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate25Friction:
					RheologyGeometry g25f = GetGeometry(25e-3);
					handler = (InstrumentAr.GetHandler("ARBearingFrictionCorrection", g25f)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
					RheologyGeometry g25t = GetGeometry(25e-3);
					handler = (InstrumentAr.GetHandler("ARCalibrateGapTemperatureCompensation", g25t)) as ICalibrationBase;
					break;

				case AsphaltCalibrationType.UhpZeroHeatFlow:
					handler = InstrumentAr.GetHandler("ARUHPZeroHeatFlow") as ICalibrationBase;
					break;
		        case AsphaltCalibrationType.TemperatureRange1:
		        case AsphaltCalibrationType.TemperatureRange2:
					handler = GetTemperatureCalibrationHandler();
					break;
		        case AsphaltCalibrationType.TemperatureCheckRange1:
		        case AsphaltCalibrationType.TemperatureCheckRange2:
			        // Check types always use the manual handler, whatever the automatic kit
			        // setting.
			        handler = new ManualAsphaltTemperatureCalibrationHandler(InstrumentAr, CalibrationType)
				        {DoSetGapBeforeZeroGap = true};
			        break;

                case AsphaltCalibrationType.TemperatureVerifyRange1:
                case AsphaltCalibrationType.TemperatureVerifyRange2:
					handler = GetTemperatureCalibrationHandler(true);
					break;
            }

			if (handler != null)
			{
				// Wrap the handler according to its calibration kind
				if (handler is IGapTemperatureCompensation gapTemperatureCompensation)
				{
					CalibrationHandler = new AsphaltGapTemperatureCompensationWrapper(gapTemperatureCompensation, CalibrationType);
				}
				else if (handler is IAsphaltTemperatureCalibration asphaltTemperatureCalibration)
				{
					CalibrationHandler = new TemperatureCalibrationWrapper(asphaltTemperatureCalibration, CalibrationType);
				}
				else if (handler is IUhpZeroHeatFlowCalibration uhpZeroHeatFlowCalibration)
				{
					CalibrationHandler = new UhpZeroHeatFlowWrapper(uhpZeroHeatFlowCalibration, CalibrationType);
				}
				else
				{
					CalibrationHandler = new AsphaltCalibrationWrapper(handler, CalibrationType);
				}
				// A handler state change is raised as CalibrationTypeChanged, so listeners refresh
				// on state changes as well as on type changes.
				CalibrationHandler.CalibrationStateChanged += CalibrationStateChanged;
			}
			return CalibrationHandler;
		}

		private void CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			// Reuses the type-changed event as the single "state may have changed" signal; see the
			// event's summary.
			OnCalibrationTypeChanged();
		}

        /// <summary>
        /// Removes the calibration handler.
        /// </summary>
        internal void RemoveCalibrationHandler()
		{
			if (CalibrationHandler != null)
			{
				// Unsubscribes before disposing, so a disposed handler can no longer raise events
				// into this activity.
				CalibrationHandler.CalibrationStateChanged -= CalibrationStateChanged;
				CalibrationHandler.Dispose();
				CalibrationHandler = null;
			}
		}

		private ICalibrationBase GetTemperatureCalibrationHandler(bool verifyTemperature = false)
		{
			ICalibrationBase handler;
            // Verify always uses the automatic handler, whatever the kit setting. Plain
            // calibration uses the manual handler when the automatic kit is off.
            if (TemperatureCalibrationWrapper.UseAutoAsphaltCalibrationKit || verifyTemperature)
			{
				handler = InstrumentAr.GetHandler("ARAsphaltTemperatureCalibration") as ICalibrationBase;
				SpanAndOffsetType spanAndOffsetType = TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(CalibrationType);
				if (handler is IAsphaltTemperatureCalibration calibration)
				{
					// The range type is shown as spanAndOffsetType + 1. This assumes Range1 has
					// the underlying value 0, so it prints as 1.
					string notification = string.Format(Properties.Resources.TemperatureCalibrationNotificationAuto,
						spanAndOffsetType + 1,
						TemperatureCalibrationWrapper.FormatTemperatureRange(spanAndOffsetType, InstrumentAr));
					// Picks the notification number by range: Range1 gets 34006, and every other
					// range gets 34007.
					calibration.SetNotificationSettings(notification, spanAndOffsetType == SpanAndOffsetType.Range1 ? (ushort)34006 : (ushort) 34007);
                    calibration.DoSetGapBeforeZeroGap = true;
                    calibration.VerifyingTemperature = verifyTemperature;

                    // Verify runs the automatic handler with the span and offset already stored.
                    // The values are copied only when they load, so on a load failure the handler
                    // keeps its own values.
                    if (verifyTemperature)
                    {
                        if (TemperatureCalibrationWrapper.LoadSpanAndOffset(InstrumentAr, spanAndOffsetType, out double span, out double offset))
                        {
                            calibration.Offset = offset;
                            calibration.Span = span;
                        }
                    }
				}
			}
			else
			{
				handler = new ManualAsphaltTemperatureCalibrationHandler(InstrumentAr, CalibrationType)
                {
					            DoSetGapBeforeZeroGap = true
				            };
			}
			return handler;
		}

        /// <summary>
        /// Gets the RheologyGeometry from the selected activities
        /// </summary>
        /// <param name="diameter">The diameter to load</param>
        /// <returns>The parallel plate geometry.</returns>
        private static RheologyGeometry GetGeometry(double diameter)
		{
			AsphaltGeometryHelper ageo = new AsphaltGeometryHelper();
			
			return ageo.GetGeometry("ParallelPlate", diameter);
		}

        private void LoadGeometryIfRequired()
        {
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryDoc doc = null;
            // Load the geometry
            AsphaltGeometryHelper ageo = new AsphaltGeometryHelper();
            switch (CalibrationType)
            {
                case AsphaltCalibrationType.Plate8Inertia:
                case AsphaltCalibrationType.Plate8Friction:
                case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                    // Loads the same 8 mm plate document that GetCalibrationHandler uses for the 8
                    // mm handlers. Other types select no geometry.
                    doc = ageo.GetGeometryDocument("ParallelPlate", 8e-3);
                    break;

                case AsphaltCalibrationType.Plate25Inertia:
                case AsphaltCalibrationType.Plate25Friction:
                case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                    doc = ageo.GetGeometryDocument("ParallelPlate", 25e-3);
                    break;

                default:
                    break;
            }
            if (doc != null)
            {
                // Selects the geometry only when the instrument is online and has a geometry
                // manager. If not, the step is skipped and the handler runs without it.
                if (Instrument.IsOnline)
                {
                    CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentGeometry geoIfc = Instrument as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentGeometry;
                    if (geoIfc != null)
                    {
                        if (geoIfc.GeometryManager != null)
                        {
                            // Selects the document into slot 0.
                            geoIfc.GeometryManager.SelectGeometryDoc(doc, 0);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
