/*
 * Options panel that loads TGA instrument settings into the controls laid out by the designer half
 * of this class, tracks which of them the user edits, and writes only those edits back to the
 * instrument when the options dialog saves. The constructor reads the current values from the
 * cortex, PCU and GDM nodes, and only afterwards sets the per-control initialized flags, so the
 * programmatic loading does not count as a user change. Text and selection handlers set modified
 * flags and show range or gas-compatibility errors through error providers. SaveDataChanges checks
 * those flags and error strings before pushing each value. The panel disables itself while the
 * instrument reports it is busy, following cortex property changes until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.ThermalResources.Properties;
using CalroVex.AppCommonContainer;
using CalroVex.Mercury.General;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercury;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.Options
{
    public sealed partial class TgaGeneralOptions : System.Windows.Forms.Panel,
        IOptionsPanel
    {
        /// <summary>
        /// Marks the panel key as not subject to localization; PanelName returns this value.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionsGlobal";

        /// <summary>
        /// Stays null when the instrument passed to the constructor is not the expected type; the
        /// constructor then returns before any instrument data is loaded.
        /// </summary>
        private readonly TGAInstrument _tgaInstrument;
        private CalroVex.InstrumentMercuryTga.Nodes.TGAPCUNode _pcuNode;
        private CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService _notificationService;
        private bool _dataSamplingRateValid;
        private readonly TriosMercuryTgaInstrument _instrument;
        /// <summary>
        /// Each gas dictionary maps a gas type to the user-facing string shown in its combo box.
        /// The combos hold only the strings, so the selected gas is recovered by finding the key
        /// whose value equals the combo text.
        /// </summary>
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas2SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas1SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas3SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas4SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
        /// <summary>
        /// Items of bulbKitCombo are the KeyValuePair entries of this dictionary, shown through
        /// their Value and identified through their Key.
        /// </summary>
        private readonly Dictionary<MercuryTGABulbKitSelectionEnum, string> _bulbKitSelections = new Dictionary<MercuryTGABulbKitSelectionEnum, string>();

        /// <summary>
        /// Modified flags are set by the UI handlers and decide which settings SaveDataChanges
        /// considers writing back.
        /// </summary>
        private bool _enableEvolvedGasHeaterModified;
        private bool _dataSamplingModified;
        private bool _gasTwoSourceModified;
        private bool _gasOneSourceModified;
        private bool _gasThreeSourceModified;
        private bool _gasFourSourceModified;
        private bool _stopOnFlowErrorModified;
        private bool _balanceFlowRateModified;
        private bool _continueSequencePanError;

        /// <summary>
        /// Initialized flags stay false while InitializeGasConnection and InitializePane fill the
        /// controls, so the change events raised during that filling are not treated as user edits.
        /// </summary>
        private bool _gasTwoSourceComboBoxInitialized;
        private bool _gasOneSourceComboBoxInitialized;
        private bool _gasThreeSourceComboBoxInitialized;
        private bool _gasFourSourceComboBoxInitialized;
        private bool _balanceFlowInitialized;
        private IMercuryGDM _gdm;
        private CalroVex.InstrumentMercuryTga.Nodes.TGACortexNode _cortex;

        /// <summary>
        /// Mirrors chkSelfOpeningPans.Checked. The check box handler flips this field instead of
        /// reading the box, so the field must be kept in step whenever Checked is set in code.
        /// </summary>
        private bool _isInertPanTypeEnabled;
        /// <summary>
        /// Purge time limits in minutes, used for validation, clamping and the default text.
        /// </summary>
        private float _inertPanPurgeTimeMin = 1.0f;
        private float _inertPanPurgeTimeMax = 60.0f;
        /// <summary>
        /// Sent unchanged as the purge rate on every call to SetInertPanData.
        /// </summary>
        private float DEFAULT_INERT_PAN_PURGE_RATE = 300.0f;
        private bool _balanceFlowValueValid;

        public TgaGeneralOptions(IInstrument instrument)
        {
            InitializeComponent();

            // The control styles give double-buffered, user-painted drawing that repaints on
            // resize and allows a transparent background.
            SetTopLevel(false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            Dock = DockStyle.Fill;
            Visible = true;

            lbltxtSamplingInterval.Text = Resources.s_pt;

            lbltxtBalanceFlowRate.Text = Resources.UnitMlperMin;

            _bulbKitSelections.Add(MercuryTGABulbKitSelectionEnum.Default, Resources.DefaultString);
            _bulbKitSelections.Add(MercuryTGABulbKitSelectionEnum.Bulb_956387_901, "956387.901");

            // DisplayMember and ValueMember name the KeyValuePair properties, so the list shows
            // the string and the enum is the key.
            bulbKitCombo.DisplayMember = "Value";
            bulbKitCombo.ValueMember = "Key";
            bulbKitCombo.DropDownStyle = ComboBoxStyle.DropDownList;

            // Any other instrument type leaves the panel with only its designer layout and bulb
            // kit display setup: no controls are filled and no instrument events are subscribed.
            _instrument = instrument as TriosMercuryTgaInstrument;
            if (_instrument == null)
            {
                return;
            }

            _tgaInstrument = _instrument.TheMercuryInstrument as TGAInstrument;
            if (_tgaInstrument == null)
            {
                return;
            }

            // Gas 3 and 4 controls appear only while the blending GDM is online, which matches the
            // early returns in InitializeGasConnection and ValidateGases.
            if (_tgaInstrument.BlendingGdm.IsOnline)
            {
                cmbGas3.Visible = true;
                cmbGas4.Visible = true;
                labelGas3.Visible = true;
                labelGas4.Visible = true;
            }
            else
            {
                cmbGas3.Visible = false;
                cmbGas4.Visible = false;
                labelGas3.Visible = false;
                labelGas4.Visible = false;
            }
            chkStopWhenFlowChanged.Enabled = true;

            _notificationService = _instrument.TheNotificationService;

            _pcuNode = (TGAPCUNode)_tgaInstrument.PCU;
            _cortex = _tgaInstrument.Cortex as TGACortexNode;
            // Picks the first node whose role is GDM; the result is null if there is no such node
            // or it does not implement IMercuryGDM.
            _gdm = _tgaInstrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.GDM) as IMercuryGDM;

            // The gas combos must be filled before ValidateGases runs, because it maps the combo
            // text back to gas types through the dictionaries filled here.
            InitializeGasConnection();
            ValidateGases();

            // InitializePane runs before the range-checking handler below is attached, so loading
            // the sampling interval text does not validate it. The designer-wired handler still
            // fires and sets _dataSamplingModified, but _dataSamplingRateValid stays false until
            // the user edits the box, so the loaded value is not written back on save.
            InitializePane();

            txtSamplingInterval.TextChanged += txtSamplingInterval_TextChanged;
            SetEnabled();

            // The items are the KeyValuePair entries themselves, so SetBulbKitData can cast the
            // selected item back to one.
            foreach (var selection in _bulbKitSelections)
            {
                bulbKitCombo.Items.Add(selection);
            }

            // Selects the entry whose key equals the instrument's current bulb kit selection.
            bulbKitCombo.SelectedItem = _bulbKitSelections.Where(x => x.Key == ((ITGACortex)_tgaInstrument.Cortex).BulbKitSelection).FirstOrDefault();
            // The bulb kit choice is shown only for the Tga_5500_IR model, but SetBulbKitData
            // still compares and writes the combo selection on every save.
            if (_tgaInstrument.Cortex.Model != MercuryInstrumentModels.Tga_5500_IR)
            {
                label1.Visible = false;
                bulbKitCombo.Visible = false;
            }

            // This subscription is removed in Dispose.
            _tgaInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        /// <summary>
        /// Only InstrumentIsBusy changes matter. nameof yields just the property name, which is
        /// what PropertyName is compared against.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != nameof(_tgaInstrument.Cortex.InstrumentIsBusy))
            {
                return;
            }
            SetEnabled();
        }

        /// <summary>
        /// Flags a conflict when gas 2 is argon or carbon dioxide and gas 3 or gas 4 is forming
        /// gas, putting the error on the offending combo; errorProvider2 serves gas 3 and
        /// errorProvider3 serves gas 4. For example, gas 2 Argon, gas 3 FormingGas and gas 4
        /// Nitrogen sets an error on cmbGas3 and clears errorProvider3.
        /// </summary>
        private void ValidateGases()
        {
            //if the blending GDM is not online, ignore this function
            if (!_tgaInstrument.BlendingGdm.IsOnline)
            {
                return;
            }

            // When the text matches no entry, FirstOrDefault returns a default pair, and its Key
            // is the enum's default value.
            MercurySourceTwoGasType gas2 = _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key;
            MercurySourceTwoGasType gas3 = _gas3SourceDictionary.FirstOrDefault(x => x.Value == cmbGas3.Text).Key;
            MercurySourceTwoGasType gas4 = _gas4SourceDictionary.FirstOrDefault(x => x.Value == cmbGas4.Text).Key;

            if (gas2 == MercurySourceTwoGasType.Argon ||
                gas2 == MercurySourceTwoGasType.CarbonDioxide)
            {

                if (gas3 == MercurySourceTwoGasType.FormingGas)
                {
                    errorProvider2.SetError(cmbGas3, Resources.FormingGasNotCompatibleWithOxygenOrAir);

                }
                else
                {
                    errorProvider2.Clear();
                }

                if (gas4 == MercurySourceTwoGasType.FormingGas)
                {
                    errorProvider3.SetError(cmbGas4, Resources.FormingGasNotCompatibleWithOxygenOrAir);

                }
                else
                {
                    errorProvider3.Clear();
                }
            }
            else
            {
                // Any other gas 2 choice clears both conflicts.
                errorProvider2.Clear();
                errorProvider3.Clear();
            }

        }


        /// <summary>
        /// Loads the sampling interval, balance flow, stop-on-flow-error, auxiliary heater and
        /// continue-sequence values into the controls, hiding those that do not apply to the fitted
        /// furnace or autosampler.
        /// </summary>
        private void InitializePane()
        {
            txtSamplingInterval.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);
            txtBalanceFlowRate.Text = _gdm.BalanceFlowRateSetting.ToString(CultureInfo.CurrentCulture);
            // Set after the text is assigned, so the load does not mark the balance flow as
            // modified.
            _balanceFlowInitialized = true;

            // When called off the owning thread, BeginInvoke posts the assignment to the control's
            // thread, so the box is checked later and asynchronously.
            if (chkStopWhenFlowChanged.InvokeRequired)
            {
                chkStopWhenFlowChanged.BeginInvoke(new MethodInvoker(() => chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError));
            }
            else
            {
                chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
            }

            // The heater box is always loaded but shown only for the EGA furnace; SaveDataChanges
            // still compares it on save.
            chkGasHeater.Checked = _pcuNode.AuxiliaryHeaterEnabled;
            if (_pcuNode.FurnaceType != TgaFurnaceTypes.EGAFurnace)
            {
                chkGasHeater.Visible = false;
            }

            // Without an autosampler the continue-sequence box is hidden and is not loaded.
            if (_pcuNode.SelectedAutoSamplerOption == TGAAutoSamplerOption.None)
            {
                ContSequenceCB.Visible = false;
            }
            else if (ContSequenceCB.InvokeRequired)
            {
                ContSequenceCB.BeginInvoke(new MethodInvoker(() =>
                    ContSequenceCB.Checked = _pcuNode.ContinueSequencePanError));
            }
            else
            {
                ContSequenceCB.Checked = _pcuNode.ContinueSequencePanError;
            }

            SetInertPanVisibility();
        }

        /// <summary>
        /// Fills each gas combo from a freshly built dictionary, selects the instrument's current
        /// gas by its display string, and only then marks the combo initialized, so selection
        /// events raised while filling are ignored. Gas 1 offers three gases and gas 2 six. Gas 3
        /// and 4 add forming gas, methane and None, and are filled only when the blending GDM is
        /// online.
        /// </summary>
        private void InitializeGasConnection()
        {
            //Set the gas dictionaries
            cmbGas1.Items.Clear();
            _gas1SourceDictionary.Clear();
            _gas1SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas1SourceDictionary.Add(MercurySourceTwoGasType.ComprssdAir, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.ComprssdAir));
            _gas1SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            foreach (var gas in _gas1SourceDictionary)
            {
                cmbGas1.Items.Add(gas.Value);
            }
            cmbGas1.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas1Type);
            _gasOneSourceComboBoxInitialized = true;

            cmbGas2.Items.Clear();
            _gas2SourceDictionary.Clear();

            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.ComprssdAir, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.ComprssdAir));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.CarbonDioxide, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.CarbonDioxide));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Helium, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Helium));

            foreach (var gas in _gas2SourceDictionary)
            {
                cmbGas2.Items.Add(gas.Value);
            }
            cmbGas2.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas2Type);
            _gasTwoSourceComboBoxInitialized = true;

            //If the blending GDM is not online, ignore remaining gas connections
            if (!_tgaInstrument.BlendingGdm.IsOnline)
            {
                return;
            }

            cmbGas3.Items.Clear();
            _gas3SourceDictionary.Clear();
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.ComprssdAir, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.ComprssdAir));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.CarbonDioxide, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.CarbonDioxide));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Helium, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Helium));

            //These Gas should only be available if Blending GDM is Online
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.FormingGas, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.FormingGas));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Methane, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Methane));
            _gas3SourceDictionary.Add(MercurySourceTwoGasType.None, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.None));

            foreach (var gas in _gas3SourceDictionary)
            {
                cmbGas3.Items.Add(gas.Value);
            }
            // Gas 3 and 4 are read from the blending GDM, not from the GDM found in the node list.
            this.cmbGas3.SelectedItem = _instrument.GasSourceTypeToUserString(_tgaInstrument.BlendingGdm.Gas3Type);
            _gasThreeSourceComboBoxInitialized = true;

            cmbGas4.Items.Clear();
            _gas4SourceDictionary.Clear();
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.ComprssdAir, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.ComprssdAir));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.CarbonDioxide, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.CarbonDioxide));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Helium, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Helium));

            //These Gases should only be available if Blending GDM is Online
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.FormingGas, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.FormingGas));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Methane, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Methane));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.None, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.None));

            foreach (var gas in _gas4SourceDictionary)
            {
                cmbGas4.Items.Add(gas.Value);
            }
            this.cmbGas4.SelectedItem = _instrument.GasSourceTypeToUserString(_tgaInstrument.BlendingGdm.Gas4Type);
            _gasFourSourceComboBoxInitialized = true;
        }
        /// <summary>
        /// Disables the whole panel while the cortex reports the instrument busy. It is called at
        /// construction and on each InstrumentIsBusy change, which can arrive off the UI thread.
        /// </summary>
        private void SetEnabled()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => Enabled = !_tgaInstrument.Cortex.InstrumentIsBusy));
            }
            else
            {
                Enabled = !_tgaInstrument.Cortex.InstrumentIsBusy;
            }
        }

        #region UI Events

        /// <summary>
        /// Attached in the constructor after loading, this handler checks the sampling interval
        /// against 0.1 to 1000. For example, 0.05 shows the range error and clears
        /// _dataSamplingRateValid, while 2.5 clears errorProvider1 and sets the flag.
        /// </summary>
        void txtSamplingInterval_TextChanged(object sender, EventArgs e)
        {
            this._dataSamplingModified = true;
            float value;
            if (float.TryParse((((TextBox)sender).Text), out value) &&
                value >= 0.1 &&
                value <= 1000.0)
            {
                errorProvider1.Clear();
                this._dataSamplingRateValid = true;
            }
            else
            {
                errorProvider1.SetError((TextBox)sender, string.Format(Resources.RangeError, 0.1f, 1000));
                this._dataSamplingRateValid = false;
            }
        }

        /// <summary>
        /// Selection handlers ignore events until their combo is filled, then mark the gas as
        /// modified and recheck compatibility.
        /// </summary>
        private void cmbGas2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_gasTwoSourceComboBoxInitialized)
            {
                _gasTwoSourceModified = true;
                ValidateGases();
            }
        }

        private void cmbGas1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_gasOneSourceComboBoxInitialized)
            {
                _gasOneSourceModified = true;
                ValidateGases();
            }
        }

        private void cmbGas3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_gasThreeSourceComboBoxInitialized)
            {
                _gasThreeSourceModified = true;
                ValidateGases();
            }
        }

        private void cmbGas4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_gasFourSourceComboBoxInitialized)
            {
                _gasFourSourceModified = true;
                ValidateGases();
            }
        }


        /// <summary>
        /// Any toggle marks the setting as modified; SaveDataChanges still compares against the
        /// instrument value before writing.
        /// </summary>
        private void chkStopWhenFlowChanged_CheckedChanged(object sender, EventArgs e)
        {
            _stopOnFlowErrorModified = true;
        }

        /// <summary>
        /// Designer-wired and runs alongside txtSamplingInterval_TextChanged; it fires even for the
        /// text set in InitializePane.
        /// </summary>
        private void TxtSamplingIntervalOnTextChanged(object sender, EventArgs eventArgs)
        {
            _dataSamplingModified = true;
        }

        private void ChkGasHeaterOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _enableEvolvedGasHeaterModified = true;
        }

        /// <summary>
        /// Sets the flag that SaveDataChanges uses to decide whether to compare and write
        /// ContSequenceCB.
        /// </summary>
        private void ContSequencePanErrorOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _continueSequencePanError = true;
        }

        /// <summary>
        /// Ensures the input for the Balance Flow Rate is within range
        /// </summary>
        private void TxtBalanceFlowRateOnTextChanged(object sender, EventArgs eventArgs)
        {
            // The range is 0 to 500. Only a valid value sets _balanceFlowRateModified. An invalid
            // one clears _balanceFlowValueValid without resetting the modified flag, so typing 600
            // after a valid 200 blocks the write until the text is valid again.
            if (_balanceFlowInitialized)
            {
                float value;
                if (float.TryParse(txtBalanceFlowRate.Text, out value) &&
                    value >= 0.0 &&
                    value <= 500.0)
                {
                    errorProvider1.Clear();
                    _balanceFlowRateModified = true;
                    _balanceFlowValueValid = true;
                }
                else
                {
                    _balanceFlowValueValid = false;
                    errorProvider1.SetError(txtBalanceFlowRate, string.Format(Resources.RangeError, 0, 500));
                }
            }
        }

        #endregion

        #region IOptionsPanel Members

        /// <summary>
        /// Returns true without checking anything; range checks happen in the change handlers, and
        /// SaveDataChanges skips invalid values.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Writes each modified setting whose new value differs from the instrument's, logging a
        /// debug message for each write, then always sends the inert pan data and the bulb kit
        /// selection. Invalid or conflicting entries are skipped rather than failing the save, and
        /// the method returns true in every case.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            var sampleInterval = -1f;

            // TryParse overwrites the -1 placeholder; the final comparison avoids rewriting an
            // unchanged interval.
            if (_dataSamplingModified &&
                _dataSamplingRateValid &&
                float.TryParse(txtSamplingInterval.Text, out sampleInterval) &&
                _cortex.SamplingInterval != sampleInterval)
            {
                _notificationService.LogDebugMessage("Options Changed: Set sampling rate to: " + sampleInterval, false, null);
                this._cortex.SamplingInterval = sampleInterval;
            }

            // GetError returns an empty string when no error is set, so a pending forming gas
            // conflict on gas 3 or 4 blocks all four gas writes, including gas 1.
            if (_gasOneSourceModified &&
                errorProvider3.GetError(cmbGas4) == "" &&
                errorProvider2.GetError(cmbGas3) == "" &&
                 _gdm.Gas1Type != _gas1SourceDictionary.FirstOrDefault(x => x.Value == cmbGas1.Text).Key)
            {
                _notificationService.LogDebugMessage("Options Changed: Set gas 1 type to: " + _gas1SourceDictionary.FirstOrDefault(x => x.Value == cmbGas1.Text).Key, false, null);
                _gdm.Gas1Type = _gas1SourceDictionary.FirstOrDefault(x => x.Value == cmbGas1.Text).Key;
            }

            if (_gasTwoSourceModified &&
                errorProvider3.GetError(cmbGas4) == "" &&
                errorProvider2.GetError(cmbGas3) == "" &&
                 _gdm.Gas2Type != _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key)
            {
                _notificationService.LogDebugMessage("Options Changed: Set gas 2 type to: " + _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key, false, null);
                _gdm.Gas2Type = _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key;
            }

            if (_gasThreeSourceModified &&
                errorProvider3.GetError(cmbGas4) == "" &&
                errorProvider2.GetError(cmbGas3) == "" &&
                _tgaInstrument.BlendingGdm.Gas3Type != _gas3SourceDictionary.FirstOrDefault(x => x.Value == cmbGas3.Text).Key)
            {
                // Gas 3 and 4 are written to the blending GDM.
                _notificationService.LogDebugMessage("Options Changed: Set gas 3 type to: " + _gas3SourceDictionary.FirstOrDefault(x => x.Value == cmbGas3.Text).Key, false, null);
                _tgaInstrument.BlendingGdm.Gas3Type = _gas3SourceDictionary.FirstOrDefault(x => x.Value == cmbGas3.Text).Key;
            }

            if (_gasFourSourceModified &&
                errorProvider3.GetError(cmbGas4) == "" &&
                errorProvider2.GetError(cmbGas3) == "" &&
                 _tgaInstrument.BlendingGdm.Gas4Type != _gas4SourceDictionary.FirstOrDefault(x => x.Value == cmbGas4.Text).Key)
            {
                _notificationService.LogDebugMessage("Options Changed: Set gas 4 type to: " + _gas4SourceDictionary.FirstOrDefault(x => x.Value == cmbGas4.Text).Key, false, null);
                _tgaInstrument.BlendingGdm.Gas4Type = _gas4SourceDictionary.FirstOrDefault(x => x.Value == cmbGas4.Text).Key;
            }
            var balanceFlowRate = -1.0f;

            if (_stopOnFlowErrorModified)
            {
                if (_gdm.StopOnFlowRateError != chkStopWhenFlowChanged.Checked)
                {
                    _notificationService.LogDebugMessage(
                        "Options Changed: Set Stop On Flow Error to: " + chkStopWhenFlowChanged.Checked, false, null);
                    this._gdm.StopOnFlowRateError = chkStopWhenFlowChanged.Checked;
                }
            }
            // Unlike the other settings, balance flow is written without comparing it to the
            // current setting.
            if (_balanceFlowRateModified
                && this._balanceFlowValueValid
                && float.TryParse(txtBalanceFlowRate.Text, out balanceFlowRate))
            {
                _notificationService.LogDebugMessage("Options Changed: Set Balance Flow to: " + balanceFlowRate, false, null);
                this._gdm.BalanceFlowRateSetting = balanceFlowRate;
            }

            if (this._enableEvolvedGasHeaterModified &&
                this._pcuNode.AuxiliaryHeaterEnabled != chkGasHeater.Checked)
            {
                _notificationService.LogDebugMessage("Options Changed: Evolved Gas Heater Enabled set to: " + chkGasHeater.Checked, false, null);
                this._pcuNode.AuxiliaryHeaterEnabled = chkGasHeater.Checked;

            }

            if (_continueSequencePanError &&
                _pcuNode.ContinueSequencePanError != ContSequenceCB.Checked)
            {
                _notificationService.LogDebugMessage("Options Changed: Set Continue Sequence on pan load/unload error to: " + ContSequenceCB.Checked, false, null);
                _pcuNode.ContinueSequencePanError = ContSequenceCB.Checked;

            }

            // Sent on every save, whether or not the pan controls changed or are visible.
            SetInertPanData();
            SetBulbKitData();

            return true;
        }

        /// <summary>
        /// Writes the bulb kit key when it differs from the instrument's, then reads the property
        /// back. An unchanged read-back is logged as a failure, anything else as success. For
        /// example, instrument Default, combo Bulb_956387_901 and a read-back of Default logs the
        /// failure with both values.
        /// </summary>
        private void SetBulbKitData()
        {
            // The cast requires an item from _bulbKitSelections to be selected.
            var selection = ((KeyValuePair<MercuryTGABulbKitSelectionEnum, string>)(bulbKitCombo.SelectedItem)).Key;
            var instrumentKitSelection = ((ITGACortex)_tgaInstrument.Cortex).BulbKitSelection;
            if (selection != instrumentKitSelection)
            {
                ((ITGACortex)_tgaInstrument.Cortex).BulbKitSelection = ((KeyValuePair<MercuryTGABulbKitSelectionEnum, string>)(bulbKitCombo.SelectedItem)).Key;

                var currentSelection = ((ITGACortex)_tgaInstrument.Cortex).BulbKitSelection;
                if (instrumentKitSelection == currentSelection)
                {
                    _notificationService.LogDebugMessage($"Options Changed: Failed to change the Bulb Selection value on instrument.  Desired Value: {selection}, Instrument Value {currentSelection}", false, null);
                }
                else
                {
                    _notificationService.LogDebugMessage($"Options Changed: Bulb Kit Selection successfully set on instrument.  Value {currentSelection}", false, null);
                }

            }
        }

        public Control ParentControl { get; set; }
        public bool AsEnabled { get; set; }

        public string PanelName
        {
            get { return TgaGeneralOptions.panelName; }
        }

        #endregion

        #region Inert Pan Logic
        /// <summary>
        /// Flips _isInertPanTypeEnabled rather than reading Checked, then enables the purge time
        /// controls to match and shows a notification. Turning pans on validates the current purge
        /// text and fills an empty box with the minimum; turning them off clears the purge error.
        /// The message is one of three resources: enabled with a standard furnace, enabled with any
        /// other furnace, or disabled.
        /// </summary>
        private void chkSelfOpeningPans_CheckedChanged(object sender, EventArgs e)
        {
            _isInertPanTypeEnabled = !_isInertPanTypeEnabled;

            if (_isInertPanTypeEnabled)
            {
                ValidateInertPanPurgeTime();
                if (String.IsNullOrEmpty(tbPurgeTime.Text))
                {
                    tbPurgeTime.Text = _inertPanPurgeTimeMin.ToString();
                }
            }
            else
            {
                purgeTimeErrorProvider.Clear();
            }

            lblMinutes.Enabled = lblPurgeTime.Enabled = tbPurgeTime.Enabled = _isInertPanTypeEnabled;

            TgaFurnaceTypes furnaceType = ((TGAPCUNode)_tgaInstrument.PCU).FurnaceType;

            // Standard furnaces get a special notification when inert pans are enabled.
            CalroVex.Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Normal, _isInertPanTypeEnabled ? (UInt16)2577 : (UInt16)2578, _isInertPanTypeEnabled ? furnaceType == TgaFurnaceTypes.STDFurnace ? Resources.InertPanEnabledMessageStdFurnace : Resources.InertPanEnabledMessage : Resources.InertPanDisabledMessage, null, false, false);
        }

        /// <summary>
        /// Strips every character other than digits and '.', so '12a.5' becomes '12.5'. The handler
        /// is detached while Text is rewritten so the assignment does not re-enter it, and the
        /// result is then range checked.
        /// </summary>
        private void tbPurgeTime_TextChanged(object sender, EventArgs e)
        {
            var tbPurgeTimeTextBox = sender as System.Windows.Forms.TextBox;
            if (tbPurgeTimeTextBox != null)
            {
                tbPurgeTime.TextChanged -= tbPurgeTime_TextChanged;
                tbPurgeTimeTextBox.Text = new string(tbPurgeTimeTextBox.Text.Where(c => char.IsDigit(c) || (c == '.')).ToArray());
                tbPurgeTime.TextChanged += tbPurgeTime_TextChanged;
                ValidateInertPanPurgeTime();
            }

        }

        /// <summary>
        /// Shows the range error for empty, unparsable or out-of-range text, such as 0.5 or 75
        /// against the 1 to 60 limits. The error is only displayed, because SetInertPanData clamps
        /// the value at save.
        /// </summary>
        private void ValidateInertPanPurgeTime()
        {
            float value = 0;
            bool isNumber = false;
            if (!String.IsNullOrEmpty(tbPurgeTime.Text))
            {
                isNumber = float.TryParse(tbPurgeTime.Text, out value);
            }

            if (String.IsNullOrEmpty(tbPurgeTime.Text)
                || !isNumber
                || value < _inertPanPurgeTimeMin
                || value > _inertPanPurgeTimeMax)
            {
                purgeTimeErrorProvider.SetError(tbPurgeTime, String.Format(Resources.RangeError, _inertPanPurgeTimeMin, _inertPanPurgeTimeMax));
            }
            else
            {
                purgeTimeErrorProvider.Clear();
            }
        }

        /// <summary>
        /// Shows the accessory section only when the instrument supports inert pans, then loads the
        /// enabled state and purge time from the cortex. The check box is set with its handler
        /// detached, so the toggle logic and notification do not run, and _isInertPanTypeEnabled is
        /// assigned directly to stay in step with it.
        /// </summary>
        private void SetInertPanVisibility()
        {
            //query the TGA, and determine if inert pans are supported.
            bool inertPansSupported = false;

            inertPansSupported = _tgaInstrument.IsInertPanSupported();

            borderBoxAccessories.Visible = lblPurgeTime.Visible = tbPurgeTime.Visible = lblMinutes.Visible = chkSelfOpeningPans.Visible = inertPansSupported;

            if (inertPansSupported)
            {
                tbPurgeTime.Text = _inertPanPurgeTimeMin.ToString();

                TGACmdGetInertPanEnabledResponse response = null;

                response = _cortex.GetInertPanEnabled();

                // The instrument reports the enabled state as an integer, and only 1 counts as
                // enabled; a null response counts as disabled, and the purge time stays at the
                // minimum.
                bool isInertPanEnabled = (response != null && response.IsInertPanEnabled == 1);

                chkSelfOpeningPans.CheckedChanged -= chkSelfOpeningPans_CheckedChanged;
                chkSelfOpeningPans.Checked = isInertPanEnabled;
                chkSelfOpeningPans.CheckedChanged += chkSelfOpeningPans_CheckedChanged;

                lblMinutes.Enabled = lblPurgeTime.Enabled = tbPurgeTime.Enabled = isInertPanEnabled;

                _isInertPanTypeEnabled = isInertPanEnabled;
                tbPurgeTime.Text = (response != null ? response.PurgeTimeInMinutes.ToString() : null) ?? _inertPanPurgeTimeMin.ToString();
            }
        }

        /// <summary>
        /// Falls back to the minimum for empty or unparsable text and clamps everything else to the
        /// 1 to 60 range, so '75' sends 60 and '1.2.3' sends 1. It then sends the enabled flag as 1
        /// or 0 with the fixed purge rate.
        /// </summary>
        private void SetInertPanData()
        {
            var purgeTime = _inertPanPurgeTimeMin;
            if (!String.IsNullOrEmpty(tbPurgeTime.Text))
            {
                if (!float.TryParse(tbPurgeTime.Text, out purgeTime))
                {
                    purgeTime = _inertPanPurgeTimeMin;
                }

                //Clamp the purge time to the allowed range
                if (purgeTime < _inertPanPurgeTimeMin)
                {
                    purgeTime = _inertPanPurgeTimeMin;
                }
                if (purgeTime > _inertPanPurgeTimeMax)
                {
                    purgeTime = _inertPanPurgeTimeMax;
                }
            }
            _cortex.SetInertPanData(_isInertPanTypeEnabled == true ? 1 : 0, DEFAULT_INERT_PAN_PURGE_RATE, purgeTime);
        }
        #endregion
        /// <summary>
        /// Detaching from the cortex stops the instrument's event from holding this panel and
        /// calling into it after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                txtSamplingInterval.TextChanged -= txtSamplingInterval_TextChanged;
                _tgaInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            }

            base.Dispose(disposing);
        }

    }
}
