using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARUI.Panels;
using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// This section displays the inertia calibration options.
    /// </summary>
    public partial class GeometryInertiaSection : ArCalibrationSectionBase
    {
        #region Private Delegates
        private delegate void NoParametersDelegate();
        #endregion

        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GeometryInertiaSection"/> class.
        /// </summary>
        public GeometryInertiaSection()
        {
            InitializeComponent();
            Expander = controlExpander;
        }
        /// <summary>
        /// The control to be used as the master control for the errorprovider.
        /// </summary>
        protected override Control MasterForm
        {
            get { return panelLocalValues; }
        }

        /// <summary>
        /// Called every time the proxy connects to the instrument
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            CalibrationHandler = ArInstrument.GetHandler("ARCalibrateGeometryInertia") as ICalibrationBase;
            inertiaCalibrationControl.CalibrationHandler = CalibrationHandler;

            //This must not happen unless there is a serious bug somewhere.
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged += calibrationHandler_CalibrationStateChanged;
            }
            InitializePanelHelper(Instrument, components, RheologyGeometry.ScalarPool);
            ShowCurrentValueInHeader();
            UpdateControls();
        }

        /// <summary>
        /// Updates the control enabled-state depending upon the state of the calibration, the instrument, commands running etc.
        /// </summary>
        protected override void UpdateControls()
        {
            if (CalibrationHandler != null && Instrument.IsMaster)
            {
                bool busy = Instrument.IsBusy || Instrument.IsRunning;
                cancelButton.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
                calibrateButton.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busy && InstrumentSettings.IsInstrumentInertiaCalibrated;
                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
                inertiaCalibrationControl.ForceUpdateControls();
                controlExpander.Visible = true;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                acceptButton.Enabled = false;
            }
            State = CalibrationState;
        }

        #endregion

        #region Event Handlers

        private void calibrationHandler_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        private void OnCalibrationStateChanged()
        {
            //This must be called before updating any controls.
            UpdateOnCalibrationStateChanged();
            UpdateControls();
            if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                InformCalibrationFailed(Properties.Resources.GeometryInertiaCalibrationTitle, false /*hard fail*/);
            }
        }

        private void GeometryInertiaSectionLoad(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            StartCalibration(false);
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            AcceptCalibration();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        #endregion

        #region Private Methods

        private void ShowCurrentValueInHeader()
        {
            double inertiaValue = RheologyGeometry.Inertia;
            ShowCurrentValueInHeader(inertiaValue, RheologyVariableConstants.Inertia, Properties.Resources.InertiaCalibrationHeader, 1);
        }

        /// <summary>
        /// Called when scalar changed
        /// </summary>
        /// <remarks>
        /// This method is called when prior to calling the scalarChangedHandlers list, so if you don't
        /// want that to be called due to scalar pool updates, do the work in this method, if you
        /// want the list the handlers to be told as well, call this base class method from YOUR
        /// overridden method as your last step.
        /// </remarks>
        /// <param name="scalarId">Scalar Id that changed</param>
        protected override void OnScalarChanged(Guid scalarId)
        {
            if (scalarId == RheologyScalarIds.Inertia)
            {
                ShowCurrentValueInHeader();
            }
        }

        /// <summary>
        /// Called only once when the proxy disconnects from the instrument (assumes all event handlers on instrument are unwired and gone away by now).
        /// </summary>
        protected override void Disconnect()
        {
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= calibrationHandler_CalibrationStateChanged;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel panelCurrentValues;
        private System.Windows.Forms.Label labelCurrentValue;
        private System.Windows.Forms.Label Link_Inertia_E;
        private System.Windows.Forms.Label Link_Inertia_U;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private CalroVex.InstrumentARUI.Panels.InertiaCalibrationControl inertiaCalibrationControl;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelLocalValues;
        private System.Windows.Forms.FlowLayoutPanel panelDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ARGeometryInertiaCalibrationDate_E;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel panelMain;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryInertiaSection));
            this.panelCurrentValues = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCurrentValue = new System.Windows.Forms.Label();
            this.Link_Inertia_E = new System.Windows.Forms.Label();
            this.Link_Inertia_U = new System.Windows.Forms.Label();
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.inertiaCalibrationControl = new CalroVex.InstrumentARUI.Panels.InertiaCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDate = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ARGeometryInertiaCalibrationDate_E = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCurrentValues.SuspendLayout();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panelLocalValues.SuspendLayout();
            this.panelDate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCurrentValues
            // 
            resources.ApplyResources(this.panelCurrentValues, "panelCurrentValues");
            this.panelCurrentValues.Controls.Add(this.labelCurrentValue);
            this.panelCurrentValues.Controls.Add(this.Link_Inertia_E);
            this.panelCurrentValues.Controls.Add(this.Link_Inertia_U);
            this.panelCurrentValues.Name = "panelCurrentValues";
            // 
            // labelCurrentValue
            // 
            resources.ApplyResources(this.labelCurrentValue, "labelCurrentValue");
            this.labelCurrentValue.Name = "labelCurrentValue";
            // 
            // Link_Inertia_E
            // 
            resources.ApplyResources(this.Link_Inertia_E, "Link_Inertia_E");
            this.Link_Inertia_E.Name = "Link_Inertia_E";
            // 
            // Link_Inertia_U
            // 
            resources.ApplyResources(this.Link_Inertia_U, "Link_Inertia_U");
            this.Link_Inertia_U.Name = "Link_Inertia_U";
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
            this.panelCalibration.Controls.Add(this.inertiaCalibrationControl);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // inertiaCalibrationControl
            // 
            resources.ApplyResources(this.inertiaCalibrationControl, "inertiaCalibrationControl");
            this.inertiaCalibrationControl.CalibrationHandler = null;
            this.inertiaCalibrationControl.Name = "inertiaCalibrationControl";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.acceptButton);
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
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
            // 
            // panelLocalValues
            // 
            resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
            this.panelLocalValues.Controls.Add(this.panelCurrentValues);
            this.panelLocalValues.Controls.Add(this.panelDate);
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // panelDate
            // 
            resources.ApplyResources(this.panelDate, "panelDate");
            this.panelDate.Controls.Add(this.label1);
            this.panelDate.Controls.Add(this.Link_ARGeometryInertiaCalibrationDate_E);
            this.panelDate.Name = "panelDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ARGeometryInertiaCalibrationDate_E
            // 
            resources.ApplyResources(this.Link_ARGeometryInertiaCalibrationDate_E, "Link_ARGeometryInertiaCalibrationDate_E");
            this.Link_ARGeometryInertiaCalibrationDate_E.Name = "Link_ARGeometryInertiaCalibrationDate_E";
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
            // GeometryInertiaSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "GeometryInertiaSection";
            this.Load += new System.EventHandler(this.GeometryInertiaSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCurrentValues.ResumeLayout(false);
            this.panelCurrentValues.PerformLayout();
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

        #endregion
    }
}
