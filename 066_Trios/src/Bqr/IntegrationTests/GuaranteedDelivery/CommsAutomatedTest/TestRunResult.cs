/*
 * Result of one guaranteed-delivery send as measured by TestRunner: either the protocol response
 * with start and end times and byte counts, or the exception the send threw. The summary tracker
 * reads these values to count exceptions, successes and failures and to work out timing and
 * throughput.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace Trios.Bqr.IntegrationTests.GuaranteedDelivery.CommsAutomatedTest
{
    public sealed class TestRunResult
    {
        /// <summary>
        /// Used for a run that failed before a response existed; the response is null, and both
        /// times and both byte counts are zero.
        /// </summary>
        public TestRunResult(
            Exception exceptionThrown)
            : this(      
                  response: null,
                  exceptionThrown: exceptionThrown,
                  startTimeMS: 0,
                  endTimeMS: 0,
                  sentByteCount: 0,
                  receivedByteCount: 0)
        {
            
        }

        public TestRunResult(
            GuaranteedDeliveryProtocolSendResponse response,
            long startTimeMS,
            long endTimeMS,
            int sentByteCount,
            int receivedByteCount)
            : this(      
                   response: response,
                   exceptionThrown: null,
                   startTimeMS: startTimeMS,
                   endTimeMS: endTimeMS,
                   sentByteCount: sentByteCount,
                   receivedByteCount: receivedByteCount)
        {
            
        }

        public TestRunResult(
            GuaranteedDeliveryProtocolSendResponse response,
            Exception exceptionThrown,
            long startTimeMS,
            long endTimeMS,
            int sentByteCount,
            int receivedByteCount)
        {
            Response = response;
            ExceptionThrown = exceptionThrown;
            StartTimeMS = startTimeMS;
            EndTimeMS = endTimeMS;
            SentByteCount = sentByteCount;
            ReceivedByteCount = receivedByteCount;
        }

        public GuaranteedDeliveryProtocolSendResponse Response { get; }

        public Exception ExceptionThrown { get; }

        public long StartTimeMS { get; }

        public long EndTimeMS { get; }

        /// <summary>
        /// End minus start in milliseconds, passed through AlwaysPositive and cast to int; e.g.
        /// start 1000 and end 1250 give 250.
        /// </summary>
        public int ElapsedTimeMS => (int)(EndTimeMS - StartTimeMS).AlwaysPositive();

        public int SentByteCount { get; }

        public int ReceivedByteCount { get; }

        /// <summary>
        /// Equals SentByteCount alone; the summary tracker uses it for byte totals and throughput.
        /// </summary>
        public int TotalByteCount => SentByteCount;
    }
}
