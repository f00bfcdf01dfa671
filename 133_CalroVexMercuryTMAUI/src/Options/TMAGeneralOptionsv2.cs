/*
 * A TMA options panel that loads instrument settings into its controls, records which ones the
 * user changes, and writes back only those in SaveDataChanges. Values come from the cortex
 * (sampling interval, Poisson ratio), the GDM (gas types, stop on flow error), the FEP node
 * (cooler type) and a user preference (dimension offset). Each control's change handler sets a
 * private modified flag, and SaveDataChanges reads those flags to decide what to write and log.
 * The constructor fills the combos before InitializePane attaches their handlers. A cortex
 * property-change subscription keeps the whole panel disabled while the instrument reports busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Settings;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentTriosTma;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CommonInstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.Mercury.TmaUI.Options
{
    public sealed partial class TMAGeneralOptionsv2 : Panel, IOptionsPanel
    {
        /// <summary>
        /// Localizable(false) keeps this identifier out of resource localization; PanelName returns
        /// it, so changing this static field changes the name for every instance.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionsGlobal";
        /// <summary>
        /// Reached through _instrument.TheMercuryInstrument and the source of Cortex, GDM, FEP and
        /// Log; when the cast fails the constructor returns before any of these are read or any
        /// event is wired.
        /// </summary>
        private readonly MercuryTmaInstrument _tmaInstrument;
        // holds the current instrument
        private readonly TriosTmaInstrument _instrument;
        /// <summary>
        /// Maps each gas type to the display string shown in pressureGasCombo; SaveDataChanges goes
        /// the other way by matching the combo text against the values.
        /// </summary>
        private readonly Dictionary<MercurySourceTwoGasType, string> _gasSourceDictionary;
        /// <summary>
        /// Maps cooler types to the strings listed in coolerCombo, reversed the same way at save
        /// time.
        /// </summary>
        private readonly Dictionary<MercuryTMACoolerTypeEnum, string> coolerDictionary;
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas2SourceDictionary;

        /// <summary>
        /// Each flag is set by one control's change handler and is never reset in this class;
        /// SaveDataChanges writes a setting only when its flag is true.
        /// </summary>
        private bool _gasTwoSourceModified;
        private bool _gasOneSourceModified;
        private bool _stopOnFlowErrorModified;
        private bool _initialModified;
        private bool _dataSamplingModified;
        /// <summary>
        /// Result of the last range check on the sampling text; the interval is saved only when it
        /// is both modified and valid.
        /// </summary>
        private bool _dataSamplingRateValid;
        private bool _coolerTypeModified;
        private bool _poissonModified;

        /// <summary>
        /// Cached once from the instrument in the constructor; they stay null when the instrument
        /// is not a TMA.
        /// </summary>
        private INotificationService _notificationService;
        private TMAFEPNode _fep;
        private ITmaCortex _cortex;
        private IMercuryGDM _gdm;

        /// <summary>
        /// Builds the panel for a TMA; any other instrument leaves it with only its designer
        /// controls.
        /// </summary>
        public TMAGeneralOptionsv2(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;
            Visible = true;

            // Created before the instrument checks so these readonly fields are non-null even when
            // the constructor returns early.
            _gasSourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
            _gas2SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
            coolerDictionary = new Dictionary<MercuryTMACoolerTypeEnum, string>();

            // Any instrument other than TriosTmaInstrument gives null here, leaving a panel with
            // only its designer controls and no loaded values.
            _instrument = instrument as TriosTmaInstrument;
            if (_instrument == null)
            {
                return;
            }

            _tmaInstrument = _instrument.TheMercuryInstrument as MercuryTmaInstrument;
            if (_tmaInstrument == null)
            {
                return;
            }

            _notificationService = _instrument.TheNotificationService;
            _cortex = _tmaInstrument.Cortex as ITmaCortex;
            _gdm = _tmaInstrument.GDM;

            // InitializePane must follow InitializeGasConnection: it attaches the gas combo
            // handlers, so their initial selections are made first and are not flagged as user
            // edits.
            SetEnabled();
            InitializeGasConnection();
            InitializeCoolerCombo();
            InitializePane();
            InitializeRestItems();

            ((INotifyPropertyChanged)_tmaInstrument.Cortex).PropertyChanged += CortexOnPropertyChanged;
        }


        /// <summary>
        /// The cortex raises this for every property; only InstrumentIsBusy changes the panel, and
        /// SetEnabled handles a call from another thread.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
            {
                SetEnabled();
            }
        }

        /// <summary>Initializes the pane.</summary>
        private void InitializePane()
        {
            // Formatted in the current culture, the same culture float.TryParse uses when the text
            // is validated and saved.
            txtSamplingInterval.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);
            lbltxtSamplingInterval.Text = Resources.s_pt;

            //dimension offsets
            offsetCombo.Items.Add(Resources.NoOffset);
            // The saved preference is this combo's index cast to DimensionChangeOffsetEnum and
            // back, so item order must follow the enum's numeric values; a stored 2 selects the
            // third item.
            offsetCombo.Items.Add(Resources.ZeroOffset);
            offsetCombo.Items.Add(Resources.SizeAt25C);
            // When no setting is stored the default 0 is used, selecting the first item.
            var offsetVal = (DimensionChangeOffsetEnum)MainApp.App.Prefs.GetUserSetting("DimensionChangeOffset", (object)0);
            offsetCombo.SelectedIndex = (int)offsetVal;
            // Attached only after SelectedIndex is set, so loading the stored preference does not
            // set _initialModified.
            this.offsetCombo.SelectedIndexChanged += new EventHandler(this.OffsetCombo_SelectedIndexChanged);
            this.offsetCombo.DropDownStyle = ComboBoxStyle.DropDownList;

            // Nitrogen instruments skip loading the flow-error flag, and SaveDataChanges skips
            // every GDM write for them.
            if (_instrument.InstrumentType != CommonInstrumentType.Nitrogen)
            {
                if (chkStopWhenFlowChanged.InvokeRequired)
                {
                    chkStopWhenFlowChanged.BeginInvoke(new MethodInvoker(() => chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError));
                }
                else
                {   
                    chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
                }
            }

            // Removing before adding leaves exactly one subscription per handler if InitializePane
            // runs more than once.
            chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged -= pressureGasCombo_SelectedIndexChanged;
            coolerCombo.SelectedIndexChanged -= coolerComboOnSelectedValueChanged;

            chkStopWhenFlowChanged.CheckStateChanged += ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged += CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged += pressureGasCombo_SelectedIndexChanged;
            coolerCombo.SelectedIndexChanged += coolerComboOnSelectedValueChanged;
        }

        private void OffsetCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _initialModified = true;
        }

        /// <summary>
        /// Any value other than None or MCA70 gives Unknown, which is not among coolerCombo's
        /// items.
        /// </summary>
        public string CoolerTypeEnumToUserString(MercuryTMACoolerTypeEnum value)
        {
            switch (value)
            {
                case MercuryTMACoolerTypeEnum.None:
                    return Resources.None;

                case MercuryTMACoolerTypeEnum.MCA70:
                    return Resources.MCA70;
            }

            return Resources.Unknown;
        }

        private void CmbGas2OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _gasTwoSourceModified = true;
        }

        private void ChkStopWhenFlowChangedOnCheckStateChanged(object sender, EventArgs eventArgs)
        {
            _stopOnFlowErrorModified = true;
        }

        /// <summary>Initializes the gas connection.</summary>
        private void InitializeGasConnection()
        {
            // Both are cleared first because Dictionary.Add throws on a key that is already
            // present if this runs again.
            cmbGas2.Items.Clear();
            _gas2SourceDictionary.Clear();

            _gas2SourceDictionary.Add(MercurySourceTwoGasType.None, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.None));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Air, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Air));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));

            foreach (var item in _gas2SourceDictionary)
            {
                cmbGas2.Items.Add(item.Value);
            }

            // The current type is turned into text with the same GasSourceTypeToUserString call,
            // so it matches one of the item strings just added.
            cmbGas2.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas2Type);
            // The gas combos can be edited only while the GDM reports itself online.
            cmbGas2.Enabled = _tmaInstrument.GDM.IsOnline;

            pressureGasCombo.Items.Clear();
            _gasSourceDictionary.Clear();

            _gasSourceDictionary.Add(MercurySourceTwoGasType.None, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.None));
            _gasSourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gasSourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gasSourceDictionary.Add(MercurySourceTwoGasType.Air, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Air));
            _gasSourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));

            foreach (var item in _gasSourceDictionary)
            {
                pressureGasCombo.Items.Add(item.Value);
            }

            pressureGasCombo.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas1Type);
            pressureGasCombo.Enabled = _tmaInstrument.GDM.IsOnline;
        }

        private void InitializeCoolerCombo()
        {
            // Cleared for the same reason as the gas maps: a repeated Add of the same key would
            // throw.
            coolerCombo.Items.Clear();

            coolerDictionary.Clear();

            coolerDictionary.Add(MercuryTMACoolerTypeEnum.None, CoolerTypeEnumToUserString(MercuryTMACoolerTypeEnum.None));
            coolerDictionary.Add(MercuryTMACoolerTypeEnum.MCA70, CoolerTypeEnumToUserString(MercuryTMACoolerTypeEnum.MCA70));

            foreach (var item in coolerDictionary)
            {
                coolerCombo.Items.Add(item.Value);
            }
        }

        private void coolerComboOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            _coolerTypeModified = true;
        }

        /// <summary>
        /// PropertyChanged can arrive off the UI thread; BeginInvoke posts the update to the
        /// control's thread and returns at once.
        /// </summary>
        private void SetEnabled()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => this.Enabled = !_tmaInstrument.Cortex.InstrumentIsBusy));
                return;
            }

            this.Enabled = !_tmaInstrument.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// Parses in the current culture; on failure samplingFloat is 0, so the range test fails as
        /// well. Bounds are inclusive: "0.05" parses but is below 0.1 and shows the error, while
        /// "12.5" clears it.
        /// </summary>
        private void txtSamplingInterval_TextChanged(object sender, EventArgs e)
        {
            _dataSamplingModified = true;

            var val = (sender as TextBox).Text;
            float samplingFloat;

            var isValid = float.TryParse(val, out samplingFloat);
            var rangeIsValid = samplingFloat >= 0.1 && samplingFloat <= 1000f;

            // valid input case
            if (isValid && rangeIsValid)
            {
                errorProvider1.Clear();
                _dataSamplingRateValid = true;
                return;
            }

            errorProvider1.SetError(sender as TextBox, string.Format(Resources.RangeError, 0.1, 1000));
            _dataSamplingRateValid = false;
        }

        public bool Validate()
        {
            return true;
        }

        /// <summary>Initializes the rest items.</summary>
        private void InitializeRestItems()
        {
            // Null when the FEP node is not a TMAFEPNode.
            _fep = _tmaInstrument.FEP as TMAFEPNode;

            // The cooler selection is loaded only for non-Nitrogen instruments.
            if (_instrument.InstrumentType != CommonInstrumentType.Nitrogen)
            {
                if (coolerCombo.InvokeRequired)
                {
                    coolerCombo.BeginInvoke(new MethodInvoker(() => coolerCombo.SelectedItem = CoolerTypeEnumToUserString(_fep.CoolerType)));
                }
                else
                {
                    coolerCombo.SelectedItem = CoolerTypeEnumToUserString(_fep.CoolerType);
                }
                // This adds a SelectedValueChanged subscription alongside the SelectedIndexChanged
                // one from InitializePane; both set the same flag.
                this.coolerCombo.SelectedValueChanged += coolerComboOnSelectedValueChanged;
            }

            // Formatted with three decimals in the current culture, e.g. 0.3 shows as "0.300".
            // float.TryParse in SaveDataChanges parses it with the same culture.
            poissonsTB.Text = _cortex.PoissonRatio.ToString("n3");
        }

        /// <summary>
        /// Writes each setting whose flag is set, logs each change, and returns true on every path.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (_dataSamplingModified && _dataSamplingRateValid)
            {
                if (float.TryParse(txtSamplingInterval.Text, out float samplingFloat))
                {
                    // An unchanged value is neither written nor logged, e.g. 1 typed over an
                    // existing 1.
                    if (_cortex.SamplingInterval != samplingFloat)
                    {
                        _notificationService.LogDebugMessage("Options Changed: Set sampling rate to: " +
                                                             samplingFloat, false, null);
                        _cortex.SamplingInterval = samplingFloat;
                    }

                }
            }

            // AllowThousands lets grouped "n3" text such as "1,000.000" parse; text that does not
            // parse skips the write without any message.
            if(_poissonModified && float.TryParse(poissonsTB.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out float poissonRatio))
            {
                _cortex.PoissonRatio = poissonRatio;

                _notificationService.LogDebugMessage("Options Changed: PoissonRatio to: " +
                                                      _cortex.PoissonRatio, false, null);
            }

            if (_coolerTypeModified)
            {
                // A combo text with no matching value gives the default KeyValuePair, so the key
                // written is the enum's default value.
                _fep.CoolerType = _coolerTypeModified ? coolerDictionary.FirstOrDefault(x => x.Value == coolerCombo.Text).Key : _fep.CoolerType;

                _notificationService.LogDebugMessage("Options Changed: FEP Cooler type to: " + _fep.CoolerType,
                    false, null);
            }

            // Gas types and the flow-error flag are written only for non-Nitrogen instruments,
            // matching how they were loaded.
            if (_instrument.InstrumentType != CommonInstrumentType.Nitrogen)
            {
                if (_gasTwoSourceModified)
                {
                    _gdm.Gas2Type = _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key;

                    _notificationService.LogDebugMessage("Options Changed: GDM Gas 2 type to: " + _gdm.Gas2Type, false, null);
                }

                if (_gasOneSourceModified)
                {
                    _gdm.Gas1Type = _gasSourceDictionary.FirstOrDefault(x => x.Value == pressureGasCombo.Text).Key;

                    _notificationService.LogDebugMessage("Options Changed: GDM Gas 1 type to: " + _gdm.Gas1Type, false, null);
                }

                if (_stopOnFlowErrorModified)
                {
                    _gdm.StopOnFlowRateError = chkStopWhenFlowChanged.Checked;

                    _notificationService.LogDebugMessage("Options Changed: GDM stop on flow error to: " + _gdm.StopOnFlowRateError, false, null);
                }
            }

            if (_initialModified)
            {
                // The display text is used only for the log messages; the preference stores the
                // index, which InitializePane reads back by casting.
                string offsetVal = offsetCombo.Items[offsetCombo.SelectedIndex]?.ToString();
                MainApp.App.Prefs.SetUserSetting("DimensionChangeOffset", offsetCombo.SelectedIndex);
                _notificationService.LogDebugMessage($"Options Changed: Set initial length offset to: {offsetVal}", false, null);
                // The change is also recorded in the instrument log, formatted from a resource
                // string with the selected item.
                _tmaInstrument.Log.Info(2572, String.Format(Resources.DimensionChangeOffsetChanged, offsetCombo.Items[offsetCombo.SelectedIndex]), false, null);
            }

            return true;
        }


        public Control ParentControl { get; set; }

        public bool AsEnabled { get; set; }

        public string PanelName => panelName;

        private void pressureGasCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _gasOneSourceModified = true;
        }

        /// <summary>
        /// Every text change, typed or assigned in code, sets the flag; the text is parsed only
        /// when SaveDataChanges runs.
        /// </summary>
        private void poissonsTB_TextChanged(object sender, EventArgs e)
        {
            _poissonModified = true;
        }
    }
}
