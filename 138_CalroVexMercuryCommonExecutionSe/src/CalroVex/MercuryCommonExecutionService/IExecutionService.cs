/*
 * Declares the contract for running tests on a Mercury instrument. Callers add, peek at and remove
 * tests, and drive the run through the Start, Stop, Skip and stop-variant commands. They observe
 * it through events for test start, new records, procedure start, readiness, cancellation and
 * final results. Instrument-specific steps go to the settable InstrumentDelegate.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonExecutionService
{
    /// <summary>
    /// The execution service: runs the queued tests on the instrument and reports their
    /// progress and results.
    /// </summary>
    public interface IExecutionService : IService, INotifyPropertyChanged, IDisposable
    {
        void AboutToCloseApp();
        event Action<ITest> AboutToStartTest;
        bool CanRun(bool fromHere = false);
        event Action CancelTest;
        ISegment CurrentSegment { get; set; }
        ITest CurrentTest { get; }
        event Action<IMercuryFile, MercuryProcedureStatus> FinalResults;
        void InitialTemperatureSegmentDismissed(ITest test);
        bool IsReading { get; }
        event Action<IMercuryRecord> NewRecord;
        ITest PeekTest();
        MercuryProcedureRunStatus ProcedureRunStatus { get; }
        event Action<IMercuryProcedure, bool> ProcedureStart;
        void PushTest(ITest test, MercuryTestStatus status);
        event Action<IMercuryFile> Ready;
        void RemoveTest(ITest test);
        /// <summary>
        /// A caller that passes only the procedure gets a null test, an offset of 0 and fetch set
        /// to false.
        /// </summary>
        void ResumeProcedure(IMercuryProcedure procedure, ITest test = null, int offset = 0, bool fetch = false);
        void ResumeSequence(bool resumeNow = false);
        /// <summary>
        /// Turns an instrument segment record into a UI segment, built through the factory the
        /// caller supplies.
        /// </summary>
        ISegment SegmentForInstrumentSegmentId(MercurySgmtRecord sr, IInstrumentItemSegmentFactory segmentFactory);
        ICommand Skip { get; }
        ICommand Start { get; }
        bool Started { get; }
        IExecutionServiceInstrumentDelegate InstrumentDelegate { get; set; }
        ICommand Stop { get; }
        ICommand StopAfterCurrent { get; }
        ICommand StopCurrentContinueNext { get; }
        /// <summary>
        /// Leaving out the argument passes true for disposition.
        /// </summary>
        void StopSequence(bool disposition = true);
    }
}
