using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// Wrapper class for getting signals from Instrument.RealTimeScalars.Scalars
    /// </summary>
    public class RealTimeScalarSignals : INotifyPropertyChanged, ISignalViewModel, IRealTimeScalars, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Set by scalar visibility events, preference changes and ForceDataUpdate; the next idle
        /// tick then rebuilds Signals, and the Signals setter clears it again.
        /// </summary>
        private bool _forceUpdateList;
        private bool _displayCheckBoxColumn;
        private string _gridLabel;
        private bool _displayInstrumentName;
        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// General constructor with instrument.
        /// </summary>
        public RealTimeScalarSignals(IRealTimeProvider instrument)
        {
            Instrument = instrument;
            ScalarIds = new List<Guid>();

            SignalViewHelper = new SignalViewHelper(this);

            // Signals is built before the event subscriptions, so this first list is empty unless
            // the instrument is already online; the idle tick rebuilds it once _forceUpdateList is
            // set.
            Signals = GetRealTimeScalarList(true);

            // Each link can be null, so the handler is attached only when the whole chain exists;
            // Dispose repeats the same check before detaching.
            if (Instrument != null && Instrument.RealTimeScalars != null && Instrument.RealTimeScalars.Scalars != null)
            {
                Instrument.RealTimeScalars.Scalars.Events.OnChanged += ScalarsChanged;
            }

            // VariablesHandler throws through CheckParameter when the app or handler is missing,
            // so construction fails rather than running without preference events.
            IVariablesHandler variablesHandler = VariablesHandler;
            IVariablePreferences preferences = variablesHandler.VariablePreferences;
            preferences.PreferenceChanged += preferences_PreferenceChanged;

            ShowAllCommand = new SimpleCommand(OnShowAll);
            SelectSignalCommand = new SimpleCommand(OnSelectSignal);
            ShowSignalsCommand = new SimpleCommand(OnShowSignals);
            ClearAllCommand = new SimpleCommand(OnClearAll);
            ToggleSelectionsCommand = new SimpleCommand(OnToggleSelections);
            RestoreSelectionsCommand = new SimpleCommand(OnRestoreSelections);

            // Add to idle scheduler for changes in visible variables
            App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 1), OnIdleTick);
        }
        #endregion Constructor

        #region App/Handler/Preferences Helpers

        /// <summary>
        /// App must implement IVariablesApp; the getter fails through CheckParameter instead of
        /// returning null.
        /// </summary>
        public static IVariablesApp VariablesApp
        {
            get
            {
                IVariablesApp app = App as IVariablesApp;
                CheckParameter.ForAsFailure(app, "variablesApp");

                return app;
            }
        }

        public static IVariablesHandler VariablesHandler
        {
            get
            {
                IVariablesHandler variablesHandler = VariablesApp.VariablesHandler;
                CheckParameter.ForNull(variablesHandler);

                return variablesHandler;
            }
        }

        public static IVariablePreferences VariablePreferences
        {
            get
            {
                IVariablePreferences preferences = VariablesHandler.VariablePreferences;
                
                CheckParameter.ForNull(preferences);

                return preferences;
            }
        }
        #endregion App/Handler/Preferences Helpers

        #region Public Methods
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise a PropertyChanged event on this class
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property that has changed; defaults to the calling property's name; optional
        /// </param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void ForceDataUpdate()
        {
            _forceUpdateList = true;
        }
        /// <summary>
        /// visibleOnly is not used; both overloads only flag a full rebuild on the next idle tick.
        /// </summary>
        public void ForceDataUpdate(bool visibleOnly)
        {
            _forceUpdateList = true;
        }

        public void UpdateIfRequired()
        {
            // nothing to do
        }

        /// <summary>
        /// Signals provides the Scalars for the UI via binding
        /// </summary>
        public ObservableCollection<ISignal> Signals
        {
            get
            {
                return _signals;
            }
            protected set
            {
                // Dispose previous Signals
                DisposeSignals(_signals);
                
                _signals = value;
                // The label needs TotalSignals, which GetRealTimeScalarList sets before its list
                // is assigned here.
                MakeGridLabel();
                // Any assignment counts as a full refresh, so a pending forced update is dropped
                // here.
                _forceUpdateList = false;
                RaisePropertyChanged("Signals");
            }
        }

        private ObservableCollection<ISignal> _signals = new ObservableCollection<ISignal>();

        /// <summary>
        /// Command that enables UI "Selected" checkbox column.
        /// User can then select one or more items for plotting.
        /// </summary>
        public ICommand SelectSignalCommand { get; private set; }

        /// <summary>
        /// Command to show all signals.
        /// </summary>
        public ICommand ShowAllCommand { get; private set; }

        /// <summary>
        /// Shows currently selected signals and removes 'Selected' checkbox column.
        /// </summary>
        public ICommand ShowSignalsCommand { get; private set; }

        /// <summary>
        /// Clears all Selected signals.
        /// </summary>
        public ICommand ClearAllCommand { get; private set; }

        /// <summary>
        ///     Toggles selection state of all selectable items in the SignalsList
        /// </summary>
        public ICommand ToggleSelectionsCommand { get; private set; }

        /// <summary>
        /// Restores the last saved selected state
        /// </summary>
        public ICommand RestoreSelectionsCommand { get; private set; }

        /// <summary>
        /// Label to display above grid.
        /// </summary>
        public string GridLabel
        {
            get
            {
                return _gridLabel;
            }
            protected set
            {
                // Equal labels raise no PropertyChanged, so repeated MakeGridLabel calls do not
                // churn the binding.
                if (string.Compare(_gridLabel, value, StringComparison.CurrentCulture) == 0)
                    return;

                _gridLabel = value;
                RaisePropertyChanged("GridLabel");
            }
        }

        /// <summary>
        /// Used to hide/show left most column in DataGrid. 
        /// </summary>
        public bool DisplayCheckBoxColumn
        {
            get
            {
                return _displayCheckBoxColumn;
            }
            set
            {
                if (_displayCheckBoxColumn == value)
                    return;
                _displayCheckBoxColumn = value;
                RaisePropertyChanged("DisplayCheckBoxColumn");
            }
        }

        public bool DisplayInstrumentName
        {
            get
            {
                return _displayInstrumentName;
            }
            set
            {
                if (_displayInstrumentName == value)
                    return;
                _displayInstrumentName = value;
                RaisePropertyChanged("DisplayInstrumentName");
            }
        }
        #endregion Public Methods

        #region Private Properties
        /// <summary>
        /// Contains instrument.
        /// </summary>
        protected IRealTimeProvider Instrument { get; private set; }

        /// <summary>
        /// Collection of all the scalars's Guid in the system added in order of display. This is used to create EnumId.
        /// </summary>
        private List<Guid> ScalarIds { get; set; }

        private int TotalSignals { get; set; }

        protected SignalViewHelper SignalViewHelper { get; set; }
        #endregion Private Properties

        #region Protected Methods
        /// <summary>
        /// Implement to build the custom name string
        /// </summary>
        protected virtual string GetOverridenName(Guid scalarId)
        {
            return null;
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Returns an empty list and sets TotalSignals to 0 when the instrument is not an
        /// IInstrument or is offline. TotalSignals counts every included scalar, visible or not, so
        /// with 10 included and 3 visible, visibleOnly=true returns 3 signals while TotalSignals is
        /// 10.
        /// </summary>
        private ObservableCollection<ISignal> GetRealTimeScalarList(bool visibleOnly)
        {
            ObservableCollection<ISignal> list = new ObservableCollection<ISignal>();
            int totalSignals = 0;
            IInstrument instrument = Instrument as IInstrument;
            if (instrument != null && instrument.IsOnline)
            {
                IVariablesHandler variablesHandler = VariablesHandler;
                IVariablePreferences preferences = variablesHandler.VariablePreferences;
                ReadOnlyCollection<Guid> availableScalars = Instrument.RealTimeScalars.AvailableScalars;
                ReadOnlyCollection<Guid> visibleScalars = Instrument.RealTimeScalars.VisibleScalars;

                foreach (Guid availableId in availableScalars)
                {
                    Scalar scalar = Instrument.RealTimeScalars.Scalars[availableId];
                    // Scalars with no variable behind them are skipped before a wrapper is
                    // created, so they neither count nor get an EnumId.
                    if (scalar.VariableId == Guid.Empty)
                    {
                        continue;
                    }

                    bool addSignal = true;
                    SignalScalarWrapper signal = new SignalScalarWrapper(scalar, preferences, variablesHandler, 0);

                    // empty name would only result from errors, do not display these signals
                    if (!string.IsNullOrEmpty(signal.Name))
                    {
                        if (DoIncludeScalar(scalar)) // derived implementation determines inclusion criteria
                        {
                            bool visibleNow = visibleScalars.Contains(scalar.Id);
                            if (visibleOnly) // use this for UI SignalsList, when false we are doing SelectSignalWindow and need the val of chkBox
                            {
                                addSignal = visibleNow;
                            }

                            // EnumIds are assigned only to included scalars with a name, so an id
                            // stays stable for the life of this object even when the scalar is
                            // hidden.
                            signal.EnumId = GetEnumId(signal.ScalarId);
                            signal.SelectedCheckBox = visibleNow;
                            totalSignals++;
                        }
                        else
                        {
                            addSignal = false;
                        }
                    }
                    else
                    {
                        addSignal = false;
                    }

                    if (addSignal)
                    {
                        signal.OverriddenName = GetOverridenName(scalar.Id);
                        signal.PropertyChanged += OnSignalChanged;

                        list.Add(signal);
                    }
                    else
                    {
                        // Wrappers that are not kept are disposed at once, since only listed
                        // signals are later released through DisposeSignals.
                        signal.Dispose();
                    }
                }
            }
            TotalSignals = totalSignals;

            return list;
        }

        /// <summary>
        /// Implement to testing to include or exclude
        /// </summary>
        /// <param name="scalar"> Scalar to test for inclusion</param>
        /// <returns>True for inclusion</returns>
        protected virtual bool DoIncludeScalar(Scalar scalar)
        {
            return true;
        }

        /// <summary>
        /// Gets the EnumId for the scalar id
        /// </summary>
        /// <param name="scalarId">Id of the scalar</param>
        /// <returns>Enum assigned by incrementing from 0</returns>
        private int GetEnumId(Guid scalarId)
        {
            // ScalarIds only grows; an id keeps the index it was first given, e.g. the third new
            // scalar seen gets 2 even if earlier ones disappear.
            if (!ScalarIds.Contains(scalarId))
            {
                ScalarIds.Add(scalarId);
            }

            return ScalarIds.IndexOf(scalarId);
         }

        /// <summary>
        /// OnChanged event handler that listens for changes to Scalars.
        /// </summary>
        /// <param name="sender">Contains the bucket.</param>
        /// <param name="e">Contains collection on MultipleEventArgs.</param>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            ScalarBucket bucket = sender as ScalarBucket;
            if (bucket != null)
            {
                // Only one visibility change is needed to flag a rebuild, so the loop stops at the
                // first one; the rebuild itself waits for the idle tick.
                using (Transaction transaction = Transaction.On(bucket))
                {
                    for (int i = 0; i < e.Count; ++i)
                    {
                        ScalarVisibilityChangedInBucketEventArgs scalarVisibilityArgs = e[i] as ScalarVisibilityChangedInBucketEventArgs;
                        if (scalarVisibilityArgs != null)
                        {
                            _forceUpdateList = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up associated resources.
        /// </summary>
        public void Dispose()
        {
            App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);

            // Handlers are detached in the reverse order of the constructor; this uses the same
            // VariablePreferences chain and throws if it is no longer reachable.
            DisposeSignals(Signals);

            if (Instrument != null && Instrument.RealTimeScalars != null && Instrument.RealTimeScalars.Scalars != null)
            {
                Instrument.RealTimeScalars.Scalars.Events.OnChanged -= ScalarsChanged;
            }

            IVariablePreferences preferences = VariablePreferences;
            preferences.PreferenceChanged -= preferences_PreferenceChanged;
        }

        /// <summary>
        /// Cleans us the event handler hook up and calls dispose on the signals if the implementer is ISignal
        /// </summary>
        public void DisposeSignals(ObservableCollection<ISignal> signals)
        {
            if (signals != null)
            {
                foreach (ISignal signal in signals)
                {
                    SignalScalarWrapper signalWrapper = signal as SignalScalarWrapper;
                    if (signalWrapper != null)
                    {
                        signalWrapper.PropertyChanged -= OnSignalChanged;
                    }

                    IDisposable dispose = signal as IDisposable;
                    if (dispose != null)
                    {
                        dispose.Dispose();
                    }
                }
            }
        }
        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Handler for <see cref="ShowAllCommand"/>.
        /// </summary>
        private void OnShowAll(object arg)
        {
            // Every included scalar becomes visible on the instrument and is checked, so the full
            // list is both the new visible set and the displayed list.
            ObservableCollection<ISignal> list = GetRealTimeScalarList(false);
            List<Guid> indices = new List<Guid>();
            foreach (ISignal signal in list)
            {
                SignalScalarWrapper signalScalar = signal as SignalScalarWrapper;
                if (signalScalar != null)
                {
                    indices.Add(signalScalar.ScalarId);
                }

                signal.SelectedCheckBox = true;
            }

            Instrument.RealTimeScalars.VisibleScalars = new ReadOnlyCollection<Guid>(indices);
            Signals = list;
        }

        /// <summary>
        /// Handler for <see cref="SelectSignalCommand"/>.
        /// </summary>
        private void OnSelectSignal(object arg)
        {
            // We need to have a full Scalar list to window now.
            ObservableCollection<ISignal> list = GetRealTimeScalarList(false);

            foreach (ISignal signal in Signals)
            {
                // Each current signal must have a match by EnumId in the full list; with no match
                // FirstOrDefault gives null, IndexOf gives -1 and the indexer throws.
                list[list.IndexOf(list.FirstOrDefault(p => p.EnumId == signal.EnumId))].SelectedCheckBox = signal.SelectedCheckBox; // copy selections as Dup List
            }
            // Replacing Signals disposes the old wrappers, so their selection is copied before
            // this assignment.
            Signals = list;

            DisplayCheckBoxColumn = true; // causes the update of window status
            // The stored list is what RestoreSelectionsCommand returns to.
            SignalViewHelper.StoreLastUsedList();
        }

        /// <summary>
        /// Handler for <see cref="ShowSignalsCommand"/>.
        /// </summary>
        private void OnShowSignals(object arg)
        {
            // A copy is iterated because the Signals setter below disposes the current wrappers.
            ObservableCollection<ISignal> list = new ObservableCollection<ISignal>(Signals);
            List<Guid> signalIds = new List<Guid>();
            foreach (ISignal signal in list)
            {
                if (signal.SelectedCheckBox)
                {
                    SignalScalarWrapper signalScalar = signal as SignalScalarWrapper;
                    if (signalScalar != null)
                    {
                        signalIds.Add(signalScalar.ScalarId);
                    }
                }
            }

            // Checked items become the visible set; none checked leaves the instrument with an
            // empty visible set.
            Instrument.RealTimeScalars.VisibleScalars = new ReadOnlyCollection<Guid>(signalIds);
            Signals = GetRealTimeScalarList(true);
            DisplayCheckBoxColumn = false;
        }

        /// <summary>
        /// Handler for <see cref="ClearAllCommand"/>.
        /// </summary>
        private void OnClearAll(object arg)
        {
            SignalViewHelper.OnClearAll();
        }

        /// <summary>
        /// Toggles selects state of items in the SignalsList
        /// </summary>
        private void OnToggleSelections(object arg)
        {
            SignalViewHelper.OnToggleSelections();
        }

        /// <summary>
        /// Restores the last save selected list only 
        /// </summary>
        private void OnRestoreSelections(object arg)
        {
            SignalViewHelper.OnRestoreSelections();
        }

        /// <summary>
        /// Fields the SignalScalarWrapper.SelectedCheckBoc events if you change the state
        /// </summary>
        /// <param name="sender">Scalar Wrapper changed or not used</param>
        /// <param name="propertyChangedEventArgs">Name of the property check</param>
        private void OnSignalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only checkbox changes affect the label; other wrapper updates are ignored.
            if (propertyChangedEventArgs.PropertyName == "SelectedCheckBox")
            {
                MakeGridLabel();
            }
        }


        /// <summary>
        /// Creates the grid label from available and selected data
        /// </summary>
        protected virtual void MakeGridLabel()
        {
            GridLabel = SignalViewHelper.MakeGridLabel(TotalSignals);                    
        }

        /// <summary>
        /// Called when variable preferences (refresh rates) change
        /// </summary>
        private void preferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            _forceUpdateList = true;
        }

        /// <summary>
        /// Called at semi-regular intervals when idle to detect changes that otherwise
        /// would not register.
        /// </summary>
        private void OnIdleTick(object sender, EventArgs e)
        {
            // Without a pending rebuild, the view is only refreshed so sorting and filtering see
            // the latest values without new wrappers.
            if (_forceUpdateList && !DisplayCheckBoxColumn)
                Signals = GetRealTimeScalarList(true);
            else
                CollectionViewSource.GetDefaultView(Signals).Refresh();
        }

        #endregion Event Handlers
    }
}
