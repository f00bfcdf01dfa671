/*
 * Maintains the rows of real-time instrument signals shown in a grid, lets the user choose which
 * rows appear, keeps their values current and saves the chosen set for each user level and
 * instrument serial number. GetInstrumentList builds the allowed signal ids from the model and the
 * signals service. LoadUserSavedList then turns a saved id file, the model's customer order or,
 * failing both, the full list from AllProcess into the Signals collection. Three time rows with
 * negative ids sit alongside the instrument signals, and each real-time status event runs Populate
 * on a background task to rewrite row values in place. The select, show, clear, toggle and restore
 * commands edit check states and the row set, and OnShowSignals and Dispose write the row ids back
 * to the settings file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using Prism.Mvvm;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.Shared;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PrismUtility;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    /// <summary>
    /// Signals is the collection the view binds to; most methods replace it wholesale through its
    /// setter, while OnShowSignals removes rows from it in place and Populate only changes fields
    /// of existing rows.
    /// </summary>
    public class SignalViewModel : ViewModel<IMercuryInstrument>, ISignalViewModel
    {
        #region Fields

        /// <summary>
        /// Negative ids mark the time rows: Populate sends every EnumId below zero to its time
        /// switch, and LoadUserSavedList recognises these values in saved files, keeping them apart
        /// from instrument ids, which Populate reads at position EnumId - 1.
        /// </summary>
        private const int MethodTime = -1;
        private const int RemainingSegmentTime = -2;
        private const int RemainingTime = -3;

        /// <summary>
        /// Signal ids the model offers at the current user level that the signals service also
        /// knows for this instrument type. GetInstrumentList rebuilds it under the lock;
        /// OnSelectSignal and AllProcess use it as the full set and LoadUserSavedList as a filter.
        /// Its count plus the three time rows is the total in the grid label.
        /// </summary>
        protected readonly List<int> _instSignalList = new List<int> ();
        /// <summary>
        /// Rows whose check states OnRestoreSelections copies back. It stays null until
        /// LoadUserSavedList or AllProcess assigns it, and OnSelectSignal refills it only when it
        /// already exists.
        /// </summary>
        private ObservableCollection<ISignal> _lastUsedList;

        /// <summary>
        /// The same three time row instances are put at the top by OnSelectSignal and AllProcess,
        /// so check state set on them carries over between rebuilds. They start with min units,
        /// which Populate replaces with the time variable's display units.
        /// </summary>
        protected ObservableCollection<ISignal> _remainingTimeSignals = new ObservableCollection<ISignal>
                                                                             {
                                                                                 new Signal (Resources.MethodTime,
                                                                                             "0.0",
                                                                                             Resources.min,
                                                                                             true,
                                                                                             MethodTime,
                                                                                             "methodTime",
                                                                                             true),
                                                                                 new Signal (Resources.RemainingSegmentTime,
                                                                                             "0.0",
                                                                                             Resources.min,
                                                                                             true,
                                                                                             RemainingSegmentTime,
                                                                                             "RemainingSegmentTime",
                                                                                             true),
                                                                                 new Signal (Resources.RemainingTime,
                                                                                             "0.0",
                                                                                             Resources.min,
                                                                                             true,
                                                                                             RemainingTime,
                                                                                             "RemainingTime",
                                                                                             true)
                                                                             };

        private readonly IUnitsService _unitsService;
        /// <summary>
        /// Experiment time variable in seconds; its display id drives unit conversion and units
        /// text for the time rows in Populate, and its Units text labels time rows rebuilt from a
        /// saved file.
        /// </summary>
        private readonly IMercuryVariable _timeVariable;
        protected ISignalsService _signalsService;
        protected IApplicationService _applicationService;

        private IExecutionService _executionService;

        /// <summary>
        /// Guards _instSignalList and each replacement of Signals. Monitor locks are reentrant, so
        /// the Signals setter can take it again while OnSelectSignal or AllProcess already holds
        /// it.
        /// </summary>
        protected object _instrumentSignalsLock = new object ();
        protected ObservableCollection<ISignal> _signals = new ObservableCollection<ISignal> ();
        /// <summary>
        /// Formatting preferences handed to the signals formatter in Populate for rows that are not
        /// shown in G9 form.
        /// </summary>
        private IVariablePreferences Preferences { get; set; }

        #endregion

        #region Properties

        public ObservableCollection<ISignal> Signals
        {
            get
            {
                return _signals;
            }
            protected set
            {
                lock (_instrumentSignalsLock)
                {
                    // Replacement happens under the lock so it cannot interleave with
                    // GetInstrumentList or with the locked update loop in Populate.
                    RaisePropertyChanged (value, ref _signals, () => Signals);
                }
            }
        }

        /// <summary>
        /// Text above the grid in the form "&lt;Signals&gt; [n of m]"; each method that changes the
        /// rows or their check states rewrites it.
        /// </summary>
        public string GridLabel
        {
            get
            {
                return _gridLabel;
            }
            set
            {
                RaisePropertyChanged(value, ref _gridLabel, () => GridLabel);
            }
        }

        /// <summary>
        /// True while the user is choosing rows: OnSelectSignal turns it on and OnShowSignals turns
        /// it off.
        /// </summary>
        public bool DisplayCheckBoxColumn
        {
            get { return _displayCheckBoxColumn; }
            set
            {
                RaisePropertyChanged(value, ref _displayCheckBoxColumn, () => DisplayCheckBoxColumn);
            }
        }

        public bool DisplayInstrumentName
        {
            get { return _displayInstrumentName; }
            set
            {
                RaisePropertyChanged(value, ref _displayInstrumentName, () => DisplayInstrumentName);
            }
        }

        public ICommand SelectSignalCommand { get; private set; }
        public ICommand ShowAllCommand { get; private set; }

        public ICommand ShowSignalsCommand { get; private set; }

        public ICommand ClearAllCommand { get; private set; }

        public ICommand ToggleSelectionsCommand { get; private set; }

        public ICommand RestoreSelectionsCommand { get; private set; }
        private string _gridLabel;
        private bool _displayCheckBoxColumn;
        private bool _displayInstrumentName;

        #endregion

        #region Constructor

        /// <summary>
        /// Resolves services, subscribes to the events that rebuild or refresh the rows, and
        /// creates the commands. Signals stays empty until one of the handlers below calls
        /// GetInstrumentList.
        /// </summary>
        public SignalViewModel ()
        {
            _signalsService = Resolve<ISignalsService>();
            
            _applicationService = Resolve<IApplicationService>();
            // Instrument names are shown only for user levels at or below Applications, the same
            // levels that get G9 values in Populate.
            DisplayInstrumentName = _applicationService.UserLevel <= ApplicationUserLevel.Applications;


            _unitsService = Resolve<IUnitsService>();
            // Only the display id and units of this variable are read later, so the remaining
            // factory arguments are left empty or null.
            _timeVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler,
                                                           VariableConstants.ExperimentTimeSeconds,
                                                           string.Empty,
                                                           string.Empty,
                                                           null);
            // Real-time status events drive Populate; Dispose removes this subscription.
            Model.Cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;

            _applicationService.PropertyChanged += (sender, args) =>
                                                       {
                                                           // A change to ApplicationInitialized rebuilds the
                                                           // row set, whatever its new value.
                                                           if (args.PropertyName == PropertySupport.ExtractPropertyName (() => _applicationService.ApplicationInitialized))
                                                           {
                                                               GetInstrumentList();
                                                           }
                                                       };

            Model.Cortex.PropertyChanged += (sender, args) =>
                                                {
                                                    // A change to heat flow type, DTA enabled or
                                                    // sampling mode also rebuilds the rows, but unlike
                                                    // the handler above only once the application is
                                                    // initialized.
                                                    if (args.PropertyName == nameof(IMercurySupportsHeatFlowType.HeatFlowType)
                                                        || args.PropertyName == PropertySupport.ExtractPropertyName (() => Model.Cortex.IsDtaEnabled)
                                                        || args.PropertyName == nameof(CalroVex.InstrumentMercurySdt.Nodes.ISDTCortex.SamplingMode))
                                                    {
                                                        if(_applicationService.ApplicationInitialized)
                                                            GetInstrumentList();
                                                    }
                                                };

            // Only when Model.BlendingGdm exists is its IsOnline change wired to a rebuild.
            if (Model.BlendingGdm != null)
                Model.BlendingGdm.PropertyChanged += BlendingGdm_PropertyChanged;

            // Every command takes an object argument that its handler ignores.
            ShowAllCommand = new StrongDelegateCommand<object> (OnShowAll);
            SelectSignalCommand = new StrongDelegateCommand<object> (OnSelectSignal);
            ShowSignalsCommand = new StrongDelegateCommand<object> (OnShowSignals);
            ClearAllCommand = new StrongDelegateCommand<object> (OnClearAll);
            ToggleSelectionsCommand = new StrongDelegateCommand<object> (OnToggleSelections);
            RestoreSelectionsCommand = new StrongDelegateCommand<object> (OnRestoreSelections);
            _executionService = Resolve<IExecutionService>();
           
            // Read through MainApp.App viewed as IVariablesApp; Populate hands these preferences
            // to the formatter.
            Preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
        }

        private void BlendingGdm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any other property change on BlendingGdm leaves the rows alone.
            if (e.PropertyName == "IsOnline")
            {
                this.GetInstrumentList();
            }           
        }

        void CortexOnRealTimeSignalStatusChanged (object sender, EventArgs eventArgs)
        {
            if (sender is MercuryRealTimeSignalsStatus)
            {
                // Populate runs on a pool task, so the event source is not held up while each row
                // is converted and formatted.
                Task.Factory.StartNew(() => this.Populate(sender as MercuryRealTimeSignalsStatus));
            }
        }

        #endregion

        #region Event Handlers

        #region Button Commands

        void OnShowAll(object arg1)
        {
            // AllProcess is queued to the dispatcher rather than run inline, so Signals is
            // replaced after this call returns.
            Dispatcher.BeginInvoke (new MethodInvoker  (AllProcess));
        }

        /// <summary>
        /// Puts the grid into selection mode by listing every available row, the three shared time
        /// rows first, each new row unchecked, and then re-checking rows that are checked in the
        /// current Signals so the user sees the present choice.
        /// </summary>
        void OnSelectSignal (object arg1)
        {
            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal> ();
            tempSignals.AddRange (_remainingTimeSignals);
            Signal sig;
            MercuryInstrumentTypes type = Model.GetInstrumentType;
            lock (_instrumentSignalsLock)
            {
                foreach (int signalEnum in _instSignalList)
                {
                    if (_signalsService.ContainsKey (type, signalEnum))
                    {
                        IMercuryVariable mv = _signalsService.Find (type, signalEnum);
                        sig = new Signal (_signalsService.Find (type, signalEnum).Description,
                                          mv.ToString (),
                                          mv.Units,
                                          true,
                                          signalEnum,
                                          string.Format("{0} {1}", Model.GetSignalEnumToString(signalEnum), signalEnum),
                                          false);
                    }
                    else
                    {
                        // Ids unknown to the signals service get a placeholder row with "0.0", "?"
                        // units and their number as identifying text.
                        sig = new Signal (Model.GetSignalEnumToString(signalEnum),
                                          string.Format("0.0"),
                                          "?",
                                          true,
                                          signalEnum,
                                          signalEnum.ToString(CultureInfo.InvariantCulture),
                                          false);
                    }
                    tempSignals.Add (sig);
                    // Subscribing keeps GridLabel in step as the user ticks rows.
                    sig.PropertyChanged += OnSignalChanged;
                }

                // keep the signal checkboxes accurate
                foreach (ISignal signal in Signals)
                {
                    // Matching is by EnumId, so each row of the current Signals needs a
                    // counterpart in the full list.
                    tempSignals[tempSignals.IndexOf(tempSignals.FirstOrDefault (p => p.EnumId == signal.EnumId))].SelectedCheckBox = signal.SelectedCheckBox;
                }

                // The count comes from the outgoing Signals before the swap below: with 4 rows
                // shown, all checked, the label reads "[4 of 4]" until the first tick makes
                // OnSignalChanged recount against the full list.
                int numberOfSelectedSignals = Signals.Count (signal => signal.SelectedCheckBox);

                GridLabel = string.Format ("{0} [{1} of {2}]",
                    Resources.Signals, numberOfSelectedSignals, Signals.Count);
                Signals = tempSignals;
            }
            // The check box column becomes visible only after the full list is in place.
            DisplayCheckBoxColumn = true;

            //  remember what was selected so that the undo will work correctly
            if (_lastUsedList != null)
            {
                // New Signal copies are stored rather than the live rows, so later ticks do not
                // change the states OnRestoreSelections brings back.
                _lastUsedList.Clear ();
                foreach (ISignal signal in Signals)
                {
                    _lastUsedList.Add (new Signal (signal.Name, "0.000", "", signal.Visible, signal.EnumId, "", signal.SelectedCheckBox));
                }
            }

        }

        /// <summary>
        /// Leaves selection mode by removing every unchecked row, hiding the check box column and
        /// saving the ids of the rows that remain.
        /// </summary>
        void OnShowSignals (object arg1)
        {
            // Iterating over a copy lets rows be removed from Signals inside the loop without
            // breaking the enumerator.
            foreach (ISignal signal in new ObservableCollection<ISignal> (Signals))
            {
                if (signal.SelectedCheckBox == false)
                {
                    Signals.RemoveAt (Signals.IndexOf (signal));
                }
            }
            DisplayCheckBoxColumn = false;
            // Example: keeping 5 rows when 20 instrument ids are allowed gives "[5 of 23]",
            // because the three time rows count in the total.
            GridLabel = string.Format ("{0} [{1} of {2}]",
                                       Resources.Signals,
                                       Signals.Count,
                                       _instSignalList.Count + _remainingTimeSignals.Count);

            // Saving here means the next LoadUserSavedList for this user level and serial number
            // shows the same rows in the same order.
            SaveUserList ();
        }

        void OnClearAll (object arg1)
        {
            // Rows are only changed, never added or removed, so an index in the copy is also the
            // index in Signals.
            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal> (Signals);
            foreach (ISignal signal in tempSignals)
            {
                Signals[tempSignals.IndexOf (signal)].SelectedCheckBox = false;
            }
        }

        /// <summary>
        /// Flips every row's check state; for example 3 checked out of 10 becomes 7 checked, and
        /// OnSignalChanged relabels after each flip.
        /// </summary>
        void OnToggleSelections (object arg1)
        {
            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal> (Signals);

            foreach (ISignal signal in tempSignals)
            {
                Signals[tempSignals.IndexOf (signal)].SelectedCheckBox = !Signals[tempSignals.IndexOf (signal)].SelectedCheckBox;
            }
        }

        void OnRestoreSelections (object arg1)
        {
            foreach (ISignal signal in _lastUsedList)
            {
                // Rows are matched by EnumId, so _lastUsedList has to be set and each of its ids
                // must still be present in Signals.
                Signals[Signals.IndexOf(Signals.FirstOrDefault (p => p.EnumId == signal.EnumId))].SelectedCheckBox = signal.SelectedCheckBox;
            }
        }

        /// <summary>
        /// Recounts checked rows whenever one is ticked or unticked; other property changes on a
        /// row are ignored.
        /// </summary>
        private void OnSignalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "SelectedCheckBox")
            {
                int numberOfSelectedSignals = Signals.Count (signal => signal.SelectedCheckBox);

                // Total here is the current row count, which in selection mode is every available
                // row.
                GridLabel = string.Format ("{0} [{1} of {2}]",
                    Resources.Signals, numberOfSelectedSignals, Signals.Count);

            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Besides the base cleanup, stops real-time updates and writes the current row ids so the
        /// next load for this user level and instrument restores them.
        /// </summary>
        public override void Dispose ()
        {
            base.Dispose ();
            Model.Cortex.RealTimeSignalStatusChanged -= CortexOnRealTimeSignalStatusChanged;

            SaveUserList ();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills Value and Units of existing rows from one status snapshot without adding or
        /// removing rows. It walks a copy of Signals taken before the lock and writes through the
        /// same index into Signals, so it relies on the row order being unchanged in between.
        /// </summary>
        private void Populate (MercuryRealTimeSignalsStatus status)
        {
            int ndx;

            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal> (Signals);
            MercuryInstrumentTypes type = Model.GetInstrumentType;
            lock (_instrumentSignalsLock)
            {
                foreach (ISignal signal in tempSignals)
                {
                    ndx = tempSignals.IndexOf (signal);
                    // Negative ids are the time rows; all others are read from the status by
                    // position.
                    if (signal.EnumId < 0)
                    {
                        bool validSignal = false;
                        TimeSpan ts = TimeSpan.Zero;
                        // Each time case yields zero unless a procedure is running and a current
                        // test exists.
                        switch (signal.EnumId)
                        {
                            case MethodTime:
                                validSignal = true;
                                if (Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ProcedureStatusRunning)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else if (_executionService.CurrentTest == null)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else
                                {
                                    // Elapsed method time is local wall-clock time since the
                                    // procedure start: a start 90 seconds ago gives 90 seconds
                                    // before unit conversion.
                                    ts = DateTime.Now.Subtract(_executionService.CurrentTest.Procedure.StartTime);
                                }
                                break;
                            case RemainingSegmentTime:
                                validSignal = true;
                                if (Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ProcedureStatusRunning)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else if (_executionService.CurrentTest == null)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else
                                {
                                    // Without a current segment, the first segment's remaining
                                    // time is shown.
                                    ts = (_executionService.CurrentSegment != null ? 
                                            _executionService.CurrentSegment.RemainingTime : 
                                            _executionService.CurrentTest.Procedure.Segments[0].RemainingTime);
                                }
                                break;
                            case RemainingTime:
                                validSignal = true;
                                if (Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ProcedureStatusRunning)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else if (_executionService.CurrentTest == null)
                                {
                                    ts = TimeSpan.Zero;
                                }
                                else
                                {
                                    ts = _executionService.CurrentTest.Procedure.RemainingTime;
                                }
                                break;
                            // Any other negative id shows "??" and keeps its units; validSignal
                            // stays false so the conversion below is skipped.
                            default:
                                Signals[ndx].Value = "??";
                                break;
                        }
                        if (validSignal)
                        {
                            // TimeSpan.MaxValue shows as the not-available text; any other span
                            // goes through the time variable's display conversion as total
                            // seconds, so 90 seconds shown in minutes would read 1.5.
                            Signals[ndx].Value = (ts == TimeSpan.MaxValue) ? Resources.NA : _unitsService.ConvertToDisplay(_timeVariable.VariableDisplay.Id, ts.TotalSeconds, false, 0);
                            Signals[ndx].Units = _unitsService.GetDisplayUnits(_timeVariable.VariableDisplay.Id);
                        }
                    }
                    else
                    {
                        // Ids the signals service does not know keep their previous value, apart
                        // from the weight prefix below.
                        if (_signalsService.ContainsKey (type, signal.EnumId))
                        {
                            IMercuryVariable mv = _signalsService.Find (type, signal.EnumId);
                            // Ids are one-based positions in SignalList: id 5 reads SignalList[4],
                            // and when the list holds only 4 entries the row shows "?".
                            if (signal.EnumId <= status.SignalList.Count)
                            {
                                // Applications/Representative Use prefers the significant figures format rather than the SwitchText format
                                if (_applicationService.UserLevel <= ApplicationUserLevel.Applications && (mv.VariableDisplay == null || !mv.VariableDisplay.IsSwitchText))
                                {
                                    // G9 gives up to nine significant digits of the raw value, so
                                    // 12.3456789012 shows as 12.3456789, paired with the
                                    // variable's base units.
                                    Signals[ndx].Value =
                                        status.SignalList[signal.EnumId - 1].ToString ("G9");
                                    Signals[ndx].Units = mv.BaseUnits;
                                }
                                else
                                {
                                    double value = status.SignalList[signal.EnumId - 1];
                                    // The raw value passes through the converter's FromDisplay
                                    // before it is formatted with the user's preferences, and the
                                    // row takes Units rather than BaseUnits.
                                    _signalsService.Converter.FromDisplay(mv, ref value);
                                    Signals[ndx].Value = _signalsService.Formatter.Format(Preferences, mv, value);
                                    Signals[ndx].Units = mv.Units;
                                }
                            }
                            else
                            {
                                // Only Value changes here; Units keep their previous text.
                                Signals[ndx].Value = "?";
                            }
                        }
                        // if this value is the sample weight, and is not balanced, put a '#' in front
                        if (signal.EnumId == Model.GetWeightEnum() && Model.Transducer != null 
                            && Model.Transducer.BalanceState != BalanceStates.Balanced)
                        {
                            // Example: a weight of "12.5" while the transducer is not balanced
                            // shows as "#12.5"; the prefix is added on each update, after the
                            // value has been rewritten.
                            Signals[ndx].Value = string.Format ("#{0}", Signals[ndx].Value);
                        }
                    }
                }
            }
        }

        #endregion
        
        #endregion

        #region Protected Methods

        /// <summary>
        /// Rebuilds the allowed id list from the model for the current user level, keeping only ids
        /// the signals service knows for this instrument type, then reloads rows from the saved
        /// list. LoadUserSavedList runs after the lock is released.
        /// </summary>
        protected virtual void GetInstrumentList ()
        {
            lock (_instrumentSignalsLock)
            {
                // Cleared first so ids that are no longer offered after a setting change drop out.
                _instSignalList.Clear ();

                foreach (int signal in Model.GetRealTimeSignalList(_applicationService.UserLevel))
                {
                    if (_signalsService.ContainsKey (Model.GetInstrumentType, signal))
                    {
                        _instSignalList.Add (signal);
                    }
                }
            }
            LoadUserSavedList ();
        }

        /// <summary>
        /// Chooses the row set in this order: the saved settings file, else the model's customer
        /// order, else all rows through OnShowAll. Ids that are neither in _instSignalList nor one
        /// of the three time ids are dropped, and every row built here starts checked.
        /// </summary>
        protected void LoadUserSavedList ()
        {
            int countOfSelected;
            string instrumentSerialNumber = Model.SerialNumber;
            MercuryInstrumentTypes type = Model.GetInstrumentType;

            char[] invalidChars = Path.GetInvalidFileNameChars ();
            // Characters not allowed in file names are stripped from the serial number, so "AB/12"
            // becomes "AB12".
            instrumentSerialNumber = new string (instrumentSerialNumber.Where (x => !invalidChars.Contains (x)).ToArray ());

            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal> ();

            // This interim label uses the outgoing row count; the end of this method replaces it,
            // or AllProcess does when falling back.
            GridLabel = string.Format ("{0} [{1} of {2}]",
                                       Resources.Signals,
                                       Signals.Count,
                                       _instSignalList.Count + _remainingTimeSignals.Count);


            // The settings path is joined directly, so it needs a trailing separator; with user
            // level Applications and serial AB12 the name ends in "Applications
            // AB12_RealTimeSignal.setting", one file per level and instrument.
            string pFilename = string.Format ("{0}{1} {2}_RealTimeSignal.setting", _applicationService.UserSettingsPath, _applicationService.UserLevel, instrumentSerialNumber);
            List<int> pArray = new List<int> ();
            if (!File.Exists (pFilename))
            {
                pArray = Model.GetCustomerSignalOrder ();
                if (pArray.Count == 0)
                {
                    // OnShowAll only queues AllProcess, so returning here leaves Signals,
                    // GridLabel and _lastUsedList for AllProcess to set later.
                    OnShowAll (null);
                    return;
                }
            }
            else
            {
                using (FileStream pF = new FileStream (pFilename, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader reader = new BinaryReader (pF);

                    // Layout matches SaveUserList: one Int32 count followed by that many Int32
                    // ids; a file shorter than its count makes ReadInt32 throw.
                    int count = reader.ReadInt32 ();
                    for (int i = 0; i < count; i++)
                    {
                        pArray.Add (reader.ReadInt32 ());
                    }
                    reader.Close ();
                    pF.Close ();
                }
            }
            // Rows keep the order of the ids in the file or customer list, not the order of
            // _instSignalList.
            foreach (int enumValue in pArray)
            {
                if (_instSignalList.Contains (enumValue))
                {
                    if (_signalsService.ContainsKey (type, enumValue))
                    {
                        IMercuryVariable mv = _signalsService.Find (type, enumValue);
                        double dNum = 0.0;
                        _signalsService.Converter.ToDisplay(mv, ref dNum);
                        Signal item = new Signal (mv.Description,
                                                  mv.ToString (),
                                                  mv.Units,
                                                  true,
                                                  enumValue,
                                                  string.Format("{0} {1}", Model.GetSignalEnumToString(enumValue), enumValue),
                                                  true);
                        tempSignals.Add (item);
                        item.PropertyChanged += OnSignalChanged;
                    }
                    else
                    {
                        Signal item = new Signal (
                                                    Model.GetSignalEnumToString(enumValue),
                                                    string.Format ("0.0"),
                                                    "?",
                                                    true,
                                                    enumValue,
                                                    enumValue.ToString (CultureInfo.InvariantCulture),
                                                    true);
                        tempSignals.Add (item);
                        item.PropertyChanged += OnSignalChanged;
                    }
                }
                else
                {
                    // Time ids get new rows using the time variable's units, not the shared
                    // _remainingTimeSignals instances; negative ids other than these three are
                    // skipped.
                    switch (enumValue)
                    {
                        case MethodTime:
                            {
                                Signal item = new Signal (Resources.MethodTime,
                                                          "0.0",
                                                          _timeVariable.Units,
                                                          true,
                                                          MethodTime,
                                                          "methodTime",
                                                          true);
                                tempSignals.Add (item);
                                item.PropertyChanged += OnSignalChanged;
                                break;
                            }
                        case RemainingSegmentTime:
                            {
                                Signal item = new Signal (Resources.RemainingSegmentTime,
                                                          "0.0",
                                                          _timeVariable.Units,
                                                          true,
                                                          RemainingSegmentTime,
                                                          "RemainingSegmentTime",
                                                          true);
                                tempSignals.Add (item);
                                item.PropertyChanged += OnSignalChanged;
                                break;
                            }
                        case RemainingTime:
                            {
                                Signal item = new Signal (Resources.RemainingTime,
                                                          "0.0",
                                                          _timeVariable.Units,
                                                          true,
                                                          RemainingTime,
                                                          "RemainingTime",
                                                          true);
                                tempSignals.Add (item);
                                item.PropertyChanged += OnSignalChanged;
                                break;
                            }
                    }
                }
            }
            // The setter takes the lock, so the swap is serialised with Populate and the rebuild
            // paths.
            Signals = tempSignals;

            // This snapshot holds the live row objects, unlike the copies OnSelectSignal stores.
            _lastUsedList = new ObservableCollection<ISignal> (Signals);

            countOfSelected = Signals.Count (signal => signal.SelectedCheckBox);

            // Example: 6 checked rows with 20 allowed ids gives "[6 of 23]".
            GridLabel = string.Format ("{0} [{1} of {2}]",
                Resources.Signals, countOfSelected, _instSignalList.Count + _remainingTimeSignals.Count);
        }

        /// <summary>
        /// Writes the ids of the current rows, in row order, to the same per-level, per-serial file
        /// LoadUserSavedList reads, creating the folder when needed. Only ids are stored, not check
        /// states, and File.Create overwrites any earlier file.
        /// </summary>
        private void SaveUserList ()
        {
            string instrumentSerialNumber = Model.SerialNumber;

            char[] invalidChars = Path.GetInvalidFileNameChars ();
            instrumentSerialNumber = new string (instrumentSerialNumber.Where (x => !invalidChars.Contains (x)).ToArray ());

            string pFilename = string.Format("{0}{1} {2}_RealTimeSignal.setting", _applicationService.UserSettingsPath, _applicationService.UserLevel, instrumentSerialNumber);
            string dir = Path.GetDirectoryName (pFilename);

            // Create directory if it does not exist.
            if (dir != null && !Directory.Exists (dir))
                Directory.CreateDirectory (dir);
            using (FileStream pF = File.Create (pFilename))
            {
                BinaryWriter writer = new BinaryWriter (pF);
                // Example: rows with ids -1, 3 and 7 write the count 3 followed by -1, 3 and 7,
                // four Int32 values or 16 bytes.
                writer.Write (Signals.Count);
                foreach (ISignal pi in Signals)
                {
                    writer.Write (pi.EnumId);
                }

                writer.Close ();
                pF.Close ();
            }
        }
        #endregion
        /// <summary>
        /// Shows every available row, each new row checked: the three shared time rows first, then
        /// each id of _instSignalList in list order. It runs on the dispatcher thread, queued by
        /// OnShowAll.
        /// </summary>
        private void AllProcess()
        {
            MercuryInstrumentTypes pType = Model.GetInstrumentType;
            ObservableCollection<ISignal> tempSignals = new ObservableCollection<ISignal>();

            tempSignals.AddRange(_remainingTimeSignals);

            lock (_instrumentSignalsLock)
            {
                foreach (int signalEnum in _instSignalList)
                {
                    if (_signalsService.ContainsKey(pType, signalEnum))
                    {
                        IMercuryVariable mv = _signalsService.Find(pType, signalEnum);
                        // A lookup or conversion that throws drops only that row, and the loop
                        // carries on with the next id.
                        try
                        {
                            double dNum = 0.0;
                            _signalsService.Converter.ToDisplay(_signalsService.Find(pType, signalEnum), ref dNum);
                            Signal item = new Signal(_signalsService.Find(pType, signalEnum).Description,
                                                     mv.ToString(),
                                                     _signalsService.Find(pType, signalEnum).Units,
                                                     true,
                                                     signalEnum,
                                                     string.Format("{0} {1}", Model.GetSignalEnumToString(signalEnum), signalEnum),
                                                     true);
                            tempSignals.Add(item);
                            item.PropertyChanged += OnSignalChanged;
                        }
                        catch (Exception)
                        { }
                    }
                    else
                    {
                        // Ids unknown to the signals service get the same "0.0" and "?"
                        // placeholder row as in OnSelectSignal, but checked.
                        Signal item = new Signal(
                                                    Model.GetSignalEnumToString(signalEnum),
                                                    string.Format("0.0"),
                                                    "?",
                                                    true,
                                                    signalEnum,
                                                    signalEnum.ToString(CultureInfo.InvariantCulture),
                                                    true);
                        tempSignals.Add(item);
                        item.PropertyChanged += OnSignalChanged;
                    }
                }
                // Assigned inside the lock, which the setter takes again without blocking.
                Signals = tempSignals;
            }

            //  remember what was selected so that the undo will work correctly
            _lastUsedList = new ObservableCollection<ISignal> (Signals);
            // The first number is the row count rather than the checked count, so 20 ids listed
            // gives "[23 of 23]".
            GridLabel = string.Format("{0} [{1} of {2}]",
                                         Resources.Signals,
                                         Signals.Count,
                                         _instSignalList.Count + _remainingTimeSignals.Count);
        }
    }
}
