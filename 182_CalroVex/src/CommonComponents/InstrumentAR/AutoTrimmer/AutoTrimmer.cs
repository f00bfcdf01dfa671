/*
 * Drives the automatic trimmer on an instrument and turns its numeric state readings into enums
 * and display text. Each command is written with SendCommsRequest, and a move then blocks in a
 * WaitTrimStateHandler until the instrument's operating state reaches the target. Up and down
 * moves share GoUpOrDownAndWait. It first warns about the cut hazard when an oven is present but
 * open, and clears an existing error with GoOffAndWait before sending the new command. Status
 * checks cast the instrument's raw command and operating state values to the enums here, and the
 * comparisons rely on their numeric order.
 */
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Properties;


namespace CalroVex.CommonComponents.InstrumentAR.AutoTrimmer
{
    /// <summary>
    /// Provides a high-level interface for automatically controlling/monitoring the AutoTrimmer.
    /// </summary>
    public static class AutoTrimmer
    {
        /// <summary>
        /// Raw command-state values from the instrument. The later members are aliases, so
        /// NotInstalled, Undefined and Idle equal 0, 1 and 2. TrimmerIsInstalled's comparison
        /// depends on this numbering.
        /// </summary>
        public enum CommandState
        {
            AccessoryNotConnected = 0,
            ControllerNotOnline = 1,
            Off = 2,
            Up = 3,
            Down = 4,
            NotInstalled = AccessoryNotConnected,
            Undefined = ControllerNotOnline,
            None = Off,
            Idle = Off,
            IdlePendingNewCommand = Off,
        }

        /// <summary>
        /// HasError treats every value from FailedUp (5) upward as an error, so the numbering
        /// decides what counts as a failure. WaitTrimStateHandler also uses each value as a bit
        /// position in its target mask.
        /// </summary>
        public enum OperatingState
        {
            Intermediate = 0,
            Up = 1,
            Down = 2,
            TransitioningUp = 3,
            TransitioningDown = 4,
            FailedUp = 5,
            FailedDown = 6,
            ErrorUp = 7,
            ErrorDown = 8,
            ErrorInvalidSwitchState = 9,
            Idle = Up,
            IdleLowered = Down,
        }

        /// <summary>
        /// Writes value 0, then waits with waitOnErrorState true, so an error state does not end
        /// the wait. It returns only on reaching Up, Down or Intermediate, or on user abort. A
        /// failed write is returned without waiting.
        /// </summary>
        public static ActualCommsError GoOffAndWait(ArInstrument inst, string statusText)
        {
            var result = inst.SendCommsRequest("UNIWR 655360 0",
                CommsRequestFlags.CloseInstrument);

            if (result.IsNoError)
            {
                using (var handler = new WaitTrimStateHandler(CommandState.Off, statusText, inst, true))
                {
                    return handler.Wait();
                }
            }

            return result;
        }

        /// <summary>
        /// With the default waitOnErrorState of false, the wait returns a failure as soon as the
        /// trimmer reports an error state.
        /// </summary>
        public static ActualCommsError GoUpAndWait(ArInstrument inst, string statusText, bool waitOnErrorState = false)
        {
            var error = GoUpOrDownAndWait(inst, CommandState.Up, statusText, waitOnErrorState);
            return error;
        }

        public static ActualCommsError GoDownAndWait(ArInstrument inst, string statusText, bool waitOnErrorState = false)
        {
            var error = GoUpOrDownAndWait(inst, CommandState.Down, statusText, waitOnErrorState);
            return error;
        }

        private static ActualCommsError GoUpOrDownAndWait(ArInstrument inst, CommandState autoTrimmerCommand, string statusText, bool waitOnErrorState = false)
        {
            //Only show the warning message box when the oven is attached
            if (inst.RequiredControl.OvenStatus != OvenState.NotFitted &&
               inst.RequiredControl.OvenStatus != OvenState.DoorsClosed)
            {
                // The warning appears when an oven is fitted but its doors are not closed. With no
                // oven, or with closed doors, it is skipped.
                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.AutoTrimTitle, Resources.AutoTrimCutHazardWarning, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }

            var result = ActualCommsError.NoError;
            // An existing error state is cleared first by commanding off and waiting, with the
            // Reset text shown as status during that wait.
            if (HasError(GetOperatingState(inst)))
            {
                result = GoOffAndWait(inst, Resources.Reset);
            }

            // The operating state is read again after the reset. The move is sent only if the
            // reset succeeded and the trimmer no longer reports an error. Down writes value 2 and
            // Up writes value 1.
            if (result.IsNoError && !HasError(GetOperatingState(inst)))
            {
                if (autoTrimmerCommand == CommandState.Down)
                {
                    result = inst.SendCommsRequest("UNIWR 655360 2", CommsRequestFlags.CloseInstrument);
                }
                else if (autoTrimmerCommand == CommandState.Up)
                {
                    result = inst.SendCommsRequest("UNIWR 655360 1", CommsRequestFlags.CloseInstrument);
                }

                if (result.IsNoError)
                {
                    using (var handler = new WaitTrimStateHandler(autoTrimmerCommand, statusText, inst, waitOnErrorState))
                    {
                        return handler.Wait();
                    }
                }
            }

            return result;
        }

        public static CommandState GetCommandState(ArInstrument inst)
        {
            // The raw value is cast without a range check, so an unknown number becomes an unnamed
            // enum value, and GetText maps that to an empty string.
            return (CommandState)inst.RequiredControlInternal.AutoTrimmerCommandState;
        }

        public static OperatingState GetOperatingState(ArInstrument inst)
        {
            return (OperatingState)inst.RequiredControlInternal.AutoTrimmerOperatingState;
        }

        public static bool HasError(OperatingState state)
        {
            // Example: FailedUp (5) and ErrorInvalidSwitchState (9) give true. TransitioningDown
            // (4) gives false, so a trimmer that is still moving is not an error.
            return state >= OperatingState.FailedUp;
        }

        public static bool TrimmerIsInstalled(CommandState commandState)
        {
            // True for Off, Up and Down (2 to 4) and their aliases. AccessoryNotConnected and
            // ControllerNotOnline give false.
            return commandState >= CommandState.Off;
        }

        /// <summary>
        /// Only the five failed or error states have a message; every other state yields an empty
        /// string.
        /// </summary>
        public static string GetErrorMessage(OperatingState state)
        {
            switch (state)
            {
                case OperatingState.ErrorUp:
                    return Resources.AutoTrimOperatingStateErrorUpErrMsg;
                case OperatingState.ErrorDown:
                    return Resources.AutoTrimOperatingStateErrorDownErrMsg;
                case OperatingState.FailedUp:
                    return Resources.AutoTrimOperatingStateFailedUpErrMsg;
                case OperatingState.FailedDown:
                    return Resources.AutoTrimOperatingStateFailedDownErrMsg;
                case OperatingState.ErrorInvalidSwitchState:
                    return Resources.AutoTrimOperatingStateErrorInvalidSwitchStateErrMsg;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Idle and IdleLowered share the values of Up and Down, so they get the same text.
        /// </summary>
        public static string GetText(OperatingState state)
        {
            switch (state)
            {
                case OperatingState.Intermediate:
                    return Resources.AutoTrimOperatingStateIntermediate;

                case OperatingState.Up:
                    return Resources.AutoTrimOperatingStateUp;

                case OperatingState.Down:
                    return Resources.AutoTrimOperatingStateDown;

                case OperatingState.TransitioningDown:
                    return Resources.AutoTrimOperatingStateTransitionDown;

                case OperatingState.TransitioningUp:
                    return Resources.AutoTrimOperatingStateTransitionUp;

                case OperatingState.ErrorUp:
                    return Resources.AutoTrimOperatingStateErrorUp;

                case OperatingState.ErrorDown:
                    return Resources.AutoTrimOperatingStateErrorDown;

                case OperatingState.FailedUp:
                    return Resources.AutoTrimOperatingStateFailedUp;

                case OperatingState.FailedDown:
                    return Resources.AutoTrimOperatingStateFailedDown;

                case OperatingState.ErrorInvalidSwitchState:
                    return Resources.AutoTrimOperatingStateErrorInvalidSwitchState;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Cases are matched by value, so aliases such as Idle or NotInstalled return the text for
        /// Off or AccessoryNotConnected.
        /// </summary>
        public static string GetText(CommandState state)
        {
            switch (state)
            {
                case CommandState.ControllerNotOnline:
                    return Resources.AutoTrimCommandStateControllerNotOnline;
                case CommandState.Up:
                    return Resources.AutoTrimCommandStateUp;
                case CommandState.Down:
                    return Resources.AutoTrimCommandStateDown;
                case CommandState.Off:
                    return Resources.AutoTrimCommandStateOff;
                case CommandState.AccessoryNotConnected:
                    return Resources.AutoTrimCommandStateNotConnected;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Requires closed oven doors and a command state of Down, Off or Up. Each GetCommandState
        /// call reads the instrument value again.
        /// </summary>
        public static bool CanAutoTrim(ArInstrument instrument)
        {
            return
                instrument.RequiredControl.OvenStatus == OvenState.DoorsClosed &&
                (GetCommandState(instrument) == CommandState.Down ||
                    GetCommandState(instrument) == CommandState.Off ||
                    GetCommandState(instrument) == CommandState.Up);
        }

    }
}
