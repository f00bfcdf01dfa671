namespace CalroVex.Mercury.SAUI.Options
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Linq;
    using Common.PublicInterfaces;
    using Common.PublicInterfaces.MercuryCommonNotificationService;
    using Common.PublicInterfaces.Utils;
    using InstrumentMercury;
    using InstrumentMercury.Nodes;
    using InstrumentMercurySa;
    using InstrumentMercurySa.Nodes;
    using InstrumentTriosSa;
    using Mercury.General;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalResources.Properties;
    using Utils;

    /// <summary>
    /// Instrument General options panel.
    /// </summary>
    public sealed class SaGeneralOptions
        : Panel, IOptionsPanel
    {
        /// <summary>
        /// Panel Name constant used in mapping test to GUI.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionsGlobal";

        /// <summary>
        /// The SA instrument.
        /// </summary>
        private readonly SAInstrument _saInstrument;

        /// <summary>
        /// Notification service.
        /// </summary>
        private INotificationService _notificationService;

        /// <summary>
        /// Trios instrument
        /// </summary>
        private readonly TriosSaInstrument _instrument;

        /// <summary>
        /// The cortex Node.
        /// </summary>
        private SACortexNode _cortex;

        /// <summary>
        /// The fep Node.
        /// </summary>
        private IMercurySAAFep _fep;

        /// <summary>
        /// The GDM Node.
        /// </summary>
        private SAGdmNode _gdm;

        /// <summary>
        /// If auto range option is modified.
        /// </summary>
        private bool _autoRangeEnableCBModified;

        /// <summary>
        /// If low weight range is modified.
        /// </summary>
        private bool _lowWeightRBModified;

        /// <summary>
        /// If hight weight option is modified.
        /// </summary>
        private bool _highWeightRBModified;

        /// <summary>
        /// If balance flow rate is modified.
        /// </summary>
        private bool _balanceFlowRateModified;

        /// <summary>
        /// If GDM total flow rate is modified.
        /// </summary>
        private bool _totalFlowRateModified;

        /// <summary>
        /// If pump option is modified.
        /// </summary>
        private bool _pumpFlowCBModified;

        /// <summary>
        /// If heat exchanger option is modified.
        /// </summary>
        private bool _heatExchangerCBModified;

        /// <summary>
        /// If saturator option is modified.
        /// </summary>
        private bool _saturatorModified;

        /// <summary>
        /// If aux gas is modified.
        /// </summary>
        private bool _auxGasModified;

        /// <summary>
        /// If sampling interval is modified.
        /// </summary>
        private bool _dataSamplingModified;

        /// <summary>
        /// If sampling interval value is valid.
        /// </summary>
        private bool _dataSamplingRateValid;

        /// <summary>
        /// If balance flow field is initialized.
        /// </summary>
        private bool _balanceFlowInitialized;

        /// <summary>
        /// If balance flow value is valid.
        /// </summary>
        private bool _balanceFlowValueValid;

        /// <summary>
        /// If Total flow rate is initialized.
        /// </summary>
        private bool _totalFlowInitialized;

        /// <summary>
        /// If total flow value is valid.
        /// </summary>
        private bool _totalFlowValueValid;

        /// <summary>
        /// Gas source is modified.
        /// </summary>
        private bool _gasSourceModified;
        
        /// <summary>
        /// Gas 4 source is modified.
        /// </summary>
        private bool _gas4SourceModified;

        /// <summary>
        /// If balance temperature is modified.
        /// </summary>
        private bool _balanceTempModified;

        /// <summary>
        /// If balance temperature value is valid.
        /// </summary>
        private bool _balanceTempValueValid;

        /// <summary>
        /// If stop on flow error option is modified.
        /// </summary>
        private bool _stopOnFlowErrorModified;

        /// <summary>
        /// Flowmeter lower limit.
        /// </summary>
        private const float _flowRateLowerLimit = 0;

        /// <summary>
        /// Upper limit.
        /// </summary>
        private const float _flowRateUpperLimit = 200;

        /// <summary>
        /// Balance temperature lower limit.
        /// </summary>
        private const float _balanceTempLowerLimit = 30;

        /// <summary>
        /// Upper limit.
        /// </summary>
        private const float _balanceTempUpperLimit = 50;

        /// <summary>
        /// Sampling interval lower limit.
        /// </summary>
        private const float _samplingIntervalLowerLimit = 0.01f;

        /// <summary>
        /// Upper limit.
        /// </summary>
        private const float _samplingIntervalUpperLimit = 1000;

        /// <summary>
        /// Support for coversion to/from user gas type / string values
        /// </summary>
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas4SourceDictionary =
            new Dictionary<MercurySourceTwoGasType, string>();

        /// <summary>
        /// Support for coversion to/from user gas type / string values
        /// </summary>
        private readonly Dictionary<MercurySourceTwoGasType, string> _gas3SourceDictionary =
            new Dictionary<MercurySourceTwoGasType, string>();

        /// <summary>
        /// Support for conversion from saturator option / string values
        /// </summary>
        private readonly Dictionary<StopRunEnum, string> _saturatorDictionary =
            new Dictionary<StopRunEnum, string>();

        /// <summary>
        /// Support for conversion from aux gas type / string values
        /// </summary>
        private readonly Dictionary<StopRunEnum, string> _auxGasDictionary =
            new Dictionary<StopRunEnum, string>();

        /// <summary>
        /// Public constructor.
        /// </summary>
        public SaGeneralOptions(CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {
            InitializeComponent();

            SetTopLevel(false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true); 
            Dock = DockStyle.Fill;
            Visible = true;
            _instrument = instrument as TriosSaInstrument;

            if (_instrument == null)
            {
                return;
            }

            _saInstrument = _instrument.TheMercuryInstrument as SAInstrument;

            if (_saInstrument == null)
            {
                return;
            }

            _notificationService = _instrument.TheNotificationService;
            _cortex = _saInstrument.Cortex as SACortexNode;
            _fep = _saInstrument.FEP as IMercurySAAFep;
            _gdm = _saInstrument.GDM as SAGdmNode;

            SetEnabled();

            InitializeGasConnection();

            InitializeSaturatorCombo();
            
            InitializeAuxGasConcCombo();

            InitializePane();

            _saInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;

            SamplingUnitLB.Text = Resources.s_pt;
            
            chkStopWhenFlowChanged.Enabled = true;
        }

        /// <summary>
        /// Handler for Cortex node property updates
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="propertyChangedEventArgs">the propert being updated</param>
        private void CortexOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(_cortex.InstrumentIsBusy))
            {
                SetEnabled();
            }
        }

        /// <summary>
        /// Disable/Enable panel
        /// </summary>
        private void SetEnabled()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker) (() =>
                {
                    Enabled = !_saInstrument.Cortex.InstrumentIsBusy;
                }));
                return;
            }

            Enabled = !_saInstrument.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// Initialize general tab;ed pane
        /// </summary>
        private void InitializePane()
        {
            SamplingIntervalTB.Text = _cortex.SamplingInterval.ToString(System.Globalization.CultureInfo.CurrentCulture);
            balanceTempTB.Text = _fep.BalanceTemperature.ToString(System.Globalization.CultureInfo.CurrentCulture);
            txtBalanceFlowRate.Text = _gdm.BalanceFlowRate.ToString(System.Globalization.CultureInfo.CurrentCulture);
            TotalFlowRateTB.Text = _gdm.TotalVolumetricFlowRate.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // fields are disabled if device offline
            txtBalanceFlowRate.Enabled = _saInstrument.GDM.IsOnline;
            TotalFlowRateTB.Enabled = _saInstrument.GDM.IsOnline;

            _balanceFlowInitialized = true;
            _totalFlowInitialized = true;

            if (autoWeightCB.InvokeRequired)
            {
                autoWeightCB.BeginInvoke((MethodInvoker)(() =>
                {
                    autoWeightCB.Checked = _fep.UserWeightRangeDisable;
                }));
            }
            else
            {
                autoWeightCB.Checked = _fep.UserWeightRangeDisable;
            }

            if (autoWeightCB.Checked)
            {
                lowWeightRB.Enabled = true;
                highWeightRB.Enabled = true;
            }
            else
            {
                lowWeightRB.Enabled = false;
                highWeightRB.Enabled = false;
            }

            if (lowWeightRB.InvokeRequired)
            {
                lowWeightRB.BeginInvoke((MethodInvoker)(() =>
                {
                    lowWeightRB.Checked = _fep.LowWeightEnable;
                }));
            }
            else
            {
                lowWeightRB.Checked = _fep.LowWeightEnable;
            }

            if (highWeightRB.InvokeRequired)
            {
                highWeightRB.BeginInvoke((MethodInvoker)(() =>
                {
                    highWeightRB.Checked = _fep.HighWeightEnable;
                }));
            }
            else
            {
                highWeightRB.Checked = _fep.HighWeightEnable;
            }

            if (pumpFlowCB.InvokeRequired)
            {
                pumpFlowCB.BeginInvoke((MethodInvoker)(() =>
                {
                    pumpFlowCB.Checked = _cortex.PumpEnable;
                }));
            }
            else
            {
                pumpFlowCB.Checked = _cortex.PumpEnable;
            }

            if (heatExchangerCB.InvokeRequired)
            {
                heatExchangerCB.BeginInvoke((MethodInvoker)(() =>
                {
                    heatExchangerCB.Checked = !_cortex.HeatExchangerEnable;
                }));
            }
            else
            {
                heatExchangerCB.Checked = !_cortex.HeatExchangerEnable;
            }

            if (chkStopWhenFlowChanged.InvokeRequired)
            {
                chkStopWhenFlowChanged.BeginInvoke((MethodInvoker)(() =>
                {
                    chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
                }));
            }
            else
            {
                chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
            }
        }

        /// <summary>
        /// Initialize the gas source combo boxes
        /// </summary>
        private void InitializeGasConnection()
        {
            if (!_saInstrument.BlendingGdm.IsOnline)
            {
                pressureGasCombo.Items.Clear();
                _gas3SourceDictionary.Clear();

                Gas3LB.Text = Resources.Gas;

                _gas3SourceDictionary.Add(MercurySourceTwoGasType.Gas1,
                    ((TriosMercuryCommonInstrument) _instrument).GasSourceTypeToUserString(MercurySourceTwoGasType.Gas1));

                foreach (var item in _gas3SourceDictionary)
                {
                    pressureGasCombo.Items.Add(item.Value);
                }

                pressureGasCombo.SelectedItem =
                    ((TriosMercuryCommonInstrument) _instrument).GasSourceTypeToUserString(_saInstrument.BlendingGdm.Gas3Type);
                pressureGasCombo.Enabled = _saInstrument.GDM.IsOnline;

                gas4CB.Items.Clear();
                _gas4SourceDictionary.Clear();

                // hide the Gas 4 UI options
                gas4CB.Visible = false;
                Gas4LB.Visible = false;

                return;
            }

            pressureGasCombo.Items.Clear();
            _gas3SourceDictionary.Clear();

            _gas3SourceDictionary.Add(MercurySourceTwoGasType.Gas1,
                ((TriosMercuryCommonInstrument)_instrument).GasSourceTypeToUserString(MercurySourceTwoGasType.Gas1));
            
            foreach (var item in _gas3SourceDictionary)
            {
                pressureGasCombo.Items.Add(item.Value);
            }

            pressureGasCombo.SelectedItem =
                ((TriosMercuryCommonInstrument)_instrument).GasSourceTypeToUserString(_saInstrument.BlendingGdm.Gas3Type);
            pressureGasCombo.Enabled = _saInstrument.GDM.IsOnline;

            gas4CB.Items.Clear();
            _gas4SourceDictionary.Clear();

            // show the Gas 4 UI options
            gas4CB.Visible = true;
            Gas4LB.Visible = true;

            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Gas1,
                ((TriosMercuryCommonInstrument)_instrument).GasSourceTypeToUserString(MercurySourceTwoGasType.Gas1));
            _gas4SourceDictionary.Add(MercurySourceTwoGasType.Gas2Aux3,
                ((TriosMercuryCommonInstrument)_instrument).GasSourceTypeToUserString(MercurySourceTwoGasType.Gas2Aux3));

            foreach (var item in _gas4SourceDictionary)
            {
                gas4CB.Items.Add(item.Value);
            }

            gas4CB.SelectedItem =
                ((TriosMercuryCommonInstrument)_instrument).GasSourceTypeToUserString(_saInstrument.BlendingGdm.Gas4Type);
            gas4CB.Enabled = _saInstrument.GDM.IsOnline;
        }

        /// <summary>
        /// Initialize the saturator combo boxes
        /// </summary>
        private void InitializeSaturatorCombo()
        {
            saturatorCombo.Items.Clear();
            _saturatorDictionary.Clear();

            _saturatorDictionary.Add(StopRunEnum.StopImmediately, SaturatorOptionString(StopRunEnum.StopImmediately));
            _saturatorDictionary.Add(StopRunEnum.StopAfterRun, SaturatorOptionString(StopRunEnum.StopAfterRun));
            _saturatorDictionary.Add(StopRunEnum.ContinueRunningQueue, SaturatorOptionString(StopRunEnum.ContinueRunningQueue));

            foreach (var item in _saturatorDictionary)
            {
                saturatorCombo.Items.Add(item.Value);
            }

            saturatorCombo.SelectedItem = SaturatorOptionString(_cortex.SaturatorOption);
            saturatorCombo.Enabled = _saInstrument.Cortex.IsOnline;
        }

        /// <summary>
        /// Initialize the Aux Gas concentration combo boxes
        /// </summary>
        private void InitializeAuxGasConcCombo()
        {
            if (!_saInstrument.BlendingGdm.IsOnline)
            {
                // do not show this UI here if the Blending GDM is missing
                auxGasCB.Visible = false;
                auxGasLB.Visible = false;

                return;
            }

            auxGasCB.Items.Clear();
            _auxGasDictionary.Clear();

            _auxGasDictionary.Add(StopRunEnum.StopImmediately, SaturatorOptionString(StopRunEnum.StopImmediately));
            _auxGasDictionary.Add(StopRunEnum.StopAfterRun, SaturatorOptionString(StopRunEnum.StopAfterRun));
            _auxGasDictionary.Add(StopRunEnum.ContinueRunningQueue, SaturatorOptionString(StopRunEnum.ContinueRunningQueue));

            foreach (var item in _auxGasDictionary)
            {
                auxGasCB.Items.Add(item.Value);
            }

            auxGasCB.SelectedItem = SaturatorOptionString(_cortex.AuxGasConcOption);
            auxGasCB.Enabled = _saInstrument.Cortex.IsOnline;
        }

        /// <summary>
        /// Return the correct status string for the provided enum
        /// </summary>
        /// <param name="value">the status enum</param>
        /// <returns>the resource-loaded status string</returns>
        private static string SaturatorOptionString(StopRunEnum value)
        {
            switch (value)
            {
                case StopRunEnum.StopImmediately:
                    return Resources.StopImmediately;
                case StopRunEnum.StopAfterRun:
                    return Resources.StopAfterCurrentRun;
                case StopRunEnum.ContinueRunningQueue:
                    return Resources.ContinueRunning;
            }

            return Resources.Unknown;
        }

        /// <summary>
        /// Persist data changes in the Options general panel.
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded">If the tab panels before this one succeeded with save changes.</param>
        /// <returns>True if saved the data.</returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (_autoRangeEnableCBModified || _lowWeightRBModified || _highWeightRBModified)
            {
                _fep.UserWeightRangeDisable = autoWeightCB.Checked;
                _fep.LowWeightEnable = lowWeightRB.Checked;
                _fep.HighWeightEnable = highWeightRB.Checked;

                _notificationService.LogDebugMessage("Options Changed: Auto range enable to: " + _fep.UserWeightRangeDisable);
                _notificationService.LogDebugMessage("Options Changed: low weight range enable to: " + _fep.LowWeightEnable);
                _notificationService.LogDebugMessage("Options Changed: high weight range enable to: " + _fep.HighWeightEnable);

                _fep.SetUserWightRange();
            }

            if (_dataSamplingModified && _dataSamplingRateValid)
            {
                float value;
                bool convertOk = float.TryParse(SamplingIntervalTB.Text, out value);

                if (convertOk && _cortex.SamplingInterval != value)
                {
                    _notificationService.LogDebugMessage("Options Changed: Set sampling rate to: " + value);

                    _cortex.SamplingInterval = value;
                }
            }


            if (_balanceFlowRateModified && _balanceFlowValueValid)
            {
                float value;
                if (float.TryParse(txtBalanceFlowRate.Text, out value))
                {
                    _notificationService.LogDebugMessage("Options Changed: Set Balance Flow to: " + value);

                    _gdm.BalanceFlowRate = value;
                }
            }

            if (_totalFlowRateModified && _totalFlowValueValid)
            {
                float value;
                if (float.TryParse(TotalFlowRateTB.Text, out value))
                {
                    _notificationService.LogDebugMessage("Options Changed: Set Total Flow to: " + value);

                    _gdm.TotalVolumetricFlowRate = value;
                }
            }

            if (_pumpFlowCBModified)
            {
                _cortex.PumpEnable = pumpFlowCB.Checked;
                _notificationService.LogDebugMessage("Options Changed: Makeup pump disabled: " + _cortex.PumpEnable);

            }

            if (_heatExchangerCBModified)
            {
                _cortex.HeatExchangerEnable = !heatExchangerCB.Checked;
                _notificationService.LogDebugMessage("Options Changed: Heat Exchanger disabled: " + _cortex.HeatExchangerEnable);
            }
            
            if (_saturatorModified)
            {
                _cortex.SaturatorOption = _saturatorDictionary.FirstOrDefault(x => x.Value == saturatorCombo.Text).Key;

                _notificationService.LogDebugMessage("Options Changed: Saturator option to: " + _cortex.SaturatorOption);
            }

            if (_auxGasModified)
            {
                _cortex.AuxGasConcOption = _auxGasDictionary.FirstOrDefault(x => x.Value == auxGasCB.Text).Key;

                _notificationService.LogDebugMessage("Options Changed: Gas 4 Conc option to: " + _cortex.AuxGasConcOption);
            }

            if (_gasSourceModified)
            {
                _saInstrument.BlendingGdm.Gas3Type = _gas3SourceDictionary.FirstOrDefault(x => x.Value == pressureGasCombo.Text).Key;

                _notificationService.LogDebugMessage("Options Changed: GDM Gas type to: " + _saInstrument.BlendingGdm.Gas3Type);
            }

            if (_gas4SourceModified)
            {
                _saInstrument.BlendingGdm.Gas4Type = _gas4SourceDictionary.FirstOrDefault(x => x.Value == gas4CB.Text).Key;

                _notificationService.LogDebugMessage("Options Changed: GDM Gas 4 type to: " + _saInstrument.BlendingGdm.Gas4Type);
            }

            if (_balanceTempModified && _balanceTempValueValid)
            {
                float value;
                if (float.TryParse(balanceTempTB.Text, out value))
                {
                    _notificationService.LogDebugMessage("Options Changed: Set balance temp to: " + value);

                    _fep.BalanceTemperature = value;
                }
            }

            if (_stopOnFlowErrorModified && _gdm.StopOnFlowRateError != chkStopWhenFlowChanged.Checked)
            {
                _notificationService.LogDebugMessage("Options Changed: Set Stop On Flow Error to: " + chkStopWhenFlowChanged.Checked);
                _gdm.StopOnFlowRateError = chkStopWhenFlowChanged.Checked;
            }

            return true;
        }

        /// <summary>
        /// Gets or sets ParentControl.
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether AsEnabled.
        /// </summary>
        public bool AsEnabled { get; set; }

        /// <summary>
        /// Gets PanelName.
        /// </summary>
        public string PanelName => panelName;

        /// <summary>
        /// Handles the CheckedChanged event of the autoWeightCB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void autoWeightCB_CheckedChanged(object sender, EventArgs e)
        {
            this._autoRangeEnableCBModified = true;

            if (autoWeightCB.Checked)
            {
                lowWeightRB.Enabled = true;
                highWeightRB.Enabled = true;
            }
            else
            {
                lowWeightRB.Enabled = false;
                highWeightRB.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the lowWeightRB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lowWeightRB_CheckedChanged(object sender, EventArgs e)
        {
            this._lowWeightRBModified = true;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the highWeightRB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void highWeightRB_CheckedChanged(object sender, EventArgs e)
        {
            this._highWeightRBModified = true;            
        }

        /// <summary>
        /// Chk that Stops the instrument when flow rate changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkStopWhenFlowChanged_CheckedChanged(object sender, EventArgs e)
        {
            _stopOnFlowErrorModified = true;
        }

        /// <summary>
        /// Handles the Text changed event of the txtBalanceFlowRate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtBalanceFlowRate_TextChanged(object sender, EventArgs e)
        {
            if (_balanceFlowInitialized)
            {
                float value;
                if (float.TryParse(txtBalanceFlowRate.Text, out value)
                    && value >= _flowRateLowerLimit
                    && value <= _flowRateUpperLimit)
                {
                    errorProvider1.Clear();
                    _balanceFlowRateModified = true;
                    _balanceFlowValueValid = true;
                }
                else
                {
                    _balanceFlowValueValid = false;
                    errorProvider1.SetError(txtBalanceFlowRate,
                        string.Format(Resources.RangeError, _flowRateLowerLimit, _flowRateUpperLimit));
                }
            }
        }

        /// <summary>
        /// Handles the Text changed event of the TotalFlowRateTB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TotalFlowRateTB_TextChanged(object sender, EventArgs e)
        {
            if (_totalFlowInitialized)
            {
                float value;
                if (float.TryParse(TotalFlowRateTB.Text, out value)
                    && value >= _flowRateLowerLimit
                    && value <= _flowRateUpperLimit)
                {
                    errorProvider1.Clear();
                    _totalFlowRateModified = true;
                    _totalFlowValueValid = true;
                }
                else
                {
                    _totalFlowValueValid = false;
                    errorProvider1.SetError(TotalFlowRateTB,
                        string.Format(Resources.RangeError, _flowRateLowerLimit, _flowRateUpperLimit));
                }
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the pumpFlowCB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void pumpFlowCB_CheckedChanged(object sender, EventArgs e)
        {
            _pumpFlowCBModified = true;
        }

        private void heatExchangerCB_CheckedChanged(object sender, EventArgs e)
        {
            _heatExchangerCBModified = true;
        }

        /// <summary>
        /// Gas 3 combo box handler
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private void pressureGasCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _gasSourceModified = true;
        }

        /// <summary>
        /// Gas 4 combobox handler
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private void gas4CB_SelectedIndexChanged(object sender, EventArgs e)
        {
            _gas4SourceModified = true;
        }

        /// <summary>
        /// Handles the Text changed event of the balanceTempTB control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void balanceTempTB_TextChanged(object sender, EventArgs e)
        {
            float value;
            if (float.TryParse(balanceTempTB.Text, out value)
                && value >= _balanceTempLowerLimit
                && value <= _balanceTempUpperLimit)
            {
                errorProvider1.Clear();
                _balanceTempModified = true;
                _balanceTempValueValid = true;
            }
            else
            {
                _balanceTempValueValid = false;
                errorProvider1.SetError(balanceTempTB,
                    string.Format(Resources.RangeError, _balanceTempLowerLimit, _balanceTempUpperLimit));
            }
        }

        /// <summary>
        /// Sampling Intervals TB Text changed
        /// </summary>
        /// <param name="sender">Control which generated event</param>
        /// <param name="e">Event args</param>
        private void SamplingIntervalTB_TextChanged(object sender, EventArgs e)
        {
            _dataSamplingModified = true;

            float test;
            if (float.TryParse(((TextBox) sender).Text, out test)
                && test >= _samplingIntervalLowerLimit
                && test <= _samplingIntervalUpperLimit)
            {
                errorProvider1.Clear();
                _dataSamplingRateValid = true;
            }
            else
            {
                errorProvider1.SetError(((TextBox) sender),
                    string.Format(Resources.RangeError, _samplingIntervalLowerLimit, _samplingIntervalUpperLimit));
                _dataSamplingRateValid = false;
            }
        }

        /// <summary>
        /// Handler for saturator combo box
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private void SaturatorCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _saturatorModified = true;
        }

        /// <summary>
        /// Handler for the AuxGas combo box
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private void auxGasCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            _auxGasModified = true;
        }

        /// <summary>
        /// Validate method.
        /// </summary>
        /// <returns>True if is valid.</returns>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        /// <param name="disposing">Dispose value.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.autoWeightCB.CheckStateChanged -= this.autoWeightCB_CheckedChanged;
                this.lowWeightRB.CheckedChanged -= this.lowWeightRB_CheckedChanged;
                this.highWeightRB.CheckedChanged -= this.highWeightRB_CheckedChanged;

                if (_saInstrument != null)
                {
                    _saInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                }
            }

            base.Dispose(disposing);
        }

#region Component Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaGeneralOptions));
            this.btnApply = new System.Windows.Forms.Button();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.heatExchangerCB = new System.Windows.Forms.CheckBox();
            this.pumpFlowCB = new System.Windows.Forms.CheckBox();
            this.highWeightRB = new System.Windows.Forms.RadioButton();
            this.autoWeightCB = new System.Windows.Forms.CheckBox();
            this.lowWeightRB = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.balanceFlowLB = new System.Windows.Forms.Label();
            this.txtBalanceFlowRate = new System.Windows.Forms.TextBox();
            this.lbltxtBalanceFlowRate = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider3 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.TotalFlowRateLB = new System.Windows.Forms.Label();
            this.TotalFlowRateTB = new System.Windows.Forms.TextBox();
            this.totalFlowUnitLB = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.Gas3LB = new System.Windows.Forms.Label();
            this.pressureGasCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.balanceTempLB = new System.Windows.Forms.Label();
            this.balanceTempTB = new System.Windows.Forms.TextBox();
            this.balanceTempUnitLB = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.SamplingIntervalLB = new System.Windows.Forms.Label();
            this.SamplingIntervalTB = new System.Windows.Forms.TextBox();
            this.SamplingUnitLB = new System.Windows.Forms.Label();
            this.chkStopWhenFlowChanged = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.saturatorLabel = new System.Windows.Forms.Label();
            this.saturatorCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.Gas4LB = new System.Windows.Forms.Label();
            this.gas4CB = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.auxGasLB = new System.Windows.Forms.Label();
            this.auxGasCB = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider3)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.heatExchangerCB, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.pumpFlowCB, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.highWeightRB, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.autoWeightCB, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lowWeightRB, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // heatExchangerCB
            // 
            resources.ApplyResources(this.heatExchangerCB, "heatExchangerCB");
            this.heatExchangerCB.Name = "heatExchangerCB";
            this.heatExchangerCB.UseVisualStyleBackColor = true;
            this.heatExchangerCB.CheckedChanged += new System.EventHandler(this.heatExchangerCB_CheckedChanged);
            // 
            // pumpFlowCB
            // 
            resources.ApplyResources(this.pumpFlowCB, "pumpFlowCB");
            this.pumpFlowCB.Name = "pumpFlowCB";
            this.pumpFlowCB.UseVisualStyleBackColor = true;
            this.pumpFlowCB.CheckedChanged += new System.EventHandler(this.pumpFlowCB_CheckedChanged);
            // 
            // highWeightRB
            // 
            resources.ApplyResources(this.highWeightRB, "highWeightRB");
            this.highWeightRB.Name = "highWeightRB";
            this.highWeightRB.TabStop = true;
            this.highWeightRB.UseVisualStyleBackColor = true;
            this.highWeightRB.CheckedChanged += new System.EventHandler(this.highWeightRB_CheckedChanged);
            // 
            // autoWeightCB
            // 
            resources.ApplyResources(this.autoWeightCB, "autoWeightCB");
            this.autoWeightCB.Name = "autoWeightCB";
            this.autoWeightCB.UseVisualStyleBackColor = true;
            this.autoWeightCB.CheckedChanged += new System.EventHandler(this.autoWeightCB_CheckedChanged);
            // 
            // lowWeightRB
            // 
            resources.ApplyResources(this.lowWeightRB, "lowWeightRB");
            this.lowWeightRB.Name = "lowWeightRB";
            this.lowWeightRB.TabStop = true;
            this.lowWeightRB.UseVisualStyleBackColor = true;
            this.lowWeightRB.CheckedChanged += new System.EventHandler(this.lowWeightRB_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.balanceFlowLB);
            this.flowLayoutPanel1.Controls.Add(this.txtBalanceFlowRate);
            this.flowLayoutPanel1.Controls.Add(this.lbltxtBalanceFlowRate);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // balanceFlowLB
            // 
            resources.ApplyResources(this.balanceFlowLB, "balanceFlowLB");
            this.balanceFlowLB.Name = "balanceFlowLB";
            // 
            // txtBalanceFlowRate
            // 
            resources.ApplyResources(this.txtBalanceFlowRate, "txtBalanceFlowRate");
            this.txtBalanceFlowRate.Name = "txtBalanceFlowRate";
            this.txtBalanceFlowRate.TextChanged += new System.EventHandler(this.txtBalanceFlowRate_TextChanged);
            // 
            // lbltxtBalanceFlowRate
            // 
            resources.ApplyResources(this.lbltxtBalanceFlowRate, "lbltxtBalanceFlowRate");
            this.lbltxtBalanceFlowRate.Name = "lbltxtBalanceFlowRate";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.TotalFlowRateLB);
            this.flowLayoutPanel2.Controls.Add(this.TotalFlowRateTB);
            this.flowLayoutPanel2.Controls.Add(this.totalFlowUnitLB);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // TotalFlowRateLB
            // 
            resources.ApplyResources(this.TotalFlowRateLB, "TotalFlowRateLB");
            this.TotalFlowRateLB.Name = "TotalFlowRateLB";
            // 
            // TotalFlowRateTB
            // 
            resources.ApplyResources(this.TotalFlowRateTB, "TotalFlowRateTB");
            this.TotalFlowRateTB.Name = "TotalFlowRateTB";
            this.TotalFlowRateTB.TextChanged += new System.EventHandler(this.TotalFlowRateTB_TextChanged);
            // 
            // totalFlowUnitLB
            // 
            resources.ApplyResources(this.totalFlowUnitLB, "totalFlowUnitLB");
            this.totalFlowUnitLB.Name = "totalFlowUnitLB";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.Gas3LB);
            this.flowLayoutPanel3.Controls.Add(this.pressureGasCombo);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // Gas3LB
            // 
            resources.ApplyResources(this.Gas3LB, "Gas3LB");
            this.Gas3LB.Name = "Gas3LB";
            // 
            // pressureGasCombo
            // 
            this.pressureGasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pressureGasCombo.FormattingEnabled = true;
            resources.ApplyResources(this.pressureGasCombo, "pressureGasCombo");
            this.pressureGasCombo.Name = "pressureGasCombo";
            this.pressureGasCombo.SelectedIndexChanged += new System.EventHandler(this.pressureGasCombo_SelectedIndexChanged);
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.balanceTempLB);
            this.flowLayoutPanel6.Controls.Add(this.balanceTempTB);
            this.flowLayoutPanel6.Controls.Add(this.balanceTempUnitLB);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // balanceTempLB
            // 
            resources.ApplyResources(this.balanceTempLB, "balanceTempLB");
            this.balanceTempLB.Name = "balanceTempLB";
            // 
            // balanceTempTB
            // 
            resources.ApplyResources(this.balanceTempTB, "balanceTempTB");
            this.balanceTempTB.Name = "balanceTempTB";
            this.balanceTempTB.TextChanged += new System.EventHandler(this.balanceTempTB_TextChanged);
            // 
            // balanceTempUnitLB
            // 
            resources.ApplyResources(this.balanceTempUnitLB, "balanceTempUnitLB");
            this.balanceTempUnitLB.Name = "balanceTempUnitLB";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.SamplingIntervalLB);
            this.flowLayoutPanel7.Controls.Add(this.SamplingIntervalTB);
            this.flowLayoutPanel7.Controls.Add(this.SamplingUnitLB);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // SamplingIntervalLB
            // 
            resources.ApplyResources(this.SamplingIntervalLB, "SamplingIntervalLB");
            this.SamplingIntervalLB.Name = "SamplingIntervalLB";
            // 
            // SamplingIntervalTB
            // 
            resources.ApplyResources(this.SamplingIntervalTB, "SamplingIntervalTB");
            this.SamplingIntervalTB.Name = "SamplingIntervalTB";
            this.SamplingIntervalTB.TextChanged += new System.EventHandler(this.SamplingIntervalTB_TextChanged);
            // 
            // SamplingUnitLB
            // 
            resources.ApplyResources(this.SamplingUnitLB, "SamplingUnitLB");
            this.SamplingUnitLB.Name = "SamplingUnitLB";
            // 
            // chkStopWhenFlowChanged
            // 
            resources.ApplyResources(this.chkStopWhenFlowChanged, "chkStopWhenFlowChanged");
            this.chkStopWhenFlowChanged.Name = "chkStopWhenFlowChanged";
            this.chkStopWhenFlowChanged.UseVisualStyleBackColor = true;
            this.chkStopWhenFlowChanged.CheckedChanged += new System.EventHandler(this.chkStopWhenFlowChanged_CheckedChanged);
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.saturatorLabel);
            this.flowLayoutPanel8.Controls.Add(this.saturatorCombo);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // saturatorLabel
            // 
            resources.ApplyResources(this.saturatorLabel, "saturatorLabel");
            this.saturatorLabel.Name = "saturatorLabel";
            // 
            // saturatorCombo
            // 
            this.saturatorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.saturatorCombo.FormattingEnabled = true;
            resources.ApplyResources(this.saturatorCombo, "saturatorCombo");
            this.saturatorCombo.Name = "saturatorCombo";
            this.saturatorCombo.SelectedIndexChanged += new System.EventHandler(this.SaturatorCombo_SelectedIndexChanged);
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.Gas4LB);
            this.flowLayoutPanel4.Controls.Add(this.gas4CB);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // Gas4LB
            // 
            resources.ApplyResources(this.Gas4LB, "Gas4LB");
            this.Gas4LB.Name = "Gas4LB";
            // 
            // gas4CB
            // 
            this.gas4CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gas4CB.FormattingEnabled = true;
            resources.ApplyResources(this.gas4CB, "gas4CB");
            this.gas4CB.Name = "gas4CB";
            this.gas4CB.SelectedIndexChanged += new System.EventHandler(this.gas4CB_SelectedIndexChanged);
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.auxGasLB);
            this.flowLayoutPanel5.Controls.Add(this.auxGasCB);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // auxGasLB
            // 
            resources.ApplyResources(this.auxGasLB, "auxGasLB");
            this.auxGasLB.Name = "auxGasLB";
            // 
            // auxGasCB
            // 
            this.auxGasCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.auxGasCB.FormattingEnabled = true;
            resources.ApplyResources(this.auxGasCB, "auxGasCB");
            this.auxGasCB.Name = "auxGasCB";
            this.auxGasCB.SelectedIndexChanged += new System.EventHandler(this.auxGasCB_SelectedIndexChanged);
            // 
            // SaGeneralOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanel5);
            this.Controls.Add(this.flowLayoutPanel4);
            this.Controls.Add(this.flowLayoutPanel8);
            this.Controls.Add(this.flowLayoutPanel7);
            this.Controls.Add(this.flowLayoutPanel6);
            this.Controls.Add(this.chkStopWhenFlowChanged);
            this.Controls.Add(this.flowLayoutPanel3);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.optionsBorderBox2);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.optionsBorderBox1);
            this.Controls.Add(this.btnApply);
            this.Name = "SaGeneralOptions";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider3)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

#endregion

        private System.ComponentModel.IContainer components;
        private Button btnApply;
        private OptionsBorderBox optionsBorderBox1;
        private OptionsBorderBox optionsBorderBox2;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox autoWeightCB;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label balanceFlowLB;
        private TextBox txtBalanceFlowRate;
        private Label lbltxtBalanceFlowRate;
        private ErrorProvider errorProvider1;
        private ErrorProvider errorProvider2;
        private ErrorProvider errorProvider3;
        private CheckBox heatExchangerCB;
        private RadioButton lowWeightRB;
        private RadioButton highWeightRB;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label TotalFlowRateLB;
        private TextBox TotalFlowRateTB;
        private Label totalFlowUnitLB;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label Gas3LB;
        private ComboBox pressureGasCombo;
        private FlowLayoutPanel flowLayoutPanel6;
        private Label balanceTempLB;
        private TextBox balanceTempTB;
        private Label balanceTempUnitLB;
        private FlowLayoutPanel flowLayoutPanel7;
        private Label SamplingIntervalLB;
        private TextBox SamplingIntervalTB;
        private Label SamplingUnitLB;
        private CheckBox chkStopWhenFlowChanged;
        private CheckBox pumpFlowCB;
        private FlowLayoutPanel flowLayoutPanel8;
        private Label saturatorLabel;
        private ComboBox saturatorCombo;
        private FlowLayoutPanel flowLayoutPanel4;
        private Label Gas4LB;
        private ComboBox gas4CB;
        private FlowLayoutPanel flowLayoutPanel5;
        private Label auxGasLB;
        private ComboBox auxGasCB;
    }
}
