/*
 * Backs a dialog where the user picks which signals a test procedure records, and writes that
 * choice back into the current procedure when the dialog closes. OnDialogOpened builds a main list
 * and a filterable list of extra signals from the procedure, the instrument and the extra-signal
 * source. Selection changes on extra signals flow through OnSignalChanged into a pending list of
 * additions and into a snapshot of the last selection. OnDialogClosed then merges the main list
 * with the pending additions. OnDialogOpened must run before OnDialogClosed, because the pending
 * list is only created on open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using ThermalResources = CalroVex.ThermalResources.Properties.Resources;

using ICurrenTestSupport = CalroVex.MercuryCommonTestService.ICurrenTestSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    /// <summary>
    /// Holds dialog state across repeated opens of the same instance: the extra list is reused, and
    /// the selection snapshot survives between sessions.
    /// </summary>
    public class SignalSelectionViewModel : DialogAwareViewModel<ITestService>, ISignalSelectionViewModel
    {
        private readonly ISignalsService _signalsService;

        #region instance data

        private Dictionary<int, string> _localizedStrings;
        private bool _showSelected;
        /// <summary>
        /// Backing source of the extra-signal view; it is a plain List, so the view does not see
        /// changes until View.Refresh is called.
        /// </summary>
        private List<IUiSignal> _completeExtraList = new List<IUiSignal>();
        /// <summary>
        /// Cloned snapshot of the extra-signal selection that the toggle-all command restores; each
        /// clone is a new object with no handlers attached.
        /// </summary>
        private List<IUiSignal> _originalExtraList;
        /// <summary>
        /// Extra signals selected during the current session, keyed by id; OnDialogClosed merges
        /// them into the procedure's signal list.
        /// </summary>
        private List<KeyValuePair<int, string>> _tempAdditionalSignalList;
        private ObservableCollection<IUiSignal> _defaultSignalList = new ObservableCollection<IUiSignal>();
        /// <summary>
        /// While true, OnSignalChanged leaves _originalExtraList unchanged, so a group or
        /// toggle-all change does not overwrite the saved selection.
        /// </summary>
        private bool _toggleInProcess = false;
        private IMercuryInstrument _instrumentService;
        private CollectionViewSource _extraSignalList;
        private bool _basicVisible = true;
        private string _listSelectButtonText;
        private bool _listSelectButtonVisibility;
        private IApplicationService _applicationService;

        #endregion

        #region constructor

        /// <summary>
        ///     The Constructor.
        /// </summary>
        /// <param name="applicationService"></param>
        /// <param name="instrumentService"></param>
        /// <param name="signalsService"></param>
        public SignalSelectionViewModel(IApplicationService applicationService, IMercuryInstrument instrumentService, ISignalsService signalsService)
        {
            // The value stored here is replaced at the end of the constructor by the resolved
            // IApplicationService.
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            // Goes through the property setter, which also sets ListSelectButtonVisibility to
            // true.
            InstrumentService = instrumentService ?? throw new ArgumentNullException(nameof(instrumentService));
            _signalsService = signalsService ?? throw new ArgumentNullException(nameof(signalsService));

            ListSelectButton = new StrongDelegateCommand<object>(OnListSelectButton);
            ShowSelectedOnlyButton = new StrongDelegateCommand<object>(OnShowSelectedOnlyButton);
            ToggleSelections = new StrongDelegateCommand<object>(OnToggleSelections);
            ExtraSignalList = new CollectionViewSource();
            // The filter reads _showSelected, so the view must be refreshed whenever that flag or
            // any Selected value changes.
            ExtraSignalList.Filter += FilterHandler;
            ExtraSignalList.Source = _completeExtraList;
            ApplicationService = Resolve<IApplicationService>();
        }

        #endregion

        #region Public Overrides

        /// <summary>
        ///     For any cleanup when the signal selection dialog is closing
        /// </summary>
        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
            // Keeps this session's final extra selection as the state that the next toggle-all
            // cycle restores.
            _originalExtraList = (from x in _completeExtraList select x.Clone()).ToList();
            // Takes every entry of DefaultSignalList whatever its Selected value, paired with its
            // instrument name.
            var newSignalList = (from signal in DefaultSignalList select new KeyValuePair<int, string>(signal.IddEnum, InstrumentService.SignalIdToName(signal.IddEnum))).ToList();
            // Appends pending extras whose key is not present yet; e.g. main ids {10, 20} and
            // pending {20, 30} give {10, 20, 30}.
            foreach (var signal in _tempAdditionalSignalList.Where(signal => !newSignalList.Exists(item => item.Key == signal.Key)))
            {
                newSignalList.Add(new KeyValuePair<int, string>(signal.Key, InstrumentService.SignalIdToName(signal.Key)));
            }
            // Replaces the procedure's whole signal array, so signals that are neither in the main
            // list nor pending are dropped.
            Model.Current.Procedure.Signals = newSignalList.ToArray();
        }

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            protected set
            {
                RaisePropertyChanged(value, ref _instrumentService, () => InstrumentService);
                ListSelectButtonVisibility = true;
            }
        }

        #endregion

        #region Properties

        public CollectionViewSource ExtraSignalList
        {
            get => _extraSignalList;
            protected set
            {
                RaisePropertyChanged(value, ref _extraSignalList, () => ExtraSignalList);
            }
        }

        public ObservableCollection<IUiSignal> DefaultSignalList
        {
            get => _defaultSignalList;
            protected set
            {
                RaisePropertyChanged(value, ref _defaultSignalList, () => DefaultSignalList);
            }
        }

        public bool BasicVisible
        {
            get => _basicVisible;
            protected set
            {
                // The label names the other list: while the basic list is visible the button
                // offers the extended list, and the reverse.
                ListSelectButtonText = (value ? ThermalResources.Properties.Resources.ShowExtendedSignals : ThermalResources.Properties.Resources.ShowBasicSignals);
                RaisePropertyChanged(value, ref _basicVisible, () => BasicVisible);
            }
        }

        public string ListSelectButtonText
        {
            get => _listSelectButtonText;
            protected set
            {
                RaisePropertyChanged(value, ref _listSelectButtonText, () => ListSelectButtonText);
            }
        }

        public bool ListSelectButtonVisibility
        {
            get => _listSelectButtonVisibility;
            protected set
            {
                RaisePropertyChanged(value, ref _listSelectButtonVisibility, () => ListSelectButtonVisibility);
            }
        }

        public ICommand ListSelectButton { get; protected set; }

        public ICommand ShowSelectedOnlyButton { get; protected set; }

        public ICommand ToggleSelections { get; protected set; }

        public ICommand ToggleModulatedSelections { get; protected set; }

        public ICommand ToggleMultiSelections { get; protected set; }

        /// <summary>
        /// Reports 0 before the first open, when the pending list is still null.
        /// </summary>
        public int ExtraSignalCount => _tempAdditionalSignalList?.Count ?? 0;

        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set
            {
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        #endregion

        #region Filter

        /// <summary>
        ///     A filter for the additional signals list. This shows all the signals in the list that match the _showSelected
        ///     filter value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilterHandler(object sender, FilterEventArgs e)
        {
            // Items that are not IUiSignal keep the default Accepted value of FilterEventArgs,
            // which is true.
            if (e.Item is IUiSignal selected)
            {
                if (_showSelected)
                {
                    e.Accepted = selected.Selected;
                }
                else
                {
                    //Not in Show Only Selected Mode, therefore every item is shown.
                    e.Accepted = true;
                }
            }
        }

        #endregion

        #region Override Methods

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);

            // Each open starts a fresh pending list and resets to the basic list with the
            // selected-only filter off.
            _tempAdditionalSignalList = new List<KeyValuePair<int, string>>();
            BasicVisible = true;
            _showSelected = false;

            _localizedStrings = new Dictionary<int, string>();

            // A null application service or variables handler switches the display text to the
            // plain description and units.
            IVariablesHandler prefs = ApplicationService?.VariablesHandler;
            foreach (KeyValuePair<int, IMercuryVariable> pair in _signalsService.GetEnumerator(InstrumentService.GetInstrumentType))
            {
                string text;
                if (prefs != null)
                {
                    var formats = pair.Value.VariableDisplay;
                    var DisplayName = formats.GetCurrentName(prefs.VariablePreferences, "{0}", prefs.UserOverrides);
                    var Units = formats.GetCurrentUnits(prefs.VariablePreferences, prefs.UserOverrides);
                    // Display text is "Name (Units)", or just the name when units are empty, e.g.
                    // "Force" with "N" gives "Force (N)".
                    text = (string.IsNullOrEmpty(Units)) ? DisplayName : $"{DisplayName} ({Units})";
                }
                else
                {
                    text = (pair.Value.Units != "") ? $"{pair.Value.Description} ({pair.Value.Units})" : $"{pair.Value.Description}";
                }
                // Dictionary.Add throws if the enumerator yields the same id twice; ids that never
                // appear here are skipped by every later loop.
                _localizedStrings.Add(pair.Key, text);
            }
            IMercuryProcedure procedure = InstrumentService.GetProcedureOfType(Model.Current.TestType, Model.Current.UpperLimit, Model.Current.LowerLimit);
            // Appends the signals implied by the procedure's segments and then the accessory-based
            // signals to the procedure's signal section before it is read.
            procedure?.SignalSection.AddList(InstrumentService.Cortex.GetProcedureSegmentSignals((from segment in Model.Current.Procedure.Segments select segment.InstrumentItemSegment).ToList()));
            procedure?.SignalSection.AddList(InstrumentService.GetAccessoryBasedSignals());
            DefaultSignalList.Clear();
            if (procedure != null)
            {
                foreach (int item in procedure.SignalSection)
                {
                    if (_localizedStrings.ContainsKey(item))
                    {
                        string userString = _localizedStrings[item];
                        // KeyValuePair equality compares the key and the name, so a stored entry
                        // whose name differs from SignalIdToName does not match.
                        if (Model.Current.Procedure.Signals.Contains(new KeyValuePair<int, string>(item, InstrumentService.SignalIdToName(item))))
                        {
                            //We want Basic signals to be shown in the main signal list.
                            if (InstrumentService.IsConnected)
                            {
                                // When connected, the id must not exceed the count of the cloned
                                // real-time signal list; with a count of 300, id 310 is left out.
                                if ((InstrumentService.Cortex.RealTimeSignalsStatus.Clone() as MercuryRealTimeSignalsStatus).SignalList.Count >= item)
                                {
                                    //this signal is supported by the connected equipment so we can safely add it to the list.
                                    DefaultSignalList.Add(new UiSignal(userString, InstrumentService.SignalIdToName(item), item, false));
                                }
                            }
                            else
                            {
                                //The equipment is off-line, it is enough that the procedure contains
                                //the signal.
                                DefaultSignalList.Add(new UiSignal(userString, InstrumentService.SignalIdToName(item), item, false));
                            }
                        }
                    }
                }
            }

            _completeExtraList.Clear();

            // The extra set depends on whether any segment is of type DynamicTension.
            Dictionary<int, string> triosSignalList = new Dictionary<int, string>(Model.TriosPluginDelegate.ExtraSignalList(Model.Current.Procedure.Segments.Any(x => x.Type == SegmentType.DynamicTension)));
            foreach (var signal in triosSignalList)
            {
                // Ids already in the main list are skipped, so a signal never appears in both
                // lists.
                if (!DefaultSignalList.Any(item => item.IddEnum == signal.Key))
                {
                    //This is not already in the main list
                    bool selected = Model.Current.Procedure.Signals.Any(item => item.Key == signal.Key);
                    // Extra signals start selected when the procedure already records their key;
                    // the name is not compared here.
                    if (_localizedStrings.ContainsKey(signal.Key))
                    {
                        UiSignal uiSignal = new UiSignal(_localizedStrings[signal.Key], InstrumentService.SignalIdToName(signal.Key), signal.Key, selected);
                        if (InstrumentService.IsConnected)
                        {
                            if ((InstrumentService.Cortex.RealTimeSignalsStatus.Clone() as MercuryRealTimeSignalsStatus).SignalList.Count >= signal.Key)
                            {
                                //this signal is supported by the connected equipment so we can safely add it
                                _completeExtraList.Add(uiSignal);
                            }
                        }
                        else
                        {
                            //The equipment is off-line so just assume the signal is supported
                            _completeExtraList.Add(uiSignal);
                        }
                        // The handler keeps the pending list and the snapshot in step with each
                        // checkbox change.
                        uiSignal.PropertyChanged += OnSignalChanged;
                    }
                }
            }

            foreach (KeyValuePair<int, string> signal in Model.Current.Procedure.Signals)
            {
                // Saved signals that are neither in the main list nor in the extra set are kept
                // visible in the main list, marked as selected.
                if (DefaultSignalList.All(x => x.IddEnum != signal.Key) &&
                    triosSignalList.All(x => x.Key != signal.Key))
                {
                    //we don't already have this in our list so add it.
                    if (_localizedStrings.ContainsKey(signal.Key))
                    {
                        DefaultSignalList.Add(new UiSignal(_localizedStrings[signal.Key], InstrumentService.SignalIdToName(signal.Key), signal.Key, true));
                    }
                }
            }

            // Seeds the pending list with extras that start selected, so closing without changes
            // keeps them.
            foreach (IUiSignal signal in _completeExtraList.Where(signal => signal.Selected))
            {
                _tempAdditionalSignalList.Add(new KeyValuePair<int, string>(signal.IddEnum, InstrumentService.SignalIdToName(signal.IddEnum)));
            }

            // The snapshot is only built on the first open; later opens use the one written by
            // OnDialogClosed and OnSignalChanged.
            if (_originalExtraList == null)
            {
                _originalExtraList = (from x in _completeExtraList select x.Clone()).ToList();
            }

            RaisePropertyChanged(nameof(ExtraSignalCount));
            // Required because the view's source is a plain List that raises no change events.
            ExtraSignalList.View.Refresh();
        }

        #endregion

        #region Event Handling

        /// <summary>
        ///     Toggled List Button:
        ///     - Toggles the Main Signal List (DefaultSignalList) and which signals are displayed.
        /// </summary>
        /// <param name="arg"></param>
        private void OnListSelectButton(object arg)
        {
            BasicVisible = !BasicVisible;
        }

        /// <summary>
        ///     Called when the Show Selected Only Button Is Pressed:
        ///     - Is use to refresh the Signals List with the Selected Only Filter
        /// </summary>
        /// <param name="arg"></param>
        private void OnShowSelectedOnlyButton(object arg)
        {
            // Flipping the flag alone has no visible effect; the refresh re-runs FilterHandler for
            // every item.
            _showSelected = !_showSelected;
            ExtraSignalList.View.Refresh();
        }

        /// <summary>
        /// Value applied by the next "MultiSample" toggle; it starts false, so the first press
        /// clears that group, the second selects it, and so on.
        /// </summary>
        private bool multiToggledTrue = false;

        /// <summary>
        ///     Called when a toggle button is pressed on the UI.
        ///     - Changes the current selection based on given predefined lists.
        /// </summary>
        /// <param name="arg"></param>
        private void OnToggleSelections(object arg)
        {
            //disable filtering while we toggle
            _toggleInProcess = true;

            // The finally block clears _toggleInProcess even when a group case returns early.
            try
            {
                //If the toggle button asks for a grouping, otherweise default is toggling the entire current selected signals.
                if (arg != null)
                {
                    // A non-string argument makes this cast throw, and an unknown group name falls
                    // through to the toggle-all logic below.
                    string Group = (string)arg;

                    //Finds the corresponding group.
                    switch (Group)
                    {
                        case "Modulation":
                            // Users at the Service level get no change from any of the three group
                            // toggles.
                            if (Model.ApplicationService.UserLevel == ApplicationUserLevel.Service) return;
                            // Specific grouping for Modulated Signals. Even tho they are in the ServiceModulated tif category we still need to have an appropriate toggle group.
                            var predefinedList = PredifinedSignalSets.GetPredifinedList(GroupedSignalsEnum.ServiceModulated, _completeExtraList);
                            // Each matching signal is inverted on its own, so a group that is
                            // partly selected stays mixed, with every member flipped.
                            foreach (IUiSignal signal in _completeExtraList.Where(signal => predefinedList.Any(x => x == signal.IddEnum)))
                            {
                                signal.Selected = !signal.Selected;
                            }
                            ExtraSignalList.View.Refresh();
                            return;

                        case "MultiSample":
                            if (Model.ApplicationService.UserLevel == ApplicationUserLevel.Service) return;
                            // Specific grouping for MDSC signals.
                            var mPredefinedList = new List<int>();
                            // Collects ids from 310 up to the smaller of RealTimeSignalCount and
                            // 578, plus 582 to 584 when the count reaches them; with a count of
                            // 583, that is 310–578, 582 and 583.
                            for (int signal = 310; signal <= InstrumentService.Cortex.RealTimeSignalCount; signal++)
                            {
                                if (signal < 579) // Less than 579 since non-MDSC signals are located above 579.
                                {
                                    mPredefinedList.Add(signal); // All MDSC signals.
                                }
                                else if (signal > 581 && signal < 585 && signal != 579 && signal != 580 && signal != 581)
                                    mPredefinedList.Add(signal); // Single or Double Modulation Signals.
                            }
                            foreach (IUiSignal signal in _completeExtraList.Where(signal => mPredefinedList.Any(x => x == signal.IddEnum)))
                            {
                                // Every group member gets the same value instead of being
                                // inverted.
                                signal.Selected = multiToggledTrue;
                            }
                            multiToggledTrue = !multiToggledTrue;
                            ExtraSignalList.View.Refresh();
                            return;
                        case "FilterConstants":
                            if (Model.ApplicationService.UserLevel == ApplicationUserLevel.Service) return;
                            // Specific grouping for filter constant signals.
                            var fpredefinedList = new List<int>();
                            // This group is the fixed id range 470 to 481, 12 ids, each inverted.
                            for (int signal = 470; signal <= 481; signal++)
                            {
                                fpredefinedList.Add(signal);
                            }
                            foreach (IUiSignal signal in _completeExtraList.Where(signal => fpredefinedList.Any(x => x == signal.IddEnum)))
                            {
                                signal.Selected = !signal.Selected;
                            }
                            ExtraSignalList.View.Refresh();
                            return;
                    }
                }

                // Toggle-all cycle: mixed → all on, all on → all off, all off → restore the
                // snapshot. For example, with snapshot {A} and selection {A, B}, presses give {A,
                // B, C}, then {}, then {A}.
                if (_completeExtraList.All(x => !x.Selected))
                {
                    // When the snapshot has nothing selected there is nothing to restore, so
                    // everything is selected instead of leaving the list empty.
                    if (_originalExtraList.All(x => !x.Selected))
                    {
                        foreach (IUiSignal signal in _completeExtraList)
                        {
                            signal.Selected = true;
                        }
                    }
                    else
                    {
                        foreach (IUiSignal signal in _completeExtraList)
                        {
                            // Signals that are missing from the snapshot keep their current,
                            // unselected state.
                            IUiSignal original = _originalExtraList.FirstOrDefault(x => x.IddEnum == signal.IddEnum);
                            if (original != null)
                            {
                                signal.Selected = original.Selected;
                            }
                        }
                    }
                }
                else if (_completeExtraList.All(x => x.Selected))
                {
                    foreach (IUiSignal signal in _completeExtraList)
                    {
                        signal.Selected = false;
                    }
                }
                else
                {
                    foreach (IUiSignal signal in _completeExtraList)
                    {
                        signal.Selected = true;
                    }
                }

                ExtraSignalList.View.Refresh();
            }
            finally
            {
                //Restore filtering
                _toggleInProcess = false;
            }
        }

        /// <summary>
        ///     Any changes in the Extra Signals List are filtered through here to update any of the rest accordingly.
        /// </summary>
        private void OnSignalChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Selected matter; other property changes and senders that are not
            // UiSignal are ignored.
            if (e.PropertyName == "Selected")
            {
                if (!(sender is UiSignal signal)) return;
                // Outside a toggle, the snapshot mirrors each manual change, so a later toggle-all
                // restores the user's own last picks.
                if (!_toggleInProcess)
                {
                    //don't work with _toggleAllSelections is true otherwise we will lose the states from the original list.

                    IUiSignal original = _originalExtraList.FirstOrDefault(x => x.IddEnum == signal.IddEnum);
                    if (original != null)
                    {
                        original.Selected = signal.Selected;
                    }
                }

                // Every Selected change still updates the pending list during a toggle, so the
                // pending list follows the visible selection.
                if (signal.Selected)
                {
                    // A selection appends a new entry only when its key is not already pending.
                    if (!_tempAdditionalSignalList.Exists(item => item.Key == signal.IddEnum))
                    {
                        //The main model does know about this signal
                        _tempAdditionalSignalList.Add(new KeyValuePair<int, string>(signal.IddEnum, InstrumentService.SignalIdToName(signal.IddEnum)));

                        RaisePropertyChanged(nameof(ExtraSignalCount));
                    }
                }
                else
                {
                    // Remove matches on the key and on the name; that name comes from
                    // SignalIdToName, the same call used when the entry was added.
                    if (_tempAdditionalSignalList.Exists(item => item.Key == signal.IddEnum))
                    {
                        //The main model does know about this signal so remove it
                        _ = _tempAdditionalSignalList.Remove(new KeyValuePair<int, string>(signal.IddEnum, InstrumentService.SignalIdToName(signal.IddEnum)));

                        RaisePropertyChanged(nameof(ExtraSignalCount));
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the filter handler; the handlers added to each signal are not detached here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (ExtraSignalList != null)
            {
                ExtraSignalList.Filter -= FilterHandler;
            }
        }

        #endregion
    }

    /// <summary>
    /// A single checkbox row; its Selected notifications drive the parent view model's pending list
    /// and snapshot.
    /// </summary>
    internal class UiSignal : NotificationObject, IUiSignal
    {
        #region constructors
        /// <summary>
        /// this create a SimpleSignal that can be used for SignalAssignment.
        /// </summary>
        /// <param name="userString">The string suitable for showing to an external user</param>
        /// <param name="iddString">string that also specifies the idd enumeration</param>
        /// <param name="iddEnum">int of idd enumeration for this user string</param>
        /// <param name="selected">true if this simple signal is to be selected by default</param>
        internal UiSignal(string userString, string iddString, int iddEnum, bool selected)
        {
            IddEnum = iddEnum;
            UserString = userString;
            Selected = selected;
            // The instrument name gets the id appended, e.g. "Temp" with 5 gives "Temp 5".
            IddString = $"{iddString} {iddEnum}";
        }

        #endregion

        #region public properties

        /// <summary>
        /// a string suitable for showing to an external user
        /// </summary>
        public string UserString
        {
            get => _userString;
            set
            {
                _userString = value;
                RaisePropertyChanged(nameof(UserString));
            }

        }

        /// <summary>
        /// true if this simple signal is to be selected
        /// </summary>
        public bool Selected
        {
            get => _selected;
            set
            {
                RaisePropertyChanged(value, ref _selected, () => Selected);
            }
        }
        /// <summary>
        /// integer value of the IddEnum associated with this signal
        /// </summary>
        public int IddEnum
        {
            get => _iddEnum;
            set
            {
                _iddEnum = value;
                RaisePropertyChanged(nameof(IddEnum));
            }
        }
        /// <summary>
        /// a generated string that describes the IddEnum for this signal
        /// </summary>
        public string IddString
        {
            get => _iddString;
            set
            {
                _iddString = value;
                RaisePropertyChanged(nameof(IddString));
            }
        }
        #endregion

        #region instance variables

        private string _userString;
        private bool _selected;
        private int _iddEnum;
        private string _iddString;

        #endregion

        #region public methods

        public IUiSignal Clone()
        {
            // The constructor would append the id again ("Temp 5" becomes "Temp 5 5"), so the
            // initializer puts the exact IddString back.
            return new UiSignal(UserString, IddString, IddEnum, Selected) { IddString = this.IddString };
        }

        #endregion
    }

    /// <summary>
    /// Maps a signal group to the ids that belong to it.
    /// </summary>
    public static class PredifinedSignalSets
    {
        public static List<int> GetPredifinedList(GroupedSignalsEnum group, List<IUiSignal> availableSignals = null)
        {
            List<int> predefinedList = new List<int>();
            switch (group)
            {
                case GroupedSignalsEnum.ServiceModulated:
                    // Without the available signals there is nothing to match, so an empty list is
                    // returned; the same applies to any other group value.
                    if (availableSignals == null) return predefinedList;
                    // Membership is decided by substrings of the display text, so it depends on
                    // how the names are localized and formatted.
                    foreach (IUiSignal signal in availableSignals.Where(signal => signal.UserString.Contains("Modulated") || signal.UserString.Contains("MDSC")))
                    {
                        predefinedList.Add(signal.IddEnum);
                    }
                    break;
                default: break;
            }
            return predefinedList;
        }
    }
}
