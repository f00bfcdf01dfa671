/*
 * Edits a MonotonicAutoStandardOptions set through a hosted options panel. The constructor works
 * on a clone of the handler's options and keeps a second clone as the cancel snapshot. On Load the
 * strain and stress variables are resolved, the unit labels are set, and ReadFromOptions copies
 * the model into the controls. Each control change enables Apply, and layout-changing choices also
 * rerun UpdateControlVisiblityAndEnabledState. Apply, Accept and Save as Defaults all go through
 * WriteToOptionsAndUpdateHandler, which parses the controls back into Options and hands it to the
 * handler, while Cancel can hand back the snapshot; OnCompletion reports true for cancel and false
 * for accept.
 */
using System;
using System.Windows.Forms;


using CalroVex.CommonComponents.Analysis; //AnalysisOptions
using CalroVex.CommonComponents.Variables; //VariablesManager

using CalroVex.Common.Analysis.Models;
using CalroVex.Common.Analysis.Models.LS1; //ASTME3076ReportingLevel
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1; //MonotonicAutoStandardOptions

using CalroVex.CommonComponents.GeneralUI;

namespace Trios.Analysis
{
    public partial class MonotonicAutoForm : UserControl, ITARoundedFormContent, IAutoAnalysisOptionsForm
    {
        /// <summary>
        /// When true, Cancel hands the construction-time snapshot back to the handler; when false,
        /// whatever was last written to the handler stays there.
        /// </summary>
        private bool RevertOnCancel { get; set; }
        /// <summary>
        /// Set only while ReadFromOptions fills the controls, and WriteToOptionsAndUpdateHandler
        /// does nothing while it is true. The change handlers do not read it, so they still enable
        /// Apply during a read.
        /// </summary>
        private bool EventsSuspended { get; set; }
        /// <summary>
        /// Cloned from the working copy before any edit, so it holds the handler's options as they
        /// were when the form opened, even after later Apply clicks.
        /// </summary>
        private MonotonicAutoStandardOptions OptionsOnCancel { get; set; }
        /// <summary>
        /// Working copy that the controls are read from and written to; it is what gets assigned to
        /// Handler.Options on each successful write.
        /// </summary>
        private MonotonicAutoStandardOptions Options { get; set; }
        private IMonotonicAutoOptionsHandler Handler { get; set; }
        public DialogResult Result { get; private set; } = DialogResult.OK;
        /// <summary>
        /// Called with true on cancel and with false on a successful accept.
        /// </summary>
        private Action<bool> OnCompletion { get; set; }
        private IVariablePreferences VariablePreferences { get; set; }
        /// <summary>
        /// Null until the Load handler resolves it, and ReadFromOptions and the write path format
        /// and parse through it, so neither may run before Load. StressVariable follows the same
        /// rule.
        /// </summary>
        private Variable StrainVariable { get; set; }
        private Variable StressVariable { get; set; }

        /// <summary>
        /// Clones twice so that edits never touch handler.Options directly and the cancel snapshot
        /// stays independent of the working copy. The strain and stress variables are not resolved
        /// here; that waits for Load.
        /// </summary>
        public MonotonicAutoForm(IMonotonicAutoOptionsHandler handler, bool revertOnCancel, IVariablePreferences variablePreferences, Action<bool> onCompletion)
        {
            Options = (MonotonicAutoStandardOptions)handler.Options.Clone();
            OptionsOnCancel = (MonotonicAutoStandardOptions)Options.Clone();
            Handler = handler;
            RevertOnCancel = revertOnCancel;
            OnCompletion = onCompletion;

            InitializeComponent();

            // Clears top-level status so the control can be placed inside another container.
            this.SetTopLevel(false); // bug 36217 hack
            labelWorking.Visible = false;
            // Apply starts disabled; Load disables it again after ReadFromOptions, because the
            // control changes made there fire handlers that enable it.
            DisableApply();

            VariablePreferences = variablePreferences;

            // A freshly constructed options object supplies the built-in acceptance limits for the
            // read-only default boxes. UpdateControlVisiblityAndEnabledState shows those boxes
            // whenever the editable limit boxes are hidden.
            var defaultLinearAutoFindOptions = new MonotonicLinearAutoFindOptions();
            textBoxAutoFindMaximumNormalizedNoiseDefault.Text = defaultLinearAutoFindOptions.MaximumNormalizedNoise.ToString();
            textBoxAutoFindMaximumQuartileResidualSlopeDefault.Text = defaultLinearAutoFindOptions.MaximumQuartileResidualSlopeCoefficient.ToString();
            textBoxAutoFindMinimumYRangePercentageDefault.Text = defaultLinearAutoFindOptions.MinimumYRangePercentage.ToString();
        }

        /// <summary>
        /// Copies each field of Options into the controls, then recomputes visibility once and
        /// shows the mode name. Enum values become combo indexes directly, so each enum's order
        /// must match its combo's item order (3 toe techniques, 3 reporting levels, 9 modulus
        /// techniques, 4 yield types). A value past the item count makes the SelectedIndex setter
        /// throw.
        /// </summary>
        private void ReadFromOptions()
        {
            // Guards only the write path; setting Checked or SelectedIndex below still raises the
            // change handlers.
            EventsSuspended = true;

            // auto find
            var linearAutoFindOptions = Options.LinearAutoFindOptions;
            checkBoxAutoFind.Checked = linearAutoFindOptions.AutoFind;
            comboBoxAutoFindReportingLevel.SelectedIndex = (int)linearAutoFindOptions.ReportingLevel;
            checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.Checked = linearAutoFindOptions.UseASTMSpecifiedAcceptanceCriteria;
            textBoxAutoFindMaximumNormalizedNoise.Text = linearAutoFindOptions.MaximumNormalizedNoise.ToString();
            textBoxAutoFindMaximumQuartileResidualSlope.Text = linearAutoFindOptions.MaximumQuartileResidualSlopeCoefficient.ToString();
            textBoxAutoFindMinimumYRangePercentage.Text = linearAutoFindOptions.MinimumYRangePercentage.ToString();

            // toe compensation
            var toeCompensationOptions = Options.ToeCompensationOptions;
            checkBoxToeCompensationAutoFind.Checked = toeCompensationOptions.UseAutoFoundIfPresent;
            comboBoxToeCompensationTechnique.SelectedIndex = (int)toeCompensationOptions.NonAutoToeCompensationType;
            textBoxToeCompensationLinearInitialClimbPercentage.Text = toeCompensationOptions.LinearInitialClimbPercentage.ToString();

            // modulus
            var modulusOptions = Options.ModulusOptions;
            checkBoxModulusUseAutoFound.Checked = modulusOptions.UseAutoFoundIfPresent;
            comboBoxModulusTechnique.SelectedIndex = (int)modulusOptions.NonAutoModulusType;
            // Strain and stress values go through the variable's Format with the current
            // preferences, so each box shows its value in the units written on the unit labels.
            // The plain-number boxes use ToString instead.
            textBoxModulusStrain1.Text = StrainVariable.Format(modulusOptions.Strain1, VariablePreferences);
            textBoxModulusStrain2.Text = StrainVariable.Format(modulusOptions.Strain2, VariablePreferences);
            textBoxModulusStress1.Text = StressVariable.Format(modulusOptions.Stress1, VariablePreferences);
            textBoxModulusStress2.Text = StressVariable.Format(modulusOptions.Stress2, VariablePreferences);

            // yield
            var yieldOptions = Options.YieldOptions;
            checkBoxYieldUseLinearRegion.Checked = yieldOptions.UseOffsetFromLinearRegionIfPresent;
            textBoxYieldOffsetStrain.Text = StrainVariable.Format(yieldOptions.OffsetStrain, VariablePreferences);
            comboBoxYieldType.SelectedIndex = (int)yieldOptions.NonOffsetYieldType;
            textBoxYieldExtensionUnderLoadStress.Text = StressVariable.Format(yieldOptions.ExtensionUnderLoadStress, VariablePreferences);

            // break
            var breakOptions = Options.BreakOptions;
            checkBoxFindBreakPoint.Checked = breakOptions.FindBreakPoint;
            checkBoxMarkBreakPointAtStress.Checked = breakOptions.MarkAtPercentageOfMaximumStressIfNotFound;
            textBoxBreakPercentStress.Text = breakOptions.PercentageOfMaximumStress.ToString();
            checkBoxRemoveTail.Checked = breakOptions.SuppressPostBreakData;

            // other
            var otherOptions = Options.OtherOptions;
            checkBoxFindUltimateStrength.Checked = otherOptions.FindUltimateStrength;
            checkBoxShowTips.Checked = otherOptions.ShowTipsOnGraph;

            // One final pass is needed, because handlers that fired during the assignments above
            // saw a partly filled form.
            UpdateControlVisiblityAndEnabledState();
            
            labelMode.Text = Options.Mode.ToString();

            // Cleared only after every control matches Options, which allows later writes again.
            EventsSuspended = false;
        }

        /// <summary>
        /// Writes every control back into Options and assigns it to Handler.Options. forceClose is
        /// never read. A non-numeric entry in any plain-number box shows a message and returns
        /// false before any field of Options is written.
        /// </summary>
        private bool WriteToOptionsAndUpdateHandler(bool forceClose = false)
        {
            bool bResult = true;

            // While a read is in progress the method returns true without touching Options or the
            // handler.
            if (!EventsSuspended)
            {
                if (bResult)
                {
                    // This is hackish but it works.
                    // - Initially, I just set the Value in all Strain/Stress VariableOverride objects. There were issues with this though, because
                    //   the UnitToUnitConverter was not able to get converted accurately. However, I am able to recreate the correct VariableOverrides based on the
                    //   strain value if I put in a check for converted value != Minimum Value of the Unit.
                    //   That logic can be found in the Format and TryParse methods for a VariableValue/Variable, respectively.
                    //   I tried putting the check in the Strain and Stress variables, but could only get them to return correct value for the converted value.
                    //   The text displayed on the box was inaccurate. Thus, I decided the logic should go in the base VariableValue and Variable.
                    // - This code works for the reason that MonotonicStandardOptions implements the transient properties as VariableOverrides.
                    //   This means, when we update the model, it can be updated with the real strain value (in CanonicalUnits) since it is actually a normal property.
                    // - Also note that the UnitToUnitConverter will happily return values as long as the incoming value is not NaN. 
                    if (!double.TryParse(textBoxAutoFindMaximumNormalizedNoise.Text, out double maximumNormalizedNoise) ||
                        !double.TryParse(textBoxAutoFindMaximumQuartileResidualSlope.Text, out double maximumQuartileResidualSlope) ||
                        !double.TryParse(textBoxAutoFindMinimumYRangePercentage.Text, out double minimumYRangePercentage) ||
                        !double.TryParse(textBoxToeCompensationLinearInitialClimbPercentage.Text, out double linearInitialClimbPercentage) ||
                        !double.TryParse(textBoxBreakPercentStress.Text, out double percentageOfMaximumStress))
                    {
                        // Validation of these five boxes is all-or-nothing: the || chain stops at
                        // the first failure, and the return happens before any option is assigned.
                        // The boxes are parsed even while hidden. For example, typing abc in the
                        // break percentage box leaves both Options and Handler.Options untouched.
                        MessageBox.Show(this, Properties.Resources.EnterAValidNumber);
                        return false;
                    }

                    // Passed to each variable TryParse below. The parsed value comes back through
                    // the double out parameter, and the second out value is discarded.
                    VariableOverride tempOverrideForParsing = new VariableOverride();

                    MonotonicLinearAutoFindOptions linearAutoFindOptions = Options.LinearAutoFindOptions;
                    linearAutoFindOptions.AutoFind = checkBoxAutoFind.Checked;
                    linearAutoFindOptions.UseASTMSpecifiedAcceptanceCriteria = checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.Checked;
                    // This reverses ReadFromOptions: the combo index is cast straight back to the
                    // enum, so the same item-order rule applies to every combo written here.
                    linearAutoFindOptions.ReportingLevel = (ASTME3076ReportingLevel)comboBoxAutoFindReportingLevel.SelectedIndex;
                    linearAutoFindOptions.MaximumNormalizedNoise = maximumNormalizedNoise;
                    linearAutoFindOptions.MaximumQuartileResidualSlopeCoefficient = maximumQuartileResidualSlope;
                    linearAutoFindOptions.MinimumYRangePercentage = minimumYRangePercentage;

                    MonotonicToeCompensationOptions toeCompensationOptions = Options.ToeCompensationOptions;
                    toeCompensationOptions.UseAutoFoundIfPresent = checkBoxToeCompensationAutoFind.Checked;
                    toeCompensationOptions.NonAutoToeCompensationType = (MonotonicToeCompensationType)comboBoxToeCompensationTechnique.SelectedIndex;
                    toeCompensationOptions.LinearInitialClimbPercentage = linearInitialClimbPercentage;

                    MonotonicModulusOptions modulusOptions = Options.ModulusOptions;
                    modulusOptions.UseAutoFoundIfPresent = checkBoxModulusUseAutoFound.Checked;
                    modulusOptions.NonAutoModulusType = (MonotonicAutoFallbackModulusType)comboBoxModulusTechnique.SelectedIndex;
                    // A strain or stress box that fails TryParse leaves the previous model value
                    // in place without any message. The plain-number boxes are checked above instead.
                    if (StrainVariable.TryParse(textBoxModulusStrain1.Text, VariablePreferences, tempOverrideForParsing, out double doubleStrain1, out _))
                    {
                        modulusOptions.Strain1 = doubleStrain1;
                    }
                    if (StrainVariable.TryParse(textBoxModulusStrain2.Text, VariablePreferences, tempOverrideForParsing, out double doubleStrain2, out _))
                    {
                        modulusOptions.Strain2 = doubleStrain2;
                    }
                    if (StressVariable.TryParse(textBoxModulusStress1.Text, VariablePreferences, tempOverrideForParsing, out double doubleStress1, out _))
                    {
                        modulusOptions.Stress1 = doubleStress1;
                    }
                    if (StressVariable.TryParse(textBoxModulusStress2.Text, VariablePreferences, tempOverrideForParsing, out double doubleStress2, out _))
                    {
                        modulusOptions.Stress2 = doubleStress2;
                    }

                    MonotonicYieldOptions yieldOptions = Options.YieldOptions;
                    yieldOptions.UseOffsetFromLinearRegionIfPresent = checkBoxYieldUseLinearRegion.Checked;
                    if (StrainVariable.TryParse(textBoxYieldOffsetStrain.Text, VariablePreferences, tempOverrideForParsing, out double doubleOffsetStrain, out _))
                    {
                        yieldOptions.OffsetStrain = doubleOffsetStrain;
                    }
                    yieldOptions.NonOffsetYieldType = (MonotonicNonOffsetYieldType)comboBoxYieldType.SelectedIndex;
                    if (StressVariable.TryParse(textBoxYieldExtensionUnderLoadStress.Text, VariablePreferences, tempOverrideForParsing, out double doubleExtensionUnderLoadStress, out _))
                    {
                        yieldOptions.ExtensionUnderLoadStress = doubleExtensionUnderLoadStress;
                    }

                    MonotonicBreakOptions breakOptions = Options.BreakOptions;
                    breakOptions.FindBreakPoint = checkBoxFindBreakPoint.Checked;
                    breakOptions.MarkAtPercentageOfMaximumStressIfNotFound = checkBoxMarkBreakPointAtStress.Checked;
                    breakOptions.PercentageOfMaximumStress = percentageOfMaximumStress;
                    breakOptions.SuppressPostBreakData = checkBoxRemoveTail.Checked;

                    MonotonicOtherOptions otherOptions = Options.OtherOptions;
                    otherOptions.FindUltimateStrength = checkBoxFindUltimateStrength.Checked;
                    otherOptions.ShowTipsOnGraph = checkBoxShowTips.Checked;
                    // Hands the working Options to the handler. Apart from Cancel's revert, this
                    // is the only place the form pushes options to the handler.
                    Handler.Options = Options;
                }
            }

            // True both after a full write and when the write was skipped because a read was in
            // progress.
            return bResult;
        }

        /// <summary>
        /// Apply is disabled after a successful write or save and is enabled again by any control
        /// change.
        /// </summary>
        private void DisableApply()
        {
            buttonUpdate.Enabled = false;
        }

        private void EnableApply()
        {
            buttonUpdate.Enabled = true;
        }

        /// <summary>
        /// Refresh paints the label at once. The work that follows runs on the UI thread, so
        /// without it the work would finish before the next paint.
        /// </summary>
        private void ShowWorking()
        {
            labelWorking.Visible = true;
            labelWorking.Refresh();
        }

        private void HideWorking()
        {
            labelWorking.Visible = false;
        }

        /// <summary>
        /// OnCompletion(false) signals acceptance. It is skipped only if the write returns false,
        /// which happens when a plain-number box fails to parse.
        /// </summary>
        private void Accept(bool forceClose)
        {
            if (WriteToOptionsAndUpdateHandler(forceClose))
            {
                OnCompletion(false);
            }
        }

        /// <summary>
        /// Visibility is derived from the controls, not from Options, so it reflects unsaved edits.
        /// Only the auto-find limit labels use Enabled; every other dependent control is shown or
        /// hidden.
        /// </summary>
        private void UpdateControlVisiblityAndEnabledState()
        {
            // updates the enabled state of controls based on current option settings

            bool isAutoFind = checkBoxAutoFind.Checked;
            bool isUseASTMSpecifiedAcceptanceCriteria = checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.Checked;
            // For example, auto find on with ASTM criteria off gives true, so the three editable
            // limit boxes show and the default boxes hide. Auto find off gives false whatever the
            // ASTM box says, so the defaults show, their labels are disabled and the ASTM box
            // itself is hidden.
            bool isUserSpecifiedAcceptanceCriteria = isAutoFind && !isUseASTMSpecifiedAcceptanceCriteria;

            labelAutoFindReportingLevel.Visible = isAutoFind;
            comboBoxAutoFindReportingLevel.Visible = isAutoFind;
            checkBoxAutoFindUseASTMSpecifiedAcceptanceCriteria.Visible = isAutoFind;

            labelAutoFindMaximumQuartileResidualSlope.Enabled = isUserSpecifiedAcceptanceCriteria;
            labelAutoFindMaximumNormalizedNoise.Enabled = isUserSpecifiedAcceptanceCriteria;
            labelAutoFindMinimumYRangePercentage.Enabled = isUserSpecifiedAcceptanceCriteria;

            textBoxAutoFindMaximumQuartileResidualSlope.Visible = isUserSpecifiedAcceptanceCriteria;
            textBoxAutoFindMaximumNormalizedNoise.Visible = isUserSpecifiedAcceptanceCriteria;
            textBoxAutoFindMinimumYRangePercentage.Visible = isUserSpecifiedAcceptanceCriteria;
            
            textBoxAutoFindMaximumQuartileResidualSlopeDefault.Visible = !isUserSpecifiedAcceptanceCriteria;
            textBoxAutoFindMaximumNormalizedNoiseDefault.Visible = !isUserSpecifiedAcceptanceCriteria;
            textBoxAutoFindMinimumYRangePercentageDefault.Visible = !isUserSpecifiedAcceptanceCriteria;
            
            // The initial climb percentage belongs only to linear initial interpolation; every
            // other toe technique hides it and its label.
            MonotonicToeCompensationType toeType = (MonotonicToeCompensationType)comboBoxToeCompensationTechnique.SelectedIndex;
            textBoxToeCompensationLinearInitialClimbPercentage.Visible = toeType == MonotonicToeCompensationType.LinearInitialInterpolation;
            labelToeCompensationLinearInitialClimbPercentageName.Visible = toeType == MonotonicToeCompensationType.LinearInitialInterpolation;

            MonotonicAutoFallbackModulusType modulusType = (MonotonicAutoFallbackModulusType)comboBoxModulusTechnique.SelectedIndex;
            // Each label row and its text box share visibility. ChordInDataRange shows Strain1 and
            // Strain2, SecantInFitRange shows Strain1 alone, SecantAtStress shows Stress1 alone,
            // and ChordInStressRange shows Stress1 and Stress2. A type that none of these tests
            // names shows none of the four inputs.
            layoutModulusStrain1.Visible = modulusType == MonotonicAutoFallbackModulusType.ChordInDataRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.ChordInFitRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantInFitRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantInDataRange;
            textBoxModulusStrain1.Visible = layoutModulusStrain1.Visible;
            layoutModulusStress1.Visible = modulusType == MonotonicAutoFallbackModulusType.ChordInStressRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantInStressRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantAtStress ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantInStressRangeThroughZero;
            textBoxModulusStress1.Visible = layoutModulusStress1.Visible;
            layoutModulusStrain2.Visible = modulusType == MonotonicAutoFallbackModulusType.ChordInDataRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.ChordInFitRange;
            textBoxModulusStrain2.Visible = layoutModulusStrain2.Visible;
            layoutModulusStress2.Visible = modulusType == MonotonicAutoFallbackModulusType.ChordInStressRange ||
                                           modulusType == MonotonicAutoFallbackModulusType.SecantInStressRange;
            textBoxModulusStress2.Visible = layoutModulusStress2.Visible;

            bool useLinear = checkBoxYieldUseLinearRegion.Checked;
            layoutYieldOffsetStrain.Visible = useLinear;
            textBoxYieldOffsetStrain.Visible = useLinear;
            MonotonicNonOffsetYieldType soyType = (MonotonicNonOffsetYieldType)comboBoxYieldType.SelectedIndex;
            // Only FirstExtensionUnderLoad needs a stress value; the offset strain row instead
            // follows the linear-region check box.
            layoutYieldExtensionUnderLoadStress.Visible = soyType == MonotonicNonOffsetYieldType.FirstExtensionUnderLoad;
            textBoxYieldExtensionUnderLoadStress.Visible = layoutYieldExtensionUnderLoadStress.Visible;

            bool isFindBreak = checkBoxFindBreakPoint.Checked;
            bool isMarkBreak = checkBoxMarkBreakPointAtStress.Checked;

            checkBoxMarkBreakPointAtStress.Visible = isFindBreak;
            // The percentage row needs both boxes checked. With find break off, the mark box and
            // the remove-tail box are hidden too, but their checked state is still written back.
            layoutBreakPercentStress.Visible = isFindBreak & isMarkBreak;
            textBoxBreakPercentStress.Visible = isFindBreak & isMarkBreak;
            
            checkBoxRemoveTail.Visible = isFindBreak;
        }

        /// <summary>
        /// Looks up the extensional strain and stress variables from the global manager. Load calls
        /// this before anything formats or parses values.
        /// </summary>
        private void InitializeStrainAndStressVariables()
        {
            StrainVariable = VariablesManager.Instance.FindVariable(VariableConstants.ExtensionalStrain);
            StressVariable = VariablesManager.Instance.FindVariable(VariableConstants.ExtensionalStress);
        }

        /// <summary>
        /// Puts the unit text for the current preferences next to every strain or stress box, so
        /// the labels match the units used by Format and TryParse.
        /// </summary>
        private void UpdateFormUnits(string strainUnit, string stressUnit)
        {
            labelModulusStrain1Unit.Text = strainUnit;
            labelModulusStrain2Unit.Text = strainUnit;
            labelYieldOffsetStrainUnit.Text = strainUnit;
            labelModulusStress1Unit.Text = stressUnit;
            labelModulusStress2Unit.Text = stressUnit;
            labelYieldExtensionUnderLoadStressUnit.Text = stressUnit;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Accept(false);
        }

        /// <summary>
        /// The snapshot replaces the handler's options only when RevertOnCancel is set.
        /// OnCompletion(true) runs either way, and the working copy keeps its edits.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (RevertOnCancel)
            {
                Handler.Options = OptionsOnCancel;
            }
            OnCompletion(true);
        }

        /// <summary>
        /// The current edits are applied to the handler before they are stored as global defaults.
        /// If a plain-number box fails to parse, saving is skipped and the Apply button is
        /// left as it was.
        /// </summary>
        private void buttonSetAsDefaults_Click(object sender, EventArgs e)
        {
            ShowWorking();
            if (WriteToOptionsAndUpdateHandler())
            {
                // Publishes the working options as the global monotonic auto defaults, then calls
                // SaveDefaults.
                AnalysisOptions.Instance.MonotonicAuto.SetOptions(Options);
                AnalysisOptions.Instance.SaveDefaults();
                // Apply is disabled here because the handler already holds these values.
                DisableApply();
            }
            HideWorking();
        }

        private void buttonRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Builds factory defaults for the current mode and copies them into the existing
            // Options object rather than replacing it. Nothing reaches the handler until Apply,
            // Accept or Save, which is why Apply is enabled afterward.
            var options = MonotonicAutoStandardOptionsFactory.Create(Options.Mode);
            Options.CopyFrom(options);
            ReadFromOptions();
            EnableApply();
        }

        /// <summary>
        /// The order of these calls matters: the variables must exist before the unit labels and
        /// ReadFromOptions use them, and Apply is disabled last because the read fires change
        /// handlers that enable it.
        /// </summary>
        private void PullTestAutoForm_Load(object sender, EventArgs e)
        {
            InitializeStrainAndStressVariables();
            UpdateFormUnits(StrainVariable.GetCurrentUnits(VariablePreferences), StressVariable.GetCurrentUnits(VariablePreferences));
            ReadFromOptions();
            DisableApply();
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            ShowWorking();
            // Apply stays enabled if parsing fails, so the user can correct the entry and retry.
            if (WriteToOptionsAndUpdateHandler())
            {
                DisableApply();
            }
            HideWorking();
        }

        private void checkBoxFindModulusAndYieldStrength_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxFindUltimateStrength_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// Also wired to the mark-at-stress check box, since both boxes change what the break group
        /// shows.
        /// </summary>
        private void checkBoxFindBreakPoint_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void checkBoxShowTips_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void comboBoxToeStrainCorrection_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxRemoveTail_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// Auto find and the ASTM box both decide which limit boxes are shown, so both rerun the
        /// layout.
        /// </summary>
        private void checkBoxAutoFind_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void checkBoxAutoFindAcceptability_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void checkBoxToeCompensationAutoFind_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void comboBoxToeCompensationTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void comboBoxModulusTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void checkBoxYieldUseLinearRegion_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        private void comboBoxYieldType_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableApply();
            UpdateControlVisiblityAndEnabledState();
        }

        /// <summary>
        /// Shared by every editable text box. Typing only enables Apply; parsing waits until a
        /// write.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// The reporting level does not change the layout, so only Apply is enabled.
        /// </summary>
        private void comboBoxAutoFindReportingLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// Lets the host run the Cancel button's path; the sender and event arguments are not used.
        /// </summary>
        public void CancelPressed()
        {
            buttonCancel_Click(null, null);
        }

        /// <summary>
        /// Runs the Accept button's path and passes forceClose through unchanged.
        /// </summary>
        public void EnterPressed(bool forceClose = false)
        {
            Accept(forceClose);
        }
    }
}
