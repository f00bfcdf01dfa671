namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	using CalroVex.CommonComponents.FormHelper;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.InstrumentAR;
	using CalroVex.CommonComponents.InstrumentAR.Calibrations;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.InstrumentARUI.Panels;
	using CalroVex.Rheology.AR.InstrumentARUI.Properties;
	using CalroVex.Utils;

	/// <summary>
	/// This is a control about UV irradiance calibration.
	/// </summary>
	public class UvIrradianceSection : ArCalibrationSectionBase
	{
		/// <summary>Required designer variable.</summary>
		private IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="UvIrradianceSection"/> class.
		/// </summary>
		public UvIrradianceSection()
		{
			InitializeComponent();

			// This must come after InitializeComponent, which creates controlExpander.
			Expander = this.controlExpander;
		}

		/// <summary>
		/// Gets the master control of the instrument section.
		/// </summary>
		/// <value>The form to manage expansion.</value>
		protected override Control MasterForm
		{
			get { return this.panelMain; }
		}

		/// <summary>
		/// Gets the more specific calibration handler interface.
		/// </summary>
		private IUvIrradianceCalibration UvIrradianceHandler
		{
			get
			{
				var handler = this.CalibrationHandler as IUvIrradianceCalibration;
				// Reports a handler that is not an IUvIrradianceCalibration, so a wrong handler
				// type is caught here rather than as a later null dereference.
				CheckParameter.ForAsFailure(handler, "CalibrationHandler as IUvIrradianceCalibration");

				return handler;
			}
		}

		/// <summary>
		/// Called when [connected].
		/// </summary>
		protected override void OnConnected()
		{
			// Call the base handler. This will display this section if the instrument is ready.
			base.OnConnected();

			// Connect to the instance of UvIrradiance calibration handler.
			this.CalibrationHandler = this.ArInstrument.GetHandler("ARUVIrradiance") as ICalibrationBase;

			// The code continues even if the handler is missing. No events are hooked, and
			// UpdateControls then disables every button.
			CheckParameter.ForAsFailure(this.CalibrationHandler, "CalibrationHandler as ICalibrationBase");

			if (this.CalibrationHandler != null)
			{
				// This subscription is removed in Disconnect. Without that, the handler would keep
				// calling into this section after it is gone.
				this.CalibrationHandler.CalibrationStateChanged += this.CalibrationHandlerOnCalibrationStateChanged;

				// Initialize the panel helper.
				base.InitializePanelHelper(
					this.Instrument,
					this.components,
					((IHasScalars)this.CalibrationHandler).ScalarPool);
			}

			// Initial display state
			this.UpdateControls();

			// This cast throws InvalidCastException if InstrumentGeometry does not implement
			// IInstrumentGeometry.
			var gm = ((IInstrumentGeometry)this.InstrumentGeometry).GeometryManager;

			if (gm != null)
			{
				// Changing the geometry can change what the buttons allow, so the controls are
				// refreshed.
				gm.SelectedGeometryChanged += this.GeometryManagerSelectedGeometryChanged;
			}
		}

		/// <summary>
		/// Event handler for when the geometry manager's selected geometry changes.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
		{
			this.UpdateControls();
		}

		/// <summary>
		/// Updates the controls on the UI.
		/// </summary>
		protected override void UpdateControls()
		{
			// With no handler, or when this instrument is not master, all three buttons are
			// disabled. Panel visibility and button text keep their last values.
			if (CalibrationHandler != null && this.Instrument.IsMaster)
			{
				bool running = this.Instrument.IsBusy || this.Instrument.IsRunning;

				// Cancel ignores the instrument's busy state, so a calibration in progress or
				// awaiting acceptance can always be abandoned.
				this.cancelButton.Enabled = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;

				// Does the handler want to calibrate?
				bool canCalibrate = false;

				// While calibrating, the button means "continue" and is enabled only in the
				// Calibrate sub-state. Instrument busy/running is not checked on this path.
				if (this.CalibrationHandler.IsCalibrating)
				{
					switch (this.UvIrradianceHandler.SubState)
					{
						case UvIrradianceCalibrationSubState.Calibrate:
							// Allowed
							canCalibrate = true;
							break;

						default:
							break;
					}
				}
				else
				{
					// A fresh start needs an idle or completed handler and an instrument that is
					// neither busy nor running.
					canCalibrate = (this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompleted) && !running;
				}

				// Can the guardian allow auto cal?
				this.calibrateButton.Enabled = canCalibrate && MainApp.App.GuardianCanCalibrate;

				// Display, and enable this button if we can accept calibration.
				this.acceptButton.Enabled = this.CalibrationHandler.IsWaitingForAccept;

				this.beforeCalibrationGroupBox.Visible = this.ShowBeforeCalibrationInformation;
				this.settingsPanel.Visible = this.ShowSettings;
				// Each panel is shown only when its own bit is set in WhatToDisplay. The other
				// bits leave it unaffected.
				this.warningPanel.Visible = (this.WhatToDisplay & 256) != 0;
				this.radiometerReadingPanel.Visible = (this.WhatToDisplay & 512) != 0;
				// The calibrate button doubles as "continue" while a calibration is under way.
				this.calibrateButton.Text = this.CalibrationHandler.IsCalibrating ?
					Resources.ContinueButtonText :
					Resources.CalibrateButtonText;
			}
			else
			{
				this.cancelButton.Enabled = false;
				this.calibrateButton.Enabled = false;
				this.acceptButton.Enabled = false;
			}

			// State is updated on every call, whichever branch ran.
			this.State = this.CalibrationState;
		}

		#region Event Handlers

		/// <summary>
		/// Handles the CalibrationStateChanged event of the CalibrationHandler control.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void CalibrationHandlerOnCalibrationStateChanged(
			object sender, CalibrationStateChangedEventArgs e)
		{
			// The incoming event may occur on a thread other than the UI thread.
			// We need to marshal it onto the UI thread.
			if (this.InvokeRequired)
			{
				// BeginInvoke queues the call and returns at once, so the handler's thread never
				// waits for the UI. By the time OnCalibrationStateChanged runs, the state may have
				// moved on, so it reads the handler's current state and ignores the event args.
				this.BeginInvoke((NoParametersDelegate)this.OnCalibrationStateChanged);
			}
			else
			{
				// Currently executing on the UI thread.
				this.OnCalibrationStateChanged();
			}
		}

		/// <summary>
		/// Called when [calibration state changed] on the UI thread.
		/// </summary>
		private void OnCalibrationStateChanged()
		{
			// The controls are refreshed before the failure check so the buttons already reflect
			// the new state when InformCalibrationFailed runs.
			this.UpdateOnCalibrationStateChanged();
			this.UpdateControls();

			// Has calibration failed?
			if (this.CalibrationHandler.CalibratingState == CalibratingState.Failed)
			{
				this.InformCalibrationFailed(null, false);
			}
		}

		/// <summary>
		/// Uvs the irradiance section load.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void UvIrradianceSectionLoad(object sender, System.EventArgs e)
		{
			// If in design mode - we don't set anything.
			if (this.DesignMode == false)
			{
				// The initial expansion follows ShowCalibration rather than the designer default
				// of expanded.
				this.controlExpander.ExpandedState = this.ShowCalibration;
				this.UpdateControls();
			}
		}

		/// <summary>
		/// Calibration start.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void CalibrateButtonClick(object sender, EventArgs e)
		{
			this.StartCalibration(false);
		}

		/// <summary>
		/// Cancels the calibration.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void CancelButtonClick(object sender, EventArgs e)
		{
			this.CancelCalibration();
		}
		#endregion

		#region Implementation of ArCalibrationSectionBase

		/// <summary>
		/// Gets the current state.
		/// </summary>
		/// <value>The state.</value>
		protected override CalibrationRequiredState CalibrationState
		{
			get
			{
				return CalibrationRequiredState.Unknown;
			}
		}

		/// <summary>
		/// Handles the Click event of the Accept button.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void AcceptButtonClick(object sender, EventArgs e)
		{
			// Has any value in the panel-helper been changed without 'return'ing to the scalar?
			if (base.PanelHelper != null && base.PanelHelper.HasControlsInError)
			{
				// Prompt the user that there are values with issues.
				TAMessageBox.Show(
					MainApp.App.MainForm,
					this.HeaderText,
					Resources.PromptFixOutOfRangeValues,
					MessageBoxIcon.None);
			}
			else
			{
				// Accept is reached only when no panel-helper control holds an out-of-range or
				// uncommitted value.
				this.AcceptCalibration();
			}
		}

		#endregion Implementation of ArCalibrationSectionBase

		/// <summary>
		/// Disconnects this section from the calibration handler object.
		/// </summary>
		protected override void Disconnect()
		{
			// Stop receiving events.
			if (this.CalibrationHandler != null)
			{
				// Unhooks only what OnConnected hooked. It is guarded by the same null checks so
				// it is harmless if connection never completed.
				this.CalibrationHandler.CalibrationStateChanged -= this.CalibrationHandlerOnCalibrationStateChanged;
			}

			var gm = ((IInstrumentGeometry)this.InstrumentGeometry).GeometryManager;

			if (gm != null)
			{
				gm.SelectedGeometryChanged -= this.GeometryManagerSelectedGeometryChanged;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				// components owns errorProvider1, so disposing it releases that provider.
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UvIrradianceSection));
			this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
			this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.acceptButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.calibrateButton = new System.Windows.Forms.Button();
			this.settingsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.Link_ARARUVCalibrationPowerLevel_D = new System.Windows.Forms.Label();
			this.Link_ARUVCalibrationPowerLevel_E = new System.Windows.Forms.TextBox();
			this.Link_ARUVCalibrationPowerLevel_U = new System.Windows.Forms.Label();
			this.warningPanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.radiometerReadingPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.Link_ARUVCalibrationIrradiation_D = new System.Windows.Forms.Label();
			this.Link_ARUVCalibrationIrradiation_E = new System.Windows.Forms.TextBox();
			this.Link_ARUVCalibrationIrradiation_U = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
			this.panelCalibration.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.beforeCalibrationGroupBox.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.settingsPanel.SuspendLayout();
			this.warningPanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.radiometerReadingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlExpander
			// 
			this.controlExpander.AttachedPanel = this.panelCalibration;
			resources.ApplyResources(this.controlExpander, "controlExpander");
			this.controlExpander.BackColor = System.Drawing.Color.Transparent;
			this.controlExpander.ExclusiveOpen = true;
			this.controlExpander.ExpandedState = true;
			this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
			this.controlExpander.ForwardFocus = false;
			this.controlExpander.Name = "controlExpander";
			this.controlExpander.SimpleExpander = true;
			// 
			// panelCalibration
			// 
			resources.ApplyResources(this.panelCalibration, "panelCalibration");
			this.panelCalibration.Controls.Add(this.tableLayoutPanel1);
			this.panelCalibration.Name = "panelCalibration";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.settingsPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.warningPanel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.radiometerReadingPanel, 0, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// beforeCalibrationGroupBox
			// 
			resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
			this.beforeCalibrationGroupBox.Controls.Add(this.label1);
			this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
			this.beforeCalibrationGroupBox.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonsPanel
			// 
			resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
			this.buttonsPanel.Controls.Add(this.acceptButton);
			this.buttonsPanel.Controls.Add(this.cancelButton);
			this.buttonsPanel.Controls.Add(this.calibrateButton);
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// acceptButton
			// 
			resources.ApplyResources(this.acceptButton, "acceptButton");
			this.acceptButton.Name = "acceptButton";
			this.acceptButton.UseVisualStyleBackColor = true;
			this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// calibrateButton
			// 
			resources.ApplyResources(this.calibrateButton, "calibrateButton");
			this.calibrateButton.Name = "calibrateButton";
			this.calibrateButton.UseVisualStyleBackColor = true;
			this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
			// 
			// settingsPanel
			// 
			resources.ApplyResources(this.settingsPanel, "settingsPanel");
			this.settingsPanel.Controls.Add(this.Link_ARARUVCalibrationPowerLevel_D);
			this.settingsPanel.Controls.Add(this.Link_ARUVCalibrationPowerLevel_E);
			this.settingsPanel.Controls.Add(this.Link_ARUVCalibrationPowerLevel_U);
			this.settingsPanel.Name = "settingsPanel";
			// 
			// Link_ARARUVCalibrationPowerLevel_D
			// 
			resources.ApplyResources(this.Link_ARARUVCalibrationPowerLevel_D, "Link_ARARUVCalibrationPowerLevel_D");
			this.Link_ARARUVCalibrationPowerLevel_D.Name = "Link_ARUVCalibrationPowerLevel_D";
			// 
			// Link_ARUVCalibrationPowerLevel_E
			// 
			resources.ApplyResources(this.Link_ARUVCalibrationPowerLevel_E, "Link_ARUVCalibrationPowerLevel_E");
			this.Link_ARUVCalibrationPowerLevel_E.Name = "Link_ARUVCalibrationPowerLevel_E";
			// 
			// Link_ARUVCalibrationPowerLevel_U
			// 
			resources.ApplyResources(this.Link_ARUVCalibrationPowerLevel_U, "Link_ARUVCalibrationPowerLevel_U");
			this.Link_ARUVCalibrationPowerLevel_U.Name = "Link_ARUVCalibrationPowerLevel_U";
			// 
			// warningPanel
			// 
			resources.ApplyResources(this.warningPanel, "warningPanel");
			this.warningPanel.Controls.Add(this.groupBox1);
			this.warningPanel.Name = "warningPanel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.warning48;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// radiometerReadingPanel
			// 
			resources.ApplyResources(this.radiometerReadingPanel, "radiometerReadingPanel");
			this.radiometerReadingPanel.Controls.Add(this.Link_ARUVCalibrationIrradiation_D);
			this.radiometerReadingPanel.Controls.Add(this.Link_ARUVCalibrationIrradiation_E);
			this.radiometerReadingPanel.Controls.Add(this.Link_ARUVCalibrationIrradiation_U);
			this.radiometerReadingPanel.Name = "radiometerReadingPanel";
			// 
			// Link_ARUVCalibrationIrradiation_D
			// 
			resources.ApplyResources(this.Link_ARUVCalibrationIrradiation_D, "Link_ARUVCalibrationIrradiation_D");
			this.Link_ARUVCalibrationIrradiation_D.Name = "Link_ARUVCalibrationIrradiation_D";
			// 
			// Link_ARUVCalibrationIrradiation_E
			// 
			resources.ApplyResources(this.Link_ARUVCalibrationIrradiation_E, "Link_ARUVCalibrationIrradiation_E");
			this.Link_ARUVCalibrationIrradiation_E.Name = "Link_ARUVCalibrationIrradiation_E";
			// 
			// Link_ARUVCalibrationIrradiation_U
			// 
			resources.ApplyResources(this.Link_ARUVCalibrationIrradiation_U, "Link_ARUVCalibrationIrradiation_U");
			this.Link_ARUVCalibrationIrradiation_U.Name = "Link_ARUVCalibrationIrradiation_U";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.controlExpander);
			this.panelMain.Controls.Add(this.panelCalibration);
			this.panelMain.Name = "panelMain";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panelMain);
			this.Name = "UvIrradianceSection";
			this.Load += new System.EventHandler(this.UvIrradianceSectionLoad);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.panelCalibration.ResumeLayout(false);
			this.panelCalibration.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.beforeCalibrationGroupBox.ResumeLayout(false);
			this.beforeCalibrationGroupBox.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.buttonsPanel.PerformLayout();
			this.settingsPanel.ResumeLayout(false);
			this.settingsPanel.PerformLayout();
			this.warningPanel.ResumeLayout(false);
			this.warningPanel.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.radiometerReadingPanel.ResumeLayout(false);
			this.radiometerReadingPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#region Controls

		private Misc.CustomControls.ControlExpander controlExpander;
		private FlowLayoutPanel buttonsPanel;
		private Button cancelButton;
		private Button calibrateButton;
		private ErrorProvider errorProvider1;
		private FlowLayoutPanel panelCalibration;
		private FlowLayoutPanel panelMain;
		private TableLayoutPanel tableLayoutPanel1;
		private GroupBox beforeCalibrationGroupBox;
		private FlowLayoutPanel settingsPanel;
		private Panel warningPanel;
		private FlowLayoutPanel radiometerReadingPanel;
		private Label label1;
		private Label Link_ARUVCalibrationPowerLevel_U;
		private TextBox Link_ARUVCalibrationPowerLevel_E;
		private Label Link_ARARUVCalibrationPowerLevel_D;
		private GroupBox groupBox1;
		private Label label2;
		private PictureBox pictureBox1;
		private Label label3;
		private Label Link_ARUVCalibrationIrradiation_D;
		private Label Link_ARUVCalibrationIrradiation_U;
		private TextBox Link_ARUVCalibrationIrradiation_E;
		private Button acceptButton;
		#endregion

		/// <summary>
		/// The basic delegate for non-suspension/resume operations
		/// that need to be marshaled to the UI context.
		/// </summary>
		private delegate void NoParametersDelegate();
	}
}
