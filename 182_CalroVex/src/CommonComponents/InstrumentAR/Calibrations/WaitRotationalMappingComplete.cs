using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>Wait handler to transition to calibration is complete.</summary>
    class WaitRotationalMappingComplete : WaitStateHandler
    {
        private readonly CommsValueRequest _progressRequest;
        /// <summary>
        /// Progress is counted in hundredths per iteration: iteration 2 of 5 starts at 200 out of
        /// 500.
        /// </summary>
        public WaitRotationalMappingComplete(AllowUserOverride overrideAllowed, ArInstrument instrument, ScalarPool scalarPool, int iterationCount, int iterationNumber)
            : base(string.Empty, overrideAllowed, instrument)
        {
            ScalarPool = scalarPool;
            RequiredState = 1;
            // A state value of 1 from BIASSTAT marks mapping complete.
            StateRequest = new CommsValueRequest("BIASSTAT", CommsRequestFlags.CloseInstrument, instrument);
            _progressRequest = new CommsValueRequest("BIASPROG", CommsRequestFlags.CloseInstrument, instrument);
            IterationNumber = iterationNumber;
            ScalarPool[RotationalMappingHandler.ProgressId].SetValue(0, IterationNumber * 100);
            ScalarPool[RotationalMappingHandler.ProgressId].SetValue(1, iterationCount * 100);
        }

        public int IterationNumber { get; set; }

        private ScalarPool ScalarPool { get; set; }

        /// <summary> Calls back just before waiting.</summary>
        protected override void BeforeWait()
        {
            //No implementation required as of SFW-2421
        }

        /// <summary> Performs the wait, monitoring conditions (e.g. user aborted) relevant to overall test control. </summary>
        protected override ActualCommsError PerformWait()
        {
            ActualCommsError error = ActualCommsError.NoError;
            //NOTE -- this is the "outer" loop polling the instrument. The comms code also
            //has an "inner" wait loop to handle fundamental timeout/hardware failure. If
            //both conditions are monitored, the values must be set so that this mode wait would terminate
            //only when the inner loop runs out of time, since ending the wait on this level implies no
            //data has been collected.
            bool completed = false;
            try
            {
                // Display buffer updates are turned off while polling and always restored in the
                // finally block.
                Instrument.Comms.CommsDisplayBufferUpdateEnabled = false;
                while (!completed && error.IsNoError)
                {
                    error = RequestState();
                    if (error.IsNoError)
                    {
                        // A user abort or override ends the wait without an error; the reason is
                        // given by TerminationReason.
                        if (Instrument.UserAborted || Instrument.UserOverridden)
                        {
                            TerminationReason = Instrument.UserOverridden
                                ? WaitTerminationReason.UserOverride
                                : WaitTerminationReason.UserAborted;
                            break;
                        }
                        // else
                        completed = IsWaitCompleted;
                        if (!completed)
                        {
                            error = _progressRequest.Request();
                            if (error.IsNoError)
                            {
                                // Instrument progress (0 to 100) is offset by whole iterations, so
                                // iteration 2 at 40 shows 240.
                                ScalarPool[RotationalMappingHandler.ProgressId].SetValue(0, _progressRequest.IntValue + IterationNumber * 100);

                            }
                        }
                    }
                }


                // If a comms error ended the loop, no termination reason is set here and the error
                // is returned.
                if (completed)
                {
                    TerminationReason = WaitTerminationReason.StateCompleted;
                }
            }
            finally
            {
                Instrument.Comms.CommsDisplayBufferUpdateEnabled = true;
            }

            return error;
        }
    }
}
