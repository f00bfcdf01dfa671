/*
 * Shows a torque calibration's progress by turning group boxes, activity text, a progress bar and
 * a warning on and off according to the state and stage of the CalibrationHandler. UpdateControls
 * recomputes visibility and text from the handler each time it runs, and OnIdleTick moves the
 * progress bar along from the stage's start time. A separate idle client, registered on load,
 * fires every 500 ms and toggles the colours of whichever label FlashingControl holds. DisposeMain
 * removes that client. UpdateControls, ClearFlashingControl and the flash tick all share
 * FlashingControl and HighlightText.
 */
using System;
using System.Windows.Forms;

using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.Panels
{
	public partial class TorqueCalibrationControl : CalibrationControlBase
	{
		public TorqueCalibrationControl()
		{
			InitializeComponent();
		}

		protected override ErrorProvider ErrorProvider => errorProvider;

		protected override Panel MainPanel => panelMain;

		/// <summary>
		/// Holds the flash phase: true means the highlight colours are applied, and each flash tick
		/// inverts it.
		/// </summary>
		private bool HighlightText { get; set; } = false;
		/// <summary>
		/// The label the flash tick toggles; null means nothing flashes.
		/// </summary>
		private Control FlashingControl { get; set; } = null;

		#region Event Handlers

		private void TorqueCalibrationControlLoad(object sender, EventArgs e)
		{
			// At design time nothing is scheduled, so the designer never registers a flash client.
			if (DesignMode) return;
			if (CalibrationHandler != null)
			{
				if (progressBar1 != null)
				{
					InitializeProgressBar(progressBar1);
				}

				// Flashing starts only if a handler exists at load; this method does not start it
				// for a handler set later.
				StartFlashIdleProcessing();

				FlashingControl = labelInformationText;
			}
		}

		protected override void OnCalibrationHandlerChanged()
		{
			InitializeProgressBar(progressBar1);

			base.OnCalibrationHandlerChanged();
		}

		protected override void UpdateControls()
		{
			// The entry group is shown while idle or after an abort, and hidden otherwise.
			beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle || CalibrationHandler.IsAborted;

			ITorqueCalibration torqueCalibrationHandler = CalibrationHandler as ITorqueCalibration;
			if (torqueCalibrationHandler != null)
			{
				if (torqueCalibrationHandler.DoDisplayProgressBar)
				{
					InitializeProgressBar(progressBar1);
					progressBar1.Visible = true;
				}
				else
				{
					progressBar1.Visible = false;
				}

				// Resetting the phase means the next flash tick turns the highlight colours on.
				this.HighlightText = false;

				// Shown only while calibrating at AttachFixture; calibratingPanel is hidden at
				// that same stage, so the two swap places.
				this.afterCalibratingInstrumentGroupBox.Visible = CalibrationHandler.IsCalibrating && torqueCalibrationHandler.Stage == TorqueCalibrationStage.AttachFixture;

				if (CalibrationHandler.IsCalibrating)
				{
					switch (torqueCalibrationHandler.Stage)
					{
						case TorqueCalibrationStage.PreparingInstrument:
							labelActivity.Text = Resources.MeasuringInstrumentInertia;
							break;

						case TorqueCalibrationStage.EnterFixtureInertia:
							labelActivity.Text = Resources.MeasuringFixtureInertia;
							break;

						case TorqueCalibrationStage.ValidateCalibration:
							labelActivity.Text = Resources.CheckingCalibration;
							break;

						// Stages without their own text, such as AttachFixture and
						// BeforeCalibrating, clear the activity line.
						default:
							labelActivity.Text = string.Empty;
							break;
					}

					// The previous label is returned to plain colours before another is chosen, so
					// it is not left stuck in its highlighted phase. Stages other than
					// BeforeCalibrating and AttachFixture leave nothing flashing.
					ClearFlashingControl();


					switch (torqueCalibrationHandler.Stage)
					{
						case TorqueCalibrationStage.BeforeCalibrating:
							FlashingControl = labelInformationText;
							break;

						case TorqueCalibrationStage.AttachFixture:
							FlashingControl = attachFixtureLabel;
							break;
					}
				}
				else
				{
					ClearFlashingControl();

					if (CalibrationHandler.IsCompletedSuccessfully)
					{
						labelActivity.Text = torqueCalibrationHandler.Mode == TorqueCalibrationMode.NewCalibration ? Resources.CalibrationCompleted : Resources.CalibrationCheckCompleted;
					}
					else if (CalibrationHandler.IsFailed)
					{
						labelActivity.Text = string.Format(Resources.CalibrationFailed, CalibrationHandler.FailReason.DisplayText);
					}

					// If the run neither completed nor failed, labelActivity keeps its previous
					// text.
					FlashingControl = labelInformationText;
				}


				// A warning is shown only while calibrating, so one left over after the run ends
				// stays hidden.
				bool showWarning = !string.IsNullOrEmpty(torqueCalibrationHandler.CalibrationWarning) && CalibrationHandler.IsCalibrating;
				labelWarning.Visible = showWarning;

				if (showWarning)
				{
					labelWarning.Text = torqueCalibrationHandler.CalibrationWarning;
				}
			}
			else
			{
				this.afterCalibratingInstrumentGroupBox.Visible = false;
				labelWarning.Visible = false;
			}

			// Visible only with a torque handler, when calibrating at any stage except
			// AttachFixture, completed successfully, or failed.
			calibratingPanel.Visible = (torqueCalibrationHandler != null) && (((CalibrationHandler.IsCalibrating && torqueCalibrationHandler.Stage != TorqueCalibrationStage.AttachFixture) || CalibrationHandler.IsCompletedSuccessfully) || CalibrationHandler.IsFailed);
			// Unlike calibratingPanel, this ignores the handler's type and stage, so it also shows
			// during AttachFixture.
			resultsPanel.Visible = (CalibrationHandler.IsCalibrating || CalibrationHandler.IsCompletedSuccessfully) || CalibrationHandler.IsFailed;
		}

		/// <summary>
		/// Resets to the Control colour used by the flash, so a cleared label looks like one in
		/// its off phase.
		/// </summary>
		private void ClearFlashingControl()
		{
			if (FlashingControl != null)
			{
				FlashingControl.BackColor = System.Drawing.SystemColors.Control;
				FlashingControl.ForeColor = System.Drawing.SystemColors.ControlText;
				FlashingControl = null;
			}
		}

		protected override void OnIdleTick()
		{
			if (CalibrationHandler != null)
			{
				if (CalibrationHandler is ITorqueCalibration torqueCalibrationHandler)
				{
					// Each idle tick updates the bar from the time the current stage began.
					UpdateProgressBarTime(progressBar1, torqueCalibrationHandler.TimeStageStarted);
				}
			}
		}

		public void ForceUpdateControls()
		{
			UpdateControls();
		}

		private void OnFlashIdleTick(object sender, EventArgs e)
		{
			UpdateTextHighlight();
		}

		protected void StartFlashIdleProcessing()
		{
			// A 500 ms interval means one full highlight on/off cycle takes about a second.
			App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), OnFlashIdleTick);
		}

		protected void StopFlashIdleProcessing()
		{
			App.IdleScheduler.RemoveClientForIdleProcessing(OnFlashIdleTick);
		}

		private void UpdateTextHighlight()
		{
			if (CalibrationHandler is ITorqueCalibration torqueCalibrationHandler)
			{
				// A hidden label keeps its colours and phase until it becomes visible again.
				if (FlashingControl != null && FlashingControl.Visible)
				{
					HighlightText = !HighlightText;
					FlashingControl.BackColor = HighlightText ? System.Drawing.SystemColors.Highlight : System.Drawing.SystemColors.Control;
					FlashingControl.ForeColor = HighlightText ? System.Drawing.SystemColors.HighlightText : System.Drawing.SystemColors.ControlText;
				}
			}
		}
		#endregion
		#region Dispose

		protected override void DisposeMain(bool disposing)
		{
			if (DesignMode)
			{
				return;
			}

			// This removes the flash tick from the scheduler for this control. Design mode skips
			// it, matching load, which never registered one.
			StopFlashIdleProcessing();
			base.DisposeMain(disposing);
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the ErrorProvider created in InitializeComponent, so disposing it
			// releases that provider.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
