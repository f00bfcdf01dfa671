/*
 * Loads the gap, gap-closure and stage settings of an IAresG3Instrument into the designer's
 * controls through the svh helper, and writes them back. InitFields fills three groups (gap start,
 * stage, closure), each registered under its own validator id (gapSet, stageSet, closeSet), and
 * SaveDataChanges saves them in a fixed order. The closure-mode combo decides which closure fields
 * are visible, through UpdatePanels. The use-defaults check box controls the stage boxes' values
 * and whether they can be edited. Leaving a text box checks its value against the scalar's limits
 * and shows any error in errorProvider1. Only the constructor that takes an instrument loads any
 * data.
 */
namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    using ResultsHandler.InstrumentGeneral;
    using General;
    using InstrumentAres;
    using InstrumentAresG3;
    using RheologyGeneral;

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Properties;

    /// <summary>
    /// Options panel for the gap, gap closure and stage settings.
    /// </summary>
    public sealed partial class AresGapOptions : AresOptionsBase
    {
        #region Fields

        /// <summary>
        /// Used to set/clear change notification for gap options (Validator Id)
        /// </summary>
        private const int gapSet = 1;

        /// <summary>
        /// Used to set/clear change notification for stage options (Validator Id)
        /// </summary>
        private const int stageSet = 2;

        /// <summary>
        /// Used to set/clear change notification for close options (Validator Id)
        /// </summary>
        private const int closeSet = 3;
        
        /// <summary>
        /// The min step rate (in mm/sec)
        /// </summary>
        private const double MINSTEP = 0.00001;

        /// <summary>
        /// The max stage rate (in mm/sec)
        /// </summary>
        private const double MAXSTEP = 0.65535;

        /// <summary>
        /// The min stage 'slew' (in mm/sec)
        /// </summary>
        private const double MINSLEW = 0.01;

        /// <summary>
        /// The max stage 'slew' (in mm/sec)
        /// </summary>
        private const double MAXSLEW = 20;

        #endregion Fields

        /// <summary>
        /// Builds the controls only: it does not call InitFields and does not wire
        /// aresOptionsPanel1, so no instrument values are shown.
        /// </summary>
        public AresGapOptions()
        {
            InitializeComponent();
        }

        #region Constructors

        public AresGapOptions(IAresG3Instrument aresG3)
            : base(aresG3)
        {           
            // This must run before InitFields, because InitFields fills controls that
            // InitializeComponent creates.
            InitializeComponent();

            InitFields();

            // The designer leaves ParentPanel and PanelName null; both are set here, once the
            // controls exist.
            aresOptionsPanel1.ParentPanel = this;
            aresOptionsPanel1.PanelName = AresGapOptions.PanelName;
            // Lets the base class's AresOptionsBase_Layout handler react to layout passes of the
            // panel that holds every control on this pane.
            aresOptionsPanel1.Layout += new LayoutEventHandler(AresOptionsBase_Layout);

            // This runs after InitFields, so the width is measured over whatever items the combo
            // holds at that point.
            Link_AresGapHandling_L.Width = DropDownWidth(Link_AresGapHandling_L);
        }
        #endregion Constructors

        /// <summary>
        /// Returns the widest item text, measured with the combo's own font, plus 20 pixels of
        /// padding. For items measuring 80, 112 and 95 pixels the result is 132. An empty combo
        /// gives 20.
        /// </summary>
        private int DropDownWidth(ComboBox comboBox)
        {
            int maxWidth = 0;
            foreach (var item in comboBox.Items)
            {
                int itemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width;
                if (itemWidth > maxWidth) { maxWidth = itemWidth; }
            }
            return maxWidth + 20;
        }

        #region AresOptionsBase Methods

        /// <summary>
        /// Initializes the fields on the form.
        /// </summary>
        public override void InitFields()
        {
            // The base work runs first. Everything below is skipped while InUpdate is true, which
            // UpdatePanels sets during its visibility changes.
            base.InitFields();
            if (!InUpdate)
            {
                // Packaged scripts can have connections set but not values.
                // Check for this and set Use Defaults in that case.
                double stageSlew = aresG3.StageControl.Bucket[RheologyScalarIds.ControlGapStageSlew].GetDouble();
                double stageStep = aresG3.StageControl.Bucket[RheologyScalarIds.ControlGapStageStep].GetDouble();
                // This check must happen before InitStageOptions, which reads GapUseDefaults to
                // set defaultCheckBox. With both slew and step near zero, the box comes up checked
                // and OnToggleDefaultStageOptions replaces the zeros with defaults.
                if (stageSlew.IsZeroish() && stageStep.IsZeroish())
                {
                    aresG3.StageControl.Bucket[TartScalarIds.GapUseDefaults].SetValue(true);
                }
                InitGapStartOptions();
                InitStageOptions();
                InitCloseOptions();
                // Called last, after every Fill call for the three groups, so the change state the
                // fills leave behind is reset before the user edits anything.
                this.svh.ResetChangeHdlr();
            }
        }


        /// <summary>
        /// Inits the fields on the form.
        /// </summary>
        private void InitGapStartOptions()
        {
            // This check box is read straight from the instrument property rather than through
            // svh, so it is not tracked under gapSet. That is why SaveGapStartOptions writes it
            // back every time.
            ShowWarningWhenTaringGapCheck.Checked = aresG3.ShowWarningWhenTaringGap;

            // CanCalibrate is passed along with the gapSet id. The same pattern is used by every
            // Fill call in this file.
            svh.FillCombo(Link_AresGapHandling_L, TartScalarIds.AresGapHandling, gapSet, CanCalibrate);

            svh.FillTextBox(Link_GapTolerance_E, RheologyScalarIds.GapTolerance, gapSet, CanCalibrate);
            svh.SetUnits(Link_GapTolerance_U, RheologyScalarIds.GapTolerance);
            MakeToolTip(Link_GapTolerance_E, this.svh.GetToolTipString(Link_GapTolerance_E, RheologyScalarIds.GapTolerance));
        }

        /// <summary>
        /// Saves the data changes.
        /// </summary>
        public override void SaveDataChanges()
        {
            base.SaveDataChanges();

            // Nothing is saved when CanCalibrate is false, not even the tare-warning check box
            // that SaveGapStartOptions would otherwise always write.
            if (CanCalibrate)
            {
                SaveGapStartOptions();
                SaveCloseOptions();
                SaveDataStageChanges();

                // This must follow SaveDataStageChanges so it reads the slew just saved. Because
                // it also follows SaveCloseOptions, the slew value written here comes after the
                // save from ControlGapMaxRate_E.
                double stageRate = aresG3.StageControl.Bucket[RheologyScalarIds.ControlGapStageSlew].GetDouble();
                aresG3.StageControl.Bucket[TartScalarIds.ControlGapMaxRate].SetNumericValue(stageRate);
            }
        }

        /// <summary>
        /// Saves the data changes on start options
        /// </summary>
        public void SaveGapStartOptions()
        {
            // The combo and tolerance box are written only when something registered under gapSet
            // has changed.
            if (this.svh.IsChanged(gapSet))
            {
                this.svh.SaveCombo(Link_AresGapHandling_L, TartScalarIds.AresGapHandling);
                this.svh.SaveTextBox(Link_GapTolerance_E, RheologyScalarIds.GapTolerance);

            }
            aresG3.ShowWarningWhenTaringGap = ShowWarningWhenTaringGapCheck.Checked;
        }

        /// <summary>
        /// Initialize close options
        /// </summary>
        private void InitCloseOptions()
        {
            // If filling the combo changes its selection, the designer-wired SelectedIndexChanged
            // handler runs UpdatePanels.
            svh.FillCombo(ControlGapCloseMode_L, TartScalarIds.ControlGapCloseMode, closeSet, CanCalibrate);
            
            svh.FillTextBox(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapCloseDistance_U, TartScalarIds.ControlGapCloseDistance);
            this.MakeToolTip(ControlGapCloseDistance_E, this.svh.GetToolTipString(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance));
            
            svh.FillTextBox(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapMaxForce_U, TartScalarIds.ControlGapMaxForce);
            this.MakeToolTip(ControlGapMaxForce_E, this.svh.GetToolTipString(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce));
            
            // Max-rate and max-time are filled and saved even though UpdatePanels always hides
            // their panels.
            svh.FillTextBox(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapMaxRate_U, TartScalarIds.ControlGapMaxRate);
            this.MakeToolTip(ControlGapMaxRate_E, this.svh.GetToolTipString(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate));
            
            svh.FillTextBox(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapMaxTime_U, TartScalarIds.ControlGapMaxTime);
            this.MakeToolTip(ControlGapMaxTime_E, this.svh.GetToolTipString(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime));
            
            svh.FillTextBox(ControlGapRate_E, TartScalarIds.ControlGapRate, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapRate_U, TartScalarIds.ControlGapRate);
            this.MakeToolTip(ControlGapRate_E, this.svh.GetToolTipString(ControlGapRate_E, TartScalarIds.ControlGapRate));
            
            svh.FillTextBox(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapForceCmd_U, TartScalarIds.ControlGapForceCmd);
            this.MakeToolTip(ControlGapForceCmd_E, this.svh.GetToolTipString(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd));

            svh.FillTextBox(ControlGapForceRate_E, TartScalarIds.ControlGapForceRate, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapForceRate_U, TartScalarIds.ControlGapForceRate);
            this.MakeToolTip(ControlGapForceRate_E, this.svh.GetToolTipString(ControlGapForceRate_E, TartScalarIds.ControlGapForceRate));

            svh.FillTextBox(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate, closeSet, CanCalibrate);
            svh.SetUnits(ControlGapHenckyRate_U, TartScalarIds.ControlGapHenckyRate);
            this.MakeToolTip(ControlGapHenckyRate_E, this.svh.GetToolTipString(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate));
        }
        /// <summary>
        /// Saves the data changes on close options
        /// </summary>
        private void SaveCloseOptions()
        {
            // Unlike the gap and stage groups, these nine values are saved without an
            // IsChanged(closeSet) check and regardless of panel visibility.
            svh.SaveCombo(ControlGapCloseMode_L, TartScalarIds.ControlGapCloseMode);
            svh.SaveTextBox(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance);
            svh.SaveTextBox(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce);
            svh.SaveTextBox(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate);
            svh.SaveTextBox(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime);
            svh.SaveTextBox(ControlGapRate_E, TartScalarIds.ControlGapRate);
            svh.SaveTextBox(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd);
            svh.SaveTextBox(ControlGapForceRate_E, TartScalarIds.ControlGapForceRate);
            svh.SaveTextBox(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate);
        }
        #endregion

        #region Stage
        /// <summary>
        /// Initialize stage panel
        /// </summary>
        private void InitStageOptions()
        {
            // The step and slew boxes are ScalarLimitTextBox controls. checkTextBox accepts them
            // as TextBox, so that type derives from TextBox.
            this.svh.FillTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep, stageSet, CanCalibrate);
            this.svh.SetUnits(Link_ControlGapStageStep_U, RheologyScalarIds.ControlGapStageStep);
            MakeToolTip(Link_ControlGapStageStep_E, this.svh.GetToolTipString(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep));

            this.svh.FillTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew, stageSet, CanCalibrate);
            this.svh.SetUnits(Link_ControlGapStageSlew_U, RheologyScalarIds.ControlGapStageSlew);
            MakeToolTip(Link_ControlGapStageSlew_E, this.svh.GetToolTipString(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew));

            this.svh.FillTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback, stageSet, CanCalibrate);
            this.svh.SetUnits(backoffDistanceLbl, TartScalarIds.GapZeroSetback);
            this.MakeToolTip(backoffDistanceBox, this.svh.GetToolTipString(backoffDistanceBox, TartScalarIds.GapZeroSetback));

            this.svh.FillTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos, stageSet, CanCalibrate);
            this.svh.SetUnits(stageForceLbl, TartScalarIds.GapMaxForceGoToPos);
            this.MakeToolTip(stageForceBox, this.svh.GetToolTipString(stageForceBox, TartScalarIds.GapMaxForceGoToPos));

            defaultCheckBox.Checked = aresG3.StageControl.Bucket[TartScalarIds.GapUseDefaults].GetBool();
            // With CanCalibrate false the use-defaults box cannot be toggled. The four stage boxes
            // are then enabled only through the Fill calls above and the rule in
            // OnToggleDefaultStageOptions.
            defaultCheckBox.Enabled = CanCalibrate;
            // Called directly because setting Checked raises CheckedChanged only when the value
            // actually changes. The handler ignores its sender and event arguments, so passing
            // null is fine.
            OnToggleDefaultStageOptions(null, null);

        }

        /// <summary>
        /// Saves the stage options.
        /// </summary>
        private void SaveDataStageChanges()
        {
            // The use-defaults flag is always written. The four stage values are written only when
            // the stageSet group has changed.
            aresG3.StageControl.Bucket[TartScalarIds.GapUseDefaults].SetValue(this.defaultCheckBox.Checked);

            if (this.svh.IsChanged(stageSet))
            {
                this.svh.SaveTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep);
                this.svh.SaveTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew);
                this.svh.SaveTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback);
                this.svh.SaveTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos);

                // If not currently running this change is immediate.
                // Force the values on just to be safe.
                if (aresG3.RunState != RunState.Run)
                {
                    // Only when the instrument is not in RunState.Run are the new step and slew
                    // pushed at once with these two stage commands.
                    aresG3.StageControl.DoCmd(StageCommand.SetStageStep, true);
                    aresG3.StageControl.DoCmd(StageCommand.SetStageSlew, true);
                }
            }
        }
        #endregion Stage

        /// <summary>
        /// Gets a string used for listing options in the combo box
        /// </summary>
        public override string ComboListString => Resources.GapPaneTitle;

        /// <summary>
        /// Returns the panel holding all three groups, not this control itself.
        /// </summary>
        public override Panel OptionForm
        {
            get
            {
                return this.aresOptionsPanel1;
            }
        }

        /// <summary>
        /// Gets the base form label.
        /// </summary>
        public override string LabelHeaderBase
        {
            get
            {
                return Resources.GapOptions;
            }
        }

        #region Validators and Event Handlers
        /// <summary>
        /// Makes the tool tip.
        /// </summary>
        /// <param name="textbox">The textbox.</param>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        /// <param name="units">The units.</param>
        private void MakeToolTip(Control textbox, double minValue, double maxValue, string units)
        {
            if (textbox != null)
            {
                // Each ToolTip is added to components, so it is disposed along with the pane in
                // Dispose. Every call creates a new ToolTip.
                ToolTip toolTip = new ToolTip(this.components);
                // minValue, maxValue and units become format arguments 0, 1 and 2 of the resource
                // string.
                toolTip.SetToolTip(textbox, 
                    string.Format(Resources.MainOptionsToolTipString, 
                    minValue, maxValue, units));
            }
        }

        /// <summary>
        /// Called when [toggle default stage options].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnToggleDefaultStageOptions(object sender, EventArgs e)
        {
            // get and set the values
            bool useDefaults = defaultCheckBox.Checked;
            // When defaults are on, the four boxes are refilled with MINSTEP (0.00001), MINSLEW
            // (0.01), 0.001 and 5.0 through the numeric FillTextBox overload. When defaults are
            // off, the boxes keep whatever they hold.
            if (useDefaults)
            {
                this.svh.FillTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep, MINSTEP, 0);
                this.svh.FillTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew, MINSLEW, 0);
                this.svh.FillTextBox(this.backoffDistanceBox, TartScalarIds.GapZeroSetback, 0.001, 0, true);
                this.svh.FillTextBox(this.stageForceBox, TartScalarIds.GapMaxForceGoToPos, 5.0, 0, true);
                this.checkTextBox(Link_ControlGapStageStep_E, TartScalarIds.ControlGapMaxRate);

                // All four boxes have their error markers cleared, since they now hold the default
                // values.
                errorProvider1.SetError(Link_ControlGapStageStep_E, string.Empty);
                errorProvider1.SetError(Link_ControlGapStageSlew_E, string.Empty);
                errorProvider1.SetError(this.backoffDistanceBox, string.Empty);
                errorProvider1.SetError(this.stageForceBox, string.Empty);
             }

            bool running = aresG3.RunState == RunState.Run;
            // A stage box is editable only when defaults are off and the instrument is not
            // running. For example, defaults off while running still disables all four.
            Link_ControlGapStageSlew_E.Enabled = !useDefaults && !running;
            Link_ControlGapStageStep_E.Enabled = !useDefaults && !running;
            stageForceBox.Enabled = !useDefaults && !running;
            backoffDistanceBox.Enabled = !useDefaults && !running;
        }

        /// <summary>
        /// Called when [gap close mode CHNG].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnGapCloseModeChng(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. UpdatePanels then shows only the
            // distance panel, because -1 is not 0 and matches no named mode.
            UpdatePanels(ControlGapCloseMode_L.SelectedIndex);
        }

        /// <summary>
        /// Updates the panel.
        /// </summary>
        /// <param name="imode">The imode.</param>
        private void UpdatePanels(int imode)
        {
            InUpdate = true;
            // The index is cast straight to the enum, so the combo's item order must follow the
            // GapCloseMode values.
            GapCloseMode eCloseMode = (GapCloseMode)imode;
            // Mode value 0 hides the distance field; every other value, including -1, shows it.
            fpanelDist.Visible = ((int)eCloseMode != 0);
            fpanelRate.Visible = (eCloseMode == GapCloseMode.GapCloseConstantRate);
            // Constant-force mode shows two panels, the force command and the force rate.
            fpanelForce.Visible = (eCloseMode == GapCloseMode.GapCloseConstantForce);
            fpanelForceRate.Visible = (eCloseMode == GapCloseMode.GapCloseConstantForce);
            fpanelHencky.Visible = (eCloseMode == GapCloseMode.GapCloseConstantHenckyRate);
            // These two panels are hidden in every mode.
            fpanelMaxVel.Visible = false;
            tpanelMaxSet.Visible = false;
            InUpdate = false;
        }

        /// <summary>
        /// Validates the textboxs on leave.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void Textbox_Leave_CheckLimits(object sender, System.EventArgs e)
        {
            // Each box is checked against its own scalar id's limits. A sender not listed here is
            // ignored.
            if (sender == Link_GapTolerance_E)
                checkTextBox(Link_GapTolerance_E, RheologyScalarIds.GapTolerance);
            else if (sender == backoffDistanceBox)
                checkTextBox(backoffDistanceBox, TartScalarIds.GapZeroSetback);
            else if (sender == stageForceBox)
                checkTextBox(stageForceBox, TartScalarIds.GapMaxForceGoToPos);
            else if (sender == ControlGapCloseDistance_E)
                checkTextBox(ControlGapCloseDistance_E, TartScalarIds.ControlGapCloseDistance);
            else if (sender == ControlGapMaxForce_E)
                checkTextBox(ControlGapMaxForce_E, TartScalarIds.ControlGapMaxForce);
            else if (sender == ControlGapMaxRate_E)
                checkTextBox(ControlGapMaxRate_E, TartScalarIds.ControlGapMaxRate);
            else if (sender == ControlGapMaxTime_E)
                checkTextBox(ControlGapMaxTime_E, TartScalarIds.ControlGapMaxTime);
            else if (sender == ControlGapRate_E)
                checkTextBox(ControlGapRate_E, TartScalarIds.ControlGapRate);
            else if (sender == ControlGapForceCmd_E)
                checkTextBox(ControlGapForceCmd_E, TartScalarIds.ControlGapForceCmd);
            else if (sender == ControlGapForceRate_E)
                checkTextBox(ControlGapForceRate_E, TartScalarIds.ControlGapForceRate);
            else if (sender == ControlGapHenckyRate_E)
                checkTextBox(ControlGapHenckyRate_E, TartScalarIds.ControlGapHenckyRate);
            else if (sender == Link_ControlGapStageSlew_E)
                checkTextBox(Link_ControlGapStageSlew_E, RheologyScalarIds.ControlGapStageSlew);
            else if (sender == Link_ControlGapStageStep_E)
                checkTextBox(Link_ControlGapStageStep_E, RheologyScalarIds.ControlGapStageStep);
        }


        private void checkTextBox(TextBox tb, Guid id)
        {
            // Validation goes to svh, which uses errorProvider1 and the range message resource to
            // show an out-of-range value.
            this.svh.CheckScalarWithinLimitsEx(tb, id, this.errorProvider1, Resources.ScalarFormHelperEnterValueInRange);
        }
        #endregion

        /// <summary>
        /// Marked not localizable so this name is not treated as translatable text. The constructor
        /// copies it into aresOptionsPanel1.PanelName.
        /// </summary>
        [Localizable(false)]
        public static string PanelName = "AresGapOptions";
    }
}
