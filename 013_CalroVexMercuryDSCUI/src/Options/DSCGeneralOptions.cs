/*
 * Shows the general DSC instrument settings inside an options dialog and copies values between its
 * controls and the instrument's nodes. The constructor finds the Cortex, GDM, PCA and autosampler
 * nodes by role. It fills the gas, heat-flow and lid lists and shows or hides rows by model,
 * multi-sample mode and cell type. Only then does it wire the change handlers, so loading values
 * does not count as an edit. Each handler sets a per-setting modified flag, and SaveDataChanges
 * writes back only the flagged settings. A Cortex property-change subscription keeps the enabled
 * state and heat-flow list current until Dispose removes it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

#endregion

namespace CalroVex.Mercury.DSCUI.Options
{
    public sealed partial class DSCGeneralOptions : Panel, IOptionsPanel
    {
        #region Members

        /// <summary>
        /// Instrument model reached through _instrument.TheMercuryInstrument. It stays null when
        /// the constructor gets an instrument of another type, and Dispose checks for that case.
        /// </summary>
        readonly DSCInstrument _dscInstrument;
        readonly TriosMercuryDSCInstrument _instrument;
        /// <summary>
        /// Maps each second-source gas to its display string. The combo shows only the strings, so
        /// saving finds the key by looking up the combo's current text among the values.
        /// </summary>
        readonly Dictionary<MercurySourceTwoGasType, string> _gas2SourceDictionary = new Dictionary<MercurySourceTwoGasType, string>();
        /// <summary>
        /// Pressure-cell gas to display string. Its indexer is used to preselect the current gas,
        /// so the Cortex's selected gas must be one of the eight keys added in
        /// InitializeGasConnection.
        /// </summary>
        readonly Dictionary<InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum, string> _gasSourceDictionary = new Dictionary<InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum, string>();
        /// <summary>
        /// Heat-flow types offered to this user, keyed to display text. It is rebuilt whenever the
        /// Cortex reports a heat-flow or licence change.
        /// </summary>
        readonly Dictionary<MercuryHeatFlowType, string> _heatFlowDictionary = new Dictionary<MercuryHeatFlowType, string>();
        /// <summary>
        /// The *Modified flags start false and are set only by the control handlers.
        /// SaveDataChanges tests each one, so settings the user never touched are not written back
        /// to the instrument.
        /// </summary>
        bool _dataSamplingModified;
        bool _exothermModified;
        bool _gasTwoSourceModified;
        bool _heatFlowModified;
        bool _lidModified;
        bool _stopOnFlowErrorModified;
        /// <summary>
        /// Starts false and changes only when txtStandbyTemp_TextChanged runs. Until the text is
        /// edited to a value in range, the sampling interval is never saved.
        /// </summary>
        bool _standbyTempValid;
        bool _pcaModified;
        bool _pcaThirdPartyModified;
        bool _pressureGasModified;
        bool _cameraModified;
        bool _sensorSelectionModified;
        /// <summary>
        /// Node references found by role in the constructor. They are used without null checks
        /// afterwards, so the instrument must expose a node of each role and type.
        /// </summary>
        DSCCortexNode _cortex;
        IMercuryGDM _gdm;
        IDscPcaNode _pca;
        IDSCAutoSampler _autosampler;
        #endregion

        #region Constructor

        /// <summary>
        /// Gets the general instrument interface. If it is not a TriosMercuryDSCInstrument wrapping
        /// a DSCInstrument, the constructor returns right after basic layout, leaving designer
        /// defaults and no handlers wired.
        /// </summary>
        public DSCGeneralOptions(IInstrument instrument)
        {
            InitializeComponent();

            // Marks the control as non-top-level so it can be hosted inside the options dialog.
            SetTopLevel(false);

            // Double buffering and all-painting-in-WM_PAINT reduce flicker. ResizeRedraw repaints
            // the whole panel when it changes size.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            Dock = DockStyle.Fill;
            Visible = true;
            lbltxtSamplingInterval.Text = Resources.s_pt;

            // The `as` casts give null instead of throwing when the instrument is some other kind,
            // which the check below turns into an early return.
            _instrument = instrument as TriosMercuryDSCInstrument;
            if (_instrument != null)
            {
                _dscInstrument = _instrument.TheMercuryInstrument as DSCInstrument;
            }
            if (_dscInstrument == null)
            {
                return;
            }
            // Find returns null when no node has the role, and `as` returns null for a node of
            // another type. _cortex is dereferenced on the next line, so a Cortex node is
            // required.
            _cortex = _dscInstrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Cortex) as DSCCortexNode;
            _gdm = _dscInstrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.GdmDsc) as IMercuryGDM;
            _pca = _dscInstrument.Nodes.ToList().Find(x => x.Role == MercuryNodeRole.PcaDsc) as IDscPcaNode;
            _autosampler = _dscInstrument.Nodes.ToList().Find(x => x.Role == MercuryNodeRole.AutoSampler) as IDSCAutoSampler;
            // Set before the TextChanged handler is attached, so loading the current interval does
            // not mark sampling as modified.
            txtStandbyTemp.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);

            // Gas connection pane
            InitializeGasConnection();
            // Heat Flow pane
            InitializeHeatFlowSelection();
            // PCA checkbox
            pcaEnabledCheckBox.Checked = _pca.IsEnabled;
            // The third-party PCA option is shown only while PCA itself is enabled.
            // PcaEnabledCheckChanged keeps this in step later.
            thirdPartyPcaChkBx.Visible = _pca.IsEnabled;

            // Builds the two lid entries. Their order matters because index 0 and index 1 are
            // mapped to lid enums in SetLidComboSelectionFromCortex and in SaveDataChanges.
            if (!_dscInstrument.IsMultiSample)
            {
                if (_dscInstrument.Cortex.Model == Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.InstrumentDscSymphony)
                {
                    cmbLidType.Items.Add(Resources.CoinCellLidTypeStandard);
                    cmbLidType.Items.Add(Resources.CoinCellEcaLid);
                }
                else
                {
                    cmbLidType.Items.Add(Resources.RhplatedLid);
                    cmbLidType.Items.Add(Resources.SilverLid);
                }
            }
            else
            {
                // In multi-sample mode the two entries carry an "X3 " prefix. The rest of the code
                // still treats them purely as index 0 and index 1.
                cmbLidType.Items.Add("X3 " + Resources.RhplatedLid);
                cmbLidType.Items.Add("X3 " + Resources.SilverLid);
            }

            // FCL instruments hide the lid selector with its label and the PCA/camera group.
            // Symphony instruments hide only the PCA/camera group.
            if (_dscInstrument.Cortex.Model == Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.InstrumentFclMercury)
            {
                cmbLidType.Visible = false;
                label5.Visible = false;
                pcaEnabledCheckBox.Visible = false;
                thirdPartyPcaChkBx.Visible = false;
                optionsBorderBox3.Visible = false;
                cameraEnabledCheckBox.Visible = false;
            }
            else if (_dscInstrument.Cortex.Model == Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.InstrumentDscSymphony)
            {
                pcaEnabledCheckBox.Visible = false;
                thirdPartyPcaChkBx.Visible = false;
                optionsBorderBox3.Visible = false;
                cameraEnabledCheckBox.Visible = false;
            }

            if (_dscInstrument.IsMultiSample)
            {
                // Compares user levels by their enum order. Any level above IntellegentAirSupport
                // loses the heat-flow selector in multi-sample mode.
                if (_instrument.TheApplicationService.UserLevel > ApplicationUserLevel.IntellegentAirSupport)
                {
                    label3.Visible = false;
                    cmbHeatFlows.Visible = false;
                }
                // Multi-sample mode requires the Cortex to be a DSCMultiSampleCortexNode; the cast
                // throws otherwise.
                sensorACheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA;
                sensorBCheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB;
                sensorCCheckBox.Checked = ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC;

                // Attached after the initial Checked values are set, so loading the saved sensor
                // choice does not set _sensorSelectionModified.
                sensorACheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
                sensorBCheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
                sensorCCheckBox.CheckedChanged += SensorCheckBox_CheckedChanged;
            }
            else
            {
                sensorACheckBox.Visible = false;
                // Height is zeroed along with Visible so the hidden sensor boxes do not add height
                // to their layout row.
                sensorACheckBox.Height = 0;
                sensorBCheckBox.Visible = false;
                sensorBCheckBox.Height = 0;
                sensorCCheckBox.Visible = false;
                sensorCCheckBox.Height = 0;

                enabledSensorCheckBoxLabel.Visible = false;
                enabledSensorCheckBoxLabel.Height = 0;
            }

            // Runs after the lid list is filled, because it selects a lid entry by index.
            InitializePane();

            // Attached only now that every initial value has been loaded, so only user edits
            // trigger range checking and the modified flag.
            txtStandbyTemp.TextChanged += txtStandbyTemp_TextChanged;

            // Sets the busy state and chooses between the gas-2 rows and the pressure-gas row for
            // the cell type.
            SetEnabled();

            // Both radios read the same preference, which defaults to true. For example, true
            // checks Auto and unchecks Manual.
            fileSplitAutoRadio.Checked = (bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true);
            fileSplitManualRadio.Checked = !(bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true);

            // Single-sample instruments hide the file-splitting row. Multi-sample instruments
            // instead hide the PCA/camera group and zero its height.
            if (!_dscInstrument.IsMultiSample)
            {
                fileSplitLabel.Visible = false;
                fileSplitLabel.Height = 0;
                fileSplitAutoRadio.Visible = false;
                fileSplitAutoRadio.Height = 0;
                fileSplitManualRadio.Visible = false;
                fileSplitManualRadio.Height = 0;
            }
            else
            {
                optionsBorderBox3.Visible = false;
                optionsBorderBox3.Height = 0;
                tableLayoutPanel4.Visible = false;
                tableLayoutPanel4.Height = 0;
            }

            ((INotifyPropertyChanged)_dscInstrument.Cortex).PropertyChanged += CortexOnPropertyChanged;

        }

        /// <summary>
        /// Keeps at least one sensor checked. If the user clears the last checked box, the sender
        /// is re-checked, which raises CheckedChanged again before the flag is set.
        /// </summary>
        private void SensorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!sensorACheckBox.Checked && !sensorBCheckBox.Checked && !sensorCCheckBox.Checked)
            {
                ((CheckBox)sender).Checked = true;
            }

            _sensorSelectionModified = true;
        }

        /// <summary>
        /// Raised from the Cortex, which may be on a non-UI thread. SetEnabled does its own
        /// marshalling, while the heat-flow rebuild is posted to the UI thread here.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "InstrumentIsBusy":
                    SetEnabled();
                    break;
                case "LicensedHeatFlowType":
                case "HeatFlowType":
                    if (InvokeRequired)
                    {
                        BeginInvoke(new MethodInvoker(SetHeatFlowDictionary));
                    }
                    else
                    {
                        SetHeatFlowDictionary();
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads current instrument values into the lid, exotherm, flow-error, PCA, third-party PCA
        /// and camera controls, and applies the PCA/camera exclusion. It then (re)attaches the
        /// handlers. Each control update is marshalled to the UI thread when called from another
        /// thread.
        /// </summary>
        private void InitializePane()
        {
            // Make sure PCA node is online
            if (!_pca.IsOnline)
            {
                // Brings the PCA node online first so that IsEnabled and UseThirdPartyPCA reflect
                // the device when read below.
                _pca.ManuallyInitialize();
            }

            // Initialize Lid-type controls
            if (cmbLidType.InvokeRequired)
            {
                cmbLidType.BeginInvoke(new MethodInvoker(SetLidComboSelectionFromCortex));
            }
            else
            {
                SetLidComboSelectionFromCortex();
            }
            if (rdExoDown.InvokeRequired)
            {
                // The two exotherm radios are set from the same Cortex value. Any direction other
                // than ExothermDown counts as up.
                rdExoDown.BeginInvoke(new MethodInvoker(() => rdExoDown.Checked = (_cortex.ExothermDirection == MercuryExothermDirectionEnum.ExothermDown)));
            }
            else
            {
                rdExoDown.Checked = (_cortex.ExothermDirection == MercuryExothermDirectionEnum.ExothermDown);
            }

            if (rdExoUp.InvokeRequired)
            {
                rdExoUp.BeginInvoke(new MethodInvoker(() => rdExoUp.Checked = (_cortex.ExothermDirection != MercuryExothermDirectionEnum.ExothermDown)));
            }
            else
            {
                rdExoUp.Checked = (_cortex.ExothermDirection != MercuryExothermDirectionEnum.ExothermDown);
            }

            if (chkStopWhenFlowChanged.InvokeRequired)
            {
                chkStopWhenFlowChanged.BeginInvoke(new MethodInvoker(() => chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError));
            }
            else
            {
                chkStopWhenFlowChanged.Checked = _gdm.StopOnFlowRateError;
            }
            // PCA checkbox
            if (pcaEnabledCheckBox.InvokeRequired)
            {
                pcaEnabledCheckBox.BeginInvoke(new MethodInvoker(() => pcaEnabledCheckBox.Checked = _pca.IsEnabled));
            }
            else
            {
                pcaEnabledCheckBox.Checked = _pca.IsEnabled;
            }

            // Third Party PCA CheckBox
            if (thirdPartyPcaChkBx.InvokeRequired)
            {
                thirdPartyPcaChkBx.BeginInvoke(new MethodInvoker(() =>
                {
                    thirdPartyPcaChkBx.Checked = _pca.UseThirdPartyPCA;
                    thirdPartyPcaChkBx.Visible = _pca.IsEnabled;
                }));
            }
            else
            {
                thirdPartyPcaChkBx.Checked = _pca.UseThirdPartyPCA;
                thirdPartyPcaChkBx.Visible = _pca.IsEnabled;
            }

            // handle logic of which options to show, depending on the cell type.
            if (((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.HeliumCell)
            {
                optionsBorderBox3.Visible = false;
                tableLayoutPanel4.Visible = false;
            }

            cameraEnabledCheckBox.Checked = _dscInstrument.DscCortex.CameraEnabled;

            // PCA and camera exclude each other. If both are stored as on, the PCA box is
            // unchecked; no handler is attached yet, so the change is not flagged and is not saved
            // unless edited.
            if (pcaEnabledCheckBox.Checked && cameraEnabledCheckBox.Checked)
            {
                pcaEnabledCheckBox.Checked = false;
            }

            // Whichever option is checked disables the other box. CameraCheckChanged and
            // PcaEnabledCheckChanged maintain this afterwards.
            if (pcaEnabledCheckBox.Checked)
            {
                cameraEnabledCheckBox.Enabled = false;
            }

            if (cameraEnabledCheckBox.Checked)
            {
                pcaEnabledCheckBox.Enabled = false;
            }

            // Removing each handler before adding it means repeated calls to InitializePane never
            // leave a handler attached twice. Removing a handler that was never attached does
            // nothing.
            pcaEnabledCheckBox.CheckedChanged -= PcaEnabledCheckChanged;
            thirdPartyPcaChkBx.CheckedChanged -= ThirdPartyPcaChkBxOnCheckedChanged;
            rdExoDown.CheckedChanged -= RdExoDownOnCheckedChanged;
            rdExoUp.CheckedChanged -= RdExoUpOnCheckedChanged;
            cmbLidType.SelectedIndexChanged -= CmbLidTypeOnSelectedIndexChanged;
            chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged -= PressureGasComboOnSelectedIndexChanged;
            cameraEnabledCheckBox.CheckedChanged -= CameraCheckChanged;

            pcaEnabledCheckBox.CheckedChanged += PcaEnabledCheckChanged;
            thirdPartyPcaChkBx.CheckedChanged += ThirdPartyPcaChkBxOnCheckedChanged;
            rdExoDown.CheckedChanged += RdExoDownOnCheckedChanged;
            rdExoUp.CheckedChanged += RdExoUpOnCheckedChanged;
            cmbLidType.SelectedIndexChanged += CmbLidTypeOnSelectedIndexChanged;
            chkStopWhenFlowChanged.CheckStateChanged += ChkStopWhenFlowChangedOnCheckStateChanged;
            cmbGas2.SelectedIndexChanged += CmbGas2OnSelectedIndexChanged;
            pressureGasCombo.SelectedIndexChanged += PressureGasComboOnSelectedIndexChanged;
            cameraEnabledCheckBox.CheckedChanged += CameraCheckChanged;
        }

        /// <summary>
        /// Flags the camera setting and enables the PCA box only while the camera is unchecked.
        /// </summary>
        private void CameraCheckChanged(object sender, EventArgs e)
        {
            _cameraModified = true;
            pcaEnabledCheckBox.Enabled = !cameraEnabledCheckBox.Checked;
        }

        private void PressureGasComboOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _pressureGasModified = true;
        }

        private void ThirdPartyPcaChkBxOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _pcaThirdPartyModified = true;
        }

        private void CmbGas2OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _gasTwoSourceModified = true;
        }

        private void ChkStopWhenFlowChangedOnCheckStateChanged(object sender, EventArgs eventArgs)
        {
            _stopOnFlowErrorModified = true;
        }

        private void CmbLidTypeOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            _lidModified = true;
        }

        /// <summary>
        /// Maps the Cortex lid type to a combo index. For single-sample Symphony, CoinCellECALid
        /// gives 1 and any other type gives 0. Otherwise Rhplated gives 0 and any other type gives
        /// 1.
        /// </summary>
        private void SetLidComboSelectionFromCortex()
        {
            if (_dscInstrument.Cortex.Model == Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.InstrumentDscSymphony)
            {
                if (!_dscInstrument.IsMultiSample)
                {
                    cmbLidType.SelectedIndex = _cortex.LidType == MercuryLidTypeEnum.CoinCellECALid ? 1 : 0;
                }
                else
                {
                    cmbLidType.SelectedIndex = _cortex.LidType == MercuryLidTypeEnum.Rhplated ? 0 : 1;
                }
            }
            else
            {
                cmbLidType.SelectedIndex = _cortex.LidType == MercuryLidTypeEnum.Rhplated ? 0 : 1;
            }
        }

        private void RdExoUpOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _exothermModified = true;
        }

        private void RdExoDownOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _exothermModified = true;
        }

        /// <summary>
        /// Flags PCA, shows the third-party box only when PCA is checked, and locks the camera box
        /// while PCA is on.
        /// </summary>
        private void PcaEnabledCheckChanged(object sender, EventArgs eventArgs)
        {
            _pcaModified = true;
            thirdPartyPcaChkBx.Visible = pcaEnabledCheckBox.Checked;
            cameraEnabledCheckBox.Enabled = !pcaEnabledCheckBox.Checked;
        }

        /// <summary>
        /// Initializes the pane for HeatFlow selection
        /// </summary>
        private void InitializeHeatFlowSelection()
        {
            // The list is filled before the handler is attached, so the initial selection is not
            // flagged as a user change.
            SetHeatFlowDictionary();
            cmbHeatFlows.SelectedValueChanged += CmbHeatFlowsOnSelectedValueChanged;
        }

        private void CmbHeatFlowsOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            _heatFlowModified = true;
        }

        /// <summary>
        /// Initializes the gas connection pane
        /// </summary>
        private void InitializeGasConnection()
        {
            #region Gas2
            // Rebuilds the second-source gas list. The combo items are added by enumerating the
            // dictionary.
            cmbGas2.Items.Clear();
            _gas2SourceDictionary.Clear();
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Air, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Air));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Argon, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Nitrogen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Oxygen, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            _gas2SourceDictionary.Add(MercurySourceTwoGasType.Helium, _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Helium));

            foreach (KeyValuePair<MercurySourceTwoGasType, string> d in _gas2SourceDictionary)
            {
                cmbGas2.Items.Add(d.Value);
            }
            // Preselects by matching the current GDM gas's display string against the combo items.
            cmbGas2.SelectedItem = _instrument.GasSourceTypeToUserString(_gdm.Gas2Type);
            //Gas2 is controlled by the GDM, also disable the control for an offline instrument.
            cmbGas2.Enabled = _dscInstrument.GDM.IsOnline;
            #endregion

            #region Gas 1
            pressureGasCombo.Items.Clear();
            _gasSourceDictionary.Clear();
            // Air, helium, oxygen, nitrogen and argon take their text from the same second-source
            // conversion. The carbon monoxide, carbon dioxide and hydrogen entries take theirs
            // straight from resources.
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.Air,
                _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Air));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.Helium,
                _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Helium));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.Oxygen,
                _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Oxygen));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.Nitrogen,
                _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen));
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.CarbonMonoxide,
                Resources.CarbonMonoxide);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.CarbonDioxide,
                Resources.CarbonDioxide);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.HydrogenSource,
                Resources.Hydrogen);
            _gasSourceDictionary.Add(InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum.Argon,
                _instrument.GasSourceTypeToUserString(MercurySourceTwoGasType.Argon));

            foreach (KeyValuePair<InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DscPressureGasTypesEnum, string> d in _gasSourceDictionary)
            {
                pressureGasCombo.Items.Add(d.Value);
            }

            // The indexer throws KeyNotFoundException if the Cortex holds a gas type that is not
            // among the eight keys above.
            pressureGasCombo.SelectedItem = _gasSourceDictionary[_dscInstrument.DscCortex.SelectedPressureCellGasType];
            //OffLine instrument, disable the combo box.
            pressureGasCombo.Enabled = _dscInstrument.Cortex.IsOnline;

            #endregion
        }

        /// <summary>
        /// This event is fired by the subscription to the cortex property changed event. When
        /// instrument busy changes, the application is either busy or not. When the app is busy,
        /// the pane's UI should be disabled.
        /// </summary>
        private void SetEnabled()
        {
            // Runs on the UI thread, posting itself there when needed. A busy instrument disables
            // the whole panel. A helium cell shows the pressure-gas row in place of the gas-2 and
            // stop-on-flow-error rows.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    Enabled = !_dscInstrument.Cortex.InstrumentIsBusy;
                    var isFep = ((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.HeliumCell;
                    label2.Visible = !isFep;
                    cmbGas2.Visible = !isFep;
                    chkStopWhenFlowChanged.Visible = !isFep;
                    pressureGasLabel.Visible = isFep;
                    pressureGasCombo.Visible = isFep;
                }));

            }
            else
            {
                Enabled = !_dscInstrument.Cortex.InstrumentIsBusy;
                var isFep = ((DSCFEPNode)_dscInstrument.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.HeliumCell;
                label2.Visible = !isFep;
                cmbGas2.Visible = !isFep;
                chkStopWhenFlowChanged.Visible = !isFep;
                pressureGasLabel.Visible = isFep;
                pressureGasCombo.Visible = isFep;
            }

        }

        /// <summary>
        /// This method sets the heat flow selection dictionary that is bound to the cmbHeatFlows
        /// combo-box.
        /// </summary>
        private void SetHeatFlowDictionary()
        {
            // Clears both the combo items and the dictionary so the two stay in the same order and
            // size.
            cmbHeatFlows.Items.Clear();
            _heatFlowDictionary.Clear();

            // The selectable types depend on model, licensed type, multi-sample mode, user level
            // and the current type. That selection logic lives in
            // DscGeneralOptionsHeatFlowSelection.
            foreach (var heatFlowVal in DscGeneralOptionsHeatFlowSelection.BuildSelectableHeatFlowTypes(_dscInstrument.Cortex.Model,
                ((IDSCCortexNode)_instrument.TheMercuryInstrument.Cortex).LicensedHeatFlowType,
                _dscInstrument.IsMultiSample,
                _instrument.TheApplicationService.UserLevel,
                _dscInstrument.DscCortex.HeatFlowType))
            {
                _heatFlowDictionary.Add(heatFlowVal, _instrument.HeatFlowEnumToUserString(heatFlowVal));
            }


            foreach (KeyValuePair<MercuryHeatFlowType, string> d in _heatFlowDictionary)
            {
                cmbHeatFlows.Items.Add(d.Value);
            }
            // With a single entry (or none) there is nothing to choose, so the combo is disabled.
            cmbHeatFlows.Enabled = _heatFlowDictionary.Count > 1;
            // If the instrument's current type is not among the offered types, nothing is selected
            // rather than showing a wrong entry.
            cmbHeatFlows.SelectedItem = _heatFlowDictionary.ContainsKey(_dscInstrument.DscCortex.HeatFlowType)
                ? _heatFlowDictionary[_dscInstrument.DscCortex.HeatFlowType]
                : null;
        }

        /// <summary>
        /// Any edit sets the modified flag, but only text that parses in the current culture's
        /// default float format to a value from 0.1 to 1000 counts as valid. For example, "2.5"
        /// clears the error icon, while "0.05" or "abc" shows the range error and blocks saving.
        /// </summary>
        private void txtStandbyTemp_TextChanged(object sender, EventArgs e)
        {
            _dataSamplingModified = true;
            float value;
            if (float.TryParse((sender as TextBox).Text, out value) && value >= 0.1 && value <= 1000)
            {
                errorProvider1.Clear();
                _standbyTempValid = true;
            }
            else
            {
                errorProvider1.SetError(sender as TextBox, string.Format(Resources.RangeError, 0.1, 1000));
                _standbyTempValid = false;
            }
        }
        #endregion

        #region IOptionsPanel members
        /// <summary>
        /// Always succeeds. Range problems with the sampling interval are handled by skipping that
        /// setting in SaveDataChanges.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Writes back only the settings whose modified flag is set and always returns true.
        /// Combo-backed enums are found by matching the combo text to a dictionary value. If no
        /// value matches, FirstOrDefault yields the enum's default value.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            bool ret = true;
            float value;
            if (_dataSamplingModified && _standbyTempValid)
            {

                // Parsed again because only the validity flag, not the number, was kept from the
                // edit handler.
                if (float.TryParse(txtStandbyTemp.Text, out value))
                {
                    _cortex.SamplingInterval = value;
                }
            }
            if (_exothermModified)
            {
                // Only rdExoDown is read. Unchecked means ExothermUp, whichever radio raised the
                // flag.
                _cortex.ExothermDirection = rdExoDown.Checked ? MercuryExothermDirectionEnum.ExothermDown : MercuryExothermDirectionEnum.ExothermUp;
            }
            if (_gasTwoSourceModified)
            {
                _gdm.Gas2Type = _gas2SourceDictionary.FirstOrDefault(x => x.Value == cmbGas2.Text).Key;
            }
            if (_heatFlowModified)
            {
                _dscInstrument.DscCortex.HeatFlowType = _heatFlowDictionary.FirstOrDefault(x => x.Value == cmbHeatFlows.Text).Key;
            }
            if (_pressureGasModified)
            {
                _dscInstrument.DscCortex.SelectedPressureCellGasType = _gasSourceDictionary.FirstOrDefault(x => x.Value == pressureGasCombo.Text).Key;
            }
            // The lid index is mapped back with the same rules used to select it. Single-sample
            // Symphony maps 0 to CoinCellLid and 1 to CoinCellECALid. Otherwise 0 maps to Rhplated
            // and any other index to Ceramic.
            if (_lidModified)
            {
                if (_dscInstrument.Cortex.Model == Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.InstrumentDscSymphony)
                {
                    if (!_dscInstrument.IsMultiSample)
                    {
                        _cortex.LidType = cmbLidType.SelectedIndex == 0 ? MercuryLidTypeEnum.CoinCellLid : MercuryLidTypeEnum.CoinCellECALid;
                    }
                    else
                    {
                        _cortex.LidType = cmbLidType.SelectedIndex == 0 ? MercuryLidTypeEnum.Rhplated : MercuryLidTypeEnum.Ceramic;
                    }
                }
                else
                {
                    _cortex.LidType = cmbLidType.SelectedIndex == 0
                        ? MercuryLidTypeEnum.Rhplated
                        : MercuryLidTypeEnum.Ceramic;
                }
            }
            if (_stopOnFlowErrorModified)
            {
                _gdm.StopOnFlowRateError = chkStopWhenFlowChanged.Checked;
            }

            // The camera is enabled first and then checked. If the autosampler cannot be taken out
            // of the way, the setting is turned back off and an error dialog is shown.
            if (_cameraModified)
            {
                _dscInstrument.DscCortex.CameraEnabled = cameraEnabledCheckBox.Checked;
                if (_dscInstrument.DscCortex.CameraEnabled && !OpenLidDisableAutoSampler())
                {
                    //Could not disable Autosampler due to hardware error, uncheck this box.
                    _dscInstrument.DscCortex.CameraEnabled = false;
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, 2531, Resources.AutoSamplerFailedCannotEnableCamera);
                }

            }

            if (_pcaModified)
            {
                // Follows the same pattern as the camera: enable, try to disable the autosampler,
                // and revert with an error dialog on failure. The log entry records the resulting
                // enabled state.
                _pca.IsEnabled = pcaEnabledCheckBox.Checked;
                if (_pca.IsEnabled && !OpenLidDisableAutoSampler())
                {
                    //Could not disable Autosampler due to hardware error, uncheck this box.
                    _pca.IsEnabled = false;
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, 2531, Resources.AutoSamplerFailedCannotEnablePCA);
                }
                _dscInstrument.Log.Info(2544, string.Format(Resources.SelectedPressureCellGasTypeChanged, _pca.IsEnabled));
            }
            if (_pcaThirdPartyModified)
            {
                _pca.UseThirdPartyPCA = thirdPartyPcaChkBx.Checked;
            }

            // File splitting has no modified flag. The stored preference is compared with the Auto
            // radio, and both are written and logged only when they differ.
            if ((bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true) != fileSplitAutoRadio.Checked)
            {
                MainApp.App.Prefs.SetUserSetting("MultiSampleFileSplitting", fileSplitAutoRadio.Checked);

                _dscInstrument.Log.Info(2546, string.Format(Resources.MultiSampleFileSplittingChanged, fileSplitAutoRadio.Checked));
            }

            // Writes all three sensor flags to the multi-sample Cortex. Sensor checkbox handlers
            // exist only in multi-sample mode, so the cast is reached only there.
            if (_sensorSelectionModified)
            {
                if (sensorACheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA = sensorACheckBox.Checked;
                }

                if (sensorBCheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB = sensorBCheckBox.Checked;
                }

                if (sensorCCheckBox.Checked)
                {
                    ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC = sensorCCheckBox.Checked;
                }

                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleA = sensorACheckBox.Checked;
                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleB = sensorBCheckBox.Checked;
                ((DSCMultiSampleCortexNode)_instrument.TheMercuryInstrument.Cortex).UseSampleC = sensorCCheckBox.Checked;
            }

            return ret;
        }

        /// <summary>
        /// Returns true without doing anything unless the autosampler is online and enabled.
        /// Otherwise it opens a closed lid, then disables the autosampler. It returns false,
        /// leaving the autosampler enabled, if the open-lid command does not report Success.
        /// </summary>
        private bool OpenLidDisableAutoSampler()
        {
            bool ok = true;

            if (_autosampler.IsOnline && _autosampler.IsEnabled)
            {
                //Move outside the main thread, as there isn't any GUI update when dealing with AS.
                Task.Factory.StartNew(() =>
                {

                    if (_autosampler.LidStatus == MercuryMoveLidState.Close)
                    {
                        MercuryCmdASMoveLidAction openLidAction = new MercuryCmdASMoveLidAction() { MoveLid = MercuryMoveLidState.Open };
                        // Waits on the command result inside the task. The outer Wait blocks the
                        // caller until both the lid move and the disable step finish, so `ok` is
                        // final when returned.
                        if (_dscInstrument.SendCommand(openLidAction).Result != InstrumentCommandResult.Success)
                        {
                            ok = false;
                        }
                    }

                    if (ok)
                    {
                        _autosampler.IsEnabled = false;
                    }
                }
                ).Wait();
            }

            return ok;
        }

        public Control ParentControl { get; set; }
        public bool AsEnabled { get; set; }

        /// <summary>
        /// Fixed identifier for this panel, exposed through PanelName. It is marked not localizable
        /// so it stays the same in every language.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionsGlobal";
        public string PanelName { get { return panelName; } }
        #endregion



        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes designer components such as the error provider and removes the Cortex
        /// PropertyChanged subscription. Without that removal the instrument would keep calling
        /// into a disposed panel. The null check covers the early return in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // cleanup Event subscription
                if (_dscInstrument != null)
                {
                    ((INotifyPropertyChanged)_dscInstrument.Cortex).PropertyChanged -= CortexOnPropertyChanged;
                }
                // Detaches the control handlers wired in the constructor and InitializePane.
                txtStandbyTemp.TextChanged -= txtStandbyTemp_TextChanged;
                rdExoDown.CheckedChanged -= RdExoDownOnCheckedChanged;
                rdExoUp.CheckedChanged -= RdExoUpOnCheckedChanged;
                cmbLidType.SelectedIndexChanged -= CmbLidTypeOnSelectedIndexChanged;
                chkStopWhenFlowChanged.CheckStateChanged -= ChkStopWhenFlowChangedOnCheckStateChanged;
                cmbGas2.SelectedIndexChanged -= CmbGas2OnSelectedIndexChanged;
                cmbHeatFlows.SelectedValueChanged -= CmbHeatFlowsOnSelectedValueChanged;
            }

            // Lets the base Panel dispose its child controls.
            base.Dispose(disposing);
        }
    }
}
