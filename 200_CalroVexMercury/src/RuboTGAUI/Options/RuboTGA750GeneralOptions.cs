/*
 * Backs an options page where a user picks the gas for each of four gas lines, sets a sampling
 * interval and edits standby and room conditions for an instrument. The constructor binds the page
 * to the instrument's cortex node, and Initialize fills the controls from it. Selection and text
 * handlers then set per-item modified flags. SaveDataChanges writes only the flagged items back to
 * the cortex. A cortex PropertyChanged subscription switches the editable controls on and off,
 * following whether a procedure is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentRuboTga;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.Mercury.RuboTGAUI.Options.RuboConditions;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using RuboTgaInstrument = CalroVex.InstrumentJalraRix.JalraRixInstrument;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.Mercury.RuboTGAUI.Options
{
    public sealed partial class RuboTGA750GeneralOptions : Panel, CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel, IMercuryOptionsPanel
    {
        #region Private Fields

        [Localizable(false)]
        readonly RuboTgaInstrument _tgaInstrument = null;
        Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService _notificationService = null;
        /// <summary>
        /// Instrument wrapper passed to the constructor; it supplies the notification service and
        /// the instrument that owns the cortex.
        /// </summary>
        private readonly TriosRuboTGAInstrument _instrument = null;
        /// <summary>
        /// The same cortex node as _tgaInstrument.Cortex, cast so that gas lists, gas records and
        /// condition setters can be reached.
        /// </summary>
        private TGACortexNode _cortex = null;
        /// <summary>
        /// Set by the selection and text handlers. While any flag is true, Initialize keeps the
        /// on-screen values instead of reloading them, and SaveDataChanges uses the flags to decide
        /// which items to write.
        /// </summary>
        bool _gas1Modified = false;
        bool _gas2Modified = false;
        bool _gas3Modified = false;
        bool _gas4Modified = false;
        bool _intervalModified = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// True only once the standby control has a view model from Init and that model reports an
        /// edit.
        /// </summary>
        public bool StandbyConditionModified => standbyControl.ViewModel != null && standbyControl.ViewModel.IsModified;

        public bool RoomConditionModified => roomControl.ViewModel != null && roomControl.ViewModel.IsModified;

        public string PanelName => "OptionsGlobal";

        private Dictionary<int, GartanorGasTypeRecord> gasConfiguration = new Dictionary<int, GartanorGasTypeRecord>();
        #endregion

        #region Constructors

        public RuboTGA750GeneralOptions(CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument)
        {
            InitializeComponent();

            // Set after InitializeComponent because ApplyResources there would otherwise overwrite
            // the label text.
            intervalUnit.Text = Resources.s_pt;

            // Keeps the panel a child control so it can be docked inside the options dialog.
            this.SetTopLevel(false);
            this.SetStyle(ControlStyles.DoubleBuffer,
                          true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,
                          true);
            this.SetStyle(ControlStyles.ResizeRedraw,
                          true);

            this.SetStyle(ControlStyles.UserPaint,
                          true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor,
                          true);
            this.Dock = DockStyle.Fill;
            this.Visible = true;


            // If the instrument is not the expected type, or it has no matching inner instrument,
            // construction stops here. The cortex fields then stay null and no events are
            // subscribed.
            _instrument = instrument as TriosRuboTGAInstrument;
            if (_instrument == null)
            {
                return;
            }
            _notificationService = _instrument.TheNotificationService;
            _tgaInstrument = _instrument.TheMercuryInstrument as RuboTgaInstrument;
            if (_tgaInstrument == null)
            {
                return;
            }

            _cortex = _tgaInstrument.Cortex as TGACortexNode;

            // Any cortex property change re-checks the run status, so the editable controls follow
            // procedure start and stop.
            _tgaInstrument.Cortex.PropertyChanged += new PropertyChangedEventHandler(Cortex_PropertyChanged);
            intervalTextBox.TextChanged += interval_TextChanged;
            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set by interval_TextChanged; SaveDataChanges refuses to save while it is false.
        /// </summary>
        private bool _intervalValid = true;
        /// <summary>
        /// NeverBlink shows a steady error icon next to the interval box instead of a flashing one.
        /// </summary>
        private ErrorProvider _errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public void Initialize(Form parent)
        {
            // Handlers are detached so that loading DataSource and SelectedIndex below does not
            // count as user edits. They are reattached at the end of the method.
            RemoveGasEventHandlers();
            // Editing is allowed only while the cortex reports the Idle run status.
            SetEnabled(_tgaInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle);
            if (!(_gas1Modified || _gas2Modified || _gas3Modified || _gas4Modified || RoomConditionModified || StandbyConditionModified || _intervalModified))
            {
                // On this early return, and on the one just below, AddGasEventHandlers is not
                // reached, so the gas boxes stay detached.
                if (_cortex.GasTypeRecords == null)
                {
                    return;
                }
                if (_cortex.SupportedGases(1).Count == 0 || _cortex.SupportedGases(2).Count == 0 || _cortex.SupportedGases(3).Count == 0)
                {
                    return;
                }



                // Each list maps a gas key to its display name. ValueMember "Key" makes
                // SelectedValue the key that SaveDataChanges passes to SetLineGas. Tag holds the
                // line number.
                cmbGas1.DataSource = new BindingSource(_cortex.SupportedGases(1), null);
                cmbGas1.DisplayMember = "Value";
                cmbGas1.ValueMember = "Key";
                cmbGas1.Tag = 1;
                cmbGas2.DataSource = new BindingSource(_cortex.SupportedGases(2), null);
                cmbGas2.DisplayMember = "Value";
                cmbGas2.ValueMember = "Key";
                cmbGas2.Tag = 2;
                cmbGas3.DataSource = new BindingSource(_cortex.SupportedGases(3), null);
                cmbGas3.DisplayMember = "Value";
                cmbGas3.ValueMember = "Key";
                cmbGas3.Tag = 3;
                cmbGas4.DataSource = new BindingSource(_cortex.SupportedGases(4), null);
                cmbGas4.DisplayMember = "Value";
                cmbGas4.ValueMember = "Key";
                cmbGas4.Tag = 4;


                var cb1Dic = _cortex.SupportedGases(1);
                var cb2Dic = _cortex.SupportedGases(2);
                var cb3Dic = _cortex.SupportedGases(3);
                var cb4Dic = _cortex.SupportedGases(4);

                if (cb1Dic.ContainsKey(_cortex.GasLineDictionary[1]))
                {
                    cmbGas1.SelectedIndex = cmbGas1.FindStringExact(cb1Dic[_cortex.GasLineDictionary[1]]);
                }
                else
                {
                    cmbGas1.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.support, (ushort)2050, (string)Resources.InvalidGasSelection + "line 1");
                }

                if (cb2Dic.ContainsKey(_cortex.GasLineDictionary[2]))
                {
                    cmbGas2.SelectedIndex = cmbGas2.FindStringExact(cb2Dic[_cortex.GasLineDictionary[2]]);
                }
                else
                {
                    cmbGas2.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.support, (ushort)2050, (string)Resources.InvalidGasSelection + "line 2");
                }

                if (cb3Dic.ContainsKey(_cortex.GasLineDictionary[3]))
                {
                    cmbGas3.SelectedIndex = cmbGas3.FindStringExact(cb3Dic[_cortex.GasLineDictionary[3]]);
                }
                else
                {
                    cmbGas3.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.support, (ushort)2050, (string)Resources.InvalidGasSelection + "line 3");
                }

                if (cb4Dic.ContainsKey(_cortex.GasLineDictionary[4]))
                {
                    cmbGas4.SelectedIndex = cmbGas4.FindStringExact(cb4Dic[_cortex.GasLineDictionary[4]]);
                }
                else
                {
                    cmbGas4.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.support, (ushort)2050, (string)Resources.InvalidGasSelection + "line 4");
                }

                for (int line = 2; line <= 4; line++)
                {
                    gasConfiguration[line] = _cortex.GasTypeRecords[_cortex.GasLineDictionary[line]];
                }

                // Formatted with the current culture; TryParse in the interval handler and in
                // SaveDataChanges also reads with the current culture.
                intervalTextBox.Text = ((MercuryCortexNode)_cortex).SamplingInterval.ToString(CultureInfo.CurrentCulture);

                // Both controls get the same gas records and instrument but their own condition
                // sets. Only the final flag differs between them.
                standbyControl.Init(_cortex.StandbyConditions750, gasConfiguration, _tgaInstrument, true);
                roomControl.Init(_cortex.RoomConditions750, gasConfiguration, _tgaInstrument, false);
            }

            AddGasEventHandlers();
        }

        public bool Validate()
        {
            // Nothing on this page needs checking before it is saved.
            return true;
        }

        /// <summary>
        /// Returns true without saving when Init never created the view models, for example after
        /// an early return in Initialize. Returns false and writes nothing if either condition set
        /// or the interval is invalid. Otherwise it writes, in order, each changed gas line, the
        /// standby and room conditions, and then the interval.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (roomControl == null || roomControl.ViewModel == null ||
                standbyControl == null || standbyControl.ViewModel == null)
            {
                return true;
            }

            if (!(roomControl.ViewModel.IsValid && standbyControl.ViewModel.IsValid && _intervalValid))
            {
                return false;
            }

            if (_gas1Modified)
            {
                _cortex.SetLineGas(1, (int)cmbGas1.SelectedValue);
            }
            if (_gas2Modified)
            {
                _cortex.SetLineGas(2, (int)cmbGas2.SelectedValue);
            }
            if (_gas3Modified)
            {
                _cortex.SetLineGas(3, (int)cmbGas3.SelectedValue);
            }
            if (_gas4Modified)
            {
                _cortex.SetLineGas(4, (int)cmbGas4.SelectedValue);
            }
            if (StandbyConditionModified)
            {
                // Standby conditions also carry HeaterOff and PControlOff, which are the inverse
                // of the view model's enabled flags. The room conditions built below set neither.
                _cortex.SetStandbyConditions750(new Conditions750
                {
                    Temperature = (float)standbyControl.ViewModel.Temperature.DoubleValue,
                    Pressure = (float)standbyControl.ViewModel.Pressure.DoubleValue,
                    HeaterOff = !standbyControl.ViewModel.HeaterEnabled,
                    PControlOff = !standbyControl.ViewModel.PControlEnabled,
                    Flow2Enabled = standbyControl.ViewModel.Flow2Enabled.Enabled,
                    Flow2 = (float)standbyControl.ViewModel.Flow2.DoubleValue,
                    Flow3Enabled = standbyControl.ViewModel.Flow3Enabled.Enabled,
                    Flow3 = (float)standbyControl.ViewModel.Flow3.DoubleValue,
                    Flow4Enabled = standbyControl.ViewModel.Flow4Enabled.Enabled,
                    Flow4 = (float)standbyControl.ViewModel.Flow4.DoubleValue,
                });
            }
            if (RoomConditionModified)
            {
                _cortex.SetRoomConditions750(new Conditions750
                {
                    Temperature = (float)roomControl.ViewModel.Temperature.DoubleValue,
                    Pressure = (float)roomControl.ViewModel.Pressure.DoubleValue,
                    Flow2Enabled = roomControl.ViewModel.Flow2Enabled.Enabled,
                    Flow2 = (float)roomControl.ViewModel.Flow2.DoubleValue,
                    Flow3Enabled = roomControl.ViewModel.Flow3Enabled.Enabled,
                    Flow3 = (float)roomControl.ViewModel.Flow3.DoubleValue,
                    Flow4Enabled = roomControl.ViewModel.Flow4Enabled.Enabled,
                    Flow4 = (float)roomControl.ViewModel.Flow4.DoubleValue,
                });
            }
            float temp;
            // The interval is written only if it parses and differs from the cortex value. For
            // example, with a stored 1 and the text "1", nothing is sent even though the box was
            // edited.
            if (_intervalModified && float.TryParse(intervalTextBox.Text, out temp)
                && _cortex.SamplingInterval != temp)
            {
                _notificationService.LogDebugMessage("Options Changed: Set sampling rate to: " + temp.ToString(), false);
                _cortex.SamplingInterval = temp;
            }

            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// When called off the UI thread, it posts the update to the UI thread with BeginInvoke and
        /// returns at once. On the UI thread it also sets the panel's own Enabled before setting
        /// the child controls.
        /// </summary>
        private void SetEnabled()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    SetEnabled(_tgaInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle);
                }));
                return;
            }

            SetEnabled(this.Enabled = _tgaInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle);
        }

        /// <summary>
        /// The interval box and apply button are not changed here.
        /// </summary>
        private void SetEnabled(bool enabled)
        {
            cmbGas1.Enabled = enabled;
            cmbGas2.Enabled = enabled;
            cmbGas3.Enabled = enabled;
            cmbGas4.Enabled = enabled;
            elementHost1.Enabled = enabled;
            elementHost2.Enabled = enabled;
        }

        private void Cortex_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            SetEnabled();
        }

        private void AddGasEventHandlers()
        {
            cmbGas1.SelectedValueChanged += CmbGas_SelectedValueChanged;
            cmbGas2.SelectedValueChanged += CmbGas_SelectedValueChanged;
            cmbGas3.SelectedValueChanged += CmbGas_SelectedValueChanged;
            cmbGas4.SelectedValueChanged += CmbGas_SelectedValueChanged;
        }

        private void RemoveGasEventHandlers()
        {
            cmbGas1.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            cmbGas2.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            cmbGas3.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            cmbGas4.SelectedValueChanged -= CmbGas_SelectedValueChanged;
        }

        private void CmbGas_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == cmbGas1)
            {
                _gas1Modified = true;
                return;
            }
            if (comboBox == cmbGas2)
            {
                _gas2Modified = true;
                gasConfiguration[2] = _cortex.GasTypeRecords[(int)cmbGas2.SelectedValue];
            }
            else if (comboBox == cmbGas3)
            {
                _gas3Modified = true;
                gasConfiguration[3] = _cortex.GasTypeRecords[(int)cmbGas3.SelectedValue];
            }
            else if (comboBox == cmbGas4)
            {
                _gas4Modified = true;
                gasConfiguration[4] = _cortex.GasTypeRecords[(int)cmbGas4.SelectedValue];
            }

            standbyControl.UpdateGasConfiguration(gasConfiguration);
            roomControl.UpdateGasConfiguration(gasConfiguration);
        }

        private void interval_TextChanged(object sender, System.EventArgs e)
        {
            _intervalModified = true;

            // The accepted range is 0.1 to 1000, inclusive. For example, "2.5" clears the error,
            // while "0.05", "1500" or "abc" show the range message with those bounds and block
            // saving. Any text change, even one back to the original value, sets the modified
            // flag.
            if (float.TryParse(((TextBox)sender).Text, out float value)
                && value >= 0.1
                && value <= 1000)
            {
                _errorProvider.Clear();
                _intervalValid = true;
            }
            else
            {
                _errorProvider.SetError((TextBox)sender, string.Format(Resources.RangeError, (double)0.1, (double)1000));
                _intervalValid = false;
            }
        }

        #endregion

        #region IDisposable Implementations

        /// <summary>
        /// Detaches every handler this class added and disposes the view models that the condition
        /// controls received in Init. The cortex handler is removed only when the instrument was
        /// bound in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                intervalTextBox.TextChanged -= interval_TextChanged;
                if(roomControl.ViewModel != null)
                {
                    roomControl.ViewModel.Dispose();
                }
                if(standbyControl.ViewModel != null)
                {
                    standbyControl.ViewModel.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
                RemoveGasEventHandlers();
                if (_tgaInstrument != null) _tgaInstrument.Cortex.PropertyChanged -= new PropertyChangedEventHandler(Cortex_PropertyChanged);
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
