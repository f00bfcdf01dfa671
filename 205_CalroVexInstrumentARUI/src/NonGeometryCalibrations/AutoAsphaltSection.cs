/*
 * Shows and drives the automatic asphalt temperature calibration as a section of the calibration
 * list. OnConnected gets the handler for the asphalt command, subscribes to its state changes and
 * sets up the panel helper. Each state change is moved onto the UI thread, passed to the base
 * class and reported if it failed, and UpdateControls then shows it. The three buttons only
 * forward to the base class StartCalibration, CancelCalibration and AcceptCalibration. Disconnect
 * removes the subscription.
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
	/// Temperature system section for the automatic asphalt temperature calibration run by the
	/// asphalt temperature calibration handler. Calibrate starts it, Cancel stops it and Accept
	/// keeps the result. The title, the buttons and the collapsing of the contents can be hidden
	/// when the section is hosted elsewhere.
	/// </summary>
	public class AutoAsphaltSection : ArCalibrationSectionBase
	{
		private bool _hideButtons;
		private bool _hideExpander;
		private bool _hideHeader;
		private Label labelTitle;
		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanel panelMain;
		private Label labelStatus;
		private FlowLayoutPanel panelButtons;
		private Button calibrateButton;
		private Button cancelButton;
		private Button acceptButton;

		public AutoAsphaltSection()
		{
			InitializeComponent();
			HeaderText = Resources.AutoAsphaltCalibrationTitle;
			labelTitle.Text = Resources.AutoAsphaltCalibrationTitle;
		}

		/// <summary>
		/// Hides the Calibrate, Cancel and Accept buttons.
		/// </summary>
		public bool HideButtons
		{
			get { return _hideButtons; }
			set
			{
				_hideButtons = value;
				panelButtons.Visible = !value;
			}
		}

		/// <summary>
		/// Shows the contents at all times instead of only while the section is expanded
		/// (ShowCalibration).
		/// </summary>
		public bool HideExpander
		{
			get { return _hideExpander; }
			set
			{
				_hideExpander = value;
				UpdateContentsVisible();
			}
		}

		/// <summary>
		/// Hides the title line of the section.
		/// </summary>
		public bool HideHeader
		{
			get { return _hideHeader; }
			set
			{
				_hideHeader = value;
				labelTitle.Visible = !value;
			}
		}

		protected override void OnShowCalibrationChanged()
		{
			base.OnShowCalibrationChanged();
			UpdateContentsVisible();
		}

		/// <summary>
		/// Only the status label follows the expander setting; the title and the buttons keep the
		/// visibility set by HideHeader and HideButtons.
		/// </summary>
		private void UpdateContentsVisible()
		{
			labelStatus.Visible = HideExpander || ShowCalibration;
		}

		protected override Control MasterForm
		{
			get { return panelMain; }
		}

		protected override void OnConnected()
		{
			base.OnConnected();
			// The handler is looked up by command and then cast. If it is not an ICalibrationBase,
			// CalibrationHandler is null, the subscription and the panel helper setup are skipped,
			// and UpdateControls disables every button.
			CalibrationHandler = ArInstrument.GetHandler(ArMenuCommands.ArAsphaltTemperatureCalibration) as ICalibrationBase;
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
			// When there is no handler, or the instrument is not the master, all buttons are
			// disabled and the status is empty.
			if (CalibrationHandler != null && Instrument.IsMaster)
			{
				bool busy = Instrument.IsBusy || Instrument.IsRunning;
				// Calibrate needs a handler that is idle or completed and an instrument that is
				// neither busy nor running. Cancel works while calibrating or waiting for accept,
				// and Accept only while waiting. For example, while a run waits for acceptance,
				// Cancel and Accept are on and Calibrate is off unless IsCompleted is also true.
				calibrateButton.Enabled = !CalibrationHandler.IsCalibrating && (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busy;
				cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
				acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
				labelStatus.Text = CalibrationHandler.IsCalibrating ? CalibrationHandler.CalibratingState.ToString() : CalibrationHandler.BeforeCalibrationText;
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
		/// Runs on the UI thread. The base update comes first, then the failure message, then the
		/// refresh of the buttons and status for the new state.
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
		/// Lays out one column, with the title in row 0, the status in row 1 and the buttons in row
		/// 2. The status label wraps at 500 pixels wide and has no height limit.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelMain = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Top };
			labelTitle = new Label { AutoSize = true };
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
			panelMain.Controls.Add(labelTitle, 0, 0);
			panelMain.Controls.Add(labelStatus, 0, 1);
			panelMain.Controls.Add(panelButtons, 0, 2);

			BackColor = System.Drawing.SystemColors.Window;
			Controls.Add(panelMain);
			Name = "AutoAsphaltSection";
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
