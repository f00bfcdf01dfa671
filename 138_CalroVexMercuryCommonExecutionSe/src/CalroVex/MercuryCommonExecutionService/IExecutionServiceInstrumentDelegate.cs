using CalroVex.MercuryCommonTestService;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonExecutionService
{
    /// <summary>
    /// What the execution service asks of the instrument while it runs a sequence of tests:
    /// whether the instrument is ready, the procedure preamble and epilogue, and the sequence
    /// and segment callbacks.
    /// </summary>
    public interface IExecutionServiceInstrumentDelegate
    {
        bool Ready();

        bool ContinueSequence(ITest test);

        void InitialTemperatureSegmentEncountered(ITest test);

        IInstrumentItemBinaryWritable ProcedurePreamble { get; }

        IInstrumentItemBinaryWritable ProcedureEpilogue { get; }

        IInstrumentItemBinaryWritable ProcedurePreambleFromTest(ITest test);

        void SegmentStart(ISegment uiSegment);

        void SequenceEnd(ITest test);
    }
}
