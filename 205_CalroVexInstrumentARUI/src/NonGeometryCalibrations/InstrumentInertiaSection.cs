using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    /// <summary>
    /// Calibration section for the instrument inertia: it drives the inertia calibration handler
    /// through start, accept and cancel, and shows the stored inertia in its header.
    /// </summary>
    public class InstrumentInertiaSection : ArCalibrationSectionBase
    {
        #region Public interface

        public InstrumentInertiaSection()
        {
            // InitializeComponent must run first, because controlExpander is null until the
            // designer code has created it.
            InitializeComponent();
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            this.Expander = this.controlExpander;
            // ReSharper restore DoNotCallOverridableMethodsInConstructor
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Set a control or panel as the template for automatic proportioning of controls.
        /// This is the control where deltaX and deltaY will be calculated for controls on
        /// the region.
        /// </summary>
        protected override Control MasterForm
        {
            get
            {
                return this.panelLocalValues;
            }
        }

        /// <summary>
        /// Override OnConnected and perform the extra initialization this panel needs, based
        /// on being connected to an instrument.
        /// Make sure the base method is called whenthis method is called.
        /// </summary>
        protected override void OnConnected()
        {
            // Call our base to finish completing the "open" to an instrument
            base.OnConnected();

            // Get the handler for the inertia command
            //
            this.CalibrationHandler = ArInstrument.GetHandler("ARCalibrateInstrumentInertia") as ICalibrationBase;
            // A missing handler is reported here, but execution continues; the null check below
            // keeps the rest of the setup from running without a handler.
            CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(this.CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            // Without a handler none of the events are hooked and the header is not filled, so
            // UpdateControls then just disables every button.
            if (this.CalibrationHandler != null)
            {
                // Set the calibration interface of the control
                //
                this.inertiaCalibrationControl.CalibrationHandler = this.CalibrationHandler;

                // Watch out for state changed (don't really need compliance or torque)
                //
                this.CalibrationHandler.CalibrationStateChanged += this.CalibrationHandlerOnCalibrationStateChanged;

                // Initialize the UI helper because now the instrument scalars are valid
                this.InitializePanelHelper(this.Instrument, this.components, InstrumentSettings.InstrumentSettingsScalars);

                // The header is filled only after the panel helper is initialised, because the
                // scalar values are not valid before that.
                this.ShowCurrentValueInHeader();
            }

            // This runs even when the handler is null, so the buttons are left in a defined,
            // disabled state.
            this.UpdateControls();
        }// OnConnected

        /// <summary>
        /// This is where you do all the UI updating.  It differs from
        /// the overriden UpdateControlsState in that no calibration events
        /// are queued or removed.
        /// Implement this function to update the controls on the form, such as completion state 
        /// and how things may be hooked together.
        /// </summary>
        protected override void UpdateControls()
        {
            // Only the master instance may calibrate; any other instance falls to the else branch
            // and gets all buttons disabled.
            if ((this.CalibrationHandler != null) && (this.Instrument.IsMaster))
            {
                // A running test counts as busy as well, so a calibration cannot start on top of
                // one.
                bool instrumentBusy = this.Instrument.IsBusy || this.Instrument.IsRunning;

                // Update the buttons
                //
                this.cancelButton.Enabled = this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsWaitingForAccept;
                // Calibrate needs four things at once: the handler is idle or completed, the
                // instrument is not busy, and either there is no Guardian or the current user
                // holds the calibrate setting.
                this.calibrateButton.Enabled = (this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompleted) && 
                    (!instrumentBusy && ((App.Guardian == null) || (App.Guardian != null && App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting))));

                // Accept is only meaningful while the handler waits for the user to confirm the
                // result.
                this.acceptButton.Enabled = this.CalibrationHandler.IsWaitingForAccept;

                // Update visibility of controls
                this.controlExpander.Visible = (App.Guardian == null) || (App.Guardian != null && App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting));
            }
            else
            {
                // Disable the buttons.
                // If there really is a calibration, it will let us know
                //
                this.cancelButton.Enabled = false;
                // The expander visibility is left untouched here, so it keeps whatever value it
                // had last.
                this.calibrateButton.Enabled = false;
                this.acceptButton.Enabled = false;
            }

            // Set the calibration state (to show banner)
            this.State = this.CalibrationState;
        }

        /// <summary>
        /// Handle the calibration state event, when not executed under the same thread.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The data for the event</param>
        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The handler can raise its event on a worker thread, and controls may only be touched
            // on the UI thread.
            if (this.InvokeRequired == true)
            {
                // We can't do anything in this thread, so call the delegate that was passed in
                //
                BeginInvoke(new NoParametersDelegate(this.OnCalibrationStateChanged));
            }
            else
            {
                // UpdateOnCalibrationStateChanged runs before UpdateControls, so the base state is
                // current when the buttons are recomputed.
                this.OnCalibrationStateChanged();
            }
        }

        /// <summary>
        /// Implement this method to do any special updating on the calibration state changed.
        ///
        /// By default, this method just updates controls enabling/disabling.
        /// </summary>
        private void OnCalibrationStateChanged()
        {
            // This keeps the base class bookkeeping in step with the handler.
            this.UpdateOnCalibrationStateChanged();
            this.UpdateControls();

            // When the calibration has completed, the calibration area is collapsed.
            if (this.CalibrationHandler.CalibratingState == CalroVex.CommonComponents.InstrumentAR.CalibratingState.Completed)
            {
                this.ShowCalibration = false;
            }

            if (this.CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                // The false argument is passed through to the base class unchanged.
                base.InformCalibrationFailed(Resources.InstrumentInertiaCalibrationTitle, false);
            }
        }

        /// <summary>
        /// Do any initialization in the <see cref="Control.Load"/> event.
        /// Base class method should always be called
        /// </summary>
        /// <param name="sender">
        /// Standard control load parameter
        /// </param>
        /// <param name="e">
        /// Standard control load parameter
        /// </param>
        private void InstrumentInertiaSectionLoad(object sender, EventArgs e)
        {
            // The designer has no instrument or handler, so runtime setup is skipped there.
            if (!this.DesignMode)
            {
                // Set the expanded state according to the user's settings
                //
                this.controlExpander.ExpandedState = this.ShowCalibration;

                // This is used to set visibility of the expander header
                // based on the files.
                //
                this.UpdateControls();
            }
        }

        #endregion

        #region User Interface

        /// <summary>
        /// Handle the user selecting to go with the inertia calibration.
        /// </summary>
        /// <param name="sender">
        /// Standard button event parameter
        /// </param>
        /// <param name="e">
        /// Standard button event parameter
        /// </param>
        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            // The false argument marks this as a user-started run rather than an automatic test.
            this.StartCalibration(false); // Not an automatic test
        }

        /// <summary>
        /// Handle the user selecting to accept the inertia calibration.
        /// </summary>
        /// <param name="sender">
        /// Standard button event parameter
        /// </param>
        /// <param name="e">
        /// Standard button event parameter
        /// </param>
        private void AcceptButtonClick(object sender, EventArgs e)
        {
            this.AcceptCalibration();
        }

        /// <summary>
        /// Handle the user selecting to cancel the inertia calibration.
        /// </summary>
        /// <param name="sender">
        /// Standard button event parameter
        /// </param>
        /// <param name="e">
        /// Standard button event parameter
        /// </param>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.CancelCalibration();
        }

        /// <summary>
        /// Show the inertia from the calibration file in the page header.
        /// </summary>
        private void ShowCurrentValueInHeader()
        {
            // Get the value from the settings.  It is updated when 
            // inertia is calibrated.
            //
            double value = InstrumentSettings.InstrumentInertia;

            // The value is shown with a scale factor of 1.0, so the stored inertia appears
            // unscaled.
            this.ShowCurrentValueInHeader(value, RheologyVariableConstants.Inertia, Resources.InertiaCalibrationHeader, 1.0d);
        }// ShowCurrentValueInHeader

        /// <summary>
        /// Only the inertia scalar triggers a refresh; changes to any other scalar are ignored.
        /// </summary>
        protected override void OnScalarChanged(Guid scalarId)
        {
            if ( scalarId == RheologyScalarIds.Inertia )
            {
                // This keeps the header in step with settings that change after a calibration is
                // accepted.
                this.ShowCurrentValueInHeader();
            }
        }

        #endregion

        #region Protected Helpers

        /// <summary>
        /// Unhook from the instrument
        /// </summary>
        protected override void Disconnect()
        {
            // This guard covers the case where OnConnected ran but never obtained a handler.
            if (this.CalibrationHandler != null)
            {
                // Unhook state change notification
                //
                this.CalibrationHandler.CalibrationStateChanged -= this.CalibrationHandlerOnCalibrationStateChanged;
            }

        }// Disconnect


        #endregion

        #region Protected Overrides
        //*************************************************************************
        //       Method: Dispose
        //
        /// <summary>
        /// Dispose of the UI items
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        //*************************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }// Dispose
        #endregion

        #region Private Implementation

        /// <summary>
        /// BeginInvoke needs a concrete delegate type for a method that takes no parameters.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentInertiaSection));
            panelCurrentValues = new System.Windows.Forms.FlowLayoutPanel();
            labelCurrentValue = new System.Windows.Forms.Label();
            Link_Inertia_E = new System.Windows.Forms.Label();
            Link_Inertia_U = new System.Windows.Forms.Label();
            controlExpander = new ControlExpander();
            panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            inertiaCalibrationControl = new InertiaCalibrationControl();
            buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            calibrateButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            acceptButton = new System.Windows.Forms.Button();
            panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            panelDate = new System.Windows.Forms.FlowLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            Link_ARInstrumentInertiaCalibrationDate_E = new System.Windows.Forms.Label();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            panelMain = new System.Windows.Forms.FlowLayoutPanel();
            panelCurrentValues.SuspendLayout();
            panelCalibration.SuspendLayout();
            buttonsPanel.SuspendLayout();
            panelLocalValues.SuspendLayout();
            panelDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // panelCurrentValues
            // 
            resources.ApplyResources(panelCurrentValues, "panelCurrentValues");
            panelCurrentValues.Controls.Add(labelCurrentValue);
            panelCurrentValues.Controls.Add(Link_Inertia_E);
            panelCurrentValues.Controls.Add(Link_Inertia_U);
            panelCurrentValues.Name = "panelCurrentValues";
            // 
            // labelCurrentValue
            // 
            resources.ApplyResources(labelCurrentValue, "labelCurrentValue");
            labelCurrentValue.Name = "labelCurrentValue";
            // 
            // Link_Inertia_E
            // 
            resources.ApplyResources(Link_Inertia_E, "Link_Inertia_E");
            Link_Inertia_E.Name = "Link_Inertia_E";
            // 
            // Link_Inertia_U
            // 
            resources.ApplyResources(Link_Inertia_U, "Link_Inertia_U");
            Link_Inertia_U.Name = "Link_Inertia_U";
            // 
            // controlExpander
            // 
            controlExpander.AttachedPanel = panelCalibration;
            resources.ApplyResources(controlExpander, "controlExpander");
            controlExpander.BackColor = System.Drawing.Color.Transparent;
            controlExpander.ExclusiveOpen = true;
            controlExpander.ExpandedState = true;
            controlExpander.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            controlExpander.ForwardFocus = false;
            controlExpander.Name = "controlExpander";
            controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(panelCalibration, "panelCalibration");
            panelCalibration.Controls.Add(inertiaCalibrationControl);
            panelCalibration.Controls.Add(buttonsPanel);
            panelCalibration.Name = "panelCalibration";
            // 
            // inertiaCalibrationControl
            // 
            resources.ApplyResources(inertiaCalibrationControl, "inertiaCalibrationControl");
            inertiaCalibrationControl.CalibrationHandler = null;
            inertiaCalibrationControl.Name = "inertiaCalibrationControl";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(buttonsPanel, "buttonsPanel");
            buttonsPanel.Controls.Add(calibrateButton);
            buttonsPanel.Controls.Add(acceptButton);
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(calibrateButton, "calibrateButton");
            calibrateButton.Name = "calibrateButton";
            calibrateButton.UseVisualStyleBackColor = true;
            calibrateButton.Click += CalibrateButtonClick;
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButtonClick;
            // 
            // acceptButton
            // 
            resources.ApplyResources(acceptButton, "acceptButton");
            acceptButton.Name = "acceptButton";
            acceptButton.UseVisualStyleBackColor = true;
            acceptButton.Click += AcceptButtonClick;
            // 
            // panelLocalValues
            // 
            resources.ApplyResources(panelLocalValues, "panelLocalValues");
            panelLocalValues.Controls.Add(panelCurrentValues);
            panelLocalValues.Controls.Add(panelDate);
            panelLocalValues.Name = "panelLocalValues";
            // 
            // panelDate
            // 
            resources.ApplyResources(panelDate, "panelDate");
            panelDate.Controls.Add(label1);
            panelDate.Controls.Add(Link_ARInstrumentInertiaCalibrationDate_E);
            panelDate.Name = "panelDate";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // Link_ARInstrumentInertiaCalibrationDate_E
            // 
            resources.ApplyResources(Link_ARInstrumentInertiaCalibrationDate_E, "Link_ARInstrumentInertiaCalibrationDate_E");
            Link_ARInstrumentInertiaCalibrationDate_E.Name = "Link_ARInstrumentInertiaCalibrationDate_E";
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Controls.Add(panelLocalValues);
            panelMain.Controls.Add(controlExpander);
            panelMain.Controls.Add(panelCalibration);
            panelMain.Name = "panelMain";
            // 
            // InstrumentInertiaSection
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(panelMain);
            Name = "InstrumentInertiaSection";
            Load += InstrumentInertiaSectionLoad;
            Controls.SetChildIndex(panelMain, 0);
            panelCurrentValues.ResumeLayout(false);
            panelCurrentValues.PerformLayout();
            panelCalibration.ResumeLayout(false);
            panelCalibration.PerformLayout();
            buttonsPanel.ResumeLayout(false);
            buttonsPanel.PerformLayout();
            panelLocalValues.ResumeLayout(false);
            panelLocalValues.PerformLayout();
            panelDate.ResumeLayout(false);
            panelDate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel panelCurrentValues;
        private System.Windows.Forms.Label labelCurrentValue;
        private System.Windows.Forms.Label Link_Inertia_E;
        private System.Windows.Forms.Label Link_Inertia_U;
        private ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private InertiaCalibrationControl inertiaCalibrationControl;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ARInstrumentInertiaCalibrationDate_E;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
