/*
 * Contract the history view binds to: search and date inputs, the filtered collection view,
 * selection and the action entry point, record count text, settings paths, and flags that decide
 * which commands show. Dates, Selection and FilteredRecordCount are write-only, so the view pushes
 * values in and reads their effects through other members.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Infragistics.Collections;
using Prism.Interactivity.InteractionRequest;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.AppCommonViewModels.ViewModel;

public interface IHistoryViewModel : IViewModel<IHistoryService>
{
    string SearchTerms { set; get; }
    DateCollection Dates { set; }
    ICollectionView CollectionView { get; }
    /// <summary>
    /// In the implementation, a setter call replaces the earlier selection and keeps only records
    /// whose protocol is file:.
    /// </summary>
    List<Record> Selection { set; }
    void Action(Actions action);
    int FilteredRecordCount { set; }
    /// <summary>
    /// Text built from the last FilteredRecordCount value, not from the view itself.
    /// </summary>
    string RecordCount { get; }
    ICommand ClearFilterCommand { get; }
    InteractionRequest<Notification> SelectRequest { get; }
    ICommand OpenResultsCommand { get; }
    IMercuryInstrument InstrumentService { get; }
    bool IsLoaderIdle { get; }
    ObservableCollection<string> CurrentSegments { get; }
    ObservableCollection<string> CurrentSignals { get; }
    string SettingsFolder { get; }
    string SettingsFile { get; }
    IApplicationService ApplicationService { get; }
    bool ShowSendToRunningQueue { get; }
    bool ShowSendToDesignView { get; }
    bool ShowCopyProcedureToNewExperiment { get; }
    bool EnableCopyProcedureToNewExperiment { get; }
    bool HasProcedureSignals { get; }
    bool ShowSeparator { get; }
    bool GuardianAllowed { get; }
    bool IsRheology { get; }
    bool IsThermal { get; }
    bool IsTma { get; }
    bool IsX3 { get; }
}
