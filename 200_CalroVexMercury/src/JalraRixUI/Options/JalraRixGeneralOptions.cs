/*
 * An options panel for the instrument: it edits the gas on each of three lines, a sampling
 * interval and two condition controls (standby and room), and writes the changes to the cortex
 * node. Initialize reads the current values from the cortex into the controls. Change handlers
 * then set per-field modified flags and validity state. SaveDataChanges checks those flags and
 * sends only what changed. Initialize detaches the handlers while it fills the controls and
 * attaches them again at the end, so its own updates don't count as user edits. The panel is
 * enabled only while the cortex run status is Idle, and it re-checks this on every cortex
 * PropertyChanged.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentJalraRix;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosJalraRix;
using CalroVex.AppCommonContainer;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercury;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TGACortexNode = CalroVex.InstrumentRuboTGA.Nodes.TGACortexNode;
using GartanorConditions75Control = CalroVex.Mercury.RuboTGAUI.Options.RuboConditions.RuboConditions75Control;

namespace CalroVex.Mercury.JalraRixUI.Options
{
    public sealed partial class JalraRixGeneralOptions : Panel, IOptionsPanel, IMercuryOptionsPanel
    {
        public string PanelName { get { return "OptionsGlobal"; } }

        /// <summary>
        /// The standby control sits in elementHost1 and the room control in elementHost2. Each
        /// one's ViewModel stays null until Initialize calls Init on it, and SaveDataChanges and
        /// Dispose both check for that.
        /// </summary>
        private GartanorConditions75Control standbyCondition;
        private GartanorConditions75Control roomCondition;

        [Localizable(false)]
        private readonly JalraRixInstrument _tgaInstrument;

        /// <summary>
        /// Taken from the instrument and used here only to log a change to the sampling interval.
        /// </summary>
        private INotificationService _notificationService;
        private readonly TriosJalraRixInstrument _instrument;
        /// <summary>
        /// The same node as _tgaInstrument.Cortex, cast so that gas lines, conditions and the
        /// interval can be read and written.
        /// </summary>
        private TGACortexNode _cortex;
        /// <summary>
        /// Only the change handlers write these flags, and they only set them to true. Once a flag
        /// is set, a later Initialize keeps the user's combo selections instead of reloading them
        /// from the cortex.
        /// </summary>
        private bool _gas1Modified;
        private bool _gas2Modified;
        private bool _gas3Modified;
        private bool _intervalModified;
        private Dictionary<int, string> _gasLineDictionary = new Dictionary<int, string>() { { 0, "Unknown" },
                                                                                              { 1, "Line 1" },
                                                                                              { 2, "Line 2" },
                                                                                              { 3, "Line 3" } };
        /// <summary>
        /// Starts true so an interval that was never edited does not block saving;
        /// interval_TextChanged updates it on every edit.
        /// </summary>
        private bool _intervalValid = true;
        private ErrorProvider _errorProvider = new ErrorProvider() { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        /// <summary>
        /// Hosts the standby and room condition controls in the two element hosts. The instrument
        /// fields stay null when the instrument is not a TriosJalraRixInstrument or has no
        /// JalraRixInstrument behind it, and the methods below then fail on first use.
        /// </summary>
        public JalraRixGeneralOptions(IInstrument instrument)
        {
            // Must run first, because the element hosts it creates receive the condition controls
            // just below.
            InitializeComponent();

            roomCondition = new GartanorConditions75Control();
            standbyCondition = new GartanorConditions75Control();
            elementHost1.Child = standbyCondition;
            elementHost2.Child = roomCondition;

            // Keeps the panel a child control rather than a top-level window, so it can be docked
            // inside a parent.
            SetTopLevel(false);
            SetStyle(ControlStyles.DoubleBuffer, true); //make sure its ok to always be double buffering
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Dock = DockStyle.Fill;
            Visible = true;

            // On an early return _tgaInstrument and _cortex stay null and no PropertyChanged
            // subscription is made.
            _instrument = instrument as TriosJalraRixInstrument;
            if (_instrument == null)
                return;

            _notificationService = _instrument.TheNotificationService;

            _tgaInstrument = (_instrument as AppCommonInstrument).TheMercuryInstrument as JalraRixInstrument;

            if(_tgaInstrument == null)
                return;

            _cortex = _tgaInstrument.Cortex as TGACortexNode;
            // Dispose removes this subscription, so the panel stops reacting to cortex changes
            // once it is disposed.
            _tgaInstrument.Cortex.PropertyChanged += Cortex_PropertyChanged;            
        }

        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the cortex triggers the run-status check, not only a change
            // to the status itself.
            SetEnabled();
        }

        private void SetEnabled()
        {
            // The cortex may raise PropertyChanged off the UI thread, so the Enabled update is
            // posted to the control's thread with BeginInvoke and runs later, not in this call.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate ()
                {
                    Enabled = _tgaInstrument.Cortex.ProcedureRunStatus == Thermal.Mercury.InstrumentSupport.MercuryProcedureRunStatus.Idle;
                });
            }
            else
            {
                Enabled = _tgaInstrument.Cortex.ProcedureRunStatus ==
                          Thermal.Mercury.InstrumentSupport.MercuryProcedureRunStatus.Idle;
            }
        }


        #region IOptionsPanel Members

        /// <summary>
        /// Always succeeds; the real checks (combo selections, view model validity, interval range)
        /// happen in SaveDataChanges.
        /// </summary>
        public bool Validate()
        {
            // Nothing on this page needs checking before it is saved.
            return true;
        }

        /// <summary>
        /// Saves a temporary copy of the data from windows forms (preserved in a business object) into the actual instrument
        /// note: no file I/O here, but can be used with IsConnected to disabled specific controls
        /// or remove themepage entirely if that information is not related to the specific instrument.
        /// this is only stored temporarily, writing to disk is done as "one atomic" operation so if the user decides to abort the
        /// changes, the values we not permanently saved
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded"></param>
        /// <returns></returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // View model is null until panel UI is first shown
            if (standbyCondition == null 
                || roomCondition == null 
                || standbyCondition.ViewModel == null 
                || roomCondition.ViewModel == null)
                return true;

            // Nothing edited since the panel was filled: report success without sending anything
            // to the cortex.
            if (!_gas1Modified
                && !_gas2Modified
                && !_gas3Modified
                && !standbyCondition.ViewModel.IsModified
                && !roomCondition.ViewModel.IsModified 
                && !_intervalModified)
                return true;
            
            // Every combo needs a selection, and both condition models and the interval must be
            // valid. If not, the method returns false and nothing is written. For example, a combo
            // left at index -1 by Initialize has a null SelectedValue and blocks the save until a
            // gas is chosen.
            if ((cmbGas1.SelectedValue != null 
                && cmbGas2.SelectedValue != null 
                && cmbGas3.SelectedValue != null
                && standbyCondition.ViewModel.IsValid 
                && roomCondition.ViewModel.IsValid && _intervalValid) )
            {
                // Only the lines the user changed are sent. SelectedValue is the Key of the chosen
                // SupportedGases entry, because ValueMember is "Key".
                if (_gas1Modified)
                    _cortex.SetLineGas(1, (int)cmbGas1.SelectedValue);
                if (_gas2Modified)
                    _cortex.SetLineGas(2, (int)cmbGas2.SelectedValue);
                if (_gas3Modified)
                    _cortex.SetLineGas(3, (int)cmbGas3.SelectedValue);


                // One call carries both standby and room values, so an edit to either control
                // resends both. The Enabled flags are inverted into the Off fields, and doubles
                // are narrowed to float.
                if (standbyCondition.ViewModel.IsModified
                    || roomCondition.ViewModel.IsModified)
                {
                    _cortex.SetStandbyConditions(new StandbyConditions()
                    {
                        GasLine = standbyCondition.ViewModel.GasLine,
                        Flow = (float) standbyCondition.ViewModel.Flow.DoubleValue,
                        Temperature = (float) standbyCondition.ViewModel.Temperature.DoubleValue,
                        Pressure = (float) standbyCondition.ViewModel.Pressure.DoubleValue,
                        HeaterOff = !standbyCondition.ViewModel.HeaterEnabled,
                        PControlOff = !standbyCondition.ViewModel.PControlEnabled,
                        FlowOff = !standbyCondition.ViewModel.FlowEnabled,

                        RoomGasLine = roomCondition.ViewModel.GasLine,
                        RoomFlow = (float) roomCondition.ViewModel.Flow.DoubleValue,
                        RoomTemperature = (float) roomCondition.ViewModel.Temperature.DoubleValue,
                        RoomPressure = (float) roomCondition.ViewModel.Pressure.DoubleValue
                    });
                }

                float value;
                // Parsed with the current culture, the same culture Initialize formats with. The
                // value is written only when it differs. For example, text "2.5" with
                // SamplingInterval already 2.5 sends nothing.
                if (_intervalModified && float.TryParse(intervalTextBox.Text, out value) && _cortex.SamplingInterval != value)
                {
                    // Update the synthetic record rate
                    _notificationService.LogDebugMessage("Options Changed: Set sampling rate to: "+value, false);
                    _cortex.SamplingInterval = value;
                }
                // Returns true even when the interval was not written, either because the parse
                // failed or because the value was unchanged.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Provides the code to get data from the instrument and format the UI for the specific page
        ///   Notified by OnExecuting (always)
        /// </summary>
        /// <param name="parent"></param>
        public void Initialize(Form parent)
        {
            // Re-syncs Enabled every time the page is prepared, since run status may have changed
            // while it was hidden.
            SetEnabled();

            // Stops the programmatic DataSource and SelectedIndex changes below from setting the
            // modified flags. It also prevents duplicate subscriptions when Initialize runs again.
            RemoveEventHandler();

            // Any gasses still available in dictionaries
            Dictionary<int, GartanorGasTypeRecord> availGases = new Dictionary<int, GartanorGasTypeRecord>();
            // Add based on lines 1-3
            try
            {
                availGases[3] = _cortex.GasTypeRecords[_cortex.GasLineDictionary[3]];
                availGases[2] = _cortex.GasTypeRecords[_cortex.GasLineDictionary[2]];
                availGases[1] = _cortex.GasTypeRecords[_cortex.GasLineDictionary[1]];
            }
            catch
            {
                // Invalid gas line key encountered while populating available gas dictionary
            }

            // Only initialize once until a data change has been applied
            if (standbyCondition.ViewModel == null)
                standbyCondition.Init(_cortex.StandbyConditions, false, availGases);
            // Both controls are built from the same StandbyConditions. The second argument, true
            // here, is the only thing that sets the room control apart from the standby control.
            if (roomCondition.ViewModel == null)
                roomCondition.Init(_cortex.StandbyConditions, true, availGases);

            // If the user has unsaved gas or condition edits, the combos are not reloaded, so
            // those edits survive reopening the page. The interval flag is not part of this check,
            // so the interval text is always reloaded from the cortex below.
            if (!_gas1Modified 
                && !_gas2Modified 
                && !_gas3Modified 
                && !roomCondition.ViewModel.IsModified 
                && !standbyCondition.ViewModel.IsModified) 
            {
                // Without gas records only the interval is shown and the combos stay unbound. The
                // handlers must still be reattached before returning.
                if (_cortex.GasTypeRecords == null)
                {
                    intervalTextBox.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);
                    AddEventHandler();
                    return;
                }

                // A BindingSource over the dictionary, with DisplayMember Value and ValueMember
                // Key, shows gas names and yields the int key as SelectedValue. Tag holds the line
                // number.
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

                var availableLine1Gases = _cortex.SupportedGases(1);
                var availableLine2Gases = _cortex.SupportedGases(2);
                var availableLine3Gases = _cortex.SupportedGases(3);


                // When the line's current gas is supported, it is selected by its display name.
                // FindStringExact returns the first match, so if two gases share a name, the first
                // one wins.
                if (availableLine1Gases.ContainsKey(_cortex.GasLineDictionary[1]))
                {
                    cmbGas1.SelectedIndex = cmbGas1.FindStringExact(availableLine1Gases[_cortex.GasLineDictionary[1]]);
                }
                else
                {
                    cmbGas1.SelectedIndex = -1;
                    // An unsupported current gas leaves the combo empty and tells the user which
                    // line is affected. The empty combo then makes SaveDataChanges return false.
                    MainAppNotify.NotifyDialog(NotificationLevel.Medium, 2050, Resources.InvalidGasSelection + "line 1", null);
                }
                if (availableLine2Gases.ContainsKey(_cortex.GasLineDictionary[2]))
                {
                    cmbGas2.SelectedIndex = cmbGas2.FindStringExact(availableLine2Gases[_cortex.GasLineDictionary[2]]);
                }
                else
                {
                    cmbGas2.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(NotificationLevel.Medium, 2050, Resources.InvalidGasSelection + "line 2", null);
                }
                if (availableLine3Gases.ContainsKey(_cortex.GasLineDictionary[3]))
                {
                    cmbGas3.SelectedIndex = cmbGas3.FindStringExact(availableLine3Gases[_cortex.GasLineDictionary[3]]);
                }
                else
                {
                    cmbGas3.SelectedIndex = -1;
                    MainAppNotify.NotifyDialog(NotificationLevel.Medium, 2050, Resources.InvalidGasSelection + "line 3", null);
                }
            }

            // The sampling rate selected for synthetic records
            intervalTextBox.Text = _cortex.SamplingInterval.ToString(CultureInfo.CurrentCulture);

            // Handlers are reattached only here and in the GasTypeRecords == null branch, so every
            // path out of Initialize restores them.
            AddEventHandler();

        }

        #endregion

        private void AddEventHandler()
        {
            cmbGas1.SelectedValueChanged += CmbGas_SelectedValueChanged;
            cmbGas2.SelectedValueChanged += CmbGas_SelectedValueChanged;
            cmbGas3.SelectedValueChanged += CmbGas_SelectedValueChanged;
            intervalTextBox.TextChanged += interval_TextChanged;
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect, so this is safe to call before
        /// the first AddEventHandler.
        /// </summary>
        private void RemoveEventHandler()
        {
            cmbGas1.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            cmbGas2.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            cmbGas3.SelectedValueChanged -= CmbGas_SelectedValueChanged;
            intervalTextBox.TextChanged -= interval_TextChanged;
        }

        /// <summary>
        /// Any text change sets the flag, even if the user types the original value back in.
        /// </summary>
        private void interval_TextChanged(object sender, EventArgs e)
        {
            _intervalModified = true;
            float value;
            // The parsed value must be between 0.1 and 1000, inclusive. The float is promoted to
            // double for the comparison, so "0.1" parses to about 0.10000000149 and passes, while
            // "0.05" fails.
            if (float.TryParse(((TextBox)sender).Text, out value) && value >= 0.1 && value <= 1000)
            {
                // Clear removes every error on this provider; the interval text box is the only
                // control that uses it.
                _errorProvider.Clear();
                _intervalValid = true;
            }
            else
            {
                _errorProvider.SetError(((TextBox)sender), string.Format(Resources.RangeError, 0.1, 1000));
                _intervalValid = false;
            }

        }

        /// <summary>
        /// Marks the combo that changed. It then rebuilds the gas set from the current selections
        /// of all three combos and pushes it to both condition controls.
        /// </summary>
        private void CmbGas_SelectedValueChanged(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo == cmbGas1)
                _gas1Modified = true;
            else if (combo == cmbGas2)
                _gas2Modified = true;
            else if (combo == cmbGas3)
                _gas3Modified = true;

            var availableGases = new Dictionary<int, GartanorGasTypeRecord>();

            // A combo with no selection gives -1, and that line is mapped to the record with Id 0.
            // Find returns null when no record has the requested Id.
            int gasNumber = cmbGas1.SelectedValue as int? ?? -1;
            availableGases[1] = gasNumber == -1
                ? _cortex.GasTypeRecords.Find(r => r.Id == 0)
                : _cortex.GasTypeRecords.Find(r => r.Id == gasNumber);

            gasNumber = cmbGas2.SelectedValue as int? ?? -1;
            availableGases[2] = gasNumber == -1
                ? _cortex.GasTypeRecords.Find(r => r.Id == 0)
                : _cortex.GasTypeRecords.Find(r => r.Id == gasNumber);

            gasNumber = cmbGas3.SelectedValue as int? ?? -1;
            availableGases[3] = gasNumber == -1
                ? _cortex.GasTypeRecords.Find(r => r.Id == 0)
                : _cortex.GasTypeRecords.Find(r => r.Id == gasNumber);

            // Both controls receive the same dictionary, so their gas line choices track the
            // combos immediately, before anything is saved.
            standbyCondition.UpdateGasConfiguration(availableGases);
            roomCondition.UpdateGasConfiguration(availableGases);
        }
    }
}
