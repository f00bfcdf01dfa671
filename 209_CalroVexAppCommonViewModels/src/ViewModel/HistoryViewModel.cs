/*
 * Shows the history records of Model.Collection through a filtered CollectionViewSource and turns
 * user choices into actions. The filter, Matches, reads shared state: SearchPatterns, built by
 * OnSearch from SearchTerms, and a date range with FilterDates, set through Dates. Every change to
 * these ends in Refresh, so the view runs the filter again. Selection keeps the chosen file
 * records and re-raises the menu flags derived from them. A change of current item reads that
 * record's file header to fill CurrentSegments and CurrentSignals. Action merges the selection
 * with the current item and hands most actions to Model.ApplyAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using Infragistics.Collections;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Services.Dialogs;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.AppCommonViewModels.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;
using CommonResources = CalroVex.AppCommonViewModels.Properties.Resources;

namespace CalroVex.AppCommonViewModels.ViewModel;

public class HistoryViewModel : ViewModel<IHistoryService>, IHistoryViewModel
{
    #region Private Data Members

    /// <summary>
    /// Last collection passed to Dates; it is kept so OnClearFilter can empty it.
    /// </summary>
    protected DateCollection _dates;
    protected CollectionViewSource _collectionViewSource = new();
    /// <summary>
    /// The start and end of the date filter only matter while FilterDates is true; the Dates setter
    /// stretches _endDate to the last second of its day.
    /// </summary>
    protected DateTime _startDate = DateTime.Today;
    protected DateTime _endDate = DateTime.Today;
    protected string _searchTerms = "";
    /// <summary>
    /// Holds only records whose ItemProtocol is file:; the Show flags and Action all read this
    /// list.
    /// </summary>
    protected List<Record> _selection = new();
    private ObservableCollection<string> _currentSegments = new();
    private ObservableCollection<string> _currentSignals = new();
    protected int _instrumentTypeSelection;
    /// <summary>
    /// The count shown by RecordCount; it changes only through the FilteredRecordCount setter.
    /// </summary>
    protected int _filteredRecordCount;

    #endregion Private Data Members

    #region Constructors

    public HistoryViewModel(IApplicationService applicationService, Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService notificationService, IMercuryInstrument instrumentService, IDialogService dialogService)
    {
        // Each dependency is required; a null argument throws ArgumentNullException before any
        // event is hooked.
        ApplicationService = applicationService ?? throw new ArgumentNullException();
        NotificationService = notificationService ?? throw new ArgumentNullException();
        InstrumentService = instrumentService ?? throw new ArgumentNullException();
        DialogService = dialogService ?? throw new ArgumentNullException();
        // Forwards loader-idle changes so bindings on IsLoaderIdle update; Dispose removes this
        // handler.
        ApplicationService.PropertyChanged += _applicationService_PropertyChanged;
        // Setting SearchTerms runs OnSearch, so SearchPatterns is filled before the filter is
        // attached; an empty string splits into a single empty pattern.
        SearchTerms = "";
        SelectRequest = new InteractionRequest<Notification>();

        // The source is assigned before View is used because the filter and both handlers attach
        // to that view.
        _collectionViewSource.Source = Model.Collection;
        _collectionViewSource.View.Filter = Matches;

        ClearFilterCommand = new StrongDelegateCommand<object>(OnClearFilter);
        OpenResultsCommand = new StrongDelegateCommand<object>(OnOpenResultsCommand);

        _collectionViewSource.View.CollectionChanged += View_OnCollectionChanged;
        _collectionViewSource.View.CurrentChanged += View_CurrentChanged;
    }

    public override void Dispose()
    {
        base.Dispose();
        // Each handler is removed only when its owner is reachable, so Dispose does not depend on
        // the view or service being present.
        if (_collectionViewSource is { View: not null })
        {
            _collectionViewSource.View.CollectionChanged -= View_OnCollectionChanged;
            _collectionViewSource.View.CurrentChanged -= View_CurrentChanged;
        }
        if (ApplicationService is not null)
        {
            ApplicationService.PropertyChanged -= _applicationService_PropertyChanged;
        }
    }

    private void _applicationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ApplicationService.IsLoaderIdle))
        {
            RaisePropertyChanged(nameof(IsLoaderIdle));
        }
    }

    #endregion Constructors

    #region Implemented Properties

    public IMercuryInstrument InstrumentService { get; }

    public IApplicationService ApplicationService { get; set; }

    private Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService NotificationService { get; }

    private IDialogService DialogService { get; }

    public ICommand SelectCommand { get; private set; }

    public InteractionRequest<Notification> SelectRequest { get; set; }

    protected string[] SearchPatterns { get; set; }

    protected bool FilterDates { get; set; }

    public string SearchTerms
    {
        set
        {
            // The field is stored first because OnSearch reads SearchTerms; OnSearch itself ends
            // with a refresh of the view.
            _searchTerms = value;
            OnSearch(null);
            Refresh();
            RaisePropertyChanged(nameof(SearchTerms));
        }
        get { return _searchTerms; }
    }

    public DateCollection Dates
    {
        set
        {
            _dates = value;
            // Only the first and last entries are used. For a collection holding day 5 and then
            // day 3, the swap gives the range day 3 to day 5; entries in between are ignored.
            if (_dates != null && _dates.Count > 0)
            {
                FilterDates = true;
                _startDate = _dates[0];
                _endDate = _dates[_dates.Count - 1];
                if (_startDate > _endDate)
                {
                    _startDate = _dates[_dates.Count - 1];
                    _endDate = _dates[0];
                }

                // Moves the end to one second before midnight after the end day, so records from
                // any time on that day still pass.
                _endDate = _endDate.AddDays(1).Subtract(new TimeSpan(0, 0, 1));
                Refresh();
            }
            else
            {
                // A null or empty collection turns date filtering off, and the caller's collection
                // is cleared as well.
                FilterDates = false;
                _dates?.Clear();
                Refresh();
            }
        }
    }

    public ICollectionView CollectionView
    {
        get => _collectionViewSource.View;
        // The value is ignored; the view always comes from _collectionViewSource.
        protected set
        {
            //do nothing
        }
    }

    public List<Record> Selection
    {
        set
        {
            // Each assignment replaces the earlier selection; records with any other protocol are
            // dropped.
            _selection.Clear();
            foreach (var record in value)
            {
                if (record.ItemProtocol == "file:")
                {
                    _selection.Add(record);
                }
            }

            // These flags are computed from _selection each time they are read, so they are
            // re-raised after every change for menu bindings to update.
            RaisePropertyChanged(nameof(ShowSendToRunningQueue));
            RaisePropertyChanged(nameof(ShowSendToDesignView));
            RaisePropertyChanged(nameof(ShowCopyProcedureToNewExperiment));
            RaisePropertyChanged(nameof(EnableCopyProcedureToNewExperiment));
            RaisePropertyChanged(nameof(HasProcedureSignals));
            RaisePropertyChanged(nameof(ShowSeparator));
        }
    }

    // Record Count Code
    public int FilteredRecordCount
    {
        set
        {
            _filteredRecordCount = value;
            RaisePropertyChanged(nameof(RecordCount));
        }
    }

    /// <summary>
    /// Formats the stored count into the TotalRecords resource text.
    /// </summary>
    public string RecordCount => string.Format(CommonResources.TotalRecords, _filteredRecordCount);

    #endregion Implemented Properties

    #region Implemented Commands

    public ICommand ClearFilterCommand { get; private set; }

    #endregion Implemented Commands

    #region Data Available For Derived Classes To Use

    /// <summary>
    /// Builds UserPath/History/&lt;assembly version&gt;/&lt;suffix&gt;_History.setting, so each
    /// assembly version and instrument family has its own file; for a thermal instrument the name
    /// is Thermal_History.setting.
    /// </summary>
    public string SettingsFile => Path.Combine(Path.Combine(SettingsFolder, SettingsSuffix + "_History.setting"));

    public string SettingsFolder => Path.Combine(Path.Combine(ApplicationService.UserPath, "History"), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

    private string SettingsSuffix
    {
        get
        {
            // The first matching family wins, in the order TMA, thermal, rheology; with no match
            // the file name is just _History.setting.
            string retVal = "";
            if (IsTma)
            {
                retVal = "Tma";
            }
            else if (IsThermal)
            {
                retVal = "Thermal";
            }
            else if (IsRheology)
            {
                retVal = "Rheology";
            }
            return retVal;
        }
    }

    /// <summary>
    /// TrueForAll is true on an empty list, so with no selection this depends only on permission
    /// and connection. Records are compared by the raw instrument type string.
    /// </summary>
    public bool ShowSendToRunningQueue =>
        GuardianAllowed
        && InstrumentService.IsConnected
        && _selection.TrueForAll(r =>
            r.InstrumentType == InstrumentService.Cortex.Model.ToString());

    public bool ShowSendToDesignView
    {
        get
        {
            // Both types are mapped through FromInstrumentTypeName before comparing. A missing
            // Cortex fails every record, but an empty selection still yields true because the
            // lambda never runs.
            return GuardianAllowed && _selection.TrueForAll(r =>
            {
                if (InstrumentService.Cortex is not null)
                {
                    MercuryInstrumentTypes? selectedRecordInstrumentType = Model.FromInstrumentTypeName(r.InstrumentType);
                    MercuryInstrumentTypes? instrumentType = Model.FromInstrumentTypeName(InstrumentService.Cortex.Model.ToString());
                    return selectedRecordInstrumentType == instrumentType;
                }
                else
                {
                    return false;
                }
            });
        }
    }

    /// <summary>
    /// The &amp;&amp; chain short-circuits, so _selection[0] and the plugin cast are evaluated only
    /// once rheology is confirmed and exactly one record is selected.
    /// </summary>
    public bool ShowCopyProcedureToNewExperiment
        => GuardianAllowed
            && Model.IsRheology(InstrumentService.GetInstrumentType)
            && _selection.Count == 1
            && Model.StringMatchesRheoType(_selection[0].InstrumentType, (ApplicationService.PluginDelegate as CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument)!.InstrumentType);

    public bool EnableCopyProcedureToNewExperiment
        => _selection.Count == 1 && !InstrumentService.IsRunning;

    public bool ShowSeparator => ShowSendToRunningQueue || ShowSendToDesignView || ShowCopyProcedureToNewExperiment;

    /// <summary>
    /// False when there is no Guardian; otherwise the current user's copy-procedure setting
    /// decides.
    /// </summary>
    public bool GuardianAllowed => ApplicationService.Guardian is not null && ApplicationService.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CopyProcedureFromDataFileSettingGuid);

    public ObservableCollection<string> CurrentSegments => _currentSegments;

    public ObservableCollection<string> CurrentSignals => _currentSignals;

    public bool HasProcedureSignals => CurrentSignals.Count > 0;

    #endregion Data Available For Derived Classes To Use

    #region Data Available For Outside To Bind

    public ICommand OpenResultsCommand { get; protected set; }

    public bool IsLoaderIdle => ApplicationService.IsLoaderIdle;

    public bool IsRheology => Model.IsRheology(InstrumentService.GetInstrumentType);

    public bool IsThermal => Model.IsThermal(InstrumentService.GetInstrumentType);

    public bool IsTma => Model.IsTma(InstrumentService.GetInstrumentType);

    /// <summary>
    /// Short-circuits so Cortex is read only for thermal instruments.
    /// </summary>
    public bool IsX3 => IsThermal && Model.IsX3(InstrumentService.Cortex.Model);
    #endregion Data Available For Outside To Bind

    #region Event Handlers

    private void View_CurrentChanged(object sender, EventArgs e)
    {
        // Cleared first, so old segments and signals disappear even when a later check returns
        // early.
        CurrentSegments.Clear();
        CurrentSignals.Clear();
        if (_collectionViewSource.View.CurrentItem is not Record h)
        {
            return;
        }
        // Records with a blank instrument type, or undefined in any letter case, are skipped
        // without reading a file.
        if (string.IsNullOrWhiteSpace(h.InstrumentType) || h.InstrumentType.ToLower() == "undefined")
        {
            return;
        }
        // Reads only the header of the record's file; a failed read leaves both lists empty.
        ResultsDocHeaderOnly r = new();
        if (r is null || !r.ReadFile(h.ItemPath))
        {
            // Assume We Failed to Load
            return;
        }
        string segments;
        string signals;

        // A missing key leaves the string null, and that list stays empty.
        r.Metadata.TryGetValue("proceduresegments", out segments);// Segments
        r.Metadata.TryGetValue("proceduresignals", out signals);// Signals
        if (segments is not null)
        {
            // Segments split on both ; and #, so a#b;c gives a, b and c; signals below split on ;
            // only.
            var managerSeg = segments.Split(new[] { ';', '#' });
            foreach (string s in managerSeg)
            {
                CurrentSegments.Add(s);
            }
        }
        if (signals is not null)
        {
            var managerSig = signals.Split(';');
            foreach (string s in managerSig)
            {
                CurrentSignals.Add(s);
            }
        }
    }

    private void View_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Raises RecordCount only for list-based views; the number itself is not changed here and
        // comes from FilteredRecordCount.
        if (_collectionViewSource.View is ListCollectionView)
        {
            RaisePropertyChanged(nameof(RecordCount));
        }
    }

    #endregion Event Handlers

    #region Private / Protected Methods and Data Members

    /// <summary>
    /// Filter callback for the view: null items are hidden. Other items pass when Record.Match
    /// accepts the current patterns and, while FilterDates is on, the date range.
    /// </summary>
    protected bool Matches(object item)
    {
        if (item is null) { return false; }
        return (item as Record).Match(SearchPatterns, FilterDates, _startDate, _endDate);
    }

    protected void Refresh()
    {
        // Skips the refresh when no view exists.
        if (CollectionView is not null)
        {
            CollectionView.Refresh();
        }
    }

    protected void OnSearch(object arg)
    {
        // The text is read through SearchTerms, so the setter stores it before calling here; arg
        // is not used.
        var trimmed = SearchTerms.TrimStart().TrimEnd();
        // Escape regular expression syntax characters with spaces
        trimmed = Regex.Replace(trimmed, @"\[", " ");
        trimmed = Regex.Replace(trimmed, @"\]", " ");
        trimmed = Regex.Replace(trimmed, @"\(", " ");
        trimmed = Regex.Replace(trimmed, @"\)", " ");
        trimmed = Regex.Replace(trimmed, @"\^", " ");
        trimmed = Regex.Replace(trimmed, @"\$", " ");
        trimmed = Regex.Replace(trimmed, @"\{", " ");
        trimmed = Regex.Replace(trimmed, @"\}", " ");
        trimmed = Regex.Replace(trimmed, @"\|", " ");
        trimmed = Regex.Replace(trimmed, @"\+", " ");
        trimmed = Regex.Replace(trimmed, @"\?", " ");
        trimmed = Regex.Replace(trimmed, @"\\", " ");
        trimmed = Regex.Replace(trimmed, @" +", " ");
        trimmed = trimmed.TrimStart().TrimEnd();
        // Example: "  a(b)  c " trims to "a(b)  c". The brackets become spaces, giving "a b   c",
        // and runs of spaces collapse to "a b c". The split then yields a, b and c.
        SearchPatterns = trimmed.Split(' ');
        Refresh();
    }

    public void Action(Actions action)
    {
        List<Record> copy = new(_selection); // To avoid enumerator exceptions
        // The current item is added when it is missing, so an action reaches it even with an empty
        // selection, and it is never listed twice.
        if (_collectionViewSource.View.CurrentItem is Record current)
        {
            if (!copy.Contains(current))
            {
                copy.Add(current);
            }
        }
        switch (action)
        {
            case Actions.OpenInResultsPane:
                {
                    Model.ApplyAction(action, copy);
                    // Re-raised after opening so bindings read the loader state again.
                    RaisePropertyChanged(nameof(IsLoaderIdle));
                }
                break;

            case Actions.SendToRunningQueueWSI:
                {
                    Model.ApplyAction(action, copy);
                }
                break;

            case Actions.SendToRunningQueueWOSI:
                {
                    Model.ApplyAction(action, copy);
                }
                break;

            case Actions.SendToDesignViewWSI:
            case Actions.SendToDesignViewWOSI:
            case Actions.CopyProcedureToNewExperiment:
                {
                    Model.ApplyAction(action, copy);
                }
                break;

            case Actions.CopySelectedDataFiles:
                {
                    Model.ApplyAction(action, copy);
                }
                break;

            case Actions.ShowProcedureInfo:
                {
                    // Opens the property window without using the record list.
                    ApplicationService.ShowHistoryPropertyWindow();
                }
                break;

            case Actions.CustomizeColumns:
                {
                    // Opens the column selector dialog by name; the callback ignores the dialog
                    // result.
                    var p = new DialogParameters("title=Column Selector");
                    DialogService.ShowDialog("HistoryColumnSelectDialog", p, r => { });
                }
                break;

            case Actions.Refresh:
                Model.ApplyAction(action, copy);
                break;
        }
    }

    private void OnClearFilter(object arg)
    {
        // Empties the date collection directly, not through Dates, and turns date filtering off
        // before the SearchTerms setter refreshes. That refresh therefore already drops the date
        // range.
        if (_dates is not null)
        {
            _dates.Clear();
        }
        FilterDates = false;
        SearchTerms = "";
    }

    private void OnOpenResultsCommand(object arg)
    {
        // Results open only while the loader is idle; otherwise a busy warning is shown and
        // nothing is opened.
        if (ApplicationService.IsLoaderIdle)
        {
            Action(Actions.OpenInResultsPane);
            return;
        }

        // Loader Is Busy
        // Do not allow change
        TAMessageBox.Show(CommonResources.ResultsManagerBusy, CommonResources.BusyLoading, MessageBoxIcon.Warning, "");
    }

    #endregion Private / Protected Methods
}
