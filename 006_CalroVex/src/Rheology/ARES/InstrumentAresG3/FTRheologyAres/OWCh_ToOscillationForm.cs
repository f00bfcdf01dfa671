/*
 * Shows a modal dialog that collects per-step frequency-generation settings for a transform and
 * stores them in one cloned settings object per selected results step. HandleForm builds the step
 * list and its frequency-range labels, then shows the form. Selecting a step loads that step's
 * settings into the controls through fromDts. Mode changes, validated text and step switches write
 * the controls back through PersistUiToDataTransformSettings. Two suspend flags keep the
 * programmatic radio-button changes made while loading from writing a half-set state back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    public partial class OWCh_ToOscillationForm : Form
    {
        /// <summary>
        /// Set while fromDts checks the linear sub-mode radios, so their CheckedChanged handler
        /// does not recompute visibility mid-load.
        /// </summary>
        private bool _suspendLinearSubModeEvents;
        /// <summary>
        /// Set for the whole mode-loading block in fromDts; the mode and combine-bins handlers
        /// return early so loading a step never persists a partly updated UI back into it.
        /// </summary>
        private bool _suspendGenModeEvents;

        public OWCh_ToOscillationForm()
        {
            InitializeComponent();
            FreqRangeStrings = new List<string>();
            DtsList = new List<DataTransformSettings>();
        }

        /// <summary>
        /// Fills the step list with one clone of dtsRef per index. Each clone has the frequency
        /// range found by ExtractFreqRange applied, and its label reads "name [range]". Setting
        /// SelectedIndex to 0 raises SelectedIndexChanged, which loads the first step into the
        /// controls. _lastStepIndex is reset to -1 first so no previous run's selection is
        /// persisted into the new list. Returns true only when the dialog closes with OK.
        /// </summary>
        internal bool HandleForm(IResultsFile sourceResults, List<int> stepIndices, ref DataTransformSettings dtsRef)
        {
            stepListBox.Items.Clear();
            FreqRangeStrings.Clear();
            _lastStepIndex = -1;
            DtsList.Clear();
            foreach (int index in stepIndices)
            {
                string stepName = ((IResultsZoneMain)((IResultsFileMain)sourceResults)[index]).Name;
                DataTransformSettings dts = (DataTransformSettings)dtsRef.Clone();
                DtsList.Add(dts);
                string freqRange = ExtractFreqRange(sourceResults, index, ref dts);
                string strName = stepName + " [" + freqRange + "]";
                stepListBox.Items.Add(strName);
                FreqRangeStrings.Add(freqRange);
            }

            stepListBox.SelectedIndex = DtsList.Count > 0 ? 0 : -1;
            bool dialogResult = ShowDialog(MainApp.App.MainForm) == DialogResult.OK;
            return dialogResult;
        }

        /// <summary>
        /// The positive integer, or, for IncrementRadS, double values last accepted from the text
        /// boxes. Invalid text leaves them unchanged.
        /// </summary>
        internal int PointsPerDecade { get; set; }
        internal int PointCount { get; set; }
        internal double IncrementRadS { get; set; } = 1.0;
        private List<string> FreqRangeStrings { get; set; }
        /// <summary>
        /// Parallel to stepListBox.Items: entry i holds the settings for list row i.
        /// </summary>
        internal List<DataTransformSettings> DtsList { get; set; }

        /// <summary>
        /// Persists the controls into the previously selected step before loading the new one.
        /// Reversing the order would overwrite the edits with the new step's values. Reselecting
        /// the same row skips the persist.
        /// </summary>
        private void StepListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selection = stepListBox.SelectedIndex;
            if (selection < 0) return;
            if (_lastStepIndex >= 0 && _lastStepIndex < DtsList.Count && _lastStepIndex != selection)
                PersistUiToDataTransformSettings(DtsList[_lastStepIndex]);
            _lastStepIndex = selection;
            fromDts(selection);
        }

        /// <summary>
        /// Checking one radio in a group unchecks its sibling, so both handlers run; each refreshes
        /// visibility and saves the selected step.
        /// </summary>
        private void LinearBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendGenModeEvents) return;
            UpdateFrequencyControlsVisibility();
            PersistCurrentStepIfAny();
        }

        private void LogBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendGenModeEvents) return;
            UpdateFrequencyControlsVisibility();
            PersistCurrentStepIfAny();
        }

        private void FftBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendGenModeEvents) return;
            UpdateFrequencyControlsVisibility();
            PersistCurrentStepIfAny();
        }

        private void CombineFftHighFreqBinsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendGenModeEvents) return;
            PersistCurrentStepIfAny();
        }

        /// <summary>
        /// Only changes which value box is shown. The sub-mode reaches the settings on the next
        /// persist, such as a mode change, a validated box, a step switch, Apply to all or closing.
        /// </summary>
        private void LinearSpacingSubMode_CheckedChanged(object sender, EventArgs e)
        {
            if (_suspendLinearSubModeEvents) return;
            UpdateFrequencyControlsVisibility();
        }

        /// <summary>
        /// Non-numeric, zero or empty text keeps the previous PointsPerDecade, and that previous
        /// value is what gets persisted.
        /// </summary>
        private void OnPpdValidated(object sender, EventArgs e)
        {
            if (int.TryParse(ppdBox.Text, out var ppd) && ppd > 0) PointsPerDecade = ppd;
            PersistCurrentStepIfAny();
        }

        private void OnPointsValidated(object sender, EventArgs e)
        {
            if (int.TryParse(pointBox.Text, out var pts) && pts > 0) PointCount = pts;
            PersistCurrentStepIfAny();
        }

        private void OnIncrementValidated(object sender, EventArgs e)
        {
            // Parses with the current culture. A separator other than the culture's decimal mark
            // makes TryParse fail, so the previous increment is kept.
            if (double.TryParse(incrementBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture,
                    out var inc) && inc > 0.0)
                IncrementRadS = inc;
            PersistCurrentStepIfAny();
        }

        /// <summary>
        /// Allows digits and control characters such as backspace; everything else is swallowed.
        /// </summary>
        private void OnIntegerNumericKeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>Digits always allowed; one decimal separator (either . or ,).</summary>
        private void OnIncrementDecimalKeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
                return;
            if (char.IsDigit(e.KeyChar))
                return;
            if (e.KeyChar == '.' || e.KeyChar == ',')
            {
                // Typing replaces the selection, so the selected text is removed before checking
                // for an existing separator. For example, with "1.5" and ".5" selected, typing ","
                // is allowed.
                TextBox tb = (TextBox)sender;
                string t = tb.Text;
                if (tb.SelectionLength > 0)
                    t = t.Remove(tb.SelectionStart, tb.SelectionLength);
                if (t.IndexOf('.') >= 0 || t.IndexOf(',') >= 0)
                    e.Handled = true;
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// Runs for both OK and Cancel, writing the current controls into the selected step's
        /// settings.
        /// </summary>
        private void OnFormClose(object sender, FormClosedEventArgs e)
        {
            toDts();
        }

        private void fromDts(int currSel)
        {
            if (currSel < 0 || currSel >= DtsList.Count) return;
            fromDts(DtsList[currSel]);
        }

        /// <summary>
        /// Load UI from one step's settings.
        /// </summary>
        private void fromDts(DataTransformSettings dts)
        {
            PointsPerDecade = dts.OWChPtsPerDecade;
            PointCount = dts.OWChPoints;
            // A stored increment of zero or less shows as 1.
            IncrementRadS = dts.OWChIncrementRadS > 0d ? dts.OWChIncrementRadS : 1d;

            // Assigning Text does not raise Validated, so these lines do not trigger a persist.
            ppdBox.Text = PointsPerDecade.ToString();
            pointBox.Text = PointCount.ToString();
            incrementBox.Text = IncrementRadS.ToString(CultureInfo.CurrentCulture);

            _suspendGenModeEvents = true;
            try
            {
                if (dts.OWChFFTMode)
                {
                    _suspendLinearSubModeEvents = true;
                    try
                    {
                        fftBtn.Checked = true;
                        logBtn.Checked = false;
                        linearBtn.Checked = false;
                    }
                    finally
                    {
                        _suspendLinearSubModeEvents = false;
                    }

                    combineFftHighFreqBinsCheckBox.Checked = dts.OWChCombineFFTbins != 0;
                }
                else
                {
                    combineFftHighFreqBinsCheckBox.Checked = false;
                    _suspendLinearSubModeEvents = true;
                    try
                    {
                        // Flag 1 selects logarithmic, 0 linear by points and 2 linear by
                        // increment. Any other value, for example 5, shows linear by points.
                        switch (dts.OWChLogFlag)
                        {
                            case 1:
                                logBtn.Checked = true;
                                linearBtn.Checked = false;
                                linearByPointsRadio.Checked = true;
                                linearByIncrementRadio.Checked = false;
                                break;
                            case 0:
                                logBtn.Checked = false;
                                linearBtn.Checked = true;
                                linearByPointsRadio.Checked = true;
                                linearByIncrementRadio.Checked = false;
                                break;
                            case 2:
                                logBtn.Checked = false;
                                linearBtn.Checked = true;
                                linearByPointsRadio.Checked = false;
                                linearByIncrementRadio.Checked = true;
                                break;
                            default:
                                logBtn.Checked = dts.OWChLogFlag == 1;
                                linearBtn.Checked = dts.OWChLogFlag != 1;
                                linearByPointsRadio.Checked = true;
                                linearByIncrementRadio.Checked = false;
                                break;
                        }
                    }
                    finally
                    {
                        _suspendLinearSubModeEvents = false;
                    }
                }
            }
            finally
            {
                _suspendGenModeEvents = false;
            }

            // Runs after the flags are cleared because the suppressed handlers skipped the
            // visibility update.
            UpdateFrequencyControlsVisibility();
        }

        private void toDts()
        {
            int selection = stepListBox.SelectedIndex;
            if (selection < 0) return;
            PersistUiToDataTransformSettings(DtsList[selection]);
        }

        /// <summary>
        /// Text boxes are synced first so typed but not yet validated values are included. FFT mode
        /// writes only the FFT fields. Otherwise the combine flag is cleared and points per decade
        /// is always written, but points or increment is written only for the chosen linear
        /// sub-mode. Fields the current mode does not write keep their earlier values.
        /// </summary>
        private void PersistUiToDataTransformSettings(DataTransformSettings dts)
        {
            SyncNumericFieldsFromText();

            if (fftBtn.Checked)
            {
                dts.OWChFFTMode = true;
                dts.OWChCombineFFTbins = combineFftHighFreqBinsCheckBox.Checked ? 1 : 0;
            }
            else
            {
                dts.OWChFFTMode = false;
                dts.OWChCombineFFTbins = 0;
                dts.OWChPtsPerDecade = PointsPerDecade;
                if (logBtn.Checked)
                    dts.OWChLogFlag = 1;
                else if (linearByPointsRadio.Checked)
                {
                    dts.OWChLogFlag = 0;
                    dts.OWChPoints = PointCount;
                }
                else
                {
                    dts.OWChLogFlag = 2;
                    dts.OWChIncrementRadS = IncrementRadS;
                }
            }
        }

        /// <summary>Take valid values from the text boxes before persisting.</summary>
        private void SyncNumericFieldsFromText()
        {
            if (int.TryParse(pointBox.Text, out var pts) && pts > 0) PointCount = pts;
            if (int.TryParse(ppdBox.Text, out var ppd) && ppd > 0) PointsPerDecade = ppd;
            if (double.TryParse(incrementBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var inc) &&
                inc > 0.0)
                IncrementRadS = inc;
        }

        private void PersistCurrentStepIfAny()
        {
            int sel = stepListBox.SelectedIndex;
            if (sel < 0) return;
            PersistUiToDataTransformSettings(DtsList[sel]);
        }

        /// <summary>PPD visible only for Log; Points/Increment subtype when Linear; FFT hides subtype and ppd rows.</summary>
        private void UpdateFrequencyControlsVisibility()
        {
            // FFT hides both the sub-mode panel and the value row and shows only the combine-bins
            // checkbox.
            if (fftBtn.Checked)
            {
                linearSpacingPanel.Visible = false;
                frequencyValueRowPanel.Visible = false;
                combineFftHighFreqBinsCheckBox.Visible = true;
                return;
            }

            combineFftHighFreqBinsCheckBox.Visible = false;
            // Logarithmic shows only points per decade. Linear shows either the point count or the
            // increment, depending on the sub-mode radio.
            bool showLog = logBtn.Checked;
            linearSpacingPanel.Visible = !showLog;
            frequencyValueRowPanel.Visible = true;

            ppdBox.Visible = showLog;
            ppdLbl.Visible = showLog;

            bool incrementMode = linearByIncrementRadio.Checked;
            pointBox.Visible = !showLog && !incrementMode;
            pointLbl.Visible = !showLog && !incrementMode;
            incrementBox.Visible = !showLog && incrementMode;
            incrementLbl.Visible = !showLog && incrementMode;
        }

        /// <summary>
        /// Walk backward in the zone list to the most recent frequency-range event
        /// and apply it to <paramref name="dts"/>.
        /// </summary>
        private string ExtractFreqRange(IResultsFile sourceResults, int owchIndex, ref DataTransformSettings dts)
        {
            bool found = false;
            // Walks from the step back toward zone 0 and stops after the first zone in which any
            // event parses. Zones without events are skipped. The remaining events of that zone
            // are still parsed, so later ones can overwrite earlier ones.
            for (int loopIndex = owchIndex; loopIndex >= 0 && !found; loopIndex--)
            {
                // In the step's own zone, the event scan stops at the first event that does not
                // parse. In earlier zones every event is tried.
                bool firstPoint = owchIndex == loopIndex;
                ResultsMatrix instrumentEvents = ((IHasInstrumentEvents)((IResultsFileMain)sourceResults)[loopIndex]).InstrumentEvents;
                if (instrumentEvents == null || instrumentEvents.PointCount <= 0) continue;

                instrumentEvents = ((IHasInstrumentEvents)((IResultsFileMain)sourceResults)[loopIndex]).InstrumentEvents;
                for (int i = 0; i < instrumentEvents.PointCount; i++)
                {
                    var id = instrumentEvents.GetInt(VariableConstants.EventId, i);
                    var desc = instrumentEvents.GetString(VariableConstants.EventDescription, i);
                    if (ParseAnalysisEvent.ParseFromEvent(ref dts, id, desc))
                        found = true;
                    else if (firstPoint)
                        break;
                }
            }

            // The unit text comes from the user's current angular-frequency unit preference.
            var subModeVars = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
            var unitFreq = VariablesManager.Instance.FindVariable(VariableConstants.AngularFrequency);
            string newUnit = unitFreq.GetCurrentUnits(subModeVars);

            // For example, a min of 0.1 and a max of 100 give "0.1 - 100" followed by the unit
            // text. With no parsed event the label is "--", and the FFT suffix is added only when
            // a range was found.
            var freqRange = found
                ? $"{dts.OWChMinFreq} - {dts.OWChMaxFreq} {newUnit}"
                : "--";
            if (found && dts.OWChFFTMode)
                freqRange += " (" + CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources
                                 .OWChTransform_FFT + ")";
            return freqRange;
        }

        /// <summary>
        /// Writes the current controls into every step, so all steps share the same mode and
        /// values. Fields the current mode does not write, such as each step's min and max
        /// frequency, stay per step.
        /// </summary>
        private void OnApplyAll(object sender, EventArgs e)
        {
            SyncNumericFieldsFromText();
            for (int i = 0; i < DtsList.Count; i++)
            {
                // All steps follow current UI (global OWCh transform)
                PersistUiToDataTransformSettings(DtsList[i]);
            }
        }
    }
}
