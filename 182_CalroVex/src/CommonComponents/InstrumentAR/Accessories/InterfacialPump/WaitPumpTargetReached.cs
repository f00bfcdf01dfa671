/*
 * Waits for the syringe pump to report that its target has been reached, as one wait step built on
 * WaitHandlerBase. BeforeWait sets the status text and stopwatch display inside a transaction on
 * the instrument's status pool. PerformWait then polls the pump status until the target flag is
 * set, a comms error occurs, or the user aborts or overrides. AfterWait restores or replaces the
 * status display when an update was requested.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using Properties = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
        internal class WaitPumpTargetReached : WaitHandlerBase
        {
            private ISyringePump Pump { get; set; }
            public WaitPumpTargetReached(AllowUserOverride overrideAllowed, ArInstrument instrument, ISyringePump pump)
                : base(string.Empty, overrideAllowed, instrument)
            {
                Pump = pump;
            }

            protected override void BeforeWait()
            {
                using (Transaction.On(Instrument.StatusScalarPool))
                {
                    StatusText1 = Properties.Resources.WaitInterfacialPumpTarget;
                    StatusDisplay = StatusControlDisplayItems.StopWatch;
                }
            }

            protected override ActualCommsError PerformWait()
            {
                var actualError = ActualCommsError.NoError;
                var targetReached = false;

                // Status requests are sent back to back with no delay between them. Any comms
                // error from RequestStatus ends the loop and is returned unchanged, and
                // TerminationReason is not touched here.
                while ((!targetReached) && (actualError.IsNoError))
                {
                    string pumpStatus;
                    InterfacialPumpFlags pumpStatusFlags;
                    double infusedVolume;
                    actualError = Pump.RequestStatus(out pumpStatus, out pumpStatusFlags, out infusedVolume);
                    if (actualError.IsNoError)
                    {
                        // Abort and override are only checked after a successful status reply, so
                        // a pump that keeps failing ends the loop through its error instead. If
                        // both flags are set, override wins.
                        if (Instrument.UserAborted || Instrument.UserOverridden)
                        {
                            TerminationReason = Instrument.UserOverridden
                                ? WaitTerminationReason.UserOverride
                                : WaitTerminationReason.UserAborted;
                            break;
                        }

                        targetReached = pumpStatusFlags.TargetReached;
                    }
                }

                // The user break leaves targetReached false, so this is only true when the pump
                // flag ended the loop.
                if (targetReached)
                {
                    TerminationReason = WaitTerminationReason.PhysicalConditionMet;
                }

                return actualError;
            }

            protected override void AfterWait()
            {
                if (StatusUpdateRequired != StatusDisplaySettingsUpdates.None)
                {
                    StatusDisplay = StatusUpdateRequired.HasFlag(StatusDisplaySettingsUpdates.ReplaceAtEnd)
                        ? StatusDisplayAtEnd
                        : OriginalStatusDisplay;
                }
            }
        }
    
}
