/*
 * Hosts the instrument's rotational mapping calibration as a Windows Forms section. On connect it
 * looks up the "ARRotationalMapping" handler, hands it to the embedded mapping control, subscribes
 * to its state changes and sets up the panel helper with the handler's scalar pool. The Calibrate
 * and Cancel buttons start or cancel the run through base-class methods. Each state change is
 * moved onto the UI thread, recomputes button enablement, reports failures not aborted by the user
 * and collapses the calibration area. Disconnect removes the subscription that OnConnected adds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Utils;
namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	/// <summary>
	/// Geometry rotational mapping section.
	/// </summary>
	public class GeometryRotationalMappingSection : ArCalibrationSectionBase
	{
		private ControlExpander controlExpander;
		private FlowLayoutPanel buttonsPanel;
		private Button cancelButton;
		private Button calibrateButton;
		private RotationalMappingControl rotationalMappingControl;
		private ErrorProvider errorProvider1;
		private FlowLayoutPanel panelLocalValues;
		private FlowLayoutPanel panelDate;
		private Label label1;
		private Label Link_ArLastCalibrationDate_E;
		private FlowLayoutPanel panelCalibration;
		private FlowLayoutPanel panelMain;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="GeometryRotationalMappingSection"/> class.
		/// </summary>
		public GeometryRotationalMappingSection()
		{
			this.InitializeComponent();
			// Hands the expander to the base class so it can drive the section's collapse state.
			this.Expander = this.controlExpander;
		}

		#region Implementation of ArSectionBase

		/// <summary>
		/// Gets the master form.
		/// </summary>
		/// <value>The master form.</value>
		protected override Control MasterForm
		{
			get
			{
				// The panel holding the last-calibration-date labels serves as the master form.
				return this.panelLocalValues;
			}
		}

		/// <summary>
		/// Called when Connect has finished its tasks.
		/// </summary>
		protected override void OnConnected()
		{
			base.OnConnected();

			// attach CalibrationHandler
			this.CalibrationHandler = this.ArInstrument.GetHandler("ARRotationalMapping") as ICalibrationBase;

			// Execution continues even when the lookup did not yield an ICalibrationBase, so the
			// null check below still guards the wiring.
			CheckParameter.ForAsFailure(this.CalibrationHandler, "CalibrationHandler as ICalibrationBase");


			if (this.CalibrationHandler is not null)
			{
				// exchange the CalibrationHandler instance
				this.rotationalMappingControl.CalibrationHandler = this.CalibrationHandler;

				// attach to CalibrationHandler event
				this.CalibrationHandler.CalibrationStateChanged += this.calibrationHandler_CalibrationStateChanged;

				// set up the panel helper
				CheckParameter.ForNull(this.CalibrationHandler.ScalarPool, "CalibrationHandler.ScalarPool");
				// Runs only once a handler exists, and after the scalar pool has been checked for
				// null.
				this.InitializePanelHelper(this.Instrument, this.components, this.CalibrationHandler.ScalarPool);
			}

			// Also runs without a handler, which leaves every control disabled.
			this.UpdateControls();
		}

		/// <summary>
		/// Updates the controls enable states.
		/// </summary>
		protected override void UpdateControls()
		{
			// Controls can only be enabled when a handler is attached and this instrument is
			// master; otherwise all three are turned off.
			if (this.CalibrationHandler is not null && this.Instrument.IsMaster)
			{
				var isBusy = this.Instrument.IsBusy || this.Instrument.IsRunning;

				// Cancel applies both during a run and while a result waits for acceptance.
				this.cancelButton.Enabled = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;
				// Calibrate needs an idle or completed handler and an instrument that is neither
				// busy nor running; for example, a completed handler on a running instrument
				// leaves it disabled.
				this.calibrateButton.Enabled = (this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompleted) && !isBusy;
				this.rotationalMappingControl.Enabled = !isBusy;
			}
			else
			{
				this.cancelButton.Enabled = false;
				this.calibrateButton.Enabled = false;
				this.rotationalMappingControl.Enabled = false;
			}

            // Copies the base calibration state into State after every enablement pass.
            this.State = this.CalibrationState;
        }

		#endregion

		#region Private methods

		private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			if (this.InvokeRequired == true)
			{
				// The event can arrive off the control's thread, so the handling is queued onto
				// the UI thread with BeginInvoke.
				this.BeginInvoke(new CalibrationStateChangedDelegate(this.OnCalibrationStateChanged), e.OldState);
			}
			else
			{
				this.OnCalibrationStateChanged(e.OldState);
			}
		}

		private void OnCalibrationStateChanged(CalibratingState oldState)
		{
			this.UpdateControls();

			// Only failures not aborted by the user are reported: first as a notification without
			// a dialog, then in a message box.
			if (this.CalibrationHandler.CalibratingState == CalibratingState.Failed && !this.CalibrationHandler.FailReason.IsUserAborted)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, this.CalibrationHandler.FailReason.ErrorCode, this.CalibrationHandler.FailReason.DisplayText, null, false);
				TAMessageBox.Show(this,
					Resources.RotationalMappingTitle,
					this.CalibrationHandler.FailReason.DisplayText,
					MessageBoxIcon.None);
			}

			// Collapses the section when no run is in progress and neither the old nor the new
			// state is UserAborted. For example, Calibrating to Completed collapses it, while
			// Calibrating to UserAborted keeps it open.
			if (!this.CalibrationHandler.IsCalibrating && (oldState != CalibratingState.UserAborted && this.CalibrationHandler.CalibratingState != CalibratingState.UserAborted))
			{
				this.ShowCalibration = false;
			}
		}

		/// <summary>
		/// Matches OnCalibrationStateChanged so it can be passed to BeginInvoke.
		/// </summary>
		private delegate void CalibrationStateChangedDelegate(CalibratingState oldState);

		private void GeometryRotationalMappingSectionLoad(object sender, EventArgs e)
		{
			if (!this.DesignMode)
			{
				// Syncs the expander with ShowCalibration when the section loads. This is skipped
				// in design mode.
				this.controlExpander.ExpandedState = this.ShowCalibration;
				this.UpdateControls();
			}
		}

		private void CalibrateButtonClick(object sender, EventArgs e)
		{
			bool isValid = true;
			var arRealTimeParameters = this.ArInstrument.RealTimeParameters as IArRealTimeParameters;

			// If the parameters are not IArRealTimeParameters, the gap check is skipped and
			// calibration still starts.
			CheckParameter.ForAsFailure(arRealTimeParameters, "RealTimeParameters as IArRealTimeParameters");

			if (arRealTimeParameters is not null)
			{
				bool isGapValid = arRealTimeParameters.IsGapValid;
				// With an invalid gap the user must confirm. Any answer but Yes cancels, and the
				// lambda supplies the dialog's default result from the registered provider.
				if (!isGapValid && TAMessageBox.Show(this,
					Resources.RotationalMappingTitle,
					Resources.RotationalMappingGapWarning,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation, 
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_GeometryRotationalMappingSection_PromptRotationalMappingGapWarning()) != DialogResult.Yes)
				{
					isValid = false;
				}
			}

			if (isValid) this.StartCalibration(false);
		}

		private void CancelButtonClick(object sender, EventArgs e)
		{
			this.CancelCalibration();
		}
		#endregion

		/// <summary>
		/// Disconnects this instance.
		/// </summary>
		protected override void Disconnect()
		{
			// Pairs with the subscription in OnConnected, so a reconnect does not attach the
			// handler twice.
			if (this.CalibrationHandler is not null)
			{
				// detach from event
				this.CalibrationHandler.CalibrationStateChanged -= this.calibrationHandler_CalibrationStateChanged;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns the error provider created in InitializeComponent.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryRotationalMappingSection));
			this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
			this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
			this.rotationalMappingControl = new CalroVex.InstrumentARUI.Panels.RotationalMappingControl();
			this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.calibrateButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
			this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.Link_ArLastCalibrationDate_E = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
			this.panelCalibration.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panelLocalValues.SuspendLayout();
			this.panelDate.SuspendLayout();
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
			this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
			this.controlExpander.ForwardFocus = false;
			this.controlExpander.Name = "controlExpander";
			this.controlExpander.SimpleExpander = true;
			// 
			// panelCalibration
			// 
			resources.ApplyResources(this.panelCalibration, "panelCalibration");
			this.panelCalibration.Controls.Add(this.rotationalMappingControl);
			this.panelCalibration.Controls.Add(this.buttonsPanel);
			this.panelCalibration.Name = "panelCalibration";
			// 
			// rotationalMappingControl
			// 
			resources.ApplyResources(this.rotationalMappingControl, "rotationalMappingControl");
			this.rotationalMappingControl.CalibrationHandler = null;
			this.rotationalMappingControl.DoHideOptions = false;
			this.rotationalMappingControl.Name = "rotationalMappingControl";
			// 
			// buttonsPanel
			// 
			resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
			this.buttonsPanel.Controls.Add(this.calibrateButton);
			this.buttonsPanel.Controls.Add(this.cancelButton);
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// calibrateButton
			// 
			resources.ApplyResources(this.calibrateButton, "calibrateButton");
			this.calibrateButton.Name = "calibrateButton";
			this.calibrateButton.UseVisualStyleBackColor = true;
			this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// panelLocalValues
			// 
			resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
			this.panelLocalValues.Controls.Add(this.panelDate);
			this.panelLocalValues.Name = "panelLocalValues";
			// 
			// panelDate
			// 
			resources.ApplyResources(this.panelDate, "panelDate");
			this.panelDate.Controls.Add(this.label1);
			this.panelDate.Controls.Add(this.Link_ArLastCalibrationDate_E);
			this.panelDate.Name = "panelDate";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// Link_ArLastCalibrationDate_E
			// 
			resources.ApplyResources(this.Link_ArLastCalibrationDate_E, "Link_ArLastCalibrationDate_E");
			this.Link_ArLastCalibrationDate_E.Name = "Link_ArLastCalibrationDate_E";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.panelLocalValues);
			this.panelMain.Controls.Add(this.controlExpander);
			this.panelMain.Controls.Add(this.panelCalibration);
			this.panelMain.Name = "panelMain";
			// 
			// GeometryRotationalMappingSection
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panelMain);
			this.Name = "GeometryRotationalMappingSection";
			this.Load += new System.EventHandler(this.GeometryRotationalMappingSectionLoad);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.panelCalibration.ResumeLayout(false);
			this.panelCalibration.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.buttonsPanel.PerformLayout();
			this.panelLocalValues.ResumeLayout(false);
			this.panelLocalValues.PerformLayout();
			this.panelDate.ResumeLayout(false);
			this.panelDate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
