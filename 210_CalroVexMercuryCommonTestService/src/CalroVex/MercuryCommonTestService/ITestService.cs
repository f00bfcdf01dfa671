/*
 * Declares the whole contract of the test service, joining the management, support, current-test,
 * running-test and queue-info interfaces with its own members for creating, loading, saving,
 * filtering and editing tests. Members that repeat ITestSupport and ITestsManagement with the same
 * signatures let one public implementation serve every interface. In TestService, selecting a test
 * moves Current, a status change to Running sets Running, and FilterType picks the queue the
 * commands act on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// The test service: keeps the tests of the instrument's design and running queues, the
    /// current test and the segments being edited.
    /// </summary>
    public interface ITestService : IService, INotifyPropertyChanged, IDisposable, ITestsManagement, ITestSupport, ICurrenTestSupport, IRunningTestSupport, IQueueInfo
    {
        void Add(ITest test);
        void Add(List<ITest> tests);
        /// <summary>
        /// Matches ITestSupport.AddSegment; every SegmentCollection name equals Current or Running,
        /// so the call always targets one of those two lists.
        /// </summary>
        void AddSegment(ISegment segment, SegmentCollection collection);
        void AddSequenceFromInstrument(MercuryTestStatus status, List<byte> bytes);
        IApplicationService ApplicationService { get; set; }
        void ApplyEdit(SegmentCollection collection);
        void BeginEdit(SegmentCollection collection);
        ICalibrationService CalibrationService { get; set; }
        void CancelEdit(SegmentCollection collection);
        int CountAll();
        int CountAllExceptScheduled();
        int CountAllExceptSelected();
        void CreateAppend(uint numberToCreate);
        void CreateAt(uint index);
        void CreateClear();
        void CreateClear(uint numberToCreate);
        void CreateInsert(uint numberToCreate);
        ITest CreateNew(IMercuryInstrument instrumentService = null);
        ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design);
        /// <summary>
        /// TestService sets this on the dispatcher thread when a test becomes selected while
        /// UpdateCurrent is true, after clearing IsCurrent on every other test.
        /// </summary>
        ITest Current { get; set; }
        ObservableCollection<ISegment> CurrentSegmentCollection { get; }
        /// <summary>
        /// TestService raises this with null event args when the current test's TestType,
        /// CheckBox1, CheckBox2 or CheckBox3 changes.
        /// </summary>
        event EventHandler CurrentTestTypeChanged;
        List<ITest> DeepCloneTests(List<ITest> tests);
        void DeleteAll();
        void DeleteAllExceptScheduled();
        void DeleteAllExceptSelected();
        /// <summary>
        /// Selecting a Running, Scheduled or Design test hidden by the filter switches this to
        /// RunningQueue or DesignQueue.
        /// </summary>
        FilterType FilterType { set; get; }
        ITest FirstScheduled { get; }
        event Model.ChangedEventHandler FirstScheduledChanged;
        /// <summary>
        /// The Can handlers of TestService disable insert, copy and delete when this returns an
        /// empty list for FilterType.
        /// </summary>
        List<ITest> GetListFilteredTests(FilterType filterType);
        List<byte> GetSequence(MercuryTestStatus status);
        List<ITest> GetTestsFromStream(Stream stream, IMercuryInstrument instrumentService = null);
        bool HasDesigned { get; }
        bool HasScheduled { get; }
        List<MercuryHeatCpStandard> HeatCpStandardsList { get; set; }
        void InsertSegment(ISegment segment, SegmentCollection collection, Int32 index);
        void InsertTest(int index, ITest test);
        IMercuryInstrument InstrumentService { get; set; }
        bool IsEditingRunningSegments { get; }
        bool IsEditingSegments { get; }
        void LoadProcedure(string filename);
        void LoadProcedureAndCreateTest(string filename);
        void LoadSequenceAsync(MercuryTestStatus status, string filename);
        bool LoadSequenceSequential(MercuryTestStatus status, string filename);
        void MoveTest(int oldIndex, int newIndex);
        ObservableCollection<ISegment> ModifiedSegmentSource();
        INotificationService NotificationService { get; set; }
        void NotifyCurrent();
        /// <summary>
        /// TestService calls this when a test added to the collection is first in the running
        /// queue, when a queued test turns Incomplete while others remain, and after some moves of
        /// scheduled tests.
        /// </summary>
        void NotifyFirstScheduledIfPresent();
        int PanNumberMax { get; }
        bool ReadTest(ITest test, BinaryReader reader);
        List<int> ReferencePans { get; }
        void RemoveTest(ITest test);
        void RemoveTest(List<ITest> tests);
        /// <summary>
        /// Set by TestService whenever a test's Status changes to Running; only the getter is
        /// public here.
        /// </summary>
        ITest Running { get; }
        ObservableCollection<ISegment> RunningSegmentCollection { get; }
        void SaveProcedure(string filename);
        void SaveSequence(FilterType filter, string filename);
        bool SaveTests(List<ITest> tests, string filename);
        ObservableCollection<ISegment> SegmentSource { get; }
        ISignalsService SignalService { get; set; }
        List<MercuryCTEStandard> StandardCTEList { get; set; }
        List<MercuryHumidityStandard> StandardHumidityVerificationList { get; set; }
        List<MercuryTemperatureKCellStandard> TemperatureStandardList { get; set; }
        Dictionary<string, Dictionary<string, string>> TestProperties { get; }
        ReadOnlyCollection<ITest> Tests { get; }
        List<IThermalPan> Tray { get; set; }
        ITestServiceTriosPluginDelegate TriosPluginDelegate { get; set; }
        void UnselectAll();
        /// <summary>
        /// When false, selecting a test raises only TestSelected and refreshes command states,
        /// leaving Current and IsCurrent as they are.
        /// </summary>
        bool UpdateCurrent { get; set; }
        ITest UpdateImportedTest(ITest test, bool keepAutoCalGuid = false);
        EntityId WriteTest(ITest test, IWriter writer, object context);
    }
}
