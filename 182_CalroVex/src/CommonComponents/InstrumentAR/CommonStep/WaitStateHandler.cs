/*
 * Waits until a polled integer state from the instrument equals RequiredState, showing StatusText
 * meanwhile. StateRequest and RequiredState must be set before Wait is called.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using StatusControlDisplayItems = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StatusControlDisplayItems;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class WaitStateHandler : WaitHandlerBase
    {
        public WaitStateHandler(string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument) : base(statusText, overrideAllowed, instrument)
        {
        }

        public int RequiredState { get; set; }
        public CommsValueRequest StateRequest { get; set; }

        /// <summary>
        /// Compares the value from the last request, so it is only meaningful after RequestState.
        /// </summary>
        protected bool IsWaitCompleted
        {
            get { return (StateRequest.IntValue == RequiredState); }
        }

        protected override void BeforeWait()
        {
            // Text and display flag are written in one transaction on the status pool.
            using (Transaction.On(this.Instrument.StatusScalarPool))
            {
                this.StatusText1 = this.StatusText;
                this.StatusDisplay = StatusControlDisplayItems.Text1;
            }
        }

        /// <summary>
        /// Each pass issues one request and compares the result. The loop ends on a match, a comms
        /// error, or a user abort or override. TerminationReason becomes Completed only on a match
        /// and stays Unknown after a comms error. It becomes UserOverride or UserAborted on user
        /// action, and neither returns a comms error.
        /// </summary>
        protected override ActualCommsError PerformWait()
        {
            ActualCommsError ceError = ActualCommsError.NoError;
            bool finished = false;

            while ((!finished) && (ceError.IsNoError))
            {
                ceError = this.RequestState();

                if (ceError.IsNoError)
                {
                    bool isAbortUserMode = this.Instrument.UserAborted || this.Instrument.UserOverridden;
                    if (!isAbortUserMode)
                    {
                        finished = this.IsWaitCompleted;
                    }
                    else
                    {
                        this.TerminationReason = (this.Instrument.UserOverridden)
                            ? WaitTerminationReason.UserOverride
                            : WaitTerminationReason.UserAborted;
                        break;
                    }
                }
            }

            if (finished)
            {
                this.TerminationReason = WaitTerminationReason.Completed;
            }

            return ceError;
        }

        protected ActualCommsError RequestState()
        {
            ActualCommsError commsError = StateRequest.Request();

            return commsError;
        }
    }
}
