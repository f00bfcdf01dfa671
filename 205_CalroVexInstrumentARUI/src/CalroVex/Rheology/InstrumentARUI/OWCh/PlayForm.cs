/*
 * Settings dialog that keeps its values in static fields, so the last accepted entries survive
 * closing the form and reappear the next time one is opened in the same process. On Load, Write
 * copies the stored values into the controls with change events muted, then sets which tables and
 * rows are visible. The change handlers redo that visibility as the user edits. When OK is
 * clicked, Read parses every box back into the fields, and a blank box becomes null so the
 * matching property returns its built-in default. Callers read the results through the public
 * properties after the dialog closes.
 */
using System;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;

namespace CalroVex.Rheology.InstrumentARUI.OWCh
{
    public partial class PlayForm : Form
    {
        /// <summary>
        /// Set while Write fills the controls, so the CheckedChanged and SelectedIndexChanged
        /// handlers skip their visibility updates until Write runs them once at the end.
        /// </summary>
        bool _suppressEvents;

        /// <summary>
        /// Static, like most backing fields here, so it outlives the form. The constructor
        /// overwrites it with the address passed in before Load shows it.
        /// </summary>
        static string _ip;
        public string Ip
        {
            // Null means unset. The getter then falls back to a fixed default address, while Write
            // leaves the box empty.
            get { return _ip ?? "10.52.53.15"; }
        }

        /// <summary>
        /// True only when the control mode list had its second item selected when OK was accepted.
        /// Index 0 or no selection gives false.
        /// </summary>
        static bool _controlPosition;
        public bool ControlPosition
        {
            get { return _controlPosition; }
        }

        /// <summary>
        /// Nullable backing fields like this one stay null until Read finds text in the box. The
        /// getter turns null into a default, here 1e-6, so a blank box and an untouched dialog give
        /// the same value.
        /// </summary>
        static float? _tqAmp;
        public float TqAmp
        {
            get { return _tqAmp ?? 1e-6f; }
        }

        static float? _posAmp;
        public float PosAmp
        {
            get { return _posAmp ?? 0.001f; }
        }

        static float? _startPad;
        public float StartPad
        {
            get { return _startPad ?? 1; }
        }

        static float? _endPad;
        public float EndPad
        {
            get { return _endPad ?? 1; }
        }

        static float? _cycles;
        public float Cycles
        {
            get { return _cycles ?? 1; }
        }

        static float? _motor;
        public float Motor
        {
            get { return _motor ?? 0.2f; }
        }

        static string _file;
        public static string File
        {
            // Returns only the base name. A stored entry of data\run1.csv gives run1, because
            // GetFileNameWithoutExtension drops both the directory and the extension. With nothing
            // stored it returns test.
            get { return _file == null ? "test" : System.IO.Path.GetFileNameWithoutExtension(_file); }
        }

        /// <summary>
        /// Public and static, so other code can assign it directly. Folder falls back to
        /// DefaultFolder only while this is null, which Read never sets, since it stores the
        /// trimmed box text even when empty.
        /// </summary>
        public static string _folder;
        public static string Folder
        {
            get { return _folder ?? DefaultFolder; }
        }

        /// <summary>
        /// Read may replace this with a value computed from the ramp and soak times when the loop
        /// type is FastProtocol, so it does not always match what was typed.
        /// </summary>
        static float? _isothermalDuration;
        public float IsothermalDuration
        {
            get { return _isothermalDuration ?? 1; }
        }

        static bool _doubleRate;
        public bool DoubleRate
        {
            get { return _doubleRate; }
        }

        static OWChBetweenChirpGapOrAxialForce _betweenChirpGapOrAxialForce;
        public OWChBetweenChirpGapOrAxialForce BetweenChirpGapOrAxialForce
        {
            get { return _betweenChirpGapOrAxialForce; }
        }

        /// <summary>
        /// Static auto-properties, so the loop settings persist across forms the same way as the
        /// backing fields.
        /// </summary>
        public static bool Loop { get; private set; }

        public static OWChLoopType LoopType { get; private set; }


        static float? _gap;
        public float Gap
        {
            get { return _gap ?? 0.001f; }
        }

        static float? _axialForce;
        public float AxialForce
        {
            get { return _axialForce ?? 0.1f; }
        }

        /// <summary>
        /// Unlike the static fields, this and the other non-static bool auto-properties belong to
        /// one form instance. Each new form starts with them false, and Write shows them unchecked.
        /// </summary>
        public bool WaitForGapOrAxialForce
        {
            get; private set;
        }

        public bool Equilibrate
        {
            get; private set;
        }

        static float? _equilibrateTime;
        public float EquilibrateTime
        {
            get { return _equilibrateTime ?? 10; }
        }

        static OWChBetweenChirpTorqueOrVelocity _betweenChirpTorqueOrVelocity;
        public OWChBetweenChirpTorqueOrVelocity BetweenChirpTorqueOrVelocity
        {
            get { return _betweenChirpTorqueOrVelocity; }
        }

        public bool WaitForTorqueOrVelocity
        {
            get; private set;
        }

        static float? _velocityTolerance;
        public float VelocityTolerance
        {
            get { return _velocityTolerance ?? 0.0001f; }
        }

        static float? _torqueTolerance;
        public float TorqueTolerance
        {
            get { return _torqueTolerance ?? 1e-6f; }
        }

        static float? _isothermalTemperature;
        public float IsothermalTemperature
        {
            get { return _isothermalTemperature ?? 25.0f; }
        }

        public bool IsothermalWaitForTemeperature
        {
            get; private set;
        }

        static float? _isothermalSoakTime;
        public float IsothermalSoakTime
        {
            get { return _isothermalSoakTime ?? 10; }
        }

        static float? _startTemperature;
        public float StartTemperature
        {
            get { return _startTemperature ?? 25.0f; }
        }

        static float? _endTemperature;
        public float endTemperature
        {
            get { return _endTemperature ?? 35.0f; }
        }

        static float? _temperatureStep;
        public float TemperatureStep
        {
            get { return _temperatureStep ?? 5.0f; }
        }

        /// <summary>
        /// The three time settings are ints parsed with int.Parse, so a decimal entry such as 2.5
        /// throws FormatException and keeps the dialog open.
        /// </summary>
        static int? _soakTime;
        public int SoakTime
        {
            get { return _soakTime ?? 30; }
        }

        static int? _soakTimeAfterRamp;
        public int SoakTimeAfterRamp
        {
            get { return _soakTimeAfterRamp ?? 30; }
        }


        static int? _rampTime;
        public int RampTime
        {
            get { return _rampTime ?? 120; }
        }

        public bool WaitForTemperature
        {
            get; private set;
        }

        static bool _waitForAnalysis;
        public bool WaitForAnalysis
        {
            get { return _waitForAnalysis; }
        }

        static bool _enableAutoStrain;
        public bool EnableAutoStrain
        {
            get { return _enableAutoStrain; }
        }

        static float? _autoStrainAdjust;
        public float AutoStrainAdjust
        {
            get { return _autoStrainAdjust ?? 20f; }
        }

        static float? _minToruqe;
        public float MinTorque
        {
            get { return _minToruqe ?? 0.01f; }
        }

        static float? _maxTorque;
        public float MaxTorque
        {
            get { return _maxTorque ?? 1e-7f; }
        }

        static float? _minDisplacement;
        public float MinDisplacement
        {
            get { return _minDisplacement ?? 6.6667e-6f; }
        }

        static float? _maxDisplacement;
        public float MaxDisplacement
        {
            get { return _maxDisplacement ?? 0.0066667f; }
        }

        /// <summary>
        /// Read fresh on each access from the user's Personal special folder. It serves both as the
        /// Folder fallback and as the box text when nothing is stored.
        /// </summary>
        static string DefaultFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
        }

        /// <summary>
        /// Stores the given address in the shared field before the controls exist, so Load's Write
        /// shows it and it replaces any address kept from an earlier form. A null argument leaves
        /// the box blank and Ip at its default.
        /// </summary>
        public PlayForm(string ip)
        {
            _ip = ip;

            InitializeComponent();
            // The designer code never creates the container, so one is made here to keep
            // components non-null for the designer's Dispose.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
        }

        /// <summary>
        /// The OK button carries DialogResult.OK, so the form closes after this handler unless the
        /// result is reset. A bad number makes Read throw; the message is shown and DialogResult is
        /// set to None to keep the dialog open. Fields read before the failing box have already
        /// been updated. Other exception types are not caught here.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                Read();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show(this, ex.Message);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Cancel does not run Read, so values typed before cancelling are discarded and the stored
        /// values stay as they were.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies every control back into the shared state in a fixed order. For each text box,
        /// text that is blank after trimming stores null, and anything else is parsed in the
        /// current culture. The first box that fails to parse stops the method with FormatException
        /// or OverflowException.
        /// </summary>
        private void Read()
        {
            if (textBoxIp.Text.Trim() == string.Empty)
            {
                _ip = null;
            }
            else
            {
                _ip = textBoxIp.Text;
            }

            // Index 1 of each list selects the alternate setting, and index 0 or no selection
            // gives false.
            _controlPosition = comboBoxControlMode.SelectedIndex == 1;
            _doubleRate = comboBoxSampleRate.SelectedIndex == 1;

            if (textBoxTqAmp.Text.Trim() == string.Empty)
            {
                _tqAmp = null;
            }
            else
            {
                _tqAmp = float.Parse(textBoxTqAmp.Text);
            }

            if (textBoxPosAmp.Text.Trim() == string.Empty)
            {
                _posAmp = null;
            }
            else
            {
                _posAmp = float.Parse(textBoxPosAmp.Text);
            }

            if (textBoxStartPad.Text.Trim() == string.Empty)
            {
                _startPad = null;
            }
            else
            {
                _startPad = float.Parse(textBoxStartPad.Text);
            }

            if (textBoxEndPad.Text.Trim() == string.Empty)
            {
                _endPad = null;
            }
            else
            {
                _endPad = float.Parse(textBoxEndPad.Text);
            }

            if (textBoxCycles.Text.Trim() == string.Empty)
            {
                _cycles = null;
            }
            else
            {
                _cycles = float.Parse(textBoxCycles.Text);
            }

            if (textBoxMotor.Text.Trim() == string.Empty)
            {
                _motor = null;
            }
            else
            {
                _motor = float.Parse(textBoxMotor.Text);
            }

            Loop = checkBoxLoop.Checked;
            // The selected index is cast straight to the enum, so the list items must be in the
            // same order as the enum values. No selection casts -1.
            LoopType = (OWChLoopType)comboBoxLoopType.SelectedIndex;

            _betweenChirpGapOrAxialForce = (OWChBetweenChirpGapOrAxialForce)comboBoxBetweenChirpGapOrAxialForce.SelectedIndex;
            WaitForGapOrAxialForce = checkBoxWaitForGapOrAxialForce.Checked;

            // Loop settings are parsed even when their table is hidden because Loop is unchecked,
            // so a bad value there still blocks OK.
            if (textBoxGap.Text.Trim() == string.Empty)
            {
                _gap = null;
            }
            else
            {
                _gap = float.Parse(textBoxGap.Text);
            }

            if (textBoxAxialForce.Text.Trim() == string.Empty)
            {
                _axialForce = null;
            }
            else
            {
                _axialForce = float.Parse(textBoxAxialForce.Text);
            }

            Equilibrate = checkBoxEquilibrate.Checked;

            if (textBoxEquilibrateTime.Text.Trim() == string.Empty)
            {
                _equilibrateTime = null;
            }
            else
            {
                _equilibrateTime = float.Parse(textBoxEquilibrateTime.Text);
            }

            _betweenChirpTorqueOrVelocity = (OWChBetweenChirpTorqueOrVelocity)comboBoxBetweenChirpTorqueOrVelocity.SelectedIndex;
            WaitForTorqueOrVelocity = checkBoxWaitForTorqueOrVelocity.Checked;

            if (textBoxVelocityTolerance.Text.Trim() == string.Empty)
            {
                _velocityTolerance = null;
            }
            else
            {
                _velocityTolerance = float.Parse(textBoxVelocityTolerance.Text);
            }

            if (textBoxTorqueTolerance.Text.Trim() == string.Empty)
            {
                _torqueTolerance = null;
            }
            else
            {
                _torqueTolerance = float.Parse(textBoxTorqueTolerance.Text);
            }

            if (textBoxIsothermalTemperature.Text.Trim() == string.Empty)
            {
                _isothermalTemperature = null;
            }
            else
            {
                _isothermalTemperature = float.Parse(textBoxIsothermalTemperature.Text);
            }

            if (textBoxIsothermalSoakTime.Text.Trim() == string.Empty)
            {
                _isothermalSoakTime = null;
            }
            else
            {
                _isothermalSoakTime = float.Parse(textBoxIsothermalSoakTime.Text);
            }

            if (textBoxIsothermalDuration.Text.Trim() == string.Empty)
            {
                _isothermalDuration = null;
            }
            else
            {
                _isothermalDuration = float.Parse(textBoxIsothermalDuration.Text);
            }

            IsothermalWaitForTemeperature = checkBoxIsothermalWaitForTemperature.Checked;

            if (textBoxFile.Text.Trim() == string.Empty)
            {
                _file = null;
            }
            else
            {
                _file = textBoxFile.Text;
            }

            // Unlike the other boxes, the folder is stored as trimmed text even when empty, so it
            // never returns to null through this path.
            _folder = textBoxFolder.Text.Trim();

            // From here the trimmed text is kept in a local before parsing. This gives the same
            // result as parsing the raw text, because the number parsers accept surrounding white
            // space.
            var text = textBoxStartTemperature.Text.Trim();
            if (text == string.Empty)
            {
                _startTemperature = null;
            }
            else
            {
                _startTemperature = float.Parse(text);
            }

            text = textBoxEndTemperature.Text.Trim();
            if (text == string.Empty)
            {
                _endTemperature = null;
            }
            else
            {
                _endTemperature = float.Parse(text);
            }

            text = textBoxTemperatureStep.Text.Trim();
            if (text == string.Empty)
            {
                _temperatureStep = null;
            }
            else
            {
                _temperatureStep = float.Parse(text);
            }

            text = textBoxSoakTime.Text.Trim();
            if (text == string.Empty)
            {
                _soakTime = null;
            }
            else
            {
                _soakTime = int.Parse(text);
            }

            text = textBoxSoakTimeAfterRamp.Text.Trim();
            if (text == string.Empty)
            {
                _soakTimeAfterRamp = null;
            }
            else
            {
                _soakTimeAfterRamp = int.Parse(text);
            }

            text = textBoxRampTime.Text.Trim();
            if (text == string.Empty)
            {
                _rampTime = null;
            }
            else
            {
                _rampTime = int.Parse(text);
            }

            WaitForTemperature = checkBoxWaitForTemperature.Checked;

            // FastProtocol forces Loop on and replaces the isothermal duration read earlier with
            // (RampTime + SoakTimeAfterRamp) / 60. This step must follow the reads of both time
            // fields so the getters see the new values. With both boxes blank, (120 + 30) / 60
            // gives 2.5.
            if (LoopType == OWChLoopType.FastProtocol)
            {
                Loop = true;
                _isothermalDuration = (RampTime + SoakTimeAfterRamp) / 60f;

            }

            _waitForAnalysis = checkBoxWaitForAnalysis.Checked;
            _enableAutoStrain = checkBoxEnableAutoStrain.Checked;

            // Auto-strain limits are read whether or not auto strain is enabled, so a bad number
            // in its hidden table still blocks OK.
            text = textBoxAutoStrainAdjust.Text.Trim();
            if (text == string.Empty)
            {
                _autoStrainAdjust = null;
            }
            else
            {
                _autoStrainAdjust = float.Parse(text);
            }

            text = textBoxMinTorque.Text.Trim();
            if (text == string.Empty)
            {
                _minToruqe = null;
            }
            else
            {
                _minToruqe = float.Parse(text);
            }

            text = textBoxMaxTorque.Text.Trim();
            if (text == string.Empty)
            {
                _maxTorque = null;
            }
            else
            {
                _maxTorque = float.Parse(text);
            }

            text = textBoxMaxDisplacement.Text.Trim();
            if (text == string.Empty)
            {
                _maxDisplacement = null;
            }
            else
            {
                _maxDisplacement = float.Parse(text);
            }

            text = textBoxMinDisplacement.Text.Trim();
            if (text == string.Empty)
            {
                _minDisplacement = null;
            }
            else
            {
                _minDisplacement = float.Parse(text);
            }
        }

        /// <summary>
        /// Fills the controls from the stored fields, the reverse of Read. Null fields become empty
        /// boxes rather than the getter defaults, so a later Read keeps them null. The folder box
        /// is the exception: it shows DefaultFolder when nothing is stored. Numbers are formatted
        /// with ToString in the same current culture that Read parses with.
        /// </summary>
        private void Write()
        {
            _suppressEvents = true;

            textBoxIp.Text = _ip != null ? Ip : string.Empty;
            comboBoxControlMode.SelectedIndex = _controlPosition == true ? 1 : 0;
            comboBoxSampleRate.SelectedIndex = _doubleRate == true ? 1 : 0;
            textBoxTqAmp.Text = _tqAmp != null ? _tqAmp.ToString() : string.Empty;
            textBoxPosAmp.Text = _posAmp != null ? _posAmp.ToString() : string.Empty;
            textBoxStartPad.Text = _startPad != null ? _startPad.ToString() : string.Empty;
            textBoxEndPad.Text = _endPad != null ? _endPad.ToString() : string.Empty;
            textBoxCycles.Text = _cycles != null ? _cycles.ToString() : string.Empty;
            textBoxMotor.Text = _motor != null ? _motor.ToString() : string.Empty;

            checkBoxLoop.Checked = Loop;
            // Enum values are used directly as item positions. A value outside a list's range
            // makes SelectedIndex throw ArgumentOutOfRangeException.
            comboBoxLoopType.SelectedIndex = (int)LoopType;
            comboBoxBetweenChirpGapOrAxialForce.SelectedIndex = (int)_betweenChirpGapOrAxialForce;
            checkBoxWaitForGapOrAxialForce.Checked = WaitForGapOrAxialForce;
            textBoxGap.Text = _gap != null ? _gap.ToString() : string.Empty;
            textBoxAxialForce.Text = _axialForce != null ? _axialForce.ToString() : string.Empty;
            checkBoxEquilibrate.Checked = Equilibrate;
            textBoxEquilibrateTime.Text = _equilibrateTime != null ? _equilibrateTime.ToString() : string.Empty;
            comboBoxBetweenChirpTorqueOrVelocity.SelectedIndex = (int)_betweenChirpTorqueOrVelocity;
            checkBoxWaitForTorqueOrVelocity.Checked = WaitForTorqueOrVelocity;
            textBoxVelocityTolerance.Text = _velocityTolerance != null ? _velocityTolerance.ToString() : string.Empty;
            textBoxTorqueTolerance.Text = _torqueTolerance != null ? _torqueTolerance.ToString() : string.Empty;
            textBoxIsothermalTemperature.Text = _isothermalTemperature != null ? _isothermalTemperature.ToString() : string.Empty;
            textBoxIsothermalDuration.Text = _isothermalDuration != null ? _isothermalDuration.ToString() : string.Empty;
            textBoxIsothermalSoakTime.Text = _isothermalSoakTime != null ? _isothermalSoakTime.ToString() : string.Empty;
            checkBoxIsothermalWaitForTemperature.Checked = IsothermalWaitForTemeperature;
            textBoxFile.Text = _file != null ? _file : string.Empty;
            // Because the default folder is written into the box, pressing OK without editing
            // stores it in _folder.
            textBoxFolder.Text = _folder != null ? _folder : DefaultFolder;

            textBoxStartTemperature.Text = _startTemperature != null ? _startTemperature.ToString() : string.Empty;
            textBoxEndTemperature.Text = _endTemperature != null ? _endTemperature.ToString() : string.Empty;
            textBoxTemperatureStep.Text = _temperatureStep != null ? _temperatureStep.ToString() : string.Empty;
            textBoxSoakTime.Text = _soakTime != null ? _soakTime.ToString() : string.Empty;
            checkBoxWaitForTemperature.Checked = WaitForTemperature;

            textBoxSoakTimeAfterRamp.Text = _soakTimeAfterRamp != null ? _soakTimeAfterRamp.ToString() : string.Empty;
            textBoxRampTime.Text = _rampTime != null ? _rampTime.ToString() : string.Empty;

            textBoxAutoStrainAdjust.Text = _autoStrainAdjust != null ? _autoStrainAdjust.ToString() : string.Empty;
            textBoxMaxDisplacement.Text = _maxDisplacement != null ? _maxDisplacement.ToString() : string.Empty;
            textBoxMinDisplacement.Text = _minDisplacement != null ? _minDisplacement.ToString() : string.Empty;
            textBoxMaxTorque.Text = _maxTorque != null ? _maxTorque.ToString() : string.Empty;
            textBoxMinTorque.Text = _minToruqe != null ? _minToruqe.ToString() : string.Empty;

            checkBoxWaitForAnalysis.Checked = WaitForAnalysis;
            checkBoxEnableAutoStrain.Checked = EnableAutoStrain;

            // Events are re-enabled before the visibility updates, which read the control states
            // just set. This way the updates run once instead of once per changed control.
            _suppressEvents = false;

            UpdateTableVisibility();
            UpdateRowVisibility();
        }

        /// <summary>
        /// Shows the loop and isothermal tables with the Loop box. The step table shows whenever
        /// the loop type is not Isothermal, whatever the Loop box says. The auto-strain table
        /// follows its own box.
        /// </summary>
        void UpdateTableVisibility()
        {
            var dovisible = checkBoxLoop.Checked;
            tableLayoutPanelLoop.Visible = dovisible;
            tableLayoutPaneLooplIsothermal.Visible = dovisible;

            dovisible = comboBoxLoopType.SelectedIndex != (int)OWChLoopType.Isothermal;
            tableLayoutPanelStep.Visible = dovisible;

            dovisible = checkBoxEnableAutoStrain.Checked;
            tableLayoutPanelAutoStrain.Visible = dovisible;
        }

        /// <summary>
        /// Shows the temperature step row only for the InsternalStep loop type, and the ramp-time
        /// and soak-after-ramp rows only for FastProtocol. With no selection the index -1 matches
        /// neither, so all four are hidden.
        /// </summary>
        void UpdateRowVisibility()
        {
            OWChLoopType loopType = (OWChLoopType)comboBoxLoopType.SelectedIndex;

            bool doingVisible;

            doingVisible = loopType == OWChLoopType.InsternalStep;
            label27.Visible = textBoxTemperatureStep.Visible = doingVisible;

            doingVisible = loopType == OWChLoopType.FastProtocol;
            label30.Visible = textBoxRampTime.Visible = label33.Visible = textBoxSoakTimeAfterRamp.Visible = doingVisible;
        }

        /// <summary>
        /// Write runs on Load, after the constructor has set the address, so the controls show the
        /// latest stored values each time the dialog opens.
        /// </summary>
        private void PlayForm_Load(object sender, EventArgs e)
        {
            Write();
        }

        /// <summary>
        /// Opens a folder picker that starts at the stored Folder, not at the box's current text.
        /// Only on OK does the chosen path replace the box text, and it reaches _folder when Read
        /// runs. The using block disposes the dialog either way.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            using (var dialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog())
            {
                dialog.InitialDirectory = PlayForm.Folder;
                dialog.IsFolderPicker = true;
                if (dialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                {
                    textBoxFolder.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Row of the given control in the main settings grid, taken from TableLayoutPanel.GetRow.
        /// </summary>
        int RowIndexOf(Control control)
        {
            return this.tableLayoutPanel3.GetRow(control);
        }

        /// <summary>
        /// Each handler checks the same guard, so Write's own assignments do not trigger layout
        /// updates while the controls are half filled.
        /// </summary>
        private void checkBoxLoop_CheckedChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateRowVisibility();
                UpdateTableVisibility();
            }
        }

        /// <summary>
        /// Re-runs UpdateRowVisibility on a user change of the gap-or-axial-force choice.
        /// </summary>
        private void comboBoxBetweenChirpGapOrAxialForce_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateRowVisibility();
            }
        }

        private void comboBoxBetweenChirpTorqueOrVelocity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateRowVisibility();
            }
        }

        private void checkBoxEquilibrate_CheckedChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateRowVisibility();
            }
        }

        /// <summary>
        /// The loop type drives both the step table and the rows inside it, so both updates run.
        /// </summary>
        private void comboBoxLoopType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateTableVisibility();
                UpdateRowVisibility();
            }
        }

        /// <summary>
        /// Only the auto-strain table depends on this box, so rows are left alone.
        /// </summary>
        private void checkBoxEnableAutoStrain_CheckedChanged(object sender, EventArgs e)
        {
            if (!_suppressEvents)
            {
                UpdateTableVisibility();
            }
        }
    }

}
