/*
 * Waits until the trimmer's operating state reaches one of the states that count as done for a
 * command. The constructor turns the command into a bit mask of target operating states.
 * PerformWait then polls the instrument until the current state's bit is set or the user aborts.
 * When error states are not to be waited through, an error state also ends the wait, with a
 * hardware failure.
 */
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.AutoTrimmer
{

    sealed class WaitTrimStateHandler : WaitHandlerBase
    {
        private const ushort TrimmerStateFailureNotification = 35248;

        private readonly int _targetStates = 0;
        private readonly bool _waitOnErrorState = true;
        public WaitTrimStateHandler(AutoTrimmer.CommandState trimmerAction, string statusText, ArInstrument instrument, bool waitOnErrorState = true)
            : base(statusText, instrument)
        {
            _waitOnErrorState = waitOnErrorState;

            // Bit n stands for operating state n. Example: Off sets bits 1, 2 and 0, giving 7, and
            // Up gives 2. Any other command sets the low 16 bits, so every state counts as
            // reached.
            switch (trimmerAction)
            {
                case AutoTrimmer.CommandState.Up:
                    _targetStates |= 1<< (int)AutoTrimmer.OperatingState.Up;
                    break;

                case AutoTrimmer.CommandState.Down:
                    _targetStates |= 1 << (int)AutoTrimmer.OperatingState.Down;
                    break;

                case AutoTrimmer.CommandState.Off:
                    _targetStates |= 1 << (int)AutoTrimmer.OperatingState.Up;
                    _targetStates |= 1 << (int)AutoTrimmer.OperatingState.Down;
                    _targetStates |= 1 << (int)AutoTrimmer.OperatingState.Intermediate;
                    break;

                default:
                    _targetStates = ushort.MaxValue;
                    break;
            }
        }

        protected override void BeforeWait()
        {
            using (Transaction.On(Instrument.StatusScalarPool))
            {
                StatusText1 = StatusText;
                StatusDisplay = StatusControlDisplayItems.TranducerGuageValue1;
            }
        }

        protected override ActualCommsError PerformWait()
        {
            bool isBreak = false;
            while (!isBreak)
            {
                var actualOperatingState = AutoTrimmer.GetOperatingState(Instrument);
                // Shift binds tighter than &, so this tests the bit for the current state.
                // Example: Down (2) with mask 7 gives 7 >> 2 = 1, so the loop ends after this
                // pass.
                isBreak = (_targetStates >> (int)actualOperatingState & 1) != 0;
                // The abort and error checks run in the same pass, before the loop condition is
                // tested. They therefore take precedence even when the target state was just
                // reached.
                if (Instrument.UserAborted)
                {
                    TerminationReason = WaitTerminationReason.UserAborted;
                    return new ActualCommsError(TerminationReason);
                }

                if (AutoTrimmer.HasError(actualOperatingState) && !_waitOnErrorState)
                {
                    TerminationReason = WaitTerminationReason.HardwareFailure;
                    return new ActualCommsError(TrimmerStateFailureNotification, AutoTrimmer.GetErrorMessage(actualOperatingState), string.Empty);
                }
            }

            return ActualCommsError.NoError;
        }
    }
}
