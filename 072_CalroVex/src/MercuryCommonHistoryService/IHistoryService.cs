/*
 * Defines the contract for a history service that holds an observable collection of records and is
 * initialized for one instrument type. It exposes user actions on records both as a call,
 * ApplyAction, and as an event, HistoryEvent, and both take the same action-plus-records
 * arguments. It also takes a settable logger delegate and answers instrument-type questions
 * through IInstrumentTypeCheck.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.MercuryCommonHistoryService
{
    public delegate void HistoryEventHandler(Actions action, List<Record> records);

    /// <summary>
    /// Members carry implicit values counting from zero, so OpenInResultsPane is 0, Export is 32
    /// and Scheduled is 33; inserting or reordering members shifts every later value.
    /// </summary>
    public enum Actions
    {
        OpenInResultsPane,
        CopySelectedDataFiles,
        SendToRunningQueueWSI,
        SendToRunningQueueWOSI,
        SendToDesignViewWSI,
        SendToDesignViewWOSI,
        ShowProcedureInfo,
        CustomizeColumns,
        CopyProcedureToNewExperiment,
        Refresh,
        Open,
        SaveAs,
        Transfer,
        CalCalProcedure,
        CalProcedure,
        EditCalProcedure,
        EditProcedure,
        SendMultipleCopyToQueue,
        SendMultipleCopyToQueueWithSampleDetails,
        SendMultipleToDesign,
        SendMultipleToDesignWithSampleDetails,
        SendToInstrumentAndOpen,
        SendToInstrumentAndOpenWithSample,
        SendToRunningQueueAndOpen,
        SendToRunningQueueAndOpenWithSample,
        CreateExperimentWithSameSample,
        CreateSemExperimentWithSameSample,
        LoadProcedure,
        LoadSemProcedure,
        LoadResults,
        LoadSemResults,
        Load,
        Export,
        // Actions the TMA and SDT instruments handle; appended so no value above moves
        Scheduled,
        ScheduledWithSample,
        SelectedDesign,
        SelectedDesignWithSample,
        CopyToRunQueue,
        CopyToRunQueueAndEditSample,
        CopyToDesignQueue,
        CopyToDesignQueueAndEditSample,
    }

    public interface IHistoryService : IService
    , INotifyPropertyChanged
    , IDisposable
    , IInstrumentTypeCheck
    {
        ObservableCollection<Record> Collection { get; }

        void Initialize(MercuryInstrumentTypes instrumentType);

        event HistoryEventHandler HistoryEvent;
        void ApplyAction(Actions action, List<Record> records);

        IMercuryInstrumentLogDelegate LoggerDelegate
        {
            get;
            set;
        }

        IList<string> InstrumentTypeNames(MercuryInstrumentTypes type);
    }

    public interface IInstrumentTypeCheck
    {
        /// <summary>
        /// The nullable return leaves room for a name that maps to no known type. The Is* checks
        /// below also accept null, so a result can be passed straight into them.
        /// </summary>
        MercuryInstrumentTypes? FromInstrumentTypeName(string name);

        bool IsThermal(MercuryInstrumentTypes? type);
        bool IsRheology(MercuryInstrumentTypes? type);
        bool IsTma(MercuryInstrumentTypes? type);
        bool IsX3(MercuryInstrumentModels? model);

        /// <summary>
        /// Unlike the checks above, this compares against InstrumentType rather than
        /// MercuryInstrumentTypes.
        /// </summary>
        bool StringMatchesRheoType(string s, InstrumentType type);
    }
}
