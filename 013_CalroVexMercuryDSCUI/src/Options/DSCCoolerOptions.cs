/*
 * Provides an options panel for viewing and editing the cooler settings of a Mercury DSC
 * instrument. The constructor reads the current values from the instrument's Cortex, FEP and LNP
 * nodes into the controls, and hides controls that do not apply to the model or to the LNP's
 * online state. Change handlers set one modified flag per setting. SaveDataChanges writes back
 * only the settings whose flag is set. The whole panel is enabled only while the Cortex
 * ProcedureRunStatus is Idle, and this is checked again each time that property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Timer = System.Windows.Forms.Timer;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    ///     Implements the options panel that edits the cooler settings.
    /// </summary>
    public sealed class DSCCoolerOptions : Panel, IOptionsPanel
    {
        /// <summary>
        /// Underlying Mercury instrument viewed as IDSCInstrument; its Cortex, DscCortex, FEP and
        /// LNP nodes are both the source of the displayed values and the target of SaveDataChanges.
        /// </summary>
        private readonly CalroVex.InstrumentMercuryDSC.IDSCInstrument _dscInstrument;

        /// <summary>
        /// Wrapper passed to the constructor; it supplies the user-facing cooler names. The
        /// constructor requires the instrument to be a TriosMercuryDSCInstrument, because the `as`
        /// cast otherwise yields null and the next dereference throws.
        /// </summary>
        private readonly TriosMercuryDSCInstrument _triosMercuryInstrument;

        [Localizable(false)]
        public static string panelName = "MercuryDSCOptionsCooler";

        /// <summary>
        /// Each modified flag is set by a change handler and read by SaveDataChanges, so an
        /// untouched setting is never written back to the instrument.
        /// </summary>
        private bool _activateSecondaryModified;
        private bool _leaveCoolerOnModified;
        private bool _autofillLn2pModified;
        private bool _coolerReadinessModified;

        /// <summary>
        /// Stays false while the constructor loads values, so ControlValueChanged ignores the
        /// change events those loads raise.
        /// </summary>
        private bool _initialized;

        private bool _coolerTypeModified;
        private bool _turnCoolerOffOnErrorModified;
        private bool _preventRunLNP5PercentModified;
        /// <summary>
        /// Maps each offered cooler type to its display string; the combo items come from these
        /// values, and GetSelectedCoolerType and SaveDataChanges look the type up again by the
        /// combo text.
        /// </summary>
        readonly Dictionary<MercuryCoolerTypeEnum, string> coolerDictionary = new Dictionary<MercuryCoolerTypeEnum, string>();
        private DSCCortexNode _cortex;
        private DSCFEPNode _fep;
        private IDscLnpNode _lnp;
        /// <summary>
        /// Starts true so a save that only toggles the auto-fill checkbox still writes; it becomes
        /// false while the text is not a number from 0 to 100.
        /// </summary>
        private bool _ln2pAutoFillValid = true;

        private IContainer components;
        private TextBox txtAutoFillTemp;
        private CheckBox chkLNCSAutoFill;
        private CheckBox chkLeaveCoolerOn;
        private Label label6;
        private CheckBox chkActivateSecondaryPurge;
        private ComboBox cmbCoolers;
        private Button btnApply;
        private OptionsBorderBox optionsBorderBox1;
        private OptionsBorderBox optionsBorderBox2;
        private Label lbltxtAutoFillTemp;
        private CheckBox turnOffCoolerIfErrorChkBox;
        private ErrorProvider errorProvider1;
        private CheckBox coolerReadinessCheckBox;
        private CheckBox preventLNP5PercentCheckbox;

        /// <summary>
        ///     Constructs the <see cref="DSCCoolerOptions" /> control with all the controls
        ///     to edit the Cooler options.
        /// </summary>
        public DSCCoolerOptions(IInstrument instrument)
        {
            InitializeComponent();

            // Double buffering with user painting reduces flicker when the panel is filled into
            // its parent and resized.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Dock = DockStyle.Fill;
            Visible = true;

            _triosMercuryInstrument = instrument as TriosMercuryDSCInstrument;

            _dscInstrument = (IDSCInstrument) _triosMercuryInstrument.TheMercuryInstrument;

            _lnp = _dscInstrument.LNP;

            var isDsc2910 = _dscInstrument.Cortex.Model == MercuryInstrumentModels.Dsc2910;
            if (isDsc2910)
            {
                chkActivateSecondaryPurge.Visible = false;
                chkActivateSecondaryPurge.Enabled = false;
            }

            // Because of short-circuiting, _lnp.IsOnline is not read on a Dsc2910. There the LNP
            // auto-fill and the 5 percent options stay hidden.
            var lnp2Enabled = !isDsc2910 && _lnp.IsOnline;
            if (!lnp2Enabled)
            {
                txtAutoFillTemp.Enabled = false;
                chkLNCSAutoFill.Enabled = false;

                txtAutoFillTemp.Visible = false;
                chkLNCSAutoFill.Visible = false;
                lbltxtAutoFillTemp.Visible = false;
                preventLNP5PercentCheckbox.Visible = false;
            }
            else
            {
                txtAutoFillTemp.Enabled = true;
                chkLNCSAutoFill.Enabled = true;

                txtAutoFillTemp.Visible = true;
                chkLNCSAutoFill.Visible = true;
                lbltxtAutoFillTemp.Visible = true;
                preventLNP5PercentCheckbox.Visible = true;

                //Set AutoFill check box and text box values.
                chkLNCSAutoFill.Checked = _dscInstrument.LNP.AutoFillEnabled;
                // The text box is enabled here by hand, because ControlValueChanged, which
                // normally ties it to the checkbox, ignores events until _initialized is set.
                txtAutoFillTemp.Enabled = chkLNCSAutoFill.Checked;
                txtAutoFillTemp.Text = _dscInstrument.LNP.AutoFillTriggerPercent.ToString(CultureInfo.CurrentCulture);
                preventLNP5PercentCheckbox.Checked = _dscInstrument.LNP.PreventRunIfLessThan5Percent;
                // Attached only after Checked is assigned, so loading the stored value does not
                // count as an edit.
                preventLNP5PercentCheckbox.CheckedChanged += PreventLnp5PercentCheckboxOnCheckedChanged;
            }

       

            turnOffCoolerIfErrorChkBox.Enabled = true;
            turnOffCoolerIfErrorChkBox.Visible = true;

            // On a Dsc2910 the secondary purge checkbox stays hidden and disabled.
            if(!isDsc2910)
                chkActivateSecondaryPurge.Enabled = true;

            chkLeaveCoolerOn.Enabled = true;

            //set up cooler combobox
            InitializeCoolerCombo();

            // Must run after InitializeCoolerCombo. It selects the current cooler by its display
            // string, which matches only once the combo items exist.
            InitializeRestItems();

            // Sets the initial enabled state; later changes arrive through
            // CortexOnPropertyChanged.
            SetEnabled();

            ((INotifyPropertyChanged) _dscInstrument.Cortex).PropertyChanged += CortexOnPropertyChanged;

            // From here on, change events from the shared handler are recorded as user edits.
            _initialized = true;

            if (lnp2Enabled)
            {
                lbltxtAutoFillTemp.Visible = true;
                chkLNCSAutoFill.Visible = true;
                txtAutoFillTemp.Visible = true;
            }
            // Runs after InitializeRestItems so that _fep is set and the combo selection reflects
            // the stored cooler type.
            UpdateCoolerOptionsVisibility();

            coolerReadinessCheckBox.Enabled = true;
            // Assigned after _initialized is set, so a stored value of true raises
            // CheckStateChanged and marks _coolerReadinessModified. SaveDataChanges then writes
            // that same value back.
            coolerReadinessCheckBox.Checked = _dscInstrument.DscCortex.WaitForCoolerReadiness;
            
            
        }

        private void PreventLnp5PercentCheckboxOnCheckedChanged(object sender, EventArgs e)
        {
            _preventRunLNP5PercentModified = true;
        }

        /// <summary>
        /// The panel reacts only to ProcedureRunStatus changes. The event may come from a non-UI
        /// thread, so SetEnabled marshals the update.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "ProcedureRunStatus") return;
            SetEnabled();
        }

        /// <summary>
        /// Loads the FEP cooler type and the Cortex flags into their controls. When the call is off
        /// the UI thread, it posts the assignments with BeginInvoke. Handlers are attached after
        /// the synchronous loads so that those loads are not recorded as edits.
        /// </summary>
        private void InitializeRestItems()
        {
            _fep = _dscInstrument.FEP as DSCFEPNode;
            
            if (cmbCoolers.InvokeRequired)
            {
                cmbCoolers.BeginInvoke(new MethodInvoker(() =>
                    cmbCoolers.SelectedItem = _triosMercuryInstrument.CoolerTypeEnumToUserString(_fep.CoolerType)));
            }
            else
                cmbCoolers.SelectedItem = _triosMercuryInstrument.CoolerTypeEnumToUserString(_fep.CoolerType);
            
            // Subscribed after the initial selection so that the synchronous load does not set
            // _coolerTypeModified.
            cmbCoolers.SelectedValueChanged += CmbCoolersOnSelectedValueChanged;
            txtAutoFillTemp.TextChanged += TxtAutoFillTempOnTextChanged;

            // NOTE: Use the Instrument to access the Node's data
            turnOffCoolerIfErrorChkBox.Checked = ((DSCCortexNode)_triosMercuryInstrument.TheMercuryInstrument.Cortex).TurnOffCoolerOnExperimentEndInError;
            // Attached after the stored value is applied, for the same reason as the cooler combo
            // handler.
            turnOffCoolerIfErrorChkBox.CheckedChanged += TurnOffCoolerIfErrorChkBoxOnCheckedChanged;

            //activate secondary
            _cortex = _dscInstrument.Cortex as DSCCortexNode;
            if (chkActivateSecondaryPurge.InvokeRequired)
            {
                chkActivateSecondaryPurge.BeginInvoke(new MethodInvoker(() =>
                {
                    chkActivateSecondaryPurge.Checked =
                        (_cortex.SecondaryPurgeWhenLidOpen == MercurySecondaryPurgeWhenLidOpenEnum.On);

                    chkLeaveCoolerOn.Checked = _cortex.LeaveCoolerOnBetweenRuns == MercuryLeaveCoolerOnBetweenRunsEnum.On;
                }));
            }
            else
            {
                chkActivateSecondaryPurge.Checked =
                    (_cortex.SecondaryPurgeWhenLidOpen == MercurySecondaryPurgeWhenLidOpenEnum.On);

                chkLeaveCoolerOn.Checked =
                    (_cortex.LeaveCoolerOnBetweenRuns == MercuryLeaveCoolerOnBetweenRunsEnum.On);
            }
        }

        private void TurnOffCoolerIfErrorChkBoxOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _turnCoolerOffOnErrorModified = true;
        }

        /// <summary>
        /// Every text change marks auto-fill as modified. The text is valid only if it parses as a
        /// float in the current culture and lies from 0 to 100 inclusive: "50" and "100" pass,
        /// while "150", "abc" and "" fail and show the error icon.
        /// </summary>
        private void TxtAutoFillTempOnTextChanged(object sender, EventArgs eventArgs)
        {
            _autofillLn2pModified = true;
            if (float.TryParse((sender as TextBox).Text, out var value))
            {
                if (value >= 0 && value <= 100)
                {
                    errorProvider1.Clear();
                    _ln2pAutoFillValid = true;
                    return;
                }
            }

            // The range message is formatted with the same bounds, 0 and 100, that the check above
            // uses.
            errorProvider1.SetError(sender as TextBox, string.Format(Resources.RangeError, 0, 100));
            _ln2pAutoFillValid = false;
        }


        private void CmbCoolersOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            _coolerTypeModified = true;
            UpdateCoolerOptionsVisibility();
        }

        /// <summary>
        /// On a Dsc2910, leave-cooler-on, turn-off-on-error and optionsBorderBox1 are shown only
        /// when Ln2p is selected, and the readiness option is always hidden. Other models always
        /// show the first three, and readiness visibility follows DscCoolerOptionsPolicy for the
        /// model.
        /// </summary>
        private void UpdateCoolerOptionsVisibility()
        {
            if (_dscInstrument.Cortex.Model == MercuryInstrumentModels.Dsc2910)
            {
                var mercuryCoolerTypeEnum = GetSelectedCoolerType();
                var isLn2p = mercuryCoolerTypeEnum == MercuryCoolerTypeEnum.Ln2p;
                chkLeaveCoolerOn.Visible = isLn2p;
                turnOffCoolerIfErrorChkBox.Visible = isLn2p;

                coolerReadinessCheckBox.Visible = false;
                optionsBorderBox1.Visible = isLn2p;
            }
            else
            {
                chkLeaveCoolerOn.Visible = true;
                turnOffCoolerIfErrorChkBox.Visible = true;
                coolerReadinessCheckBox.Visible = DscCoolerOptionsPolicy.ShouldShowWaitForCoolerReadiness(_dscInstrument.Cortex.Model);

                optionsBorderBox1.Visible = true;
            }
        }
         /// <summary>
         /// Converts the combo text back to a cooler type. Empty text or text with no dictionary
         /// entry falls back to the FEP's stored type, or None when _fep is null. A default pair
         /// can only mean no match, because a real match has a non-null value equal to the
         /// non-empty text.
         /// </summary>
         private MercuryCoolerTypeEnum GetSelectedCoolerType()
        {
            KeyValuePair<MercuryCoolerTypeEnum, string> kvp;

            if (string.IsNullOrEmpty(cmbCoolers.Text))
            {
                return _fep?.CoolerType ?? MercuryCoolerTypeEnum.None;
            }

            kvp = coolerDictionary.FirstOrDefault(x => x.Value == cmbCoolers.Text);

            return kvp.Equals(default(KeyValuePair<MercuryCoolerTypeEnum, string>))
                ? _fep?.CoolerType ?? MercuryCoolerTypeEnum.None
                : kvp.Key;
        }

        /// <summary>
        /// A Dsc2910 is offered EmaCooler and Ln2p. Other models get three LNP-based types,
        /// Ln2Robotic, and the two GN2-only types only when the instrument is not multi-sample or
        /// the user level is below Basic. For example, a multi-sample instrument at Basic or above
        /// lists four entries; otherwise six are listed.
        /// </summary>
        private void InitializeCoolerCombo()
        {
            // Both are cleared first, because Dictionary.Add throws on a duplicate key and the
            // combo would otherwise gain duplicate items if this ran again.
            cmbCoolers.Items.Clear();
            coolerDictionary.Clear();

            if (_dscInstrument.Cortex.Model == MercuryInstrumentModels.Dsc2910)
            {
                coolerDictionary.Add(MercuryCoolerTypeEnum.EmaCooler, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.EmaCooler));
                coolerDictionary.Add(MercuryCoolerTypeEnum.Ln2p, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.Ln2p));

                foreach (var kvp in coolerDictionary)
                {
                    cmbCoolers.Items.Add(kvp.Value);
                }
                return;
            }


            coolerDictionary.Add(MercuryCoolerTypeEnum.LnpGN2EmaSub, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.LnpGN2EmaSub));
            coolerDictionary.Add(MercuryCoolerTypeEnum.LnpGN2IntraSub, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.LnpGN2IntraSub));
            coolerDictionary.Add(MercuryCoolerTypeEnum.EmaIntraLnp, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.EmaIntraLnp));

            if (!_dscInstrument.IsMultiSample || App.UserLevel < UserLevels.Basic)
            {
                coolerDictionary.Add(MercuryCoolerTypeEnum.IntraOrEmaGn2, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.IntraOrEmaGn2));
                coolerDictionary.Add(MercuryCoolerTypeEnum.EmaGn2, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.EmaGn2));
            }

            coolerDictionary.Add(MercuryCoolerTypeEnum.Ln2Robotic, _triosMercuryInstrument.CoolerTypeEnumToUserString(MercuryCoolerTypeEnum.Ln2Robotic));
            
            foreach (var kvp in coolerDictionary)
            {
                cmbCoolers.Items.Add(kvp.Value);
            }




        }

        /// <summary>
        /// Shared handler wired in InitializeComponent. It dispatches on the control Name, so the
        /// strings below must match the names set there. Names with no case, such as the text box
        /// and the combo, fall through; their flags come from dedicated handlers. The sender must
        /// be a Control, because a null from the `as` cast would throw on .Name.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            var name = (sender as Control).Name;
            if (!_initialized || name == null)
                return;

            switch (name)
            {
                    
                    case "chkActivateSecondaryPurge":
                        _activateSecondaryModified = true;
                        break;
                    case "chkLeaveCoolerOn":
                        _leaveCoolerOnModified = true;
                        break;
                    case "coolerReadinessCheckBox":
                        _coolerReadinessModified = true;
                        break;
                    case "chkLNCSAutoFill":
                        _autofillLn2pModified = true;
                        var chkLncsAutoFillSender = sender as CheckBox;
                        // Keeps the auto-fill percent editable only while auto-fill is checked.
                        if (chkLncsAutoFillSender != null) txtAutoFillTemp.Enabled = chkLncsAutoFillSender.Checked;
                        break;
             }

        }

        /// <summary>
        /// Enables the whole panel only while the procedure status is Idle, so settings cannot be
        /// edited during a run. Calls from other threads are posted to the UI thread.
        /// </summary>
        private void SetEnabled()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    this.Enabled = _dscInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle;
                }));
                return;
            }

            this.Enabled = _dscInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle;
        }

        #region ContentControl members

        /// <summary>
        ///     Implements the IOptionsPanel interface ParentControl property.
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        ///     Implements the IOptionsPanel interface PanelName property.
        ///     Provides the content manager the content panel name.
        /// </summary>
        public string PanelName => panelName;

        /// <summary>
        ///     Implements the IOptionsPanel interface Validate method.
        /// </summary>
        public bool Validate()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        ///     Implements the IOptionsPanel interface SaveDataChanges method.
        ///     Get the user selected settings and save it in the IDscInstrument.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // If the text matched no entry, FirstOrDefault yields a default pair, and its Key is
            // the enum's default value.
            if (_coolerTypeModified)
            {
                _fep.CoolerType = coolerDictionary.FirstOrDefault(x => x.Value == cmbCoolers.Text).Key;
            }

            if (_activateSecondaryModified)
            {
                _cortex.SecondaryPurgeWhenLidOpen = chkActivateSecondaryPurge.Checked
                    ? MercurySecondaryPurgeWhenLidOpenEnum.On
                    : MercurySecondaryPurgeWhenLidOpenEnum.Off;
            }

            if (_leaveCoolerOnModified)
            {
                _cortex.LeaveCoolerOnBetweenRuns = chkLeaveCoolerOn.Checked
                    ? MercuryLeaveCoolerOnBetweenRunsEnum.On
                    : MercuryLeaveCoolerOnBetweenRunsEnum.Off;
            }

            if (_autofillLn2pModified)
            {
                // While the percent text is invalid, the entire auto-fill write is skipped,
                // including the checkbox state. When the text is valid it is parsed again, and a
                // failed parse keeps the current trigger percent.
                if (_ln2pAutoFillValid)
                {
                    var valid = float.TryParse(txtAutoFillTemp.Text, out var newValue);
                    _dscInstrument.LNP.SetAutoFill(chkLNCSAutoFill.Checked,
                            valid ? newValue : _dscInstrument.LNP.AutoFillTriggerPercent);
                }
            }

            if (_preventRunLNP5PercentModified)
            {
                // Written only while the LNP is online, matching the constructor, which shows this
                // checkbox only in that case.
                if (_dscInstrument.LNP.IsOnline)
                    _dscInstrument.LNP.PreventRunIfLessThan5Percent = preventLNP5PercentCheckbox.Checked;
            }

            if (_turnCoolerOffOnErrorModified)
                _dscInstrument.DscCortex.TurnOffCoolerOnExperimentEndInError = turnOffCoolerIfErrorChkBox.Checked;

            if (_coolerReadinessModified)
            {
                _dscInstrument.DscCortex.WaitForCoolerReadiness = coolerReadinessCheckBox.Checked;
            }

            // After a save, later toggles of this checkbox no longer set
            // _preventRunLNP5PercentModified.
            preventLNP5PercentCheckbox.CheckedChanged -= PreventLnp5PercentCheckboxOnCheckedChanged;

            return true;
        }

        #endregion ContentControl members

        /// <summary>
        /// Detaches from the Cortex PropertyChanged event so that the instrument node no longer
        /// references this panel or calls SetEnabled after disposal. It also detaches every handler
        /// attached in the constructor and InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                ((INotifyPropertyChanged)_dscInstrument.Cortex).PropertyChanged -= CortexOnPropertyChanged;

                cmbCoolers.SelectedValueChanged -= CmbCoolersOnSelectedValueChanged;
                txtAutoFillTemp.TextChanged -= TxtAutoFillTempOnTextChanged;

                chkLNCSAutoFill.CheckedChanged -= ControlValueChanged;
                txtAutoFillTemp.TextChanged -= ControlValueChanged;
                chkLeaveCoolerOn.CheckedChanged -= ControlValueChanged;
                chkActivateSecondaryPurge.CheckedChanged -= ControlValueChanged;
                cmbCoolers.SelectedIndexChanged -= ControlValueChanged;
                turnOffCoolerIfErrorChkBox.CheckedChanged -= ControlValueChanged;
                coolerReadinessCheckBox.CheckStateChanged -= ControlValueChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and applies their text and layout from the resource file. It
        /// also sets the Name values that ControlValueChanged switches on, and wires that shared
        /// handler to most of the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(DSCCoolerOptions));
            this.txtAutoFillTemp = new TextBox();
            this.chkLNCSAutoFill = new CheckBox();
            this.chkLeaveCoolerOn = new CheckBox();
            this.chkActivateSecondaryPurge = new CheckBox();
            this.cmbCoolers = new ComboBox();
            this.label6 = new Label();
            this.btnApply = new Button();
            this.lbltxtAutoFillTemp = new Label();
            this.optionsBorderBox1 = new OptionsBorderBox();
            this.optionsBorderBox2 = new OptionsBorderBox();
            this.turnOffCoolerIfErrorChkBox = new CheckBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.coolerReadinessCheckBox = new CheckBox();
            this.preventLNP5PercentCheckbox = new CheckBox();
            ((ISupportInitialize)this.errorProvider1).BeginInit();
            this.SuspendLayout();
            //
            // txtAutoFillTemp
            //
            resources.ApplyResources(this.txtAutoFillTemp, "txtAutoFillTemp");
            this.txtAutoFillTemp.Name = "txtAutoFillTemp";
            this.txtAutoFillTemp.TextChanged += ControlValueChanged;
            //
            // chkLNCSAutoFill
            //
            resources.ApplyResources(this.chkLNCSAutoFill, "chkLNCSAutoFill");
            this.chkLNCSAutoFill.Name = "chkLNCSAutoFill";
            this.chkLNCSAutoFill.UseVisualStyleBackColor = true;
            this.chkLNCSAutoFill.CheckedChanged += ControlValueChanged;
            //
            // chkLeaveCoolerOn
            //
            resources.ApplyResources(this.chkLeaveCoolerOn, "chkLeaveCoolerOn");
            this.chkLeaveCoolerOn.Name = "chkLeaveCoolerOn";
            this.chkLeaveCoolerOn.UseVisualStyleBackColor = true;
            this.chkLeaveCoolerOn.CheckedChanged += ControlValueChanged;
            //
            // chkActivateSecondaryPurge
            //
            resources.ApplyResources(this.chkActivateSecondaryPurge, "chkActivateSecondaryPurge");
            this.chkActivateSecondaryPurge.Name = "chkActivateSecondaryPurge";
            this.chkActivateSecondaryPurge.UseVisualStyleBackColor = true;
            this.chkActivateSecondaryPurge.CheckedChanged += ControlValueChanged;
            //
            // cmbCoolers
            //
            this.cmbCoolers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCoolers.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCoolers, "cmbCoolers");
            this.cmbCoolers.Name = "cmbCoolers";
            this.cmbCoolers.SelectedIndexChanged += ControlValueChanged;
            //
            // label6
            //
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            //
            // btnApply
            //
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            //
            // lbltxtAutoFillTemp
            //
            resources.ApplyResources(this.lbltxtAutoFillTemp, "lbltxtAutoFillTemp");
            this.lbltxtAutoFillTemp.Name = "lbltxtAutoFillTemp";
            //
            // optionsBorderBox1
            //
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            //
            // optionsBorderBox2
            //
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            //
            // turnOffCoolerIfErrorChkBox
            //
            resources.ApplyResources(this.turnOffCoolerIfErrorChkBox, "turnOffCoolerIfErrorChkBox");
            this.turnOffCoolerIfErrorChkBox.Name = "turnOffCoolerIfErrorChkBox";
            this.turnOffCoolerIfErrorChkBox.UseVisualStyleBackColor = true;
            this.turnOffCoolerIfErrorChkBox.CheckedChanged += ControlValueChanged;
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this.Parent as ContainerControl;
            //
            // coolerReadinessCheckBox
            //
            resources.ApplyResources(this.coolerReadinessCheckBox, "coolerReadinessCheckBox");
            this.coolerReadinessCheckBox.Name = "coolerReadinessCheckBox";
            this.coolerReadinessCheckBox.UseVisualStyleBackColor = true;
            this.coolerReadinessCheckBox.CheckStateChanged += ControlValueChanged;
            //
            // preventLNP5PercentCheckbox
            //
            resources.ApplyResources(this.preventLNP5PercentCheckbox, "preventLNP5PercentCheckbox");
            this.preventLNP5PercentCheckbox.Name = "preventLNP5PercentCheckbox";
            this.preventLNP5PercentCheckbox.UseVisualStyleBackColor = true;
            //
            // DSCCoolerOptions
            //
            this.BackColor = SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.preventLNP5PercentCheckbox);
            this.Controls.Add(this.coolerReadinessCheckBox);
            this.Controls.Add(this.turnOffCoolerIfErrorChkBox);
            this.Controls.Add(this.lbltxtAutoFillTemp);
            this.Controls.Add(this.txtAutoFillTemp);
            this.Controls.Add(this.optionsBorderBox1);
            this.Controls.Add(this.chkLNCSAutoFill);
            this.Controls.Add(this.chkActivateSecondaryPurge);
            this.Controls.Add(this.chkLeaveCoolerOn);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.optionsBorderBox2);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.cmbCoolers);
            this.Name = "DSCCoolerOptions";
            ((ISupportInitialize)this.errorProvider1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
