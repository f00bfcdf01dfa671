/*
 * Runs the dielectric calibration as a section of the calibration list and shows which step it has
 * reached. OnConnected gets the handler for the dielectric command, subscribes to its state
 * changes and sets up the panel helper. UpdateControls reads the handler's sub-state once, then
 * uses IsPrompt to enable Calibrate and GetStatusText to set the label. State changes are moved
 * onto the UI thread and end in UpdateControls.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	/// <summary>
	/// Accessory section for the dielectric calibration: the open and short measurements and the
	/// confidence check run by the dielectric calibration handler. Calibrate starts the calibration
	/// and continues it at each prompt; Accept keeps the result.
	/// </summary>
	public class DielectricCalibrationSection : ArCalibrationSectionBase
	{
		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanel panelMain;
		private Label labelStatus;
		private FlowLayoutPanel panelButtons;
		private Button calibrateButton;
		private Button cancelButton;
		private Button acceptButton;

		public DielectricCalibrationSection()
		{
			InitializeComponent();
			HeaderText = "Dielectric calibration";
		}

		protected override Control MasterForm
		{
			get { return panelMain; }
		}

		/// <summary>
		/// Null when there is no handler or the handler does not implement IDielectricCalibration;
		/// UpdateControls then disables everything.
		/// </summary>
		private IDielectricCalibration DielectricCalibrationHandler
		{
			get { return CalibrationHandler as IDielectricCalibration; }
		}

		protected override void OnConnected()
		{
			base.OnConnected();
			CalibrationHandler = ArInstrument.GetHandler(ArMenuCommands.ArDielectricCalibration) as ICalibrationBase;
			CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
			if (CalibrationHandler != null)
			{
				CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
				InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);
			}
			UpdateControls();
		}

		protected override void UpdateControls()
		{
			if (CalibrationHandler != null && DielectricCalibrationHandler != null && Instrument.IsMaster)
			{
				bool busy = Instrument.IsBusy || Instrument.IsRunning;
				// Read once, so the button enabling and the status text use the same sub-state.
				DielectricCalibrationSubState subState = DielectricCalibrationHandler.SubState;
				// While calibrating, Calibrate continues at the prompts only.
				calibrateButton.Enabled = CalibrationHandler.IsCalibrating
					? IsPrompt(subState)
					: (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busy;
				cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
				acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
				labelStatus.Text = GetStatusText(subState);
			}
			else
			{
				calibrateButton.Enabled = false;
				cancelButton.Enabled = false;
				acceptButton.Enabled = false;
				labelStatus.Text = string.Empty;
			}
			State = CalibrationState;
		}

		/// <summary>
		/// Sub-states at which a press of Calibrate is expected: before calibration, before or
		/// repeating the short measurement, and after it. While calibrating in any other sub-state,
		/// Calibrate is disabled; the busy check does not apply while calibrating.
		/// </summary>
		private static bool IsPrompt(DielectricCalibrationSubState subState)
		{
			return subState == DielectricCalibrationSubState.BeforeCalibration
				|| subState == DielectricCalibrationSubState.PromptBeforeShortMeasurement
				|| subState == DielectricCalibrationSubState.PromptRepeatShortMeasurementOrContinue
				|| subState == DielectricCalibrationSubState.PromptAfterShortMeasurement;
		}

		/// <summary>
		/// Idle and before-calibration show the handler's own text, and any sub-state not listed
		/// shows its enum name. For example, PromptRepeatShortMeasurementOrContinue shows the same
		/// text as PromptBeforeShortMeasurement, while PromptAfterShortMeasurement shows the
		/// confidence check text.
		/// </summary>
		private string GetStatusText(DielectricCalibrationSubState subState)
		{
			switch (subState)
			{
				case DielectricCalibrationSubState.Idle:
				case DielectricCalibrationSubState.BeforeCalibration:
					return CalibrationHandler.BeforeCalibrationText;
				case DielectricCalibrationSubState.PromptBeforeShortMeasurement:
				case DielectricCalibrationSubState.PromptRepeatShortMeasurementOrContinue:
					return Resources.DielectricBeforeShortMeasurementText;
				case DielectricCalibrationSubState.PromptAfterShortMeasurement:
					return Resources.DielectricBeforeConfidenceCheckText;
				default:
					return subState.ToString();
			}
		}

		protected override void Disconnect()
		{
			if (CalibrationHandler != null)
			{
				// Removes the subscription made in OnConnected, so the section gets no further
				// callbacks from this handler.
				CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
			}
			base.Disconnect();
		}

		private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			// State changes can arrive off the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)OnCalibrationStateChanged);
			}
			else
			{
				OnCalibrationStateChanged();
			}
		}

		/// <summary>
		/// Runs on the UI thread. The base update comes first, then the failure message, then
		/// UpdateControls.
		/// </summary>
		private void OnCalibrationStateChanged()
		{
			UpdateOnCalibrationStateChanged();
			if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
			{
				InformCalibrationFailed();
			}
			UpdateControls();
		}

		/// <summary>
		/// Calls StartCalibration whatever the sub-state; UpdateControls decides when the button
		/// can be pressed.
		/// </summary>
		private void CalibrateButtonClick(object sender, EventArgs e)
		{
			StartCalibration();
		}

		private void CancelButtonClick(object sender, EventArgs e)
		{
			CancelCalibration();
		}

		private void AcceptButtonClick(object sender, EventArgs e)
		{
			AcceptCalibration();
		}

		/// <summary>
		/// Lays out one column, with the status in row 0 and the buttons in row 1; the title is
		/// HeaderText only.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelMain = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Top };
			labelStatus = new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(500, 0) };
			panelButtons = new FlowLayoutPanel { AutoSize = true };
			calibrateButton = new Button { Text = "Calibrate", AutoSize = true, UseVisualStyleBackColor = true };
			cancelButton = new Button { Text = "Cancel", AutoSize = true, UseVisualStyleBackColor = true };
			acceptButton = new Button { Text = "Accept", AutoSize = true, UseVisualStyleBackColor = true };

			panelMain.SuspendLayout();
			SuspendLayout();

			calibrateButton.Click += CalibrateButtonClick;
			cancelButton.Click += CancelButtonClick;
			acceptButton.Click += AcceptButtonClick;
			panelButtons.Controls.Add(calibrateButton);
			panelButtons.Controls.Add(cancelButton);
			panelButtons.Controls.Add(acceptButton);
			panelMain.Controls.Add(labelStatus, 0, 0);
			panelMain.Controls.Add(panelButtons, 0, 1);

			BackColor = System.Drawing.SystemColors.Window;
			Controls.Add(panelMain);
			Name = "DielectricCalibrationSection";
			Load += SectionLoad;
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// At design time UpdateControls, which reads the handler and the instrument, is not run.
		/// </summary>
		private void SectionLoad(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				UpdateControls();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
