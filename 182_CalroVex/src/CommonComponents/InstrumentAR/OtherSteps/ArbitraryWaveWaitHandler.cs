/*
 * Runs a wait step while data is collected and watches the transient data collector for an error
 * during that wait. During PerformWait an idle-time callback is registered that polls the
 * collector. The first error it sees is stored in DataCollectionFailReason and signals the event
 * given to the base class as Event1. The callback is removed when the wait returns or throws, and
 * again on disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Extends the WaitTimeHandler to also monitor whether the data 
    /// collection thread reports an error.
    /// </summary>
    class ArbitraryWaveWaitHandler : WaitTimeHandler
    {
        private TransientDataCollector DataCollector { get; set; }
        /// <summary>
        /// Starts unset and is set by OnIdleTickErrorCheck once a collection error is found.
        /// Nothing here resets it, so it stays signalled for the rest of the object's lifetime.
        /// </summary>
        private readonly ManualResetEvent _transientErrorEvent = new ManualResetEvent(false);

        public ArbitraryWaveWaitHandler(TransientDataCollector dataCollector, 
            ArInstrument instrument)
            : base(0d, Resources.CollectingData, AllowUserOverride.No, instrument)
        {
            DataCollector = dataCollector;
            Event1 = _transientErrorEvent;
            // Starts as NoError so that the first idle tick queries the collector.
            DataCollectionFailReason = ActualCommsError.NoError;
        }

        public ActualCommsError DataCollectionFailReason { get; private set; }

        protected override ActualCommsError PerformWait()
        {
            ActualCommsError result = ActualCommsError.NoError;
            // With a zero or negative TimeToWait, nothing is registered and NoError is returned
            // without waiting.
            if (TimeToWait > 0.0)
            {
                try
                {
                    App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 1000), OnIdleTickErrorCheck);
                    result = base.PerformWait();
                }
                finally
                {
                    // Runs even if the base wait throws, so the scheduler does not keep this
                    // handler's callback after the wait.
                    App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickErrorCheck);
                }
            }
            return result;
        }

        /// <summary>
        /// On an idle tick, see if the data collector has stopped with an error.
        /// Capture the error, and end the wait.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnIdleTickErrorCheck(object sender, EventArgs e)
        {
            // Once an error is stored, later ticks do nothing, so the first error reported is the
            // one kept.
            if (DataCollectionFailReason.IsNoError)
            {
                DataCollectionFailReason = DataCollector.CheckError();
                if (!DataCollectionFailReason.IsNoError)
                {
                    _transientErrorEvent.Set();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_transientErrorEvent != null)
                {
                    _transientErrorEvent.Close();
                }

                // Repeats the removal done after PerformWait, covering a handler that is disposed
                // while still registered.
                App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickErrorCheck);
            }
            base.Dispose(disposing);
        }

    }
}
