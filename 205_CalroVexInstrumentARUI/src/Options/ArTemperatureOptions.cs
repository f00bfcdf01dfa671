/*
 * Provides the temperature page of the instrument options dialog. It edits a cloned copy of the
 * temperature-section scalars through its controls and writes that copy back to the instrument
 * options on save. The constructor clones the scalars, registers the editable text boxes and
 * subscribes to the temperature controller; system, span and offset changes from the controller
 * are copied into the pooled copy, and DisposeMain removes those subscriptions. UpdateEnableStatus
 * picks which groups show for the fitted system and, for UHP and UPP, calls helpers that derive
 * fluid, cooling and circulator set-point values and check the set point against mode-dependent
 * limits.
 */
namespace CalroVex.InstrumentARUI.Options {
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.InstrumentGeneralUI;
    using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    using static CalroVex.Utils.MainApp;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// ArTemperatureOptions - Where the user can adjust the settings pertaining to the temperature system of the instrument.
    /// </summary>
    internal class ArTemperatureOptions : ArOptionsBase {
        #region Constants
        /// <summary>
        /// PanelName
        /// </summary>
        public const string PanelName = "ArTemperatureOptions";
        /// <summary>
        /// Fixed boiling point in °C for the Koolance fluid. Choosing it sets the maximum flow
        /// temperature 5 degrees lower, so 98 gives 93.
        /// </summary>
        private const double KoolanceBoilingPointInCelsius = 98.0;
        /// <summary>
        /// Fixed boiling point for water. It is the base for the flow limit of 95 (100 - 5), for
        /// the rapid-cooling limit of 150 (100 * 1.5), and for the threshold above which the
        /// rapid-cooling box starts ticked.
        /// </summary>
        private const double WaterBoilingPointInCelsius = 100.0;
        /// <summary>
        /// Boiling point stored when the "Other" fluid is picked. The user then types their own
        /// value into the box that this choice enables.
        /// </summary>
        private const double OtherBoilingPointInCelsius = 0.0;
        /// <summary>
        /// Default cooling temperature written when the air-cooled fluid entry is chosen. It is
        /// paired with VortexAirCoolerCoolingRange.
        /// </summary>
        private const double VortexAirCoolerCoolingTemperature = 15.0;
        private const double VortexAirCoolerCoolingRange = 100.0;
        /// <summary>
        /// Default cooling temperature and range for every fluid choice other than air-cooled,
        /// chosen in OnCirculationFluidChanged.
        /// </summary>
        private const double LiquidFluidCoolerCoolingTemperature = 5.0;
        private const double LiquidFluidCoolerCoolingRange = 15.0;
        #endregion

        #region Fields
        /// <summary>
        /// The panel returned by MasterForm. The constructor sets its parent and name to this page,
        /// and UpdateEnableStatus enables it only while the instrument is idle.
        /// </summary>
        private ArOptionsPanel optionsPanel;
        private CalroVex.Utils.OptionsBorderBox additionalOptionsBorderBox;
        private CalroVex.Utils.OptionsBorderBox currentTemperatureSystemBorderBox;
        /// <summary>
        /// Passed to InitializePanelHelper in the constructor, so the base panel reports errors for
        /// the registered controls through it.
        /// </summary>
        private ErrorProvider errorProvider;
        private Panel mainLayoutPanel;
        private Panel currentTemperatureSystemPanel;
        private Label Link_ARTemperatureSystemDisplayName_E;
        private Label Link_TemperatureControl_D;
        private TextBox Link_CurrentTemperatureSystemOffset_E;
        private Label Link_CurrentTemperatureSystemOffset_D;
        private Label Link_CurrentTemperatureSystemOffset_U;
        private TextBox Link_CurrentTemperatureSystemSpan_E;
        private Label Link_CurrentTemperatureSystemSpan_D;
        private Label Link_CurrentTemperatureSystemSpan_U;
        private TextBox Link_UHPGradientCalibrationOffset_E;
        private Label Link_UHPGradientCalibrationOffset_D;
        private Label Link_UHPGradientCalibrationOffset_U;
        private TextBox Link_UHPGradientCalibrationSpan_E;
        private Label Link_UHPGradientCalibrationSpan_D;
        private Label Link_UHPGradientCalibrationSpan_U;
        private Label Link_UHPThermalMass_D;
        private TextBox Link_UHPThermalMass_E;
        private Label Link_UHPThermalMass_U;
        private TextBox Link_CoolingWaterOrUHPRange_E;
        private Label Link_c_D;
        private Label Link_CoolingWaterOrUHPRange_U;
        private TextBox Link_CoolingWaterOrUHPTemperature_E;
        private Label Link_CoolingWaterOrUHPTemperature_D;
        private Label Link_CoolingWaterOrUHPTemperature_U;
        private TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_ARTemperatureWaitDuration_U;
        private System.Windows.Forms.TextBox Link_ARTemperatureWaitDuration_E;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Link_ARTemperatureWaitTolerance_U;
        private System.Windows.Forms.TextBox Link_ARTemperatureWaitTolerance_E;
        private CalroVex.Utils.OptionsBorderBox temperatureBorderBox;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel spanAndOffsetTableLayoutPanel;
        private FlowLayoutPanel additionalOptionsPanel;
        private TableLayoutPanel thermalMassTableLayoutPanel;
        private TableLayoutPanel additionalOptionsTableLayoutPanel1;
        private TableLayoutPanel UHPTableLayoutPanel;
        private TableLayoutPanel temperatureTableLayoutPanel;
        private TextBox Link_UHPCirculationFluidBoilingPoint_E;
        private Label Link_UHPCirculationFluidBoilingPoint_D;
        private Label Link_UHPCirculationFluid_D;
        private Label Link_UHPCirculationFluidBoilingPoint_U;
        private ComboBox Link_UHPCirculationFluid_E;
        private Label upperTemperatureSystemFittedLabel;
        private CheckBox Checkbox_EnableRapidCooling;
        private Label Link_UHPMaxTemperatureForFluidFlow_D;
        private Label Link_UHPMaxTemperatureForFluidFlow_E;
        private Label Link_UHPMaxTemperatureForFluidFlow_U;
        private GroupBox additionalOptionsGroupBox1;
        private GroupBox additionalOptionsGroupBox2;
        private TableLayoutPanel additionalOptionsTableLayoutPanel2;
        private GroupBox additionalOptionsGroupBox3;
        private TableLayoutPanel tableLayoutPanel3;
        private Label Link_UPPCoolingFluid_D;
        private Label Link_UPPCirculatorSetTemperature_D;
        private TextBox UPPCirculatorSetPoint;
        private ComboBox Link_UPPCoolingFluidAirCooled_E;
        private Label Link_UPPCirculatorSetTemperature_U;
        private Label Link_UPPFluidCirculatorOperatingMode_D;
        private ComboBox Link_UPPFluidCirculatorOperatingMode_E;
        private ComboBox Link_UPPCoolingFluid_E;
        private Label Link_UPPCoolingFluidAirCooled_D;
        private ToolTip toolTip1;
        /// <summary>
        /// Variable descriptor used for every conversion of the UPP circulator set point between
        /// stored units and display units, for its formatting, and for its unit text.
        /// </summary>
        private IVariableDisplay _uppCirculatorSetPointVariable = AppVariablesHelper.VariablesHandler.GetVariable(ARVariableConstants.UPPCirculatorSetTemperature);
        /// <summary>
        /// User preferences passed to each conversion and format call, so the display units follow
        /// the current preferences.
        /// </summary>
        private IVariablePreferences _pref = AppVariablesHelper.VariablesHandler.VariablePreferences;
        private Label Link_UPPCirculatorSetTemperature__U;
        private Label ContTempOpRangeLabel;
        private Label ContTempOpRangeValue;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ArTemperatureOptions"/> class.
        /// </summary>
        /// <remarks>Do not use this constructor, this is here as for the designer only</remarks>
        public ArTemperatureOptions()
            : base() {
            // Builds the controls only. Without an instrument, no scalars are bound and no
            // controller events are subscribed.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArTemperatureOptions"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public ArTemperatureOptions(IInstrumentAr instrument)
            : base(instrument) {
            // Must run first, because every control field below is null until InitializeComponent
            // creates it.
            this.InitializeComponent();

            // Registers the free-text entry boxes with the base panel. The combo boxes, check box
            // and read-only labels are not in this list.
            this.AddControl(this.Link_CurrentTemperatureSystemOffset_E);
            this.AddControl(this.Link_CurrentTemperatureSystemSpan_E);
            this.AddControl(this.Link_CoolingWaterOrUHPRange_E);
            this.AddControl(this.Link_CoolingWaterOrUHPTemperature_E);
            this.AddControl(this.Link_UHPGradientCalibrationOffset_E);
            this.AddControl(this.Link_UHPGradientCalibrationSpan_E);
            this.AddControl(this.Link_UHPThermalMass_E);
            this.AddControl(this.Link_ARTemperatureWaitDuration_E);
            this.AddControl(this.Link_ARTemperatureWaitTolerance_E);
            this.AddControl(this.UPPCirculatorSetPoint);

            // Edits go to a clone of the Temperature section scalars, not the live options.
            // Nothing reaches the instrument options until SaveDataChanges calls
            // SetTemperatureOptions.
            this.InitializePanelHelper(
                this.Instrument,
                InstrumentOptions.InstrumentOptions.CloneScalars(ArInstrumentOptionsSection.Temperature),
                this.errorProvider);

            this.optionsPanel.ParentPanel = this;
            this.optionsPanel.PanelName = PanelName;

            // Live controller values feed the cloned pool from here on. DisposeMain detaches
            // exactly these three handlers.
            var tempControl = this.InstrumentControllers.TemperatureControl;
            tempControl.TemperatureSystemChanged += this.TemperatureSystemChanged;
            tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemSpan].SuperValueChanged += this.SpanChanged;
            tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemOffset].SuperValueChanged += this.OffsetChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the master form.
        /// </summary>
        /// <value>The master form.</value>
        public override Panel MasterForm => this.optionsPanel;

        /// <summary>
        /// Gets a value indicating whether [is upper temperature system fitted].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is upper temperature system fitted]; otherwise, <c>false</c>.
        /// </value>
        private bool IsUpperTemperatureSystemFitted {
            // Reads the pooled copy of the flag, not the controller, so it reflects the value
            // cloned at construction.
            get {
                return this.ScalarPool[ARScalarIds.ARUpperTemperatureSystemFitted].GetBool();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves the data changes.
        /// </summary>
        public override void SaveDataChanges() {
            // The base save always runs; the temperature write-back below is additionally gated on
            // the instrument being neither running nor busy.
            base.SaveDataChanges();
            if (!this.Instrument.IsRunning && !this.Instrument.IsBusy) {
                if (!this.AnyErrors() && this.AnyChanges) {
                    // Must precede SetTemperatureOptions. It converts the set-point text into
                    // stored units and maps the air-cooled list choice back onto the cooling-fluid
                    // list, so the pool is complete when it is written.
                    this.CopyUPPOptionsBeforeSave();
                    this.InstrumentOptions.SetTemperatureOptions(this.ScalarPool);
                }
            }
        }

        /// <summary>
        /// Updates the enable status.
        /// </summary>
        protected override void UpdateEnableStatus() {
            base.UpdateEnableStatus();
            // The panel can be edited only while the instrument is idle. The Unknown and None
            // cases below disable it even then.
            this.optionsPanel.Enabled = !this.Instrument.IsRunning && !this.Instrument.IsBusy;
            // The system type is read from the pooled copy, which TemperatureSystemChanged
            // refreshes from the controller.
            var systemType = (TemperatureSystem)this.ScalarPool[ARScalarIds.TemperatureControl].GetInt();

            // Layout is suspended while many visibility changes happen, and resumed at the end so
            // the layout runs once.
            this.optionsPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.additionalOptionsPanel.SuspendLayout();
            this.additionalOptionsTableLayoutPanel1.SuspendLayout();
            this.additionalOptionsTableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.SuspendLayout();

            // Every case that shows extra options leaves this true. Unknown, None and unlisted
            // types clear it, which hides the whole additional-options area at the end.
            bool needAdditionalControls = true;
            // Reset to visible each time, because the Unknown and None cases hide it and a later
            // system change must bring it back.
            this.spanAndOffsetTableLayoutPanel.Visible = true;
            switch (systemType) {
                case TemperatureSystem.UHP:
                case TemperatureSystem.EHP:
                    this.additionalOptionsBorderBox.LabelText = systemType == TemperatureSystem.UHP ? Resources.UHPTemperatureOptionsSection : Resources.EHPTemperatureOptionsSection;
                    // When an upper temperature system is fitted, the label is shown while the
                    // gradient calibration and thermal mass group is hidden, and the reverse when
                    // it is not.
                    this.upperTemperatureSystemFittedLabel.Visible = this.IsUpperTemperatureSystemFitted;
                    this.additionalOptionsGroupBox1.Visible = !this.IsUpperTemperatureSystemFitted;
                    this.UHPVisible(!this.IsUpperTemperatureSystemFitted);
                    this.ThermalMassVisible(!this.IsUpperTemperatureSystemFitted);
                    // The circulation fluid and cooling controls apply to UHP only; EHP hides
                    // them.
                    this.CoolingControlVisible(systemType == TemperatureSystem.UHP);

                    // Does nothing unless the type is UHP; for UHP it recomputes boiling point,
                    // rapid-cooling state and the enabled fields.
                    this.FillCoolingFluidFields(systemType);
                    // Hides the UPP circulator group and its rows for UHP and EHP.
                    this.SetUPPOptionsVisible(false);
                    break;
                case TemperatureSystem.StarchCell:
                    this.additionalOptionsBorderBox.LabelText = Resources.StarchCellTemperatureOptionsSection;
                    this.ThermalMassVisible(false);
                    this.UHPVisible(false);
                    this.upperTemperatureSystemFittedLabel.Visible =
                    this.additionalOptionsGroupBox1.Visible = false;
                    this.CoolingControlVisible(false);
                    this.SetUPPOptionsVisible(false);
                    break;
                case TemperatureSystem.UPP:
                    this.additionalOptionsBorderBox.LabelText = Resources.UPPTemperatureOptionsSection;
                    this.upperTemperatureSystemFittedLabel.Visible = this.IsUpperTemperatureSystemFitted;
                    this.additionalOptionsGroupBox1.Visible = false;
                    this.additionalOptionsGroupBox2.Visible = false;
                    this.SetUPPOptionsVisible(true);
                    // The three UPP combo boxes share one width: the widest item text of the
                    // operating-mode list plus padding.
                    this.Link_UPPFluidCirculatorOperatingMode_E.Width = this.DropDownWidth(this.Link_UPPFluidCirculatorOperatingMode_E);
                    this.Link_UPPCoolingFluidAirCooled_E.Width = this.Link_UPPFluidCirculatorOperatingMode_E.Width;
                    this.Link_UPPCoolingFluid_E.Width = this.Link_UPPFluidCirculatorOperatingMode_E.Width;
                    break;
                case TemperatureSystem.Unknown:
                case TemperatureSystem.None:
                    needAdditionalControls = false;
                    // With no usable temperature system, the panel is disabled and the span and
                    // offset rows are hidden as well.
                    this.optionsPanel.Enabled = false;
                    this.spanAndOffsetTableLayoutPanel.Visible = false;
                    break;
                default:
                    needAdditionalControls = false;
                    break;
            }
            // Shows or hides the border box and the flow panel together, as set by the case above.
            this.additionalOptionsBorderBox.Visible =
            this.additionalOptionsPanel.Visible = needAdditionalControls;

            // Resumes each suspended layout in turn, with PerformLayout on the containers so the
            // new visibility takes effect at once.
            this.optionsPanel.ResumeLayout(false);
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.additionalOptionsPanel.ResumeLayout(false);
            this.additionalOptionsPanel.PerformLayout();
            this.additionalOptionsTableLayoutPanel1.ResumeLayout(false);
            this.additionalOptionsTableLayoutPanel1.PerformLayout();
            this.additionalOptionsTableLayoutPanel2.ResumeLayout(false);
            this.additionalOptionsTableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows or hides the description, entry box and unit label of both gradient-calibration
        /// rows, offset and span, together.
        /// </summary>
        private void UHPVisible(bool isVisible) {
            this.Link_UHPGradientCalibrationOffset_D.Visible =
            this.Link_UHPGradientCalibrationOffset_E.Visible =
            this.Link_UHPGradientCalibrationOffset_U.Visible =
            this.Link_UHPGradientCalibrationSpan_U.Visible =
            this.Link_UHPGradientCalibrationSpan_E.Visible =
            this.Link_UHPGradientCalibrationSpan_D.Visible = isVisible;
        }

        /// <summary>
        /// The fluid combo and its label follow isVisible alone. The boiling-point row, the
        /// maximum-flow row and the rapid-cooling box also need the pooled fluid value to be at
        /// most 2. Calling it with true after a fluid change re-checks that condition.
        /// </summary>
        private void CoolingControlVisible(bool isVisible) {
            this.Link_UHPCirculationFluid_E.Visible =
            this.Link_UHPCirculationFluid_D.Visible = isVisible;

            this.Link_UHPCirculationFluidBoilingPoint_E.Visible =
            this.Link_UHPCirculationFluidBoilingPoint_D.Visible =
            this.Link_UHPCirculationFluidBoilingPoint_U.Visible =
            this.Link_UHPMaxTemperatureForFluidFlow_D.Visible =
            this.Link_UHPMaxTemperatureForFluidFlow_E.Visible =
            this.Link_UHPMaxTemperatureForFluidFlow_U.Visible =
            this.Checkbox_EnableRapidCooling.Visible = isVisible && this.ScalarPool[ARScalarIds.UHPCirculationFluid].GetNumericValue() <= 2;
        }

        /// <summary>
        /// Shows or hides the three thermal-mass controls together.
        /// </summary>
        private void ThermalMassVisible(bool isVisible) {
            this.Link_UHPThermalMass_E.Visible =
            this.Link_UHPThermalMass_U.Visible =
            this.Link_UHPThermalMass_D.Visible = isVisible;
        }

        /// <summary>
        /// Only UHP does anything here. The three handlers are detached first so the changes made
        /// below do not re-trigger them and overwrite the flow limit. Reattaching them at the end
        /// also keeps each attached once, however often UpdateEnableStatus runs.
        /// </summary>
        private void FillCoolingFluidFields(TemperatureSystem temperatureSystem) {
            if (temperatureSystem == TemperatureSystem.UHP) {
                this.Link_UHPCirculationFluid_E.SelectedIndexChanged -= this.OnCirculationFluidChanged;
                this.Link_UHPCirculationFluidBoilingPoint_E.LostFocus -= this.OnCirculationFluidBoilingPointChanged;
                this.Checkbox_EnableRapidCooling.CheckedChanged -= this.OnEnableRapidCoolingChanged;
                // Koolance and Water force their fixed boiling point and lock the entry box. Other
                // derives the boiling point from the stored flow limit and unlocks the box. Any
                // other index leaves the boiling point unchanged.
                switch ((UHPCirculationFluid)this.Link_UHPCirculationFluid_E.SelectedIndex) {
                    case UHPCirculationFluid.Koolance:
                        this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(KoolanceBoilingPointInCelsius);
                        this.Link_UHPCirculationFluidBoilingPoint_E.Enabled = false;
                        break;
                    case UHPCirculationFluid.Water:
                        this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(WaterBoilingPointInCelsius);
                        this.Link_UHPCirculationFluidBoilingPoint_E.Enabled = false;
                        break;
                    case UHPCirculationFluid.Other:
                        // This inverts the boiling-point-minus-5 rule, so a stored flow limit of
                        // 95 gives a boiling point of 100.
                        double bp = this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].GetNumericValue() + 5;
                        this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(bp);
                        this.Link_UHPCirculationFluidBoilingPoint_E.Enabled = true;
                        break;
                }
                // Rapid cooling can be toggled only at fluid index 1.
                this.Checkbox_EnableRapidCooling.Enabled = this.Link_UHPCirculationFluid_E.SelectedIndex == 1;
                // The box starts ticked only at fluid index 1 with a stored flow limit above 100.
                // A limit of 150, as written by rapid cooling, ticks it; 95 leaves it clear.
                this.Checkbox_EnableRapidCooling.Checked = this.Link_UHPCirculationFluid_E.SelectedIndex == 1 && this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].GetNumericValue() > WaterBoilingPointInCelsius ? true : false;

                this.Link_UHPCirculationFluid_E.SelectedIndexChanged += this.OnCirculationFluidChanged;
                this.Link_UHPCirculationFluidBoilingPoint_E.LostFocus += this.OnCirculationFluidBoilingPointChanged;
                this.Checkbox_EnableRapidCooling.CheckedChanged += this.OnEnableRapidCoolingChanged;
            }
        }

        /// <summary>
        /// Disposes the main.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void DisposeMain(bool disposing) {
            // Removes the same controller and control handlers that the constructor and
            // FillCoolingFluidFields attached, so the controller holds no reference to a disposed
            // page.
            if (disposing) {
                var tempControl = this.InstrumentControllers.TemperatureControl;
                tempControl.TemperatureSystemChanged -= this.TemperatureSystemChanged;
                tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemSpan].SuperValueChanged -= this.SpanChanged;
                tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemOffset].SuperValueChanged -= this.OffsetChanged;

                this.Link_UHPCirculationFluid_E.SelectedIndexChanged -= this.OnCirculationFluidChanged;
                this.Link_UHPCirculationFluidBoilingPoint_E.LostFocus -= this.OnCirculationFluidBoilingPointChanged;
                this.Checkbox_EnableRapidCooling.CheckedChanged -= this.OnEnableRapidCoolingChanged;
            }
            base.DisposeMain(disposing);
        }

        /// <summary>
        /// Handles the TemperatureSystemChanged event of the temperature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TemperatureSystemChangedEventArgs"/> instance containing the event data.</param>
        private void TemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e) {
            // Copies the controller's new system type, display name, span and offset into the
            // pooled copy before the controls are refreshed.
            var tempControl = this.InstrumentControllers.TemperatureControl;
            this.ScalarPool[ARScalarIds.TemperatureControl].SetNumericValue(tempControl.Bucket[ARScalarIds.TemperatureControl].GetDouble());
            this.ScalarPool[ARScalarIds.ARTemperatureSystemDisplayName].SetValue(tempControl.CurrentTemperatureSystemName);
            this.ScalarPool[ARScalarIds.CurrentTemperatureSystemSpan].SetNumericValue(tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemSpan].GetDouble());
            this.ScalarPool[ARScalarIds.CurrentTemperatureSystemOffset].SetNumericValue(tempControl.Bucket[ARScalarIds.CurrentTemperatureSystemOffset].GetDouble());

            // The event may come from a non-UI thread. In that case UpdateEnableStatus is queued
            // asynchronously on the UI thread; otherwise it runs immediately.
            if (App.InvokeRequiredForUI) {
                App.BeginInvokeForUI(new NoParametersDelegate(this.UpdateEnableStatus), new object[0]);
            } else {
                this.UpdateEnableStatus();
            }
        }

        /// <summary>
        /// Matches UpdateEnableStatus's signature, so the method can be passed to BeginInvokeForUI.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// Mirrors a live span change into the pool. Unlike TemperatureSystemChanged, it does not
        /// marshal to the UI thread.
        /// </summary>
        private void SpanChanged(object sender, SuperValueChangedEventArgs e) {
            this.ScalarPool[ARScalarIds.CurrentTemperatureSystemSpan].SetNumericValue(this.InstrumentControllers.TemperatureControl.Bucket[ARScalarIds.CurrentTemperatureSystemSpan].GetDouble());
        }

        /// <summary>
        /// Mirrors a live offset change into the pool, in the same way as SpanChanged.
        /// </summary>
        private void OffsetChanged(object sender, SuperValueChangedEventArgs e) {
            this.ScalarPool[ARScalarIds.CurrentTemperatureSystemOffset].SetNumericValue(this.InstrumentControllers.TemperatureControl.Bucket[ARScalarIds.CurrentTemperatureSystemOffset].GetDouble());
        }

        /// <summary>
        /// Runs when the user picks a circulation fluid. It resets the derived values for that
        /// fluid: boiling point, flow limit, cooling temperature and range, and the rapid-cooling
        /// box.
        /// </summary>
        private void OnCirculationFluidChanged(object sender, EventArgs e) {
            this.additionalOptionsTableLayoutPanel2.SuspendLayout();

            // The boiling point is editable only at index Other or any higher index.
            this.Link_UHPCirculationFluidBoilingPoint_E.Enabled = this.Link_UHPCirculationFluid_E.SelectedIndex >= (int)UHPCirculationFluid.Other;
            this.Checkbox_EnableRapidCooling.Enabled = this.Link_UHPCirculationFluid_E.SelectedIndex == 1;
            // Clearing the box fires OnEnableRapidCoolingChanged if it was ticked. The switch
            // below then writes the flow limit for the new fluid anyway.
            this.Checkbox_EnableRapidCooling.Checked = false;
            switch ((UHPCirculationFluid)this.Link_UHPCirculationFluid_E.SelectedIndex) {
                // Each fluid sets its boiling point and a flow limit 5 below it: Koolance gives 98
                // and 93, Water gives 100 and 95.
                case UHPCirculationFluid.Koolance:
                    this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(KoolanceBoilingPointInCelsius);
                    this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(KoolanceBoilingPointInCelsius - 5);
                    break;
                case UHPCirculationFluid.Water:
                    this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(WaterBoilingPointInCelsius);
                    this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(WaterBoilingPointInCelsius - 5);
                    break;
                case UHPCirculationFluid.Other:
                    this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].SetNumericValue(OtherBoilingPointInCelsius);
                    this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(OtherBoilingPointInCelsius - 5);
                    break;
            }
            // Re-evaluates which cooling rows show, since that depends on the pooled fluid value
            // just changed.
            this.CoolingControlVisible(true);

            // Air-cooled gets 15 and a range of 100; every other fluid gets 5 and a range of 15.
            double coolingTemp = this.Link_UHPCirculationFluid_E.SelectedIndex == (int)UHPCirculationFluid.AirCooled ? VortexAirCoolerCoolingTemperature : LiquidFluidCoolerCoolingTemperature;
            double range = this.Link_UHPCirculationFluid_E.SelectedIndex == (int)UHPCirculationFluid.AirCooled ? VortexAirCoolerCoolingRange : LiquidFluidCoolerCoolingRange;
            this.ScalarPool[ARScalarIds.CoolingWaterOrUHPTemperature].SetNumericValue(coolingTemp);
            this.ScalarPool[ARScalarIds.CoolingWaterOrUHPRange].SetNumericValue(range);
            this.additionalOptionsTableLayoutPanel2.ResumeLayout(false);
            this.additionalOptionsTableLayoutPanel2.PerformLayout();
        }

        /// <summary>
        /// Runs when the boiling-point box loses focus. The flow limit is set 5 below the pooled
        /// boiling point, so 120 gives 115. The value is read from the pool, not from the box text.
        /// </summary>
        private void OnCirculationFluidBoilingPointChanged(object sender, EventArgs e) {
            this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(this.ScalarPool[ARScalarIds.UHPCirculationFluidBoilingPoint].GetNumericValue() - 5);
        }

        /// <summary>
        /// At fluid index 1, ticking the box sets the flow limit to 150 (100 * 1.5) and clearing it
        /// restores 95. At other indexes the box changes nothing.
        /// </summary>
        private void OnEnableRapidCoolingChanged(object sender, EventArgs e) {
            if (this.Link_UHPCirculationFluid_E.SelectedIndex == 1) {
                if (this.Checkbox_EnableRapidCooling.Checked) {
                    this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(WaterBoilingPointInCelsius * 1.5);
                } else {
                    this.ScalarPool[ARScalarIds.UHPMaxTemperatureForFluidFlow].SetNumericValue(WaterBoilingPointInCelsius - 5);
                }
            }
        }

        /// <summary>
        /// A new operating mode changes which rows show and the set-point limits. The tooltip is
        /// refreshed for the new range, and the set point is re-checked against it.
        /// </summary>
        private void Link_UPPFluidCirculatorOperatingMode_E_SelectedIndexChanged(object sender, EventArgs e) {
            this.additionalOptionsGroupBox3.SuspendLayout();

            this.SetUPPPeltierVisible(true);

            this.additionalOptionsGroupBox3.ResumeLayout();

            this.toolTip1.SetToolTip(this.UPPCirculatorSetPoint, this.UppCirculatorSetPointTooltip);
            // Validates the active child control first, before the set point is re-checked
            // directly.
            this.Validate();
            this.ValidateUppCirculatorSetPoint();
        }

        /// <summary>
        /// Loads the set-point box from the pooled value in display units, so the text is reset to
        /// the stored value each time this runs.
        /// </summary>
        private void SetUPPOptionsVisible(bool isUPP) {
            this.UPPCirculatorSetPoint.Text = this._uppCirculatorSetPointVariable.Format(this.ScalarPool[ARScalarIds.UPPCirculatorSetTemperature].GetDouble(), this._pref, null, true);
            // Sets the group, operating-mode row and set-point row all to isUPP.
            // SetUPPPeltierVisible then narrows the set-point row to the SetPoint mode only.
            this.additionalOptionsGroupBox3.Visible =
            this.Link_UPPCirculatorSetTemperature_D.Visible =
            this.UPPCirculatorSetPoint.Visible =
            this.Link_UPPCirculatorSetTemperature_U.Visible =
            this.Link_UPPFluidCirculatorOperatingMode_D.Visible =
            this.Link_UPPFluidCirculatorOperatingMode_E.Visible = isUPP;
            this.SetUPPPeltierVisible(isUPP);
            // In Peltier mode, copies the cooling-fluid choice into the air-cooled list that
            // Peltier mode shows in its place.
            this.CopyFromUppCoolingFluid(isUPP);

            this.toolTip1.SetToolTip(this.UPPCirculatorSetPoint, this.UppCirculatorSetPointTooltip);
            this.ValidateUppCirculatorSetPoint();
        }

        private void SetUPPPeltierVisible(bool isUPP) {
            // The operating mode is read from the combo's index. Each row's visibility below
            // combines isUPP with that mode.
            var operatingMode = (UppCirculatorOperatingMode)this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex;
            // Peltier mode shows the air-cooled fluid list; every other mode shows the general
            // cooling-fluid list. The two are never shown together.
            this.Link_UPPCoolingFluidAirCooled_E.Visible =
            this.Link_UPPCoolingFluidAirCooled_D.Visible = isUPP && operatingMode == UppCirculatorOperatingMode.Peltier;
            this.Link_UPPCoolingFluid_E.Visible =
            this.Link_UPPCoolingFluid_D.Visible = isUPP && operatingMode != UppCirculatorOperatingMode.Peltier;
            // The set-point entry row is shown only in SetPoint mode.
            this.Link_UPPCirculatorSetTemperature_D.Visible =
            this.UPPCirculatorSetPoint.Visible =
            this.Link_UPPCirculatorSetTemperature_U.Visible = isUPP && operatingMode == UppCirculatorOperatingMode.SetPoint;
            // The operating-range readout is shown in every mode except Ambient.
            this.ContTempOpRangeLabel.Visible =
            this.ContTempOpRangeValue.Visible =
            this.Link_UPPCirculatorSetTemperature__U.Visible = isUPP && operatingMode != UppCirculatorOperatingMode.Ambient;
            this.ValidateUppCirculatorSetPoint();
        }

        /// <summary>
        /// Maps the cooling-fluid index onto the air-cooled list: index 0 maps to 0, and any other
        /// index maps to 1. CopyUPPOptionsBeforeSave maps it back.
        /// </summary>
        private void CopyFromUppCoolingFluid(bool isUPP) {
            if (isUPP && this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == (int)UppCirculatorOperatingMode.Peltier) {
                if (this.Link_UPPCoolingFluid_E.SelectedIndex == 0) {
                    //water is selected
                    this.Link_UPPCoolingFluidAirCooled_E.SelectedIndex = 0;
                } else {
                    this.Link_UPPCoolingFluidAirCooled_E.SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// Only a UPP system has these values to copy. The set-point text is parsed in display
        /// units and stored in the variable's stored units.
        /// </summary>
        private void CopyUPPOptionsBeforeSave() {
            var systemType = (TemperatureSystem)this.ScalarPool[ARScalarIds.TemperatureControl].GetInt();
            if (systemType == TemperatureSystem.UPP) {
                double result;
                double.TryParse(this.UPPCirculatorSetPoint.Text, out result);
                this.ScalarPool[ARScalarIds.UPPCirculatorSetTemperature].SetValue(this._uppCirculatorSetPointVariable.ConvertFromDisplay(result, this._pref, null));
                if (this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == (int)UppCirculatorOperatingMode.Peltier) {
                    // The reverse of CopyFromUppCoolingFluid: air-cooled index 0 maps to
                    // cooling-fluid 0, and any other index maps to 2.
                    this.Link_UPPCoolingFluid_E.SelectedIndex = this.Link_UPPCoolingFluidAirCooled_E.SelectedIndex == 0 ? 0 : 2;
                }
            }
        }

        /// <summary>
        /// In operating mode index 1 the upper limit is 50 in stored units; in other modes it is
        /// double.MaxValue. Either way it is returned in display units.
        /// </summary>
        private double UppCirculatorSetPointUpperLimit {
            get {
                double limit = double.MaxValue;
                if (this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == 1) {
                    limit = 50.0;
                }

                return this._uppCirculatorSetPointVariable.ConvertToDisplay(limit, this._pref, null);
            }
        }

        /// <summary>
        /// In operating mode index 1 the lower limit is -20 in stored units; in other modes it is
        /// double.MinValue, converted the same way.
        /// </summary>
        private double UppCirculatorSetPointLowerLimit {
            get {
                double limit = double.MinValue;
                if (this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex == 1) {
                    limit = -20.0;
                }

                return this._uppCirculatorSetPointVariable.ConvertToDisplay(limit, this._pref, null);
            }
        }

        /// <summary>
        /// Empty when the converted upper limit equals double.MaxValue. Otherwise it formats the
        /// lower and upper limits and the current unit into the range message.
        /// </summary>
        private string UppCirculatorSetPointTooltip {
            get {
                return double.MaxValue == this.UppCirculatorSetPointUpperLimit
                           ? string.Empty
                           : string.Format(Resources.VariableErrorRange, this.UppCirculatorSetPointLowerLimit, this.UppCirculatorSetPointUpperLimit, this._uppCirculatorSetPointVariable.GetCurrentUnits(this._pref, null));
            }
        }

        /// <summary>
        /// Checks the set-point text against the current limits, sets or clears its error, flags a
        /// change, reformats the text, and updates the operating-range readout.
        /// </summary>
        private void ValidateUppCirculatorSetPoint() {
            bool showContTempOpRange = false;
            //UPP
            var isPeltierOperationMOde = (UppCirculatorOperatingMode)this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex;
            try {
                // Uses double.Parse, so text that does not parse jumps to the catch. That leaves
                // the error set and the readout cleared, unless the mode is Ambient.
                double resultD = double.Parse(this.UPPCirculatorSetPoint.Text);
                double upperLimit = this.UppCirculatorSetPointUpperLimit;
                double lowerLimit = this.UppCirculatorSetPointLowerLimit;
                // Ambient mode skips the range check. In mode index 1, with display units equal to
                // stored units, 60 is above 50 and gets the range error.
                if (isPeltierOperationMOde != UppCirculatorOperatingMode.Ambient && (resultD > upperLimit || resultD < lowerLimit)) {
                    this.ErrorProvider.SetError(this.UPPCirculatorSetPoint, string.Format(Resources.EnterNumberRange, lowerLimit, upperLimit, this._uppCirculatorSetPointVariable.GetCurrentUnits(this._pref, null)));
                } else {
                    this.ErrorProvider.SetError(this.UPPCirculatorSetPoint, string.Empty);
                    showContTempOpRange = true;
                    // AnyChanges is set only when the entered value differs from the pooled value
                    // shown in display units; an unchanged value leaves the flag as it was.
                    var currentValue = this.ScalarPool[ARScalarIds.UPPCirculatorSetTemperature].GetDouble();
                    if (resultD != this._uppCirculatorSetPointVariable.ConvertToDisplay(currentValue, this._pref, null)) {
                        this.AnyChanges = true;
                    }
                }
                // Runs for both accepted and out-of-range values. It round-trips the number
                // through stored units so the box shows the variable's own formatting.
                double scalarResult = this._uppCirculatorSetPointVariable.ConvertFromDisplay(resultD, this._pref, null);
                this.UPPCirculatorSetPoint.Text = this._uppCirculatorSetPointVariable.Format(scalarResult, this._pref, null, true);
            } catch (Exception) {
                this.ErrorProvider.SetError(this.UPPCirculatorSetPoint, "invalid number");
            }

            // Ambient mode always shows the readout, even though the range check was skipped.
            this.SetContTempOpRangeValue(showContTempOpRange || isPeltierOperationMOde == UppCirculatorOperatingMode.Ambient);
        }

        private void UPPCirculatorSetPoint_Validated(object sender, EventArgs e) {
            this.ValidateUppCirculatorSetPoint();
        }

        /// <summary>
        /// Clears the readout when the set point was not accepted or does not parse. Otherwise it
        /// converts the set point to stored units, gets the upper operating limit for the mode, and
        /// shows it in display units with up to two decimals, so 40 shows as "40" and 42.5 as
        /// "42.5".
        /// </summary>
        private void SetContTempOpRangeValue(bool circulatorSetPointValid) {
            double circulatorSetPoint;
            if (!circulatorSetPointValid || !double.TryParse(this.UPPCirculatorSetPoint.Text, out circulatorSetPoint)) {
                this.ContTempOpRangeValue.Text = string.Empty;
            } else {
                var operationMode = (UppCirculatorOperatingMode)this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndex;
                circulatorSetPoint = this._uppCirculatorSetPointVariable.ConvertFromDisplay(circulatorSetPoint, this._pref, null);
                double contTempUpperLimit = InstrumentOptions.InstrumentOptions.GetUppContTempUpperLimit(operationMode, circulatorSetPoint);
                this.ContTempOpRangeValue.Text = this._uppCirculatorSetPointVariable.ConvertToDisplay(contTempUpperLimit, this._pref, null).ToString("0.##");
            }
        }

        /// <summary>
        /// Either cooling-fluid change re-runs the set-point check, which also refreshes the
        /// readout.
        /// </summary>
        private void Link_UPPCoolingFluid_E_SelectedIndexChanged(object sender, EventArgs e) {
            this.ValidateUppCirculatorSetPoint();
        }

        private void Link_UPPCoolingFluidAirCooled_E_SelectedIndexChanged(object sender, EventArgs e) {
            this.ValidateUppCirculatorSetPoint();
        }

        /// <summary>
        /// Returns the widest item's text width in pixels, measured in the combo's font, plus 20.
        /// An empty list returns 20.
        /// </summary>
        private int DropDownWidth(ComboBox myCombo) {
            int maxWidth = 0;

            foreach (var item in myCombo.Items) {
                var temp = TextRenderer.MeasureText(item.ToString(), myCombo.Font).Width;
                if (temp > maxWidth) {
                    maxWidth = temp;
                }
            }

            //adding a little more space
            return maxWidth + 20;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Disposes the components container, which holds the page's non-control components,
            // before the base disposal runs.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArTemperatureOptions));
            this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
            this.mainLayoutPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_TemperatureControl_D = new System.Windows.Forms.Label();
            this.Link_ARTemperatureSystemDisplayName_E = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.additionalOptionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.additionalOptionsGroupBox1 = new System.Windows.Forms.GroupBox();
            this.additionalOptionsTableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_UHPGradientCalibrationOffset_E = new System.Windows.Forms.TextBox();
            this.Link_UHPGradientCalibrationOffset_U = new System.Windows.Forms.Label();
            this.Link_UHPThermalMass_U = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_U = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_E = new System.Windows.Forms.TextBox();
            this.Link_UHPGradientCalibrationOffset_D = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_D = new System.Windows.Forms.Label();
            this.Link_UHPThermalMass_E = new System.Windows.Forms.TextBox();
            this.Link_UHPThermalMass_D = new System.Windows.Forms.Label();
            this.upperTemperatureSystemFittedLabel = new System.Windows.Forms.Label();
            this.additionalOptionsGroupBox2 = new System.Windows.Forms.GroupBox();
            this.additionalOptionsTableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_UHPCirculationFluid_D = new System.Windows.Forms.Label();
            this.Link_UHPCirculationFluidBoilingPoint_E = new System.Windows.Forms.TextBox();
            this.Link_UHPMaxTemperatureForFluidFlow_D = new System.Windows.Forms.Label();
            this.Link_UHPCirculationFluidBoilingPoint_D = new System.Windows.Forms.Label();
            this.Link_c_D = new System.Windows.Forms.Label();
            this.Link_CoolingWaterOrUHPRange_E = new System.Windows.Forms.TextBox();
            this.Link_CoolingWaterOrUHPRange_U = new System.Windows.Forms.Label();
            this.Link_CoolingWaterOrUHPTemperature_D = new System.Windows.Forms.Label();
            this.Link_CoolingWaterOrUHPTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_UHPCirculationFluid_E = new System.Windows.Forms.ComboBox();
            this.Link_CoolingWaterOrUHPTemperature_U = new System.Windows.Forms.Label();
            this.Checkbox_EnableRapidCooling = new System.Windows.Forms.CheckBox();
            this.Link_UHPCirculationFluidBoilingPoint_U = new System.Windows.Forms.Label();
            this.Link_UHPMaxTemperatureForFluidFlow_E = new System.Windows.Forms.Label();
            this.Link_UHPMaxTemperatureForFluidFlow_U = new System.Windows.Forms.Label();
            this.additionalOptionsGroupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.ContTempOpRangeLabel = new System.Windows.Forms.Label();
            this.ContTempOpRangeValue = new System.Windows.Forms.Label();
            this.Link_UPPCirculatorSetTemperature__U = new System.Windows.Forms.Label();
            this.Link_UPPCoolingFluid_E = new System.Windows.Forms.ComboBox();
            this.Link_UPPCoolingFluid_D = new System.Windows.Forms.Label();
            this.Link_UPPFluidCirculatorOperatingMode_D = new System.Windows.Forms.Label();
            this.Link_UPPFluidCirculatorOperatingMode_E = new System.Windows.Forms.ComboBox();
            this.Link_UPPCirculatorSetTemperature_D = new System.Windows.Forms.Label();
            this.UPPCirculatorSetPoint = new System.Windows.Forms.TextBox();
            this.Link_UPPCirculatorSetTemperature_U = new System.Windows.Forms.Label();
            this.Link_UPPCoolingFluidAirCooled_E = new System.Windows.Forms.ComboBox();
            this.Link_UPPCoolingFluidAirCooled_D = new System.Windows.Forms.Label();
            this.thermalMassTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.UHPTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.additionalOptionsBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.temperatureTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARTemperatureWaitDuration_U = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ARTemperatureWaitTolerance_U = new System.Windows.Forms.Label();
            this.Link_ARTemperatureWaitDuration_E = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ARTemperatureWaitTolerance_E = new System.Windows.Forms.TextBox();
            this.temperatureBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.currentTemperatureSystemBorderBox = new CalroVex.Utils.OptionsBorderBox();
            this.currentTemperatureSystemPanel = new System.Windows.Forms.Panel();
            this.spanAndOffsetTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_CurrentTemperatureSystemOffset_U = new System.Windows.Forms.Label();
            this.Link_CurrentTemperatureSystemSpan_U = new System.Windows.Forms.Label();
            this.Link_CurrentTemperatureSystemOffset_E = new System.Windows.Forms.TextBox();
            this.Link_CurrentTemperatureSystemSpan_D = new System.Windows.Forms.Label();
            this.Link_CurrentTemperatureSystemSpan_E = new System.Windows.Forms.TextBox();
            this.Link_CurrentTemperatureSystemOffset_D = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.optionsPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.additionalOptionsPanel.SuspendLayout();
            this.additionalOptionsGroupBox1.SuspendLayout();
            this.additionalOptionsTableLayoutPanel1.SuspendLayout();
            this.additionalOptionsGroupBox2.SuspendLayout();
            this.additionalOptionsTableLayoutPanel2.SuspendLayout();
            this.additionalOptionsGroupBox3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.temperatureTableLayoutPanel.SuspendLayout();
            this.currentTemperatureSystemPanel.SuspendLayout();
            this.spanAndOffsetTableLayoutPanel.SuspendLayout();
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
            this.mainLayoutPanel.Controls.Add(this.tableLayoutPanel2);
            this.mainLayoutPanel.Controls.Add(this.tableLayoutPanel1);
            this.mainLayoutPanel.Controls.Add(this.currentTemperatureSystemBorderBox);
            this.mainLayoutPanel.Controls.Add(this.currentTemperatureSystemPanel);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_TemperatureControl_D, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARTemperatureSystemDisplayName_E, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_TemperatureControl_D
            // 
            resources.ApplyResources(this.Link_TemperatureControl_D, "Link_TemperatureControl_D");
            this.Link_TemperatureControl_D.Name = "Link_TemperatureControl_D";
            // 
            // Link_ARTemperatureSystemDisplayName_E
            // 
            resources.ApplyResources(this.Link_ARTemperatureSystemDisplayName_E, "Link_ARTemperatureSystemDisplayName_E");
            this.Link_ARTemperatureSystemDisplayName_E.Name = "Link_ARTemperatureSystemDisplayName_E";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.additionalOptionsPanel);
            this.panel1.Controls.Add(this.additionalOptionsBorderBox);
            this.panel1.Name = "panel1";
            // 
            // additionalOptionsPanel
            // 
            resources.ApplyResources(this.additionalOptionsPanel, "additionalOptionsPanel");
            this.additionalOptionsPanel.Controls.Add(this.additionalOptionsGroupBox1);
            this.additionalOptionsPanel.Controls.Add(this.upperTemperatureSystemFittedLabel);
            this.additionalOptionsPanel.Controls.Add(this.additionalOptionsGroupBox2);
            this.additionalOptionsPanel.Controls.Add(this.additionalOptionsGroupBox3);
            this.additionalOptionsPanel.Controls.Add(this.thermalMassTableLayoutPanel);
            this.additionalOptionsPanel.Controls.Add(this.UHPTableLayoutPanel);
            this.additionalOptionsPanel.Name = "additionalOptionsPanel";
            // 
            // additionalOptionsGroupBox1
            // 
            resources.ApplyResources(this.additionalOptionsGroupBox1, "additionalOptionsGroupBox1");
            this.additionalOptionsGroupBox1.Controls.Add(this.additionalOptionsTableLayoutPanel1);
            this.additionalOptionsGroupBox1.Name = "additionalOptionsGroupBox1";
            this.additionalOptionsGroupBox1.TabStop = false;
            // 
            // additionalOptionsTableLayoutPanel1
            // 
            resources.ApplyResources(this.additionalOptionsTableLayoutPanel1, "additionalOptionsTableLayoutPanel1");
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationOffset_E, 1, 4);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationOffset_U, 2, 4);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPThermalMass_U, 2, 2);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationSpan_U, 2, 3);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationSpan_E, 1, 3);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationOffset_D, 0, 4);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPGradientCalibrationSpan_D, 0, 3);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPThermalMass_E, 1, 2);
            this.additionalOptionsTableLayoutPanel1.Controls.Add(this.Link_UHPThermalMass_D, 0, 2);
            this.additionalOptionsTableLayoutPanel1.Name = "additionalOptionsTableLayoutPanel1";
            // 
            // Link_UHPGradientCalibrationOffset_E
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_E, "Link_UHPGradientCalibrationOffset_E");
            this.Link_UHPGradientCalibrationOffset_E.Name = "Link_UHPGradientCalibrationOffset_E";
            // 
            // Link_UHPGradientCalibrationOffset_U
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_U, "Link_UHPGradientCalibrationOffset_U");
            this.Link_UHPGradientCalibrationOffset_U.Name = "Link_UHPGradientCalibrationOffset_U";
            // 
            // Link_UHPThermalMass_U
            // 
            resources.ApplyResources(this.Link_UHPThermalMass_U, "Link_UHPThermalMass_U");
            this.Link_UHPThermalMass_U.Name = "Link_UHPThermalMass_U";
            // 
            // Link_UHPGradientCalibrationSpan_U
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_U, "Link_UHPGradientCalibrationSpan_U");
            this.Link_UHPGradientCalibrationSpan_U.Name = "Link_UHPGradientCalibrationSpan_U";
            // 
            // Link_UHPGradientCalibrationSpan_E
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_E, "Link_UHPGradientCalibrationSpan_E");
            this.Link_UHPGradientCalibrationSpan_E.Name = "Link_UHPGradientCalibrationSpan_E";
            // 
            // Link_UHPGradientCalibrationOffset_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_D, "Link_UHPGradientCalibrationOffset_D");
            this.Link_UHPGradientCalibrationOffset_D.Name = "Link_UHPGradientCalibrationOffset_D";
            // 
            // Link_UHPGradientCalibrationSpan_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_D, "Link_UHPGradientCalibrationSpan_D");
            this.Link_UHPGradientCalibrationSpan_D.Name = "Link_UHPGradientCalibrationSpan_D";
            // 
            // Link_UHPThermalMass_E
            // 
            resources.ApplyResources(this.Link_UHPThermalMass_E, "Link_UHPThermalMass_E");
            this.Link_UHPThermalMass_E.Name = "Link_UHPThermalMass_E";
            // 
            // Link_UHPThermalMass_D
            // 
            resources.ApplyResources(this.Link_UHPThermalMass_D, "Link_UHPThermalMass_D");
            this.Link_UHPThermalMass_D.Name = "Link_UHPThermalMass_D";
            // 
            // upperTemperatureSystemFittedLabel
            // 
            resources.ApplyResources(this.upperTemperatureSystemFittedLabel, "upperTemperatureSystemFittedLabel");
            this.upperTemperatureSystemFittedLabel.Name = "upperTemperatureSystemFittedLabel";
            // 
            // additionalOptionsGroupBox2
            // 
            resources.ApplyResources(this.additionalOptionsGroupBox2, "additionalOptionsGroupBox2");
            this.additionalOptionsGroupBox2.Controls.Add(this.additionalOptionsTableLayoutPanel2);
            this.additionalOptionsGroupBox2.Name = "additionalOptionsGroupBox2";
            this.additionalOptionsGroupBox2.TabStop = false;
            // 
            // additionalOptionsTableLayoutPanel2
            // 
            resources.ApplyResources(this.additionalOptionsTableLayoutPanel2, "additionalOptionsTableLayoutPanel2");
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPCirculationFluid_D, 0, 0);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPCirculationFluidBoilingPoint_E, 1, 1);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPMaxTemperatureForFluidFlow_D, 0, 2);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPCirculationFluidBoilingPoint_D, 0, 1);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_c_D, 0, 5);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_CoolingWaterOrUHPRange_E, 1, 5);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_CoolingWaterOrUHPRange_U, 2, 5);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_D, 0, 4);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_E, 1, 4);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPCirculationFluid_E, 1, 0);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_CoolingWaterOrUHPTemperature_U, 2, 4);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Checkbox_EnableRapidCooling, 0, 3);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPCirculationFluidBoilingPoint_U, 2, 1);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPMaxTemperatureForFluidFlow_E, 1, 2);
            this.additionalOptionsTableLayoutPanel2.Controls.Add(this.Link_UHPMaxTemperatureForFluidFlow_U, 2, 2);
            this.additionalOptionsTableLayoutPanel2.Name = "additionalOptionsTableLayoutPanel2";
            // 
            // Link_UHPCirculationFluid_D
            // 
            resources.ApplyResources(this.Link_UHPCirculationFluid_D, "Link_UHPCirculationFluid_D");
            this.Link_UHPCirculationFluid_D.Name = "Link_UHPCirculationFluid_D";
            // 
            // Link_UHPCirculationFluidBoilingPoint_E
            // 
            resources.ApplyResources(this.Link_UHPCirculationFluidBoilingPoint_E, "Link_UHPCirculationFluidBoilingPoint_E");
            this.Link_UHPCirculationFluidBoilingPoint_E.Name = "Link_UHPCirculationFluidBoilingPoint_E";
            // 
            // Link_UHPMaxTemperatureForFluidFlow_D
            // 
            resources.ApplyResources(this.Link_UHPMaxTemperatureForFluidFlow_D, "Link_UHPMaxTemperatureForFluidFlow_D");
            this.Link_UHPMaxTemperatureForFluidFlow_D.Name = "Link_UHPMaxTemperatureForFluidFlow_D";
            // 
            // Link_UHPCirculationFluidBoilingPoint_D
            // 
            resources.ApplyResources(this.Link_UHPCirculationFluidBoilingPoint_D, "Link_UHPCirculationFluidBoilingPoint_D");
            this.Link_UHPCirculationFluidBoilingPoint_D.Name = "Link_UHPCirculationFluidBoilingPoint_D";
            // 
            // Link_c_D
            // 
            resources.ApplyResources(this.Link_c_D, "Link_c_D");
            this.Link_c_D.Name = "Link_c_D";
            // 
            // Link_CoolingWaterOrUHPRange_E
            // 
            resources.ApplyResources(this.Link_CoolingWaterOrUHPRange_E, "Link_CoolingWaterOrUHPRange_E");
            this.Link_CoolingWaterOrUHPRange_E.Name = "Link_CoolingWaterOrUHPRange_E";
            // 
            // Link_CoolingWaterOrUHPRange_U
            // 
            resources.ApplyResources(this.Link_CoolingWaterOrUHPRange_U, "Link_CoolingWaterOrUHPRange_U");
            this.Link_CoolingWaterOrUHPRange_U.Name = "Link_CoolingWaterOrUHPRange_U";
            // 
            // Link_CoolingWaterOrUHPTemperature_D
            // 
            resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_D, "Link_CoolingWaterOrUHPTemperature_D");
            this.Link_CoolingWaterOrUHPTemperature_D.Name = "Link_CoolingWaterOrUHPTemperature_D";
            // 
            // Link_CoolingWaterOrUHPTemperature_E
            // 
            resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_E, "Link_CoolingWaterOrUHPTemperature_E");
            this.Link_CoolingWaterOrUHPTemperature_E.Name = "Link_CoolingWaterOrUHPTemperature_E";
            // 
            // Link_UHPCirculationFluid_E
            // 
            this.additionalOptionsTableLayoutPanel2.SetColumnSpan(this.Link_UHPCirculationFluid_E, 2);
            this.Link_UHPCirculationFluid_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_UHPCirculationFluid_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_UHPCirculationFluid_E, "Link_UHPCirculationFluid_E");
            this.Link_UHPCirculationFluid_E.Name = "Link_UHPCirculationFluid_E";
            // 
            // Link_CoolingWaterOrUHPTemperature_U
            // 
            resources.ApplyResources(this.Link_CoolingWaterOrUHPTemperature_U, "Link_CoolingWaterOrUHPTemperature_U");
            this.Link_CoolingWaterOrUHPTemperature_U.Name = "Link_CoolingWaterOrUHPTemperature_U";
            // 
            // Checkbox_EnableRapidCooling
            // 
            resources.ApplyResources(this.Checkbox_EnableRapidCooling, "Checkbox_EnableRapidCooling");
            this.Checkbox_EnableRapidCooling.Name = "Checkbox_EnableRapidCooling";
            this.Checkbox_EnableRapidCooling.UseVisualStyleBackColor = true;
            // 
            // Link_UHPCirculationFluidBoilingPoint_U
            // 
            resources.ApplyResources(this.Link_UHPCirculationFluidBoilingPoint_U, "Link_UHPCirculationFluidBoilingPoint_U");
            this.Link_UHPCirculationFluidBoilingPoint_U.Name = "Link_UHPCirculationFluidBoilingPoint_U";
            // 
            // Link_UHPMaxTemperatureForFluidFlow_E
            // 
            resources.ApplyResources(this.Link_UHPMaxTemperatureForFluidFlow_E, "Link_UHPMaxTemperatureForFluidFlow_E");
            this.Link_UHPMaxTemperatureForFluidFlow_E.Name = "Link_UHPMaxTemperatureForFluidFlow_E";
            // 
            // Link_UHPMaxTemperatureForFluidFlow_U
            // 
            resources.ApplyResources(this.Link_UHPMaxTemperatureForFluidFlow_U, "Link_UHPMaxTemperatureForFluidFlow_U");
            this.Link_UHPMaxTemperatureForFluidFlow_U.Name = "Link_UHPMaxTemperatureForFluidFlow_U";
            // 
            // additionalOptionsGroupBox3
            // 
            resources.ApplyResources(this.additionalOptionsGroupBox3, "additionalOptionsGroupBox3");
            this.additionalOptionsGroupBox3.Controls.Add(this.tableLayoutPanel3);
            this.additionalOptionsGroupBox3.Name = "additionalOptionsGroupBox3";
            this.additionalOptionsGroupBox3.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.ContTempOpRangeLabel, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.ContTempOpRangeValue, 1, 6);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCirculatorSetTemperature__U, 2, 6);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCoolingFluid_E, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCoolingFluid_D, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPFluidCirculatorOperatingMode_D, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPFluidCirculatorOperatingMode_E, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCirculatorSetTemperature_D, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.UPPCirculatorSetPoint, 1, 5);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCirculatorSetTemperature_U, 2, 5);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCoolingFluidAirCooled_E, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.Link_UPPCoolingFluidAirCooled_D, 0, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // ContTempOpRangeLabel
            // 
            resources.ApplyResources(this.ContTempOpRangeLabel, "ContTempOpRangeLabel");
            this.ContTempOpRangeLabel.Name = "ContTempOpRangeLabel";
            // 
            // ContTempOpRangeValue
            // 
            resources.ApplyResources(this.ContTempOpRangeValue, "ContTempOpRangeValue");
            this.ContTempOpRangeValue.Name = "ContTempOpRangeValue";
            // 
            // Link_UPPCirculatorSetTemperature__U
            // 
            resources.ApplyResources(this.Link_UPPCirculatorSetTemperature__U, "Link_UPPCirculatorSetTemperature__U");
            this.Link_UPPCirculatorSetTemperature__U.Name = "Link_UPPCirculatorSetTemperature__U";
            // 
            // Link_UPPCoolingFluid_E
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.Link_UPPCoolingFluid_E, 2);
            this.Link_UPPCoolingFluid_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_UPPCoolingFluid_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_UPPCoolingFluid_E, "Link_UPPCoolingFluid_E");
            this.Link_UPPCoolingFluid_E.Name = "Link_UPPCoolingFluid_E";
            this.Link_UPPCoolingFluid_E.SelectedIndexChanged += new System.EventHandler(this.Link_UPPCoolingFluid_E_SelectedIndexChanged);
            // 
            // Link_UPPCoolingFluid_D
            // 
            resources.ApplyResources(this.Link_UPPCoolingFluid_D, "Link_UPPCoolingFluid_D");
            this.Link_UPPCoolingFluid_D.Name = "Link_UPPCoolingFluid_D";
            // 
            // Link_UPPFluidCirculatorOperatingMode_D
            // 
            resources.ApplyResources(this.Link_UPPFluidCirculatorOperatingMode_D, "Link_UPPFluidCirculatorOperatingMode_D");
            this.Link_UPPFluidCirculatorOperatingMode_D.Name = "Link_UPPFluidCirculatorOperatingMode_D";
            // 
            // Link_UPPFluidCirculatorOperatingMode_E
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.Link_UPPFluidCirculatorOperatingMode_E, 2);
            this.Link_UPPFluidCirculatorOperatingMode_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_UPPFluidCirculatorOperatingMode_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_UPPFluidCirculatorOperatingMode_E, "Link_UPPFluidCirculatorOperatingMode_E");
            this.Link_UPPFluidCirculatorOperatingMode_E.Name = "Link_UPPFluidCirculatorOperatingMode_E";
            this.Link_UPPFluidCirculatorOperatingMode_E.SelectedIndexChanged += new System.EventHandler(this.Link_UPPFluidCirculatorOperatingMode_E_SelectedIndexChanged);
            // 
            // Link_UPPCirculatorSetTemperature_D
            // 
            resources.ApplyResources(this.Link_UPPCirculatorSetTemperature_D, "Link_UPPCirculatorSetTemperature_D");
            this.Link_UPPCirculatorSetTemperature_D.Name = "Link_UPPCirculatorSetTemperature_D";
            // 
            // UPPCirculatorSetPoint
            // 
            resources.ApplyResources(this.UPPCirculatorSetPoint, "UPPCirculatorSetPoint");
            this.UPPCirculatorSetPoint.Name = "UPPCirculatorSetPoint";
            this.UPPCirculatorSetPoint.Validated += new System.EventHandler(this.UPPCirculatorSetPoint_Validated);
            // 
            // Link_UPPCirculatorSetTemperature_U
            // 
            resources.ApplyResources(this.Link_UPPCirculatorSetTemperature_U, "Link_UPPCirculatorSetTemperature_U");
            this.Link_UPPCirculatorSetTemperature_U.Name = "Link_UPPCirculatorSetTemperature_U";
            // 
            // Link_UPPCoolingFluidAirCooled_E
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.Link_UPPCoolingFluidAirCooled_E, 2);
            this.Link_UPPCoolingFluidAirCooled_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_UPPCoolingFluidAirCooled_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_UPPCoolingFluidAirCooled_E, "Link_UPPCoolingFluidAirCooled_E");
            this.Link_UPPCoolingFluidAirCooled_E.Name = "Link_UPPCoolingFluidAirCooled_E";
            this.Link_UPPCoolingFluidAirCooled_E.SelectedIndexChanged += new System.EventHandler(this.Link_UPPCoolingFluidAirCooled_E_SelectedIndexChanged);
            // 
            // Link_UPPCoolingFluidAirCooled_D
            // 
            resources.ApplyResources(this.Link_UPPCoolingFluidAirCooled_D, "Link_UPPCoolingFluidAirCooled_D");
            this.Link_UPPCoolingFluidAirCooled_D.Name = "Link_UPPCoolingFluidAirCooled_D";
            // 
            // thermalMassTableLayoutPanel
            // 
            resources.ApplyResources(this.thermalMassTableLayoutPanel, "thermalMassTableLayoutPanel");
            this.thermalMassTableLayoutPanel.Name = "thermalMassTableLayoutPanel";
            // 
            // UHPTableLayoutPanel
            // 
            resources.ApplyResources(this.UHPTableLayoutPanel, "UHPTableLayoutPanel");
            this.UHPTableLayoutPanel.Name = "UHPTableLayoutPanel";
            // 
            // additionalOptionsBorderBox
            // 
            resources.ApplyResources(this.additionalOptionsBorderBox, "additionalOptionsBorderBox");
            this.additionalOptionsBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.additionalOptionsBorderBox.Name = "additionalOptionsBorderBox";
            this.additionalOptionsBorderBox.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.temperatureTableLayoutPanel);
            this.panel2.Controls.Add(this.temperatureBorderBox);
            this.panel2.Name = "panel2";
            // 
            // temperatureTableLayoutPanel
            // 
            resources.ApplyResources(this.temperatureTableLayoutPanel, "temperatureTableLayoutPanel");
            this.temperatureTableLayoutPanel.Controls.Add(this.Link_ARTemperatureWaitDuration_U, 2, 1);
            this.temperatureTableLayoutPanel.Controls.Add(this.label1, 0, 1);
            this.temperatureTableLayoutPanel.Controls.Add(this.Link_ARTemperatureWaitTolerance_U, 2, 0);
            this.temperatureTableLayoutPanel.Controls.Add(this.Link_ARTemperatureWaitDuration_E, 1, 1);
            this.temperatureTableLayoutPanel.Controls.Add(this.label3, 0, 0);
            this.temperatureTableLayoutPanel.Controls.Add(this.Link_ARTemperatureWaitTolerance_E, 1, 0);
            this.temperatureTableLayoutPanel.Name = "temperatureTableLayoutPanel";
            // 
            // Link_ARTemperatureWaitDuration_U
            // 
            resources.ApplyResources(this.Link_ARTemperatureWaitDuration_U, "Link_ARTemperatureWaitDuration_U");
            this.Link_ARTemperatureWaitDuration_U.Name = "Link_ARTemperatureWaitDuration_U";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ARTemperatureWaitTolerance_U
            // 
            resources.ApplyResources(this.Link_ARTemperatureWaitTolerance_U, "Link_ARTemperatureWaitTolerance_U");
            this.Link_ARTemperatureWaitTolerance_U.Name = "Link_ARTemperatureWaitTolerance_U";
            // 
            // Link_ARTemperatureWaitDuration_E
            // 
            resources.ApplyResources(this.Link_ARTemperatureWaitDuration_E, "Link_ARTemperatureWaitDuration_E");
            this.Link_ARTemperatureWaitDuration_E.Name = "Link_ARTemperatureWaitDuration_E";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ARTemperatureWaitTolerance_E
            // 
            resources.ApplyResources(this.Link_ARTemperatureWaitTolerance_E, "Link_ARTemperatureWaitTolerance_E");
            this.Link_ARTemperatureWaitTolerance_E.Name = "Link_ARTemperatureWaitTolerance_E";
            // 
            // temperatureBorderBox
            // 
            resources.ApplyResources(this.temperatureBorderBox, "temperatureBorderBox");
            this.temperatureBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.temperatureBorderBox.Name = "temperatureBorderBox";
            this.temperatureBorderBox.TabStop = false;
            // 
            // currentTemperatureSystemBorderBox
            // 
            resources.ApplyResources(this.currentTemperatureSystemBorderBox, "currentTemperatureSystemBorderBox");
            this.currentTemperatureSystemBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
            this.currentTemperatureSystemBorderBox.Name = "currentTemperatureSystemBorderBox";
            this.currentTemperatureSystemBorderBox.TabStop = false;
            // 
            // currentTemperatureSystemPanel
            // 
            resources.ApplyResources(this.currentTemperatureSystemPanel, "currentTemperatureSystemPanel");
            this.currentTemperatureSystemPanel.Controls.Add(this.spanAndOffsetTableLayoutPanel);
            this.currentTemperatureSystemPanel.Name = "currentTemperatureSystemPanel";
            // 
            // spanAndOffsetTableLayoutPanel
            // 
            resources.ApplyResources(this.spanAndOffsetTableLayoutPanel, "spanAndOffsetTableLayoutPanel");
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemOffset_U, 2, 1);
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemSpan_U, 2, 0);
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemOffset_E, 1, 1);
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemSpan_D, 0, 0);
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemSpan_E, 1, 0);
            this.spanAndOffsetTableLayoutPanel.Controls.Add(this.Link_CurrentTemperatureSystemOffset_D, 0, 1);
            this.spanAndOffsetTableLayoutPanel.Name = "spanAndOffsetTableLayoutPanel";
            // 
            // Link_CurrentTemperatureSystemOffset_U
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemOffset_U, "Link_CurrentTemperatureSystemOffset_U");
            this.Link_CurrentTemperatureSystemOffset_U.Name = "Link_CurrentTemperatureSystemOffset_U";
            // 
            // Link_CurrentTemperatureSystemSpan_U
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemSpan_U, "Link_CurrentTemperatureSystemSpan_U");
            this.Link_CurrentTemperatureSystemSpan_U.Name = "Link_CurrentTemperatureSystemSpan_U";
            // 
            // Link_CurrentTemperatureSystemOffset_E
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemOffset_E, "Link_CurrentTemperatureSystemOffset_E");
            this.Link_CurrentTemperatureSystemOffset_E.Name = "Link_CurrentTemperatureSystemOffset_E";
            // 
            // Link_CurrentTemperatureSystemSpan_D
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemSpan_D, "Link_CurrentTemperatureSystemSpan_D");
            this.Link_CurrentTemperatureSystemSpan_D.Name = "Link_CurrentTemperatureSystemSpan_D";
            // 
            // Link_CurrentTemperatureSystemSpan_E
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemSpan_E, "Link_CurrentTemperatureSystemSpan_E");
            this.Link_CurrentTemperatureSystemSpan_E.Name = "Link_CurrentTemperatureSystemSpan_E";
            // 
            // Link_CurrentTemperatureSystemOffset_D
            // 
            resources.ApplyResources(this.Link_CurrentTemperatureSystemOffset_D, "Link_CurrentTemperatureSystemOffset_D");
            this.Link_CurrentTemperatureSystemOffset_D.Name = "Link_CurrentTemperatureSystemOffset_D";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.optionsPanel);
            this.Name = CalroVex.InstrumentARUI.Options.ArTemperatureOptions.PanelName;
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.additionalOptionsPanel.ResumeLayout(false);
            this.additionalOptionsPanel.PerformLayout();
            this.additionalOptionsGroupBox1.ResumeLayout(false);
            this.additionalOptionsGroupBox1.PerformLayout();
            this.additionalOptionsTableLayoutPanel1.ResumeLayout(false);
            this.additionalOptionsTableLayoutPanel1.PerformLayout();
            this.additionalOptionsGroupBox2.ResumeLayout(false);
            this.additionalOptionsGroupBox2.PerformLayout();
            this.additionalOptionsTableLayoutPanel2.ResumeLayout(false);
            this.additionalOptionsTableLayoutPanel2.PerformLayout();
            this.additionalOptionsGroupBox3.ResumeLayout(false);
            this.additionalOptionsGroupBox3.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.temperatureTableLayoutPanel.ResumeLayout(false);
            this.temperatureTableLayoutPanel.PerformLayout();
            this.currentTemperatureSystemPanel.ResumeLayout(false);
            this.currentTemperatureSystemPanel.PerformLayout();
            this.spanAndOffsetTableLayoutPanel.ResumeLayout(false);
            this.spanAndOffsetTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
} // end namespace
