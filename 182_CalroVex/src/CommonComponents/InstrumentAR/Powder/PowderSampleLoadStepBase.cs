/*
 * Runs a powder sample-load step that reads block data from the instrument while the step's gap
 * action proceeds. SendInitialValues extends the base setup: it sets motor velocity to zero, waits
 * half a second, stores the gap, configures all data channels and sends a sampling command built
 * from InitialSamplingRate and RateDividePoints. InitializeParametersForRun creates the block
 * reader. DataReader starts the reader, loops in ReadDataForStep storing each batch into the
 * active results matrix until collection ends or is aborted, then stops it.
 */
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    class PowderSampleLoadStepBase : ConditioningSampleLoadStep, IStepGapValue
    {
        /// <summary>
        /// The defaults 7 and 1000000 are set only by the constructor that takes an instrument. The
        /// single-argument constructor leaves both at zero.
        /// </summary>
        public int InitialSamplingRate { get; set; }
        public int RateDividePoints { get; set; }

        private ResultsMatrix _activeResults;

        public PowderSampleLoadStepBase(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            InitialSamplingRate = 7;
            RateDividePoints = 1000000;
        }
        public PowderSampleLoadStepBase(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        /// <summary>
        /// Falls back to the base Results matrix whenever no override has been assigned.
        /// </summary>
        private ResultsMatrix ActiveResults
        {
            get
            {
                return _activeResults ?? Results;
            }
            set
            {
                _activeResults = value;
            }
        }

        protected override bool AbortGapActionEndOfInstrumentActions { get { return true; } }

        protected PtBackgroundDataReader BlockDataReader { get; set; }

        /// <summary>
        /// Each stage runs only if CheckContinue accepts the previous result, so the first failure
        /// skips every later stage and is returned.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError retVal = base.SendInitialValues();
            if (CheckContinue(retVal))
            {
                // The gap is read only after velocity has been set to zero and the half-second
                // wait has passed, and the user may cut that wait short.
                retVal = Instrument.MotorControlInternal.SetVelocity(0.0, CommsRequestFlags.MultipleInstructionSkipStart);
            }
            if (CheckContinue(retVal))
            {
                using (WaitTimeHandler wait = new WaitTimeHandler(0.5, "", AllowUserOverride.Yes, Instrument) { ShowTimeToGo = false })
                {
                    retVal = wait.Wait();

                }
            }

            if (CheckContinue(retVal))
            {
                retVal = ReadAndStoreGap();
            }

            if (CheckContinue(retVal))
            {
                retVal = SendDataConfigure(DataConfigureSettings.PtAll);
            }

            if (CheckContinue(retVal))
            {
                // The sampling command is built from InitialSamplingRate and RateDividePoints. Its
                // first and last arguments are fixed at false and 0.
                string cmd = PtBlockDataReader.MakeSampleBCommand(false, InitialSamplingRate, RateDividePoints, 0);
                var cmdRequest = new CommsRequest(cmd, CommsRequestFlags.MultipleInstructionSkipStart, Instrument);
                retVal = cmdRequest.Request();
            }

            return retVal;
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            // The reader must exist before DataReader runs. If it is null, DataReader does nothing
            // and leaves DataReadFailReason unchanged.
            BlockDataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);

            return base.InitializeParametersForRun();
        }

        protected override void DataReader()
        {
            if (BlockDataReader != null)
            {
                BlockDataReader.Start();

                DataReadFailReason = ReadDataForStep();

                // Stop runs after ReadDataForStep returns, whether collection ended normally or
                // was aborted.
                BlockDataReader.Stop();
            }
        }

        private ActualCommsError ReadDataForStep()
        {
            ActualCommsError errorFromProcess = ActualCommsError.NoError;

            // The order of this array matters, because WaitAny returns an index into it. Only
            // index 0 means data is ready, and both the end-of-collection and the user-abort
            // events fall to the else branch.
            WaitHandle[] waitHandles = new WaitHandle[] { BlockDataReader.DataAvailableEvent, BlockDataReader.EndDataCollectionEvent, Instrument.UserAbortEvent };

            //while all is fine and we are not ending
            while (!EndDataCollection && errorFromProcess.IsNoError)
            {
                // WaitAny on data available, end of data and user abort
                int retVal = WaitHandle.WaitAny(waitHandles);

                if (retVal == 0 /* WaitHandle Data is available */)
                {
                    //We got block message
                    if (BlockDataReader.Count > 0)
                    {
                        //There's data to use

                        StoreAllData();
                    }
                }
                else
                {
                    // user push stop or other event signaled stop
                    if (RequireAbortStep)
                    {
                        // UserAbort is reported only when RequireAbortStep is set. Otherwise the
                        // loop exits and NoError is returned.
                        errorFromProcess = ActualCommsError.UserAbort;
                    }
                    break;
                }
            }  //while not done

            return errorFromProcess;
        }

        protected virtual void StoreAllData()
        {
            var resultsMatrix = ActiveResults;
            if (resultsMatrix != null && BlockDataReader != null && BlockDataReader.Count > 0)
            {
                //Commit all this based on being sample B
                using (Transaction trans = Transaction.On(resultsMatrix))
                {
                    // Drains every queued record inside one transaction. It stops early once
                    // CheckStepEnded reports the end, and any records still queued stay in the
                    // reader.
                    while (BlockDataReader.Count > 0)
                    {
                        StoreData(BlockDataReader.GetData());

                        //this may set EndDataCollection
                        if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records flagged NotReady are not written, though the transaction is still opened. The
        /// method returns that same flag, so true means the record was not stored.
        /// </summary>
        protected override bool StoreData(PtData record)
        {
            var resultsMatrix = ActiveResults;
            if (resultsMatrix != null)
            {
                //Commit all this based on being sample B
                using (Transaction trans = Transaction.On(resultsMatrix))
                {
                    if (!record.NotReady)
                    {
                        StoreData(record, resultsMatrix);
                    }
                }

            }

            return record.NotReady;
        }
    }
}
