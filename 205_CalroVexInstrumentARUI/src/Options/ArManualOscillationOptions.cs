/*
 * Builds a Windows Forms options page for the manual oscillation settings of an AR instrument,
 * binding its controls to a pool of instrument scalars. The instrument constructor builds the
 * controls, hands the handler's cloned scalars to the base panel helper and subscribes to scalar
 * change events. When the conditioning, sampling or controlled-strain type scalar changes, or when
 * the base refreshes enable status, ShowOrHideControls picks which edit boxes and labels are
 * visible. SaveDataChanges writes the scalar pool back through the manual oscillation handler only
 * when the instrument is idle, there are no errors and something changed.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using static CalroVex.Utils.MainApp;

#endregion Using Directives

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// The manual oscillation options UI.
    /// </summary>
    internal partial class ArManualOscillationOptions : ArOptionsBase
    {

        #region Private Data Members
        /// <summary>
        /// The panel name
        /// </summary>
        public const string PanelName = "ArManualOscillationOptions";

        /// <summary>
        /// The options panel
        /// </summary>
        private ArOptionsPanel optionsPanel;

        /// <summary>
        /// The controlled stress border box
        /// </summary>
        private CalroVex.Utils.OptionsBorderBox controlledStressBorderBox;
        /// <summary>
        /// The controlled strain border box
        /// </summary>
        private CalroVex.Utils.OptionsBorderBox controlledStrainBorderBox;
        /// <summary>
        /// Created with the components container in InitializeComponent, so it is disposed along
        /// with that container.
        /// </summary>
        private ErrorProvider errorProvider;
        private Panel mainLayoutPanel;
        private Label Link_ArProcedureMotorMode_D;
        private Label Link_ArManualOscillationControlledStrainType_D;
        private ComboBox Link_ArManualOscillationControlledStrainType_E;
        private ComboBox Link_ArProcedureMotorMode_E;
        private ComboBox Link_ArProcedureControlledStressType_E;
        private Label Link_ArProcedureControlledStressType_D;
        private CalroVex.Utils.OptionsBorderBox dataAcquisitionBorderBox;
        private GroupBox conditioningTimeGroupBox;
        private RadioButton Link_ArProcedureOscillationConditioningType_0;
        private RadioButton Link_ArProcedureOscillationConditioningType_1;
        private Label Link_ArProcedureConditioningTime_U;
        private TextBox Link_ArProcedureConditioningTime_E;
        private Label Link_ArProcedureConditioningCycles_U;
        private TextBox Link_ArProcedureConditioningCycles_E;
        private GroupBox samplingTimeGroupBox;
        private Label Link_ARProcedureControlledStrainTolerance_U;
        private TextBox Link_ARProcedureControlledStrainTolerance_E;
        private Label controlledStrainToleranceLabel;
        private TextBox Link_ARProcedureControlledStrainNumberOfTries_E;
        private Label controlledStrainNumberOfTriesLabel;
        private Label ControlledStressPrecisionLabel;
        private Label ControlledStrainPrecisionLabel;
        /// <summary>
        /// Owns designer components such as the error provider; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel controlledStrainTableLayoutPanel;
        private Panel controlledStrainTypePanel;
        private TableLayoutPanel controlledStressTableLayoutPanel;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel2;
        private RadioButton Link_ArProcedureOscillationSamplingType_1;
        private Label Link_ArProcedureSamplingCycles_U;
        private Label Link_ArProcedureSamplingTime_U;
        private TextBox Link_ArProcedureSamplingCycles_E;
        private TextBox Link_ArProcedureSamplingTime_E;
        private RadioButton Link_ArProcedureOscillationSamplingType_0;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion Private Data Members
        /// <summary>
        /// Initializes a new instance of the <see cref="ArManualOscillationOptions" /> class.
        /// </summary>
        /// <remarks>Used in design mode to display the user interface.</remarks>
        public ArManualOscillationOptions()
        {
            // Only builds the controls: no instrument, scalar helper or change subscription, so
            // the dynamic show/hide logic does not run here.
            InitializeComponent();
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ArManualOscillationOptions" /> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public ArManualOscillationOptions(IInstrumentAr instrument) : base(instrument)
        {
            InitializeComponent();
            // The four time and cycle text boxes, only one pair of which is visible at a time, are
            // passed to the base through AddControl before the panel helper is set up.
            AddControl(Link_ArProcedureConditioningTime_E);
            AddControl(Link_ArProcedureConditioningCycles_E);
            AddControl(Link_ArProcedureSamplingTime_E);
            AddControl(Link_ArProcedureSamplingCycles_E);
            // The helper receives the scalars returned by the manual oscillation handler's
            // CloneScalars and the error provider; ScalarPool and the edit controls used later
            // depend on this call.
            InitializePanelHelper(Instrument, Instrument.ManualOscillationHandler.CloneScalars(), errorProvider); ;
            optionsPanel.ParentPanel = this;
            optionsPanel.PanelName = PanelName;

            Link_ArManualOscillationControlledStrainType_E.FixWidth(20);

            // Paired with the unsubscribe in DisposeMain; dropping either side leaves the handler
            // attached to the pool or stops the page reacting to type changes.
            ScalarPool.Events.OnChanged += ScalarChanged;
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Gets the master form.
        /// </summary>
        /// <value>The master form.</value>
        public override Panel MasterForm => optionsPanel;
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Saves the data changes.
        /// </summary>
        public override void SaveDataChanges()
        {
            // The base runs first in every case; the handler save is skipped while a run or other
            // operation is in progress, if any control reports an error, or if nothing changed.
            base.SaveDataChanges();

            if (!Instrument.IsRunning && !Instrument.IsBusy)
            {
                if (!AnyErrors() && AnyChanges)
                {
                    Instrument.ManualOscillationHandler.SaveOptions(ScalarPool);
                }
            }
        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Updates the enable status.
        /// </summary>
        protected override void UpdateEnableStatus()
        {
            base.UpdateEnableStatus();
            // Editing is disabled as a whole while the instrument is running or busy, then
            // visibility is re-evaluated from the current scalar values.
            optionsPanel.Enabled = !Instrument.IsRunning && !Instrument.IsBusy;

            // Update the user interface to show or hide controls, in case our options
            // have been altered.
            ShowOrHideControls();
        }

        /// <summary>
        /// Disposes the main.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void DisposeMain(Boolean disposing)
        {
            base.DisposeMain(disposing);

            if (disposing)
            {
                // Only on managed disposal; removes the subscription added in the instrument
                // constructor.
                ScalarPool.Events.OnChanged -= ScalarChanged;
            }
        }
        #endregion Protected Methods

        # region Private Methods
        /// <summary>
        /// Suspends layout on the outer containers and brackets the error provider with
        /// BeginInit/EndInit, so the three visibility passes apply as one batch and are laid out
        /// once at the end.
        /// </summary>
        private void ShowOrHideControls()
        {
            optionsPanel.SuspendLayout();
            mainLayoutPanel.SuspendLayout();
            conditioningTimeGroupBox.SuspendLayout();
            samplingTimeGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();

            ShowOrHideDataAcquisition();
            ShowOrHideControlledStrain();
            ShowOrHideControlledStress();

            optionsPanel.ResumeLayout(false);
            mainLayoutPanel.ResumeLayout(false);
            mainLayoutPanel.PerformLayout();
            conditioningTimeGroupBox.ResumeLayout(false);
            conditioningTimeGroupBox.PerformLayout();
            samplingTimeGroupBox.ResumeLayout(false);
            samplingTimeGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        private void ShowOrHideDataAcquisition()
        {
            // Conditioning type 0 shows the time box and its unit, type 1 shows the cycles box and
            // its unit; any other value hides both pairs. For example, 1 gives time hidden and
            // cycles shown.
            int option = ScalarPool[ARScalarIds.ARProcedureOscillationConditioningType].GetInt();
            this.Link_ArProcedureConditioningTime_E.Visible = this.Link_ArProcedureConditioningTime_U.Visible = (option == 0);
            this.Link_ArProcedureConditioningCycles_E.Visible = this.Link_ArProcedureConditioningCycles_U.Visible = (option == 1);

            // Same rule for sampling: 0 selects time, 1 selects cycles.
            option = ScalarPool[ARScalarIds.ARProcedureOscillationSamplingType].GetInt();
            this.Link_ArProcedureSamplingTime_E.Visible = this.Link_ArProcedureSamplingTime_U.Visible = (option == 0);
            this.Link_ArProcedureSamplingCycles_E.Visible = this.Link_ArProcedureSamplingCycles_U.Visible = (option == 1);
        }

        private void ShowOrHideControlledStrain()
        {
            int option = ScalarPool[ARScalarIds.ARManualOscillationControlledStrainType].GetInt();

            // When continuous oscillation is disabled, the strain type combo is hidden in favour
            // of the precision label and the option is forced to 0 locally; the scalar itself is
            // not changed here.
            bool canUserSetStrainMode = Instrument.ContinuousOscillationEnabled;
            if (!canUserSetStrainMode)
            {
                option = 0;
                this.ControlledStrainPrecisionLabel.Visible = true;
                this.Link_ArManualOscillationControlledStrainType_E.Visible = false;
            }
            else
            {
                this.ControlledStrainPrecisionLabel.Visible = false;
                this.Link_ArManualOscillationControlledStrainType_E.Visible = true;
            }

            this.controlledStrainTableLayoutPanel.SuspendLayout();

            // Option 0 shows the tolerance and number-of-tries rows.
            bool visible = (option == 0);
            this.Link_ARProcedureControlledStrainTolerance_U.Visible = this.Link_ARProcedureControlledStrainTolerance_E.Visible
                = this.Link_ARProcedureControlledStrainNumberOfTries_E.Visible = this.controlledStrainToleranceLabel.Visible
                = this.controlledStrainNumberOfTriesLabel.Visible = visible;

            // Option 1 shows only the motor mode row; a value outside 0 and 1 hides both groups.
            visible = (option == 1);
            this.Link_ArProcedureMotorMode_E.Visible = this.Link_ArProcedureMotorMode_D.Visible = visible;

            this.controlledStrainTableLayoutPanel.ResumeLayout();
            this.controlledStrainTableLayoutPanel.PerformLayout();
        }

        private void ShowOrHideControlledStress()
        {
            // Stress has no dependent rows; only the choice between the precision label and the
            // stress type combo follows continuous oscillation.
            bool canUserSetStressMode = Instrument.ContinuousOscillationEnabled;
            if (!canUserSetStressMode)
            {
                this.ControlledStressPrecisionLabel.Visible = true;
                this.Link_ArProcedureControlledStressType_E.Visible = false;
            }
            else
            {
                this.ControlledStressPrecisionLabel.Visible = false;
                this.Link_ArProcedureControlledStressType_E.Visible = true;
            }
        }

        /// <summary>
        /// Collects the ids of all changed scalars from the event arguments, skipping entries that
        /// yield Guid.Empty, and refreshes visibility only if one of the three type scalars is
        /// among them.
        /// </summary>
        private void ScalarChanged(object sender, MultipleEventArgs e)
        {
            ScalarPool scalarPool = sender as ScalarPool;
            if (scalarPool != null && Instrument != null)
            {
                List<Guid> changedScalarIds = new List<Guid>();
                // The ids are read inside a transaction on the sending pool; the refresh happens
                // after the transaction is disposed.
                using (Transaction trans = Transaction.On(scalarPool))
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);

                        if (scalarId != Guid.Empty)
                        {
                            changedScalarIds.Add(scalarId);
                        }
                    }
                }

                if (changedScalarIds.Contains(ARScalarIds.ARProcedureOscillationConditioningType) ||
                    changedScalarIds.Contains(ARScalarIds.ARProcedureOscillationSamplingType) ||
                    changedScalarIds.Contains(ARScalarIds.ARManualOscillationControlledStrainType))
                {
                    if (changedScalarIds.Count > 0)
                    {
                        // Events can arrive off the UI thread; then the refresh is queued
                        // asynchronously on the UI thread instead of touching controls directly.
                        if (App.InvokeRequiredForUI)
                        {
                            App.BeginInvokeForUI(new NoParametersDelegate(ShowOrHideControls));
                        }
                        else
                        {
                            ShowOrHideControls();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            // Releases designer components, then lets the base finish disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated: sizes, positions and texts come from the resources. Stress, strain,
        /// sampling and conditioning groups sit in table layouts whose cells hold the description,
        /// edit and unit controls addressed by the show/hide methods.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArManualOscillationOptions));
            this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
            this.mainLayoutPanel = new System.Windows.Forms.Panel();
            this.controlledStressTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ControlledStressPrecisionLabel = new System.Windows.Forms.Label();
            this.Link_ArProcedureControlledStressType_E = new System.Windows.Forms.ComboBox();
            this.Link_ArProcedureControlledStressType_D = new System.Windows.Forms.Label();
            this.controlledStrainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARProcedureControlledStrainTolerance_U = new System.Windows.Forms.Label();
            this.Link_ArProcedureMotorMode_E = new System.Windows.Forms.ComboBox();
            this.Link_ARProcedureControlledStrainTolerance_E = new System.Windows.Forms.TextBox();
            this.controlledStrainNumberOfTriesLabel = new System.Windows.Forms.Label();
            this.controlledStrainToleranceLabel = new System.Windows.Forms.Label();
            this.Link_ARProcedureControlledStrainNumberOfTries_E = new System.Windows.Forms.TextBox();
            this.Link_ArProcedureMotorMode_D = new System.Windows.Forms.Label();
            this.Link_ArManualOscillationControlledStrainType_D = new System.Windows.Forms.Label();
            this.controlledStrainTypePanel = new System.Windows.Forms.Panel();
            this.ControlledStrainPrecisionLabel = new System.Windows.Forms.Label();
            this.Link_ArManualOscillationControlledStrainType_E = new System.Windows.Forms.ComboBox();
            this.samplingTimeGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArProcedureOscillationSamplingType_1 = new System.Windows.Forms.RadioButton();
            this.Link_ArProcedureSamplingCycles_U = new System.Windows.Forms.Label();
            this.Link_ArProcedureSamplingTime_U = new System.Windows.Forms.Label();
            this.Link_ArProcedureSamplingCycles_E = new System.Windows.Forms.TextBox();
            this.Link_ArProcedureSamplingTime_E = new System.Windows.Forms.TextBox();
            this.Link_ArProcedureOscillationSamplingType_0 = new System.Windows.Forms.RadioButton();
            this.conditioningTimeGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ArProcedureOscillationConditioningType_1 = new System.Windows.Forms.RadioButton();
            this.Link_ArProcedureConditioningCycles_U = new System.Windows.Forms.Label();
            this.Link_ArProcedureConditioningTime_U = new System.Windows.Forms.Label();
            this.Link_ArProcedureConditioningCycles_E = new System.Windows.Forms.TextBox();
            this.Link_ArProcedureConditioningTime_E = new System.Windows.Forms.TextBox();
            this.Link_ArProcedureOscillationConditioningType_0 = new System.Windows.Forms.RadioButton();
            this.dataAcquisitionBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.controlledStrainBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.controlledStressBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.optionsPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.controlledStressTableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.controlledStrainTableLayoutPanel.SuspendLayout();
            this.controlledStrainTypePanel.SuspendLayout();
            this.samplingTimeGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.conditioningTimeGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.mainLayoutPanel);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.controlledStressTableLayoutPanel);
            this.mainLayoutPanel.Controls.Add(this.controlledStrainTableLayoutPanel);
            this.mainLayoutPanel.Controls.Add(this.samplingTimeGroupBox);
            this.mainLayoutPanel.Controls.Add(this.conditioningTimeGroupBox);
            this.mainLayoutPanel.Controls.Add(this.dataAcquisitionBorderBox);
            this.mainLayoutPanel.Controls.Add(this.controlledStrainBorderBox);
            this.mainLayoutPanel.Controls.Add(this.controlledStressBorderBox);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // controlledStressTableLayoutPanel
            // 
            resources.ApplyResources(this.controlledStressTableLayoutPanel, "controlledStressTableLayoutPanel");
            this.controlledStressTableLayoutPanel.Controls.Add(this.panel1, 1, 0);
            this.controlledStressTableLayoutPanel.Controls.Add(this.Link_ArProcedureControlledStressType_D, 0, 0);
            this.controlledStressTableLayoutPanel.Name = "controlledStressTableLayoutPanel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.ControlledStressPrecisionLabel);
            this.panel1.Controls.Add(this.Link_ArProcedureControlledStressType_E);
            this.panel1.Name = "panel1";
            // 
            // ControlledStressPrecisionLabel
            // 
            resources.ApplyResources(this.ControlledStressPrecisionLabel, "ControlledStressPrecisionLabel");
            this.ControlledStressPrecisionLabel.Name = "ControlledStressPrecisionLabel";
            // 
            // Link_ArProcedureControlledStressType_E
            // 
            this.Link_ArProcedureControlledStressType_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArProcedureControlledStressType_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArProcedureControlledStressType_E, "Link_ArProcedureControlledStressType_E");
            this.Link_ArProcedureControlledStressType_E.Name = "Link_ArProcedureControlledStressType_E";
            // 
            // Link_ArProcedureControlledStressType_D
            // 
            resources.ApplyResources(this.Link_ArProcedureControlledStressType_D, "Link_ArProcedureControlledStressType_D");
            this.Link_ArProcedureControlledStressType_D.Name = "Link_ArProcedureControlledStressType_D";
            // 
            // controlledStrainTableLayoutPanel
            // 
            resources.ApplyResources(this.controlledStrainTableLayoutPanel, "controlledStrainTableLayoutPanel");
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ARProcedureControlledStrainTolerance_U, 2, 3);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ArProcedureMotorMode_E, 1, 1);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ARProcedureControlledStrainTolerance_E, 1, 3);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.controlledStrainNumberOfTriesLabel, 0, 2);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.controlledStrainToleranceLabel, 0, 3);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ARProcedureControlledStrainNumberOfTries_E, 1, 2);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ArProcedureMotorMode_D, 0, 1);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.Link_ArManualOscillationControlledStrainType_D, 0, 0);
            this.controlledStrainTableLayoutPanel.Controls.Add(this.controlledStrainTypePanel, 1, 0);
            this.controlledStrainTableLayoutPanel.Name = "controlledStrainTableLayoutPanel";
            // 
            // Link_ARProcedureControlledStrainTolerance_U
            // 
            resources.ApplyResources(this.Link_ARProcedureControlledStrainTolerance_U, "Link_ARProcedureControlledStrainTolerance_U");
            this.Link_ARProcedureControlledStrainTolerance_U.Name = "Link_ARProcedureControlledStrainTolerance_U";
            // 
            // Link_ArProcedureMotorMode_E
            // 
            this.controlledStrainTableLayoutPanel.SetColumnSpan(this.Link_ArProcedureMotorMode_E, 2);
            this.Link_ArProcedureMotorMode_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArProcedureMotorMode_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArProcedureMotorMode_E, "Link_ArProcedureMotorMode_E");
            this.Link_ArProcedureMotorMode_E.Name = "Link_ArProcedureMotorMode_E";
            // 
            // Link_ARProcedureControlledStrainTolerance_E
            // 
            resources.ApplyResources(this.Link_ARProcedureControlledStrainTolerance_E, "Link_ARProcedureControlledStrainTolerance_E");
            this.Link_ARProcedureControlledStrainTolerance_E.Name = "Link_ARProcedureControlledStrainTolerance_E";
            // 
            // controlledStrainNumberOfTriesLabel
            // 
            resources.ApplyResources(this.controlledStrainNumberOfTriesLabel, "controlledStrainNumberOfTriesLabel");
            this.controlledStrainNumberOfTriesLabel.Name = "controlledStrainNumberOfTriesLabel";
            // 
            // controlledStrainToleranceLabel
            // 
            resources.ApplyResources(this.controlledStrainToleranceLabel, "controlledStrainToleranceLabel");
            this.controlledStrainToleranceLabel.Name = "controlledStrainToleranceLabel";
            // 
            // Link_ARProcedureControlledStrainNumberOfTries_E
            // 
            resources.ApplyResources(this.Link_ARProcedureControlledStrainNumberOfTries_E, "Link_ARProcedureControlledStrainNumberOfTries_E");
            this.Link_ARProcedureControlledStrainNumberOfTries_E.Name = "Link_ARProcedureControlledStrainNumberOfTries_E";
            // 
            // Link_ArProcedureMotorMode_D
            // 
            resources.ApplyResources(this.Link_ArProcedureMotorMode_D, "Link_ArProcedureMotorMode_D");
            this.Link_ArProcedureMotorMode_D.Name = "Link_ArProcedureMotorMode_D";
            // 
            // Link_ArManualOscillationControlledStrainType_D
            // 
            resources.ApplyResources(this.Link_ArManualOscillationControlledStrainType_D, "Link_ArManualOscillationControlledStrainType_D");
            this.Link_ArManualOscillationControlledStrainType_D.Name = "Link_ArManualOscillationControlledStrainType_D";
            // 
            // controlledStrainTypePanel
            // 
            resources.ApplyResources(this.controlledStrainTypePanel, "controlledStrainTypePanel");
            this.controlledStrainTableLayoutPanel.SetColumnSpan(this.controlledStrainTypePanel, 2);
            this.controlledStrainTypePanel.Controls.Add(this.ControlledStrainPrecisionLabel);
            this.controlledStrainTypePanel.Controls.Add(this.Link_ArManualOscillationControlledStrainType_E);
            this.controlledStrainTypePanel.Name = "controlledStrainTypePanel";
            // 
            // ControlledStrainPrecisionLabel
            // 
            resources.ApplyResources(this.ControlledStrainPrecisionLabel, "ControlledStrainPrecisionLabel");
            this.ControlledStrainPrecisionLabel.Name = "ControlledStrainPrecisionLabel";
            // 
            // Link_ArManualOscillationControlledStrainType_E
            // 
            this.Link_ArManualOscillationControlledStrainType_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArManualOscillationControlledStrainType_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ArManualOscillationControlledStrainType_E, "Link_ArManualOscillationControlledStrainType_E");
            this.Link_ArManualOscillationControlledStrainType_E.Name = "Link_ArManualOscillationControlledStrainType_E";
            // 
            // samplingTimeGroupBox
            // 
            resources.ApplyResources(this.samplingTimeGroupBox, "samplingTimeGroupBox");
            this.samplingTimeGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.samplingTimeGroupBox.Name = "samplingTimeGroupBox";
            this.samplingTimeGroupBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureOscillationSamplingType_1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureSamplingCycles_U, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureSamplingTime_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureSamplingCycles_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureSamplingTime_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ArProcedureOscillationSamplingType_0, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ArProcedureOscillationSamplingType_1
            // 
            resources.ApplyResources(this.Link_ArProcedureOscillationSamplingType_1, "Link_ArProcedureOscillationSamplingType_1");
            this.Link_ArProcedureOscillationSamplingType_1.Name = "Link_ArProcedureOscillationSamplingType_1";
            this.Link_ArProcedureOscillationSamplingType_1.TabStop = true;
            this.Link_ArProcedureOscillationSamplingType_1.UseVisualStyleBackColor = true;
            // 
            // Link_ArProcedureSamplingCycles_U
            // 
            resources.ApplyResources(this.Link_ArProcedureSamplingCycles_U, "Link_ArProcedureSamplingCycles_U");
            this.Link_ArProcedureSamplingCycles_U.Name = "Link_ArProcedureSamplingCycles_U";
            // 
            // Link_ArProcedureSamplingTime_U
            // 
            resources.ApplyResources(this.Link_ArProcedureSamplingTime_U, "Link_ArProcedureSamplingTime_U");
            this.Link_ArProcedureSamplingTime_U.Name = "Link_ArProcedureSamplingTime_U";
            // 
            // Link_ArProcedureSamplingCycles_E
            // 
            resources.ApplyResources(this.Link_ArProcedureSamplingCycles_E, "Link_ArProcedureSamplingCycles_E");
            this.Link_ArProcedureSamplingCycles_E.Name = "Link_ArProcedureSamplingCycles_E";
            // 
            // Link_ArProcedureSamplingTime_E
            // 
            resources.ApplyResources(this.Link_ArProcedureSamplingTime_E, "Link_ArProcedureSamplingTime_E");
            this.Link_ArProcedureSamplingTime_E.Name = "Link_ArProcedureSamplingTime_E";
            // 
            // Link_ArProcedureOscillationSamplingType_0
            // 
            resources.ApplyResources(this.Link_ArProcedureOscillationSamplingType_0, "Link_ArProcedureOscillationSamplingType_0");
            this.Link_ArProcedureOscillationSamplingType_0.Name = "Link_ArProcedureOscillationSamplingType_0";
            this.Link_ArProcedureOscillationSamplingType_0.TabStop = true;
            this.Link_ArProcedureOscillationSamplingType_0.UseVisualStyleBackColor = true;
            // 
            // conditioningTimeGroupBox
            // 
            resources.ApplyResources(this.conditioningTimeGroupBox, "conditioningTimeGroupBox");
            this.conditioningTimeGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.conditioningTimeGroupBox.Name = "conditioningTimeGroupBox";
            this.conditioningTimeGroupBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureOscillationConditioningType_1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureConditioningCycles_U, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureConditioningTime_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureConditioningCycles_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureConditioningTime_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_ArProcedureOscillationConditioningType_0, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_ArProcedureOscillationConditioningType_1
            // 
            resources.ApplyResources(this.Link_ArProcedureOscillationConditioningType_1, "Link_ArProcedureOscillationConditioningType_1");
            this.Link_ArProcedureOscillationConditioningType_1.Name = "Link_ArProcedureOscillationConditioningType_1";
            this.Link_ArProcedureOscillationConditioningType_1.TabStop = true;
            this.Link_ArProcedureOscillationConditioningType_1.UseVisualStyleBackColor = true;
            // 
            // Link_ArProcedureConditioningCycles_U
            // 
            resources.ApplyResources(this.Link_ArProcedureConditioningCycles_U, "Link_ArProcedureConditioningCycles_U");
            this.Link_ArProcedureConditioningCycles_U.Name = "Link_ArProcedureConditioningCycles_U";
            // 
            // Link_ArProcedureConditioningTime_U
            // 
            resources.ApplyResources(this.Link_ArProcedureConditioningTime_U, "Link_ArProcedureConditioningTime_U");
            this.Link_ArProcedureConditioningTime_U.Name = "Link_ArProcedureConditioningTime_U";
            // 
            // Link_ArProcedureConditioningCycles_E
            // 
            resources.ApplyResources(this.Link_ArProcedureConditioningCycles_E, "Link_ArProcedureConditioningCycles_E");
            this.Link_ArProcedureConditioningCycles_E.Name = "Link_ArProcedureConditioningCycles_E";
            // 
            // Link_ArProcedureConditioningTime_E
            // 
            resources.ApplyResources(this.Link_ArProcedureConditioningTime_E, "Link_ArProcedureConditioningTime_E");
            this.Link_ArProcedureConditioningTime_E.Name = "Link_ArProcedureConditioningTime_E";
            // 
            // Link_ArProcedureOscillationConditioningType_0
            // 
            resources.ApplyResources(this.Link_ArProcedureOscillationConditioningType_0, "Link_ArProcedureOscillationConditioningType_0");
            this.Link_ArProcedureOscillationConditioningType_0.Name = "Link_ArProcedureOscillationConditioningType_0";
            this.Link_ArProcedureOscillationConditioningType_0.TabStop = true;
            this.Link_ArProcedureOscillationConditioningType_0.UseVisualStyleBackColor = true;
            // 
            // dataAcquisitionBorderBox
            // 
            resources.ApplyResources(this.dataAcquisitionBorderBox, "dataAcquisitionBorderBox");
            this.dataAcquisitionBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.dataAcquisitionBorderBox.Name = "dataAcquisitionBorderBox";
            this.dataAcquisitionBorderBox.TabStop = false;
            // 
            // controlledStrainBorderBox
            // 
            resources.ApplyResources(this.controlledStrainBorderBox, "controlledStrainBorderBox");
            this.controlledStrainBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.controlledStrainBorderBox.Name = "controlledStrainBorderBox";
            this.controlledStrainBorderBox.TabStop = false;
            // 
            // controlledStressBorderBox
            // 
            resources.ApplyResources(this.controlledStressBorderBox, "controlledStressBorderBox");
            this.controlledStressBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.controlledStressBorderBox.Name = "controlledStressBorderBox";
            this.controlledStressBorderBox.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ArManualOscillationOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = "ArManualOscillationOptions";
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.controlledStressTableLayoutPanel.ResumeLayout(false);
            this.controlledStressTableLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.controlledStrainTableLayoutPanel.ResumeLayout(false);
            this.controlledStrainTableLayoutPanel.PerformLayout();
            this.controlledStrainTypePanel.ResumeLayout(false);
            this.controlledStrainTypePanel.PerformLayout();
            this.samplingTimeGroupBox.ResumeLayout(false);
            this.samplingTimeGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.conditioningTimeGroupBox.ResumeLayout(false);
            this.conditioningTimeGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Private Methods

        /// <summary>
        /// Used to queue ShowOrHideControls onto the UI thread from ScalarChanged.
        /// </summary>
        private delegate void NoParametersDelegate();
    }
}
