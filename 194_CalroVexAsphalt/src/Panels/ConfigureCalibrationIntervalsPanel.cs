/*
 * Edits how often each of five calibration types must be repeated, and what happens when a
 * calibration is missing or out of date, writing changes directly into the CalibrationMonitor of
 * the assigned CalibrateHandler. On Load, if the handler is set, each type's text box and
 * Days/Months radio pair are found through their shared container and filled from the monitor, and
 * the two action radio groups are set. The _initializing flag keeps the change and validation
 * handlers quiet while this happens. After that, a text box must pass Validating (an integer from
 * 1 to 365 days or 1 to 12 months) before Validated stores it. A unit switch converts the current
 * number, or reuses the last value chosen in that unit, which _daysAndMonths keeps per type.
 */
namespace CalroVex.Asphalt.Panels
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Resources = CalroVex.Asphalt.Properties.Resources;

    /// <summary>
    /// This panel is used to set configuration parameters/settings for the calibration intervals.
    /// </summary>
    public class ConfigureCalibrationIntervalsPanel : UserControl
    {
        /// <summary>
        /// Indicates that the UI is being initialized.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Create a new instance of the ConfigureCalibrationIntervalsPanel class, and initialize it.
        /// </summary>
        public ConfigureCalibrationIntervalsPanel()
        {
            // The designer code builds every child control and hooks up all event handlers, so
            // this call has to come before anything that touches controls.
            this.InitializeComponent();
            // Set again after InitializeComponent so the panel's background stays transparent
            // whatever the applied resources contain.
            this.BackColor = Color.Transparent;

            // Passes this whole panel and the primary button colour to the shared helper, so the
            // group boxes inside match the main form's styling.
            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);
        }    

        #region Properties

        /// <summary>
        /// Gets or sets the CalibrateHandler being edited by this panel.
        /// Can be null.
        /// </summary>
        public AsphaltCalibrate CalibrateHandler { get; set; }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Initialize the UI.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">Information about the current event.</param>
        private void ConfigureCalibrationIntervalsLoad(object sender, EventArgs e)
        {
            // Filling in the text boxes and checking radio buttons below raises CheckedChanged and
            // can trigger validation. While this flag is true those handlers do nothing, so
            // loading the display never writes back into the monitor.
            _initializing = true;

            // Without a handler there is no monitor to read from, so every control keeps its
            // designer default.
            if (this.CalibrateHandler != null)
            {
                // Makes sure each text box sits in its calibration type's container before the
                // lookup. FindControls searches the text box's parent for that type's radio
                // buttons, so the parent must be the correct panel.
                this.textBoxInstrumentInertia.Parent = this.InstrumentInertiaPanel;
                this.InitializeCalibrationType(AsphaltIntervalCalibrationType.InstrumentInertia, this.textBoxInstrumentInertia);

                this.textBoxGeometryFriction.Parent = this.GeometryFrictionPanel;
                this.InitializeCalibrationType(AsphaltIntervalCalibrationType.GeometryFriction, this.textBoxGeometryFriction);

                this.textBoxUhpZeroHeatFlow.Parent = this.UhpZeroHeatFlowPanel;
                this.InitializeCalibrationType(AsphaltIntervalCalibrationType.UhpZeroHeatFlow, this.textBoxUhpZeroHeatFlow);

                this.textBoxAutoAsphaltRange1.Parent = this.AATemperaturePanelRange1;
                this.InitializeCalibrationType(AsphaltIntervalCalibrationType.AsphaltTemperatureRange1, this.textBoxAutoAsphaltRange1);

                this.textBoxAutoAsphaltRange2.Parent = this.AATemperaturePanelRange2;
                this.InitializeCalibrationType(AsphaltIntervalCalibrationType.AsphaltTemperatureRange2, this.textBoxAutoAsphaltRange2);

                // The action radio buttons are also set while _initializing is still true, so
                // their CheckedChanged handlers cannot write the loaded actions back.
                this.InitializeActions();
            }

            // Cleared only after every control is filled, so later user edits reach the monitor.
            _initializing = false;
        }

        /// <summary>
        /// Initialize a single calibration type.
        /// </summary>
        /// <param name="calibrationType">The type of panel initialization to perform.</param>
        /// <param name="textBox">The textBox for the calibration type.</param>
        private void InitializeCalibrationType(AsphaltIntervalCalibrationType calibrationType, Control textBox)
        {
            // FindControls returns null unless a text box and both Days and Months buttons are
            // found. In that case this type is left as designed, with no error.
            ControlSet controls = FindControls(calibrationType, textBox);

            if (controls != null)
            {
                this.InitializeCalibrationType(controls);
            }
        }

        /// <summary>
        /// Initialize panel to match the specified calibration type.
        /// </summary>
        /// <param name="controls">A set of controls for a single calibration type on the panel.</param>
        private void InitializeCalibrationType(ControlSet controls)
        {
            // This overload also runs after every update, to refresh the display from the
            // monitor's stored value.
            if (this.CalibrateHandler != null)
            {
                CalibrationTimeInterval interval = this.CalibrateHandler.CalibrationMonitor.Find(controls.CalibrationType);
                // A type the monitor does not know, or one marked NonCalibrationTime, is left
                // untouched: no radio button, text or tool tip is set, and no DaysAndMonths record
                // is created.
                if (interval != null && interval.IntervalType != CalibrationIntervalType.NonCalibrationTime)
                {
                    // Setting both buttons from the stored type keeps the display in step with the
                    // monitor. Setting a button that is already checked raises no CheckedChanged.
                    controls.RadioButtonDays.Checked = (interval.IntervalType == CalibrationIntervalType.Days);
                    controls.RadioButtonMonths.Checked = (interval.IntervalType == CalibrationIntervalType.Months);
                    // The text shows the monitor's stored number, which may differ from what the
                    // caller passed if the monitor adjusts it.
                    controls.TextBox.Text = interval.NumberOfDaysOrMonths.ToString(CultureInfo.CurrentCulture);
                    // The tool tip range follows the stored unit, so it reads 1 - 365 for days and
                    // 1 - 12 for months.
                    SetToolTip(interval.IntervalType, controls.TextBox);

                    // Set up the preferred (i.e. last selected) value for days or months.
                    DaysAndMonths daysMonths = this.FindDaysAndMonths(controls.CalibrationType);
                    // The record is created only the first time a type is shown. Later refreshes
                    // keep whatever UpdateCalibrationType has recorded.
                    if (daysMonths == null)
                    {
                        // Both fields start at -1. Only the unit currently stored gets the loaded
                        // number, so the other unit is converted on its first switch. Example: 6
                        // months loads as Days -1, Months 6.
                        daysMonths = new DaysAndMonths(controls.CalibrationType);
                        if (controls.RadioButtonDays.Checked)
                        {
                            daysMonths.Days = interval.NumberOfDaysOrMonths;
                        }
                        else
                        {
                            daysMonths.Months = interval.NumberOfDaysOrMonths;
                        }

                        // The list gets at most one entry per calibration type, because this add
                        // runs only when FindDaysAndMonths found none.
                        _daysAndMonths.Add(daysMonths);
                    }
                }
            }
        }

        /// <summary>
        /// A list of calibration intervals that this panel manages, and the last number of days or months selected.
        /// </summary>
        private readonly System.Collections.Generic.List<DaysAndMonths> _daysAndMonths = new System.Collections.Generic.List<DaysAndMonths>();
        /// <summary>
        /// Remembers, per calibration type, the last count used in each unit. A switch back to a
        /// unit can then restore the user's own number instead of a rounded conversion. A value of
        /// -1 means that unit has no remembered count yet.
        /// </summary>
        private class DaysAndMonths
        {
            public DaysAndMonths(AsphaltIntervalCalibrationType calibrationType)
            {
                this.CalibrationType = calibrationType;
                this.Days = -1;
                this.Months = -1;
            }

            /// <summary>
            /// Used as the lookup key by FindDaysAndMonths, so it is fixed once the record is
            /// built.
            /// </summary>
            public AsphaltIntervalCalibrationType CalibrationType { get; private set; }

            /// <summary>
            /// Checked with &gt;= 0 in IntervalRadioButtonCheckedChanged to tell a remembered value
            /// from the -1 "none" marker.
            /// </summary>
            public int Days { get; set; }

            public int Months { get; set; }

            /// <summary>
            /// Only used for diagnostics, such as the debugger display.
            /// </summary>
            public override string ToString()
            {
                return string.Format("DaysAndMonths: {0} days {1}, months {2}", CalibrationType, Days, Months);
            }
        }

        /// <summary>
        /// Does a linear search of _daysAndMonths and returns the first match, or null when the
        /// type has never been initialised with a usable interval.
        /// </summary>
        private DaysAndMonths FindDaysAndMonths(AsphaltIntervalCalibrationType calibrationType)
        {
            DaysAndMonths daysMonths = null;
            foreach (DaysAndMonths days in _daysAndMonths)
            {
                if (days.CalibrationType == calibrationType)
                {
                    daysMonths = days;
                    break;
                }
            }

            return daysMonths;
        }

        /// <summary>
        /// Set the tool tip to show the minimum and maximum valid values.
        /// </summary>
        /// <param name="calibrationIntervalType">The unit for the minimum and maximum values.</param>
        /// <param name="textBox">Where to show the tool tip.</param>
        private void SetToolTip(CalibrationIntervalType calibrationIntervalType, Control textBox)
        {
            // Set the tool tip to show the valid range.
            string tip = "1 - " + GetMaxValue(calibrationIntervalType).ToString(CultureInfo.CurrentCulture);
            // Replaces any earlier tip on the same text box, so a unit switch updates the range
            // shown.
            this.toolTip1.SetToolTip(textBox, tip);
        }

        /// <summary>
        /// Return the maximum valid value.
        /// </summary>
        /// <param name="calibrationIntervalType">Days or months.</param>
        /// <returns>The maximum value.</returns>
        private static int GetMaxValue(CalibrationIntervalType calibrationIntervalType)
        {
            int maxValue;
            // Any value other than Days, including NonCalibrationTime, gets the month maximum.
            switch (calibrationIntervalType)
            {
                case CalibrationIntervalType.Days:
                    maxValue = 365;
                    break;

                default:
                    maxValue = 12;
                    break;
            }

            return maxValue;
        }

        /// <summary>
        /// Limit a value to valid values (user entered a value that is too large or small, adjust the value).
        /// </summary>
        /// <param name="calibrationIntervalType">Days or months.</param>
        /// <param name="count">The value.</param>
        /// <returns>The adjusted value.</returns>
        private static int LimitValue(CalibrationIntervalType calibrationIntervalType, int count)
        {
            // Clamps to the range 1 to GetMaxValue. Examples: 390 days becomes 365, 0 months
            // becomes 1, and 7 months stays 7.
            int maxValue = GetMaxValue(calibrationIntervalType);

            if (count > maxValue)
            {
                return maxValue;
            }

            if (count < 1)
            {
                return 1;
            }

            return count;
        }

        /// <summary>
        /// User has checked the Days button.
        /// </summary>
        /// <param name="sender">RadioButton that triggered the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void RadioButtonDaysCheckedChanged(object sender, EventArgs e)
        {
            // Both Days and Months buttons of all four interval groups are wired to this handler.
            // The calibration type comes from the sender's Tag, not from which handler ran.
            IntervalRadioButtonCheckedChanged(sender, CalibrationIntervalType.Days);
        }

        /// <summary>
        /// User has checked the Months button.
        /// </summary>
        /// <param name="sender">RadioButton that triggered the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void RadioButtonMonthsCheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the Days handler. The unit passed is the one the user has just selected.
            this.IntervalRadioButtonCheckedChanged(sender, CalibrationIntervalType.Months);
        }

        /// <summary>
        /// The radio button for days or months has changed.  Update the controlled config value.
        /// </summary>
        /// <param name="sender">Radio button object that triggered the event.</param>
        /// <param name="intervalType">The interval type (days or months).</param>
        private void IntervalRadioButtonCheckedChanged(object sender, CalibrationIntervalType intervalType)
        {
            RadioButton radioButton = sender as RadioButton;

            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked. Only the newly checked one continues, so one unit switch causes exactly one
            // update.
            if (radioButton != null && radioButton.Checked && !_initializing)
            {
                // The radio buttons' Tag holds the calibration type's enum name. An empty or
                // unknown Tag gives Unknown, and the switch is ignored.
                AsphaltIntervalCalibrationType calibrationType = GetCalibrationType(radioButton);

                if (calibrationType != AsphaltIntervalCalibrationType.Unknown)
                {
                    // The button's parent is the inner button panel. FindControls climbs one level
                    // from there, to the same container that holds the type's text box.
                    ControlSet controls = ConfigureCalibrationIntervalsPanel.FindControls(calibrationType, radioButton.Parent);
                    DaysAndMonths daysMonths = this.FindDaysAndMonths(calibrationType);
                    int count;

                    // The text box still holds the count in the old unit. If it is empty or not an
                    // integer, the unit switch changes nothing in the monitor.
                    if (controls != null && ReadInt(controls.TextBox, out count))
                    {
                        // Update the chosen days or months to be the last value selected.
                        if (intervalType == CalibrationIntervalType.Days)
                        {
                            // A days value remembered from earlier wins over conversion. For
                            // example, after choosing 45 days, then months, then days again, 45
                            // comes back instead of 2 × 30.
                            if (daysMonths != null && daysMonths.Days >= 0)
                            {
                                count = daysMonths.Days;
                            }
                            else
                            {
                                // convert months to days (for the case where the user uses months, then changes to days)
                                switch (count)
                                {
                                    case 6:
                                        count = 182;
                                        break;

                                    case 12:
                                        count = 365;
                                        break;

                                    default:
                                        count *= 30;
                                        break;
                                }
                            }

                            // The result is clamped, so 13 months (390 days) is stored as 365.
                            count = LimitValue(CalibrationIntervalType.Days, count);
                        }
                        else
                        {
                            if (daysMonths != null && daysMonths.Months >= 0)
                            {
                                count = daysMonths.Months;
                            }
                            else
                            {
                                // Converts days to months. Math.Round rounds halves to even: 45
                                // days gives 1.5, which becomes 2, and 75 days gives 2.5, which
                                // also becomes 2. 10 days gives 0, which LimitValue then raises to
                                // 1.
                                count = (int)Math.Round(count / 30.0);
                            }

                            count = ConfigureCalibrationIntervalsPanel.LimitValue(CalibrationIntervalType.Months, count);
                        }

                        // Writes the converted count in the new unit to the monitor and records it
                        // as the last value for that unit.
                        this.UpdateCalibrationType(controls, intervalType, count);
                    }
                }
            }
        }

        /// <summary>
        /// Update the configuration value for a calibration type.
        /// </summary>
        /// <param name="controls">The control set for a calibration type.</param>
        /// <param name="intervalType">Days or months.</param>
        /// <param name="count">The value to set for the configuration.</param>
        private void UpdateCalibrationType(ControlSet controls, CalibrationIntervalType intervalType, int count)
        {
            if (this.CalibrateHandler != null)
            {
                // Only types the monitor already knows can be changed. For any other type this
                // call does nothing, so the display and remembered values stay as they were.
                if (this.CalibrateHandler.CalibrationMonitor.Find(controls.CalibrationType) != null)
                {
                    this.CalibrateHandler.CalibrationMonitor.SetCalibrationInterval(controls.CalibrationType, intervalType, count);
                    // Rebuilds the text, radio buttons and tool tip from the monitor right after
                    // the write, so the screen shows what was stored.
                    this.InitializeCalibrationType(controls);

                    // Keep track of the last value, in case the user checks days after checking months.
                    DaysAndMonths daysMonths = this.FindDaysAndMonths(controls.CalibrationType);
                    // This runs after the refresh. If this type had no record before, the refresh
                    // has just created one, so the new count is always remembered.
                    if (daysMonths != null)
                    {
                        if (intervalType == CalibrationIntervalType.Days)
                        {
                            daysMonths.Days = count;
                        }
                        else
                        {
                            daysMonths.Months = count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A textBox for days or months is validating.
        /// </summary>
        /// <param name="sender">TextBox that triggered the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void TextBoxValidating(object sender, CancelEventArgs e)
        {
            ControlSet controls;
            TextBox textBox = GetTextBoxInformation(sender, out controls);
            if (textBox != null && controls != null)
            {
                // The maximum follows whichever unit is checked: 365 with Days, and 12 otherwise
                // (even if neither button is checked).
                ValidateInt32(textBox, e, GetMaxValue(controls.RadioButtonDays.Checked ? CalibrationIntervalType.Days : CalibrationIntervalType.Months), _initializing, this.errorProvider1);
            }
        }

        /// <summary>
        /// Find information about a control and return them.
        /// </summary>
        /// <param name="control">The control that triggered the event.</param>
        /// <param name="controls">The set of controls that the event control belongs to.</param>
        /// <returns>The control that triggered the event, or null if the control did not match the expected type.</returns>
        private static TextBox GetTextBoxInformation(object control, out ControlSet controls)
        {
            // Both outputs start empty, so callers can test the control and the ControlSet for
            // null and skip anything that is not a tagged text box in a complete group.
            controls = null;
            TextBox textBox = control as TextBox;

            if (textBox != null)
            {
                AsphaltIntervalCalibrationType calibrationType = GetCalibrationType(textBox);

                if (calibrationType != AsphaltIntervalCalibrationType.Unknown)
                {
                    // Starting from the text box itself searches its parent container. This is the
                    // same container the radio-button path reaches through the button's inner
                    // panel.
                    controls = ConfigureCalibrationIntervalsPanel.FindControls(calibrationType, textBox);
                }
            }

            return textBox;
        }

        /// <summary>
        /// A textBox has finished validating.  If the value is valid, update the current calibration configuration.
        /// </summary>
        /// <param name="sender">TextBox that triggered the event.</param>
        /// <param name="e">Additional information about the event.</param>
        private void TextBoxValidated(object sender, EventArgs e)
        {
            ControlSet controls;
            TextBox textBox = GetTextBoxInformation(sender, out controls);
            int value;
            // Validated runs only if Validating did not cancel, so by now the value is an integer
            // in range. The int parse is repeated here only to get the number back.
            if (textBox != null && controls != null && ReadInt(textBox, out value))
            {
                this.UpdateCalibrationType(controls, controls.RadioButtonDays.Checked ? CalibrationIntervalType.Days : CalibrationIntervalType.Months, value);
            }
        }

        /// <summary>
        /// Read the value from a textBox, return true if the value is a valid integer.
        /// </summary>
        /// <param name="textBox">The box to a value from.</param>
        /// <param name="value">The value of the box.</param>
        /// <returns>True if the value is a valid integer, false otherwise.</returns>
        private static bool ReadInt(Control textBox, out int value)
        {
            // Parses with the current culture. On failure, value is 0 and the caller skips the
            // update.
            return int.TryParse(textBox.Text, out value);
        }

        /// <summary>
        /// Validate a text box for holding an Int32 value.
        /// </summary>
        /// <param name="control">The textbox to validate.</param>
        /// <param name="e">The information about the current cancel event.</param>
        /// <param name="maxCount">The maximum value of number of days or months.</param>
        /// <param name="initializing">Indicates the UI is being initialized.</param>
        /// <param name="errorProvider">Where to display the error associated with an invalid entry.</param>
        public static void ValidateInt32(TextBox control, CancelEventArgs e, int maxCount, bool initializing, ErrorProvider errorProvider)
        {
            // Returns early without touching the error provider, so any error already shown stays
            // as it is during initialisation.
            if (initializing)
            {
                // Don't check values while the data/display is being initialized.
                return;
            }

            int value;
            string errorString = null;

            // Setting e.Cancel keeps focus in the text box until the user enters a valid number.
            if (!int.TryParse(control.Text, out value))
            {
                errorString = Resources.EnterNumber;
                e.Cancel = true;
            }
            else if (value < 1 || value > maxCount)
            {
                // Used for integers outside 1 to maxCount. For example, 400 with Days checked is
                // rejected against 365.
                errorString = string.Format(Resources.EnterNumberRange, 1, maxCount);
                e.Cancel = true;
            }

            // A null errorString clears any earlier error icon once the entry becomes valid.
            errorProvider.SetError(control, errorString);
        }

        /// <summary>
        /// Get the Calibration type for the specified control, and return it.
        /// </summary>
        /// <param name="control">The control that is associated with a calibration type.</param>
        /// <returns>The calibration type, or Unknown if the calibration type is not known.</returns>
        private static AsphaltIntervalCalibrationType GetCalibrationType(Control control)
        {
            if (control != null)
            {
                // The tags contain the name of a AsphaltIntervalCalibrationType.
                string tag = control.Tag as string;
                if (!string.IsNullOrEmpty(tag))
                {
                    AsphaltIntervalCalibrationType calibrationType;
                    // The match is case-sensitive, so the Tag must spell the enum name exactly as
                    // declared.
                    if (Enum.TryParse(tag, false, out calibrationType))
                    {
                        return calibrationType;
                    }
                    else
                    {
                        // Failures are only traced. The caller gets Unknown and quietly skips the
                        // event.
                        Trace.WriteLine("The control " + control.Name + " did not have a valid tag (calibration type) " + tag);
                    }
                }
                else
                {
                    Trace.WriteLine("The control " + control.Name + " did not have a tag (calibration type)");
                }
            }

            return AsphaltIntervalCalibrationType.Unknown;
        }

        /// <summary>
        /// Find the controls that are associated with a calibration type.
        /// </summary>
        /// <param name="calibrationType">The calibration type to look for controls for.</param>
        /// <param name="startControl">Where to start looking for the controls.</param>
        /// <returns>The ControlSet with all the controls required to edit the calibration type, or null if not all the controls were found.</returns>
        private static ControlSet FindControls(AsphaltIntervalCalibrationType calibrationType, Control startControl)
        {
            ControlSet controls = null;

            // A control with no parent has no siblings to search, so it yields null.
            if (startControl != null && startControl.Parent != null)
            {
                TextBox textBox = null;
                RadioButton daysButton = null;
                RadioButton monthsButton = null;

                // Only direct children of the container are checked. Text boxes are matched by
                // type, and the last one found wins. Radio buttons are looked for one level down,
                // inside any child Panel.
                foreach (Control control in startControl.Parent.Controls)
                {
                    TextBox tBox = control as TextBox;
                    if (tBox != null)
                    {
                        textBox = tBox;
                    }
                    else
                    {
                        Panel panel = control as Panel;
                        if (panel != null)
                        {
                            foreach (var c in panel.Controls)
                            {
                                RadioButton button = c as RadioButton;
                                if (button != null)
                                {
                                    // The Days and Months buttons are told apart only by their
                                    // displayed Text, with an exact, case-sensitive match. If the
                                    // resource text for these buttons changes, the lookup fails
                                    // and the type stops responding.
                                    if (button.Text.Equals("Days"))
                                    {
                                        daysButton = button;
                                    }
                                    else if (button.Text.Equals("Months"))
                                    {
                                        monthsButton = button;
                                    }
                                }
                            }
                        }
                    }
                }

                // All three controls are required. A partial group returns null, so callers never
                // get a ControlSet with a missing member.
                if (textBox != null && daysButton != null && monthsButton != null)
                {
                    controls = new ControlSet(calibrationType, textBox, daysButton, monthsButton);
                }
            }

            return controls;
        }

        /// <summary>
        /// This is a set of controls that go together on the layout of 
        /// this panel for a calibration interval.
        /// </summary>
        private class ControlSet
        {
            /// <summary>
            /// Groups one calibration type's text box and its two unit buttons. The set is rebuilt
            /// on each lookup and cannot be changed after construction.
            /// </summary>
            public ControlSet(AsphaltIntervalCalibrationType calibrationType, TextBox textBox, RadioButton radioButtonDays, RadioButton radioButtonMonths)
            {
                this.CalibrationType = calibrationType;
                this.TextBox = textBox;
                this.RadioButtonDays = radioButtonDays;
                this.RadioButtonMonths = radioButtonMonths;
            }

            public AsphaltIntervalCalibrationType CalibrationType { get; private set; }

            public TextBox TextBox { get; private set; }

            public RadioButton RadioButtonDays { get; private set; }

            public RadioButton RadioButtonMonths { get; private set; }

            public override string ToString()
            {
                return string.Format("ControlSet: {0}", this.CalibrationType);
            }
        }

        /// <summary>
        /// Initialize the staring configuration of the running actions radio buttons.
        /// </summary>
        private void InitializeActions()
        {
            // Each monitor action setting drives its own group of three radio buttons: one for a
            // calibration never done, one for one out of date.
            if (this.CalibrateHandler != null)
            {
                InitializeAction(this.CalibrateHandler.CalibrationMonitor.ActionOnNoCalibration, radioButtonNotDoneIgnore, radioButtonNotDoneWarn, radioButtonNotDoneDisallow);
                InitializeAction(this.CalibrateHandler.CalibrationMonitor.ActionOnOutOfDateCalibration, radioButtonOutOfDateIgnore, radioButtonOutOfDateWarn, radioButtonOutOfDateDisallow);
            }
        }

        /// <summary>
        /// Set the initial state of the radio buttons to match the specified enumeration.  Only one will be checked.
        /// </summary>
        /// <param name="actions">An action to reflect in the user interface.</param>
        /// <param name="ignoreButton">Button where the ignore action is reflected.</param>
        /// <param name="warnButton">Button where the warn action is reflected.</param>
        /// <param name="disallowButton">Button where the disallow action is reflected.</param>
        private static void InitializeAction(CalibrationActions actions, RadioButton ignoreButton, RadioButton warnButton, RadioButton disallowButton)
        {
            // Each button is set from its own comparison, so an action matching none of the three
            // leaves the whole group unchecked.
            ignoreButton.Checked = (actions == CalibrationActions.Ignore);
            warnButton.Checked = (actions == CalibrationActions.Warn);
            disallowButton.Checked = (actions == CalibrationActions.Disallow);
        }

        private void radioButtonNotDoneIgnore_CheckedChanged(object sender, EventArgs e)
        {
            // The handler passes its own field, not the sender, together with the action that
            // button stands for.
            this.NotDoneButtonCheckedChanged(this.radioButtonNotDoneIgnore, CalibrationActions.Ignore);
        }

        private void NotDoneButtonCheckedChanged(RadioButton radioButton, CalibrationActions action)
        {
            // Only the button that became checked writes, so the unchecking of the previous
            // selection does not override the new action. Nothing is written during Load or
            // without a handler.
            if (radioButton != null && radioButton.Checked && !_initializing && this.CalibrateHandler != null)
            {
                // The new action is assigned to the monitor at once, with no confirm step in this
                // panel.
                this.CalibrateHandler.CalibrationMonitor.ActionOnNoCalibration = action;
            }
        }

        private void radioButtonNotDoneWarn_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting Warn here sets the monitor's action for a calibration that was never done.
            this.NotDoneButtonCheckedChanged(this.radioButtonNotDoneWarn, CalibrationActions.Warn);
        }

        private void radioButtonNotDoneDisallow_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting Disallow here sets the monitor's action for a calibration that was never
            // done.
            this.NotDoneButtonCheckedChanged(this.radioButtonNotDoneDisallow, CalibrationActions.Disallow);
        }

        private void radioButtonOutOfDateIgnore_CheckedChanged(object sender, EventArgs e)
        {
            // The out-of-date group uses the same pattern as the not-done group, but writes a
            // different monitor property.
            this.OutOfDateButtonCheckedChanged(this.radioButtonOutOfDateIgnore, CalibrationActions.Ignore);
        }

        private void OutOfDateButtonCheckedChanged(RadioButton radioButton, CalibrationActions action)
        {
            // Same rules as NotDoneButtonCheckedChanged: only a newly checked button, outside
            // initialisation and with a handler, changes the monitor.
            if (radioButton != null && radioButton.Checked && !_initializing && this.CalibrateHandler != null)
            {
                this.CalibrateHandler.CalibrationMonitor.ActionOnOutOfDateCalibration = action;
            }
        }

        private void radioButtonOutOfDateWarn_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting Warn here sets the monitor's action for an out-of-date calibration.
            this.OutOfDateButtonCheckedChanged(this.radioButtonOutOfDateWarn, CalibrationActions.Warn);
        }

        private void radioButtonOutOfDateDisallow_CheckedChanged(object sender, EventArgs e)
        {
            // Selecting Disallow here sets the monitor's action for an out-of-date calibration.
            this.OutOfDateButtonCheckedChanged(this.radioButtonOutOfDateDisallow, CalibrationActions.Disallow);
        }

        /// <summary>
        /// Called when a key is pressed on a document.  Limit input to numeric values.
        /// </summary>
        /// <param name="sender">The control the key was pressed on.</param>
        /// <param name="e">Details about the event.</param>
        /// <remarks>Enter, CR, Tab and numeric input are allowed.</remarks>
        private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e)
        {
            // Filters keystrokes on all four interval text boxes through the shared helper. Pasted
            // text can still get past it, which is why Validating checks the value again.
            AsphaltUtilities.FilterNumericTextBoxInput(sender, e);
        }

        #endregion Event Handlers

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the error provider and the tool tip, so disposing it releases
            // both.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Always called, so the base control and its child controls are disposed even when
            // there is no container.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureCalibrationIntervalsPanel));
            this.errorProvider1 = new ErrorProvider(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.hostPanel = new Panel();
            this.groupBox1 = new GroupBox();
            this.CalibrationNotDonePanel = new Panel();
            this.panel8 = new Panel();
            this.radioButtonNotDoneDisallow = new RadioButton();
            this.radioButtonNotDoneIgnore = new RadioButton();
            this.radioButtonNotDoneWarn = new RadioButton();
            this.label3 = new Label();
            this.CalibrationOutOfDatePanel = new Panel();
            this.panel10 = new Panel();
            this.radioButtonOutOfDateDisallow = new RadioButton();
            this.radioButtonOutOfDateIgnore = new RadioButton();
            this.radioButtonOutOfDateWarn = new RadioButton();
            this.label4 = new Label();
            this.AATemperaturePanelRange1 = new Panel();
            this.panel12 = new Panel();
            this.radioButtonAutoAsphaltDaysRange1 = new RadioButton();
            this.radioButtonAutoAsphaltMonthsRange1 = new RadioButton();
            this.textBoxAutoAsphaltRange1 = new TextBox();
            this.AATemperatureLabelRange1 = new Label();
            this.UhpZeroHeatFlowPanel = new Panel();
            this.panel14 = new Panel();
            this.radioButtonUhpZeroHeatFlowDays = new RadioButton();
            this.radioButtonUhpZeroHeatFlowMonths = new RadioButton();
            this.textBoxUhpZeroHeatFlow = new TextBox();
            this.label6 = new Label();
            this.panel15 = new Panel();
            this.label7 = new Label();
            this.label8 = new Label();
            this.GeometryFrictionPanel = new Panel();
            this.panel17 = new Panel();
            this.radioButtonGeometryFrictionDays = new RadioButton();
            this.radioButtonGeometryFrictionMonths = new RadioButton();
            this.textBoxGeometryFriction = new TextBox();
            this.label9 = new Label();
            this.panel18 = new Panel();
            this.label10 = new Label();
            this.label11 = new Label();
            this.InstrumentInertiaPanel = new Panel();
            this.panel20 = new Panel();
            this.radioButtonInstrumentInertiaDays = new RadioButton();
            this.radioButtonInstrumentInertiaMonths = new RadioButton();
            this.textBoxInstrumentInertia = new TextBox();
            this.label12 = new Label();
            this.panelInstrumentInertia = new Panel();
            this.labelInstrumentInertia = new Label();
            this.panelInstrumentInertiaButtons = new Panel();
            this.panelGeometryInertia = new Panel();
            this.labelGeometryInertia = new Label();
            this.labelGeometryInertiaInterval = new Label();
            this.panelGeometryFriction = new Panel();
            this.labelGeometryFriction = new Label();
            this.panelGeometryFrictionButtons = new Panel();
            this.panel3 = new Panel();
            this.labelGeometryGapTemperatureCompensation = new Label();
            this.labelGeometryGapTemperatureCompensationInterval = new Label();
            this.panelUhpZeroHeatFlow = new Panel();
            this.labelUhpZeroHeatFlow = new Label();
            this.panelUhpZeroHeatFlowButtons = new Panel();
            this.panelAutoAsphalt = new Panel();
            this.labelAutoAsphalt = new Label();
            this.panelAutoAsphaltButtons = new Panel();
            this.groupBoxRunActions = new GroupBox();
            this.panel4 = new Panel();
            this.label2 = new Label();
            this.panel5 = new Panel();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.panel2 = new Panel();
            this.AATemperaturePanelRange2 = new Panel();
            this.panel7 = new Panel();
            this.radioButtonAutoAsphaltDaysRange2 = new RadioButton();
            this.radioButtonAutoAsphaltMonthsRange2 = new RadioButton();
            this.textBoxAutoAsphaltRange2 = new TextBox();
            this.AATemperatureLabelRange2 = new Label();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.hostPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.CalibrationNotDonePanel.SuspendLayout();
            this.panel8.SuspendLayout();
            this.CalibrationOutOfDatePanel.SuspendLayout();
            this.panel10.SuspendLayout();
            this.AATemperaturePanelRange1.SuspendLayout();
            this.panel12.SuspendLayout();
            this.UhpZeroHeatFlowPanel.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel15.SuspendLayout();
            this.GeometryFrictionPanel.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.InstrumentInertiaPanel.SuspendLayout();
            this.panel20.SuspendLayout();
            this.AATemperaturePanelRange2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // hostPanel
            // 
            this.hostPanel.BackColor = Color.Transparent;
            this.hostPanel.Controls.Add(this.AATemperaturePanelRange2);
            this.hostPanel.Controls.Add(this.groupBox1);
            this.hostPanel.Controls.Add(this.AATemperaturePanelRange1);
            this.hostPanel.Controls.Add(this.UhpZeroHeatFlowPanel);
            this.hostPanel.Controls.Add(this.panel15);
            this.hostPanel.Controls.Add(this.GeometryFrictionPanel);
            this.hostPanel.Controls.Add(this.panel18);
            this.hostPanel.Controls.Add(this.InstrumentInertiaPanel);
            resources.ApplyResources(this.hostPanel, "hostPanel");
            this.hostPanel.Name = "hostPanel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CalibrationNotDonePanel);
            this.groupBox1.Controls.Add(this.CalibrationOutOfDatePanel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // CalibrationNotDonePanel
            // 
            resources.ApplyResources(this.CalibrationNotDonePanel, "CalibrationNotDonePanel");
            this.CalibrationNotDonePanel.Controls.Add(this.panel8);
            this.CalibrationNotDonePanel.Controls.Add(this.label3);
            this.CalibrationNotDonePanel.Name = "CalibrationNotDonePanel";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.radioButtonNotDoneDisallow);
            this.panel8.Controls.Add(this.radioButtonNotDoneIgnore);
            this.panel8.Controls.Add(this.radioButtonNotDoneWarn);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // radioButtonNotDoneDisallow
            // 
            resources.ApplyResources(this.radioButtonNotDoneDisallow, "radioButtonNotDoneDisallow");
            this.radioButtonNotDoneDisallow.Name = "radioButtonNotDoneDisallow";
            this.radioButtonNotDoneDisallow.TabStop = true;
            this.radioButtonNotDoneDisallow.Tag = "";
            this.radioButtonNotDoneDisallow.UseVisualStyleBackColor = true;
            this.radioButtonNotDoneDisallow.CheckedChanged += new EventHandler(this.radioButtonNotDoneDisallow_CheckedChanged);
            // 
            // radioButtonNotDoneIgnore
            // 
            resources.ApplyResources(this.radioButtonNotDoneIgnore, "radioButtonNotDoneIgnore");
            this.radioButtonNotDoneIgnore.Name = "radioButtonNotDoneIgnore";
            this.radioButtonNotDoneIgnore.TabStop = true;
            this.radioButtonNotDoneIgnore.Tag = "";
            this.radioButtonNotDoneIgnore.UseVisualStyleBackColor = true;
            this.radioButtonNotDoneIgnore.CheckedChanged += new EventHandler(this.radioButtonNotDoneIgnore_CheckedChanged);
            // 
            // radioButtonNotDoneWarn
            // 
            resources.ApplyResources(this.radioButtonNotDoneWarn, "radioButtonNotDoneWarn");
            this.radioButtonNotDoneWarn.Name = "radioButtonNotDoneWarn";
            this.radioButtonNotDoneWarn.TabStop = true;
            this.radioButtonNotDoneWarn.Tag = "";
            this.radioButtonNotDoneWarn.UseVisualStyleBackColor = true;
            this.radioButtonNotDoneWarn.CheckedChanged += new EventHandler(this.radioButtonNotDoneWarn_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // CalibrationOutOfDatePanel
            // 
            resources.ApplyResources(this.CalibrationOutOfDatePanel, "CalibrationOutOfDatePanel");
            this.CalibrationOutOfDatePanel.Controls.Add(this.panel10);
            this.CalibrationOutOfDatePanel.Controls.Add(this.label4);
            this.CalibrationOutOfDatePanel.Name = "CalibrationOutOfDatePanel";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.radioButtonOutOfDateDisallow);
            this.panel10.Controls.Add(this.radioButtonOutOfDateIgnore);
            this.panel10.Controls.Add(this.radioButtonOutOfDateWarn);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // radioButtonOutOfDateDisallow
            // 
            resources.ApplyResources(this.radioButtonOutOfDateDisallow, "radioButtonOutOfDateDisallow");
            this.radioButtonOutOfDateDisallow.Name = "radioButtonOutOfDateDisallow";
            this.radioButtonOutOfDateDisallow.TabStop = true;
            this.radioButtonOutOfDateDisallow.Tag = "";
            this.radioButtonOutOfDateDisallow.UseVisualStyleBackColor = true;
            this.radioButtonOutOfDateDisallow.CheckedChanged += new EventHandler(this.radioButtonOutOfDateDisallow_CheckedChanged);
            // 
            // radioButtonOutOfDateIgnore
            // 
            resources.ApplyResources(this.radioButtonOutOfDateIgnore, "radioButtonOutOfDateIgnore");
            this.radioButtonOutOfDateIgnore.Name = "radioButtonOutOfDateIgnore";
            this.radioButtonOutOfDateIgnore.TabStop = true;
            this.radioButtonOutOfDateIgnore.Tag = "";
            this.radioButtonOutOfDateIgnore.UseVisualStyleBackColor = true;
            this.radioButtonOutOfDateIgnore.CheckedChanged += new EventHandler(this.radioButtonOutOfDateIgnore_CheckedChanged);
            // 
            // radioButtonOutOfDateWarn
            // 
            resources.ApplyResources(this.radioButtonOutOfDateWarn, "radioButtonOutOfDateWarn");
            this.radioButtonOutOfDateWarn.Name = "radioButtonOutOfDateWarn";
            this.radioButtonOutOfDateWarn.TabStop = true;
            this.radioButtonOutOfDateWarn.Tag = "";
            this.radioButtonOutOfDateWarn.UseVisualStyleBackColor = true;
            this.radioButtonOutOfDateWarn.CheckedChanged += new EventHandler(this.radioButtonOutOfDateWarn_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // AATemperaturePanelRange1
            // 
            resources.ApplyResources(this.AATemperaturePanelRange1, "AATemperaturePanelRange1");
            this.AATemperaturePanelRange1.Controls.Add(this.panel12);
            this.AATemperaturePanelRange1.Controls.Add(this.textBoxAutoAsphaltRange1);
            this.AATemperaturePanelRange1.Controls.Add(this.AATemperatureLabelRange1);
            this.AATemperaturePanelRange1.Name = "AATemperaturePanelRange1";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.radioButtonAutoAsphaltDaysRange1);
            this.panel12.Controls.Add(this.radioButtonAutoAsphaltMonthsRange1);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // radioButtonAutoAsphaltDaysRange1
            // 
            resources.ApplyResources(this.radioButtonAutoAsphaltDaysRange1, "radioButtonAutoAsphaltDaysRange1");
            this.radioButtonAutoAsphaltDaysRange1.Cursor = Cursors.Hand;
            this.radioButtonAutoAsphaltDaysRange1.Name = "radioButtonAutoAsphaltDaysRange1";
            this.radioButtonAutoAsphaltDaysRange1.TabStop = true;
            this.radioButtonAutoAsphaltDaysRange1.Tag = "AsphaltTemperatureRange1";
            this.radioButtonAutoAsphaltDaysRange1.UseVisualStyleBackColor = true;
            this.radioButtonAutoAsphaltDaysRange1.CheckedChanged += new EventHandler(this.RadioButtonDaysCheckedChanged);
            // 
            // radioButtonAutoAsphaltMonthsRange1
            // 
            resources.ApplyResources(this.radioButtonAutoAsphaltMonthsRange1, "radioButtonAutoAsphaltMonthsRange1");
            this.radioButtonAutoAsphaltMonthsRange1.Name = "radioButtonAutoAsphaltMonthsRange1";
            this.radioButtonAutoAsphaltMonthsRange1.TabStop = true;
            this.radioButtonAutoAsphaltMonthsRange1.Tag = "AsphaltTemperatureRange1";
            this.radioButtonAutoAsphaltMonthsRange1.UseVisualStyleBackColor = true;
            this.radioButtonAutoAsphaltMonthsRange1.CheckedChanged += new EventHandler(this.RadioButtonMonthsCheckedChanged);
            // 
            // textBoxAutoAsphaltRange1
            // 
            resources.ApplyResources(this.textBoxAutoAsphaltRange1, "textBoxAutoAsphaltRange1");
            this.textBoxAutoAsphaltRange1.Name = "textBoxAutoAsphaltRange1";
            this.textBoxAutoAsphaltRange1.Tag = "AsphaltTemperatureRange1";
            this.textBoxAutoAsphaltRange1.KeyPress += new KeyPressEventHandler(this.OnParameterEditKeyPress);
            this.textBoxAutoAsphaltRange1.Validating += new CancelEventHandler(this.TextBoxValidating);
            this.textBoxAutoAsphaltRange1.Validated += new EventHandler(this.TextBoxValidated);
            // 
            // AATemperatureLabelRange1
            // 
            resources.ApplyResources(this.AATemperatureLabelRange1, "AATemperatureLabelRange1");
            this.AATemperatureLabelRange1.Name = "AATemperatureLabelRange1";
            // 
            // UhpZeroHeatFlowPanel
            // 
            resources.ApplyResources(this.UhpZeroHeatFlowPanel, "UhpZeroHeatFlowPanel");
            this.UhpZeroHeatFlowPanel.Controls.Add(this.panel14);
            this.UhpZeroHeatFlowPanel.Controls.Add(this.textBoxUhpZeroHeatFlow);
            this.UhpZeroHeatFlowPanel.Controls.Add(this.label6);
            this.UhpZeroHeatFlowPanel.Name = "UhpZeroHeatFlowPanel";
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.radioButtonUhpZeroHeatFlowDays);
            this.panel14.Controls.Add(this.radioButtonUhpZeroHeatFlowMonths);
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // radioButtonUhpZeroHeatFlowDays
            // 
            resources.ApplyResources(this.radioButtonUhpZeroHeatFlowDays, "radioButtonUhpZeroHeatFlowDays");
            this.radioButtonUhpZeroHeatFlowDays.Name = "radioButtonUhpZeroHeatFlowDays";
            this.radioButtonUhpZeroHeatFlowDays.TabStop = true;
            this.radioButtonUhpZeroHeatFlowDays.Tag = "UhpZeroHeatFlow";
            this.radioButtonUhpZeroHeatFlowDays.UseVisualStyleBackColor = true;
            this.radioButtonUhpZeroHeatFlowDays.CheckedChanged += new EventHandler(this.RadioButtonDaysCheckedChanged);
            // 
            // radioButtonUhpZeroHeatFlowMonths
            // 
            resources.ApplyResources(this.radioButtonUhpZeroHeatFlowMonths, "radioButtonUhpZeroHeatFlowMonths");
            this.radioButtonUhpZeroHeatFlowMonths.Name = "radioButtonUhpZeroHeatFlowMonths";
            this.radioButtonUhpZeroHeatFlowMonths.TabStop = true;
            this.radioButtonUhpZeroHeatFlowMonths.Tag = "UhpZeroHeatFlow";
            this.radioButtonUhpZeroHeatFlowMonths.UseVisualStyleBackColor = true;
            this.radioButtonUhpZeroHeatFlowMonths.CheckedChanged += new EventHandler(this.RadioButtonMonthsCheckedChanged);
            // 
            // textBoxUhpZeroHeatFlow
            // 
            resources.ApplyResources(this.textBoxUhpZeroHeatFlow, "textBoxUhpZeroHeatFlow");
            this.textBoxUhpZeroHeatFlow.Name = "textBoxUhpZeroHeatFlow";
            this.textBoxUhpZeroHeatFlow.Tag = "UhpZeroHeatFlow";
            this.textBoxUhpZeroHeatFlow.KeyPress += new KeyPressEventHandler(this.OnParameterEditKeyPress);
            this.textBoxUhpZeroHeatFlow.Validating += new CancelEventHandler(this.TextBoxValidating);
            this.textBoxUhpZeroHeatFlow.Validated += new EventHandler(this.TextBoxValidated);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Tag = "UhpZeroHeatFlow";
            // 
            // panel15
            // 
            resources.ApplyResources(this.panel15, "panel15");
            this.panel15.Controls.Add(this.label7);
            this.panel15.Controls.Add(this.label8);
            this.panel15.Name = "panel15";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // GeometryFrictionPanel
            // 
            resources.ApplyResources(this.GeometryFrictionPanel, "GeometryFrictionPanel");
            this.GeometryFrictionPanel.Controls.Add(this.panel17);
            this.GeometryFrictionPanel.Controls.Add(this.textBoxGeometryFriction);
            this.GeometryFrictionPanel.Controls.Add(this.label9);
            this.GeometryFrictionPanel.Name = "GeometryFrictionPanel";
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.radioButtonGeometryFrictionDays);
            this.panel17.Controls.Add(this.radioButtonGeometryFrictionMonths);
            resources.ApplyResources(this.panel17, "panel17");
            this.panel17.Name = "panel17";
            // 
            // radioButtonGeometryFrictionDays
            // 
            resources.ApplyResources(this.radioButtonGeometryFrictionDays, "radioButtonGeometryFrictionDays");
            this.radioButtonGeometryFrictionDays.Name = "radioButtonGeometryFrictionDays";
            this.radioButtonGeometryFrictionDays.TabStop = true;
            this.radioButtonGeometryFrictionDays.Tag = "GeometryFriction";
            this.radioButtonGeometryFrictionDays.UseVisualStyleBackColor = true;
            this.radioButtonGeometryFrictionDays.CheckedChanged += new EventHandler(this.RadioButtonDaysCheckedChanged);
            // 
            // radioButtonGeometryFrictionMonths
            // 
            resources.ApplyResources(this.radioButtonGeometryFrictionMonths, "radioButtonGeometryFrictionMonths");
            this.radioButtonGeometryFrictionMonths.Name = "radioButtonGeometryFrictionMonths";
            this.radioButtonGeometryFrictionMonths.TabStop = true;
            this.radioButtonGeometryFrictionMonths.Tag = "GeometryFriction";
            this.radioButtonGeometryFrictionMonths.UseVisualStyleBackColor = true;
            this.radioButtonGeometryFrictionMonths.CheckedChanged += new EventHandler(this.RadioButtonMonthsCheckedChanged);
            // 
            // textBoxGeometryFriction
            // 
            resources.ApplyResources(this.textBoxGeometryFriction, "textBoxGeometryFriction");
            this.textBoxGeometryFriction.Name = "textBoxGeometryFriction";
            this.textBoxGeometryFriction.Tag = "GeometryFriction";
            this.textBoxGeometryFriction.KeyPress += new KeyPressEventHandler(this.OnParameterEditKeyPress);
            this.textBoxGeometryFriction.Validating += new CancelEventHandler(this.TextBoxValidating);
            this.textBoxGeometryFriction.Validated += new EventHandler(this.TextBoxValidated);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel18
            // 
            resources.ApplyResources(this.panel18, "panel18");
            this.panel18.Controls.Add(this.label10);
            this.panel18.Controls.Add(this.label11);
            this.panel18.Name = "panel18";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // InstrumentInertiaPanel
            // 
            resources.ApplyResources(this.InstrumentInertiaPanel, "InstrumentInertiaPanel");
            this.InstrumentInertiaPanel.Controls.Add(this.panel20);
            this.InstrumentInertiaPanel.Controls.Add(this.textBoxInstrumentInertia);
            this.InstrumentInertiaPanel.Controls.Add(this.label12);
            this.InstrumentInertiaPanel.Name = "InstrumentInertiaPanel";
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.radioButtonInstrumentInertiaDays);
            this.panel20.Controls.Add(this.radioButtonInstrumentInertiaMonths);
            resources.ApplyResources(this.panel20, "panel20");
            this.panel20.Name = "panel20";
            // 
            // radioButtonInstrumentInertiaDays
            // 
            resources.ApplyResources(this.radioButtonInstrumentInertiaDays, "radioButtonInstrumentInertiaDays");
            this.radioButtonInstrumentInertiaDays.Name = "radioButtonInstrumentInertiaDays";
            this.radioButtonInstrumentInertiaDays.TabStop = true;
            this.radioButtonInstrumentInertiaDays.Tag = "InstrumentInertia";
            this.radioButtonInstrumentInertiaDays.UseVisualStyleBackColor = true;
            this.radioButtonInstrumentInertiaDays.CheckedChanged += new EventHandler(this.RadioButtonDaysCheckedChanged);
            // 
            // radioButtonInstrumentInertiaMonths
            // 
            resources.ApplyResources(this.radioButtonInstrumentInertiaMonths, "radioButtonInstrumentInertiaMonths");
            this.radioButtonInstrumentInertiaMonths.Name = "radioButtonInstrumentInertiaMonths";
            this.radioButtonInstrumentInertiaMonths.TabStop = true;
            this.radioButtonInstrumentInertiaMonths.Tag = "InstrumentInertia";
            this.radioButtonInstrumentInertiaMonths.UseVisualStyleBackColor = true;
            this.radioButtonInstrumentInertiaMonths.CheckedChanged += new EventHandler(this.RadioButtonMonthsCheckedChanged);
            // 
            // textBoxInstrumentInertia
            // 
            resources.ApplyResources(this.textBoxInstrumentInertia, "textBoxInstrumentInertia");
            this.textBoxInstrumentInertia.Name = "textBoxInstrumentInertia";
            this.textBoxInstrumentInertia.Tag = "InstrumentInertia";
            this.textBoxInstrumentInertia.KeyPress += new KeyPressEventHandler(this.OnParameterEditKeyPress);
            this.textBoxInstrumentInertia.Validating += new CancelEventHandler(this.TextBoxValidating);
            this.textBoxInstrumentInertia.Validated += new EventHandler(this.TextBoxValidated);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // panelInstrumentInertia
            // 
            resources.ApplyResources(this.panelInstrumentInertia, "panelInstrumentInertia");
            this.panelInstrumentInertia.Name = "panelInstrumentInertia";
            // 
            // labelInstrumentInertia
            // 
            resources.ApplyResources(this.labelInstrumentInertia, "labelInstrumentInertia");
            this.labelInstrumentInertia.Name = "labelInstrumentInertia";
            // 
            // panelInstrumentInertiaButtons
            // 
            resources.ApplyResources(this.panelInstrumentInertiaButtons, "panelInstrumentInertiaButtons");
            this.panelInstrumentInertiaButtons.Name = "panelInstrumentInertiaButtons";
            // 
            // panelGeometryInertia
            // 
            resources.ApplyResources(this.panelGeometryInertia, "panelGeometryInertia");
            this.panelGeometryInertia.Name = "panelGeometryInertia";
            // 
            // labelGeometryInertia
            // 
            resources.ApplyResources(this.labelGeometryInertia, "labelGeometryInertia");
            this.labelGeometryInertia.Name = "labelGeometryInertia";
            // 
            // labelGeometryInertiaInterval
            // 
            resources.ApplyResources(this.labelGeometryInertiaInterval, "labelGeometryInertiaInterval");
            this.labelGeometryInertiaInterval.Name = "labelGeometryInertiaInterval";
            // 
            // panelGeometryFriction
            // 
            resources.ApplyResources(this.panelGeometryFriction, "panelGeometryFriction");
            this.panelGeometryFriction.Name = "panelGeometryFriction";
            // 
            // labelGeometryFriction
            // 
            resources.ApplyResources(this.labelGeometryFriction, "labelGeometryFriction");
            this.labelGeometryFriction.Name = "labelGeometryFriction";
            // 
            // panelGeometryFrictionButtons
            // 
            resources.ApplyResources(this.panelGeometryFrictionButtons, "panelGeometryFrictionButtons");
            this.panelGeometryFrictionButtons.Name = "panelGeometryFrictionButtons";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // labelGeometryGapTemperatureCompensation
            // 
            resources.ApplyResources(this.labelGeometryGapTemperatureCompensation, "labelGeometryGapTemperatureCompensation");
            this.labelGeometryGapTemperatureCompensation.Name = "labelGeometryGapTemperatureCompensation";
            // 
            // labelGeometryGapTemperatureCompensationInterval
            // 
            resources.ApplyResources(this.labelGeometryGapTemperatureCompensationInterval, "labelGeometryGapTemperatureCompensationInterval");
            this.labelGeometryGapTemperatureCompensationInterval.Name = "labelGeometryGapTemperatureCompensationInterval";
            // 
            // panelUhpZeroHeatFlow
            // 
            resources.ApplyResources(this.panelUhpZeroHeatFlow, "panelUhpZeroHeatFlow");
            this.panelUhpZeroHeatFlow.Name = "panelUhpZeroHeatFlow";
            // 
            // labelUhpZeroHeatFlow
            // 
            resources.ApplyResources(this.labelUhpZeroHeatFlow, "labelUhpZeroHeatFlow");
            this.labelUhpZeroHeatFlow.Name = "labelUhpZeroHeatFlow";
            this.labelUhpZeroHeatFlow.Tag = "UhpZeroHeatFlow";
            // 
            // panelUhpZeroHeatFlowButtons
            // 
            resources.ApplyResources(this.panelUhpZeroHeatFlowButtons, "panelUhpZeroHeatFlowButtons");
            this.panelUhpZeroHeatFlowButtons.Name = "panelUhpZeroHeatFlowButtons";
            // 
            // panelAutoAsphalt
            // 
            resources.ApplyResources(this.panelAutoAsphalt, "panelAutoAsphalt");
            this.panelAutoAsphalt.Name = "panelAutoAsphalt";
            // 
            // labelAutoAsphalt
            // 
            resources.ApplyResources(this.labelAutoAsphalt, "labelAutoAsphalt");
            this.labelAutoAsphalt.Name = "labelAutoAsphalt";
            // 
            // panelAutoAsphaltButtons
            // 
            resources.ApplyResources(this.panelAutoAsphaltButtons, "panelAutoAsphaltButtons");
            this.panelAutoAsphaltButtons.Name = "panelAutoAsphaltButtons";
            // 
            // groupBoxRunActions
            // 
            resources.ApplyResources(this.groupBoxRunActions, "groupBoxRunActions");
            this.groupBoxRunActions.Name = "groupBoxRunActions";
            this.groupBoxRunActions.TabStop = false;
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // AATemperaturePanelRange2
            // 
            resources.ApplyResources(this.AATemperaturePanelRange2, "AATemperaturePanelRange2");
            this.AATemperaturePanelRange2.Controls.Add(this.panel7);
            this.AATemperaturePanelRange2.Controls.Add(this.textBoxAutoAsphaltRange2);
            this.AATemperaturePanelRange2.Controls.Add(this.AATemperatureLabelRange2);
            this.AATemperaturePanelRange2.Name = "AATemperaturePanelRange2";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.radioButtonAutoAsphaltDaysRange2);
            this.panel7.Controls.Add(this.radioButtonAutoAsphaltMonthsRange2);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // radioButtonAutoAsphaltDaysRange2
            // 
            resources.ApplyResources(this.radioButtonAutoAsphaltDaysRange2, "radioButtonAutoAsphaltDaysRange2");
            this.radioButtonAutoAsphaltDaysRange2.Cursor = Cursors.Hand;
            this.radioButtonAutoAsphaltDaysRange2.Name = "radioButtonAutoAsphaltDaysRange2";
            this.radioButtonAutoAsphaltDaysRange2.TabStop = true;
            this.radioButtonAutoAsphaltDaysRange2.Tag = "AsphaltTemperatureRange2";
            this.radioButtonAutoAsphaltDaysRange2.UseVisualStyleBackColor = true;
            this.radioButtonAutoAsphaltDaysRange2.CheckedChanged += new EventHandler(this.RadioButtonDaysCheckedChanged);
            // 
            // radioButtonAutoAsphaltMonthsRange2
            // 
            resources.ApplyResources(this.radioButtonAutoAsphaltMonthsRange2, "radioButtonAutoAsphaltMonthsRange2");
            this.radioButtonAutoAsphaltMonthsRange2.Name = "radioButtonAutoAsphaltMonthsRange2";
            this.radioButtonAutoAsphaltMonthsRange2.TabStop = true;
            this.radioButtonAutoAsphaltMonthsRange2.Tag = "AsphaltTemperatureRange2";
            this.radioButtonAutoAsphaltMonthsRange2.UseVisualStyleBackColor = true;
            this.radioButtonAutoAsphaltMonthsRange2.CheckedChanged += new EventHandler(this.RadioButtonMonthsCheckedChanged);
            // 
            // textBoxAutoAsphaltRange2
            // 
            resources.ApplyResources(this.textBoxAutoAsphaltRange2, "textBoxAutoAsphaltRange2");
            this.textBoxAutoAsphaltRange2.Name = "textBoxAutoAsphaltRange2";
            this.textBoxAutoAsphaltRange2.Tag = "AsphaltTemperatureRange2";
            this.textBoxAutoAsphaltRange2.KeyPress += new KeyPressEventHandler(this.OnParameterEditKeyPress);
            this.textBoxAutoAsphaltRange2.Validating += new CancelEventHandler(this.TextBoxValidating);
            this.textBoxAutoAsphaltRange2.Validated += new EventHandler(this.TextBoxValidated);
            // 
            // AATemperatureLabelRange2
            // 
            resources.ApplyResources(this.AATemperatureLabelRange2, "AATemperatureLabelRange2");
            this.AATemperatureLabelRange2.Name = "AATemperatureLabelRange2";
            // 
            // ConfigureCalibrationIntervalsPanel
            // 
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.hostPanel);
            this.DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            this.Name = "ConfigureCalibrationIntervalsPanel";
            this.Load += new EventHandler(this.ConfigureCalibrationIntervalsLoad);
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.hostPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.CalibrationNotDonePanel.ResumeLayout(false);
            this.CalibrationNotDonePanel.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.CalibrationOutOfDatePanel.ResumeLayout(false);
            this.CalibrationOutOfDatePanel.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.AATemperaturePanelRange1.ResumeLayout(false);
            this.AATemperaturePanelRange1.PerformLayout();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.UhpZeroHeatFlowPanel.ResumeLayout(false);
            this.UhpZeroHeatFlowPanel.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.GeometryFrictionPanel.ResumeLayout(false);
            this.GeometryFrictionPanel.PerformLayout();
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel18.ResumeLayout(false);
            this.panel18.PerformLayout();
            this.InstrumentInertiaPanel.ResumeLayout(false);
            this.InstrumentInertiaPanel.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel20.PerformLayout();
            this.AATemperaturePanelRange2.ResumeLayout(false);
            this.AATemperaturePanelRange2.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the messages from ValidateInt32 next to the text box that failed.
        /// </summary>
        private ErrorProvider errorProvider1;
        /// <summary>
        /// Holds the per-text-box range tip set by SetToolTip.
        /// </summary>
        private ToolTip toolTip1;
        private Panel hostPanel;
        private GroupBox groupBox1;
        private Panel CalibrationNotDonePanel;
        private Panel panel8;
        private RadioButton radioButtonNotDoneDisallow;
        private RadioButton radioButtonNotDoneIgnore;
        private RadioButton radioButtonNotDoneWarn;
        private Label label3;
        private Panel CalibrationOutOfDatePanel;
        private Panel panel10;
        private RadioButton radioButtonOutOfDateDisallow;
        private RadioButton radioButtonOutOfDateIgnore;
        private RadioButton radioButtonOutOfDateWarn;
        private Label label4;
        /// <summary>
        /// One of the containers FindControls searches for Range1: it holds
        /// textBoxAutoAsphaltRange1, plus panel12 with that type's Days and Months buttons.
        /// </summary>
        private Panel AATemperaturePanelRange1;
        private Panel panel12;
        private RadioButton radioButtonAutoAsphaltDaysRange1;
        private RadioButton radioButtonAutoAsphaltMonthsRange1;
        private TextBox textBoxAutoAsphaltRange1;
        private Label AATemperatureLabelRange1;
        /// <summary>
        /// Container for the UhpZeroHeatFlow text box and, through panel14, its unit buttons.
        /// </summary>
        private Panel UhpZeroHeatFlowPanel;
        private Panel panel14;
        private RadioButton radioButtonUhpZeroHeatFlowDays;
        private RadioButton radioButtonUhpZeroHeatFlowMonths;
        private TextBox textBoxUhpZeroHeatFlow;
        private Label label6;
        private Panel panel15;
        private Label label7;
        private Label label8;
        /// <summary>
        /// Container for the GeometryFriction text box and, through panel17, its unit buttons.
        /// </summary>
        private Panel GeometryFrictionPanel;
        private Panel panel17;
        private RadioButton radioButtonGeometryFrictionDays;
        private RadioButton radioButtonGeometryFrictionMonths;
        private TextBox textBoxGeometryFriction;
        private Label label9;
        private Panel panel18;
        private Label label10;
        private Label label11;
        /// <summary>
        /// Container for the InstrumentInertia text box and, through panel20, its unit buttons.
        /// </summary>
        private Panel InstrumentInertiaPanel;
        private Panel panel20;
        private RadioButton radioButtonInstrumentInertiaDays;
        private RadioButton radioButtonInstrumentInertiaMonths;
        private TextBox textBoxInstrumentInertia;
        private Label label12;
        private Panel panelInstrumentInertia;
        private Label labelInstrumentInertia;
        private Panel panelInstrumentInertiaButtons;
        private Panel panelGeometryInertia;
        private Label labelGeometryInertia;
        private Label labelGeometryInertiaInterval;
        private Panel panelGeometryFriction;
        private Label labelGeometryFriction;
        private Panel panelGeometryFrictionButtons;
        private Panel panel3;
        private Label labelGeometryGapTemperatureCompensation;
        private Label labelGeometryGapTemperatureCompensationInterval;
        private Panel panelUhpZeroHeatFlow;
        private Label labelUhpZeroHeatFlow;
        private Panel panelUhpZeroHeatFlowButtons;
        private Panel panelAutoAsphalt;
        private Label labelAutoAsphalt;
        private Panel panelAutoAsphaltButtons;
        private GroupBox groupBoxRunActions;
        private Panel panel4;
        private Label label2;
        private Panel panel5;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        /// <summary>
        /// Container for the Range2 text box and, through panel7, its unit buttons.
        /// </summary>
        private Panel AATemperaturePanelRange2;
        private Panel panel7;
        private RadioButton radioButtonAutoAsphaltDaysRange2;
        private RadioButton radioButtonAutoAsphaltMonthsRange2;
        private TextBox textBoxAutoAsphaltRange2;
        private Label AATemperatureLabelRange2;

        #endregion Component Designer generated code
    }
}
