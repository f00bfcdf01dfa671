/*
 * Holds one immutable result of an instrument comms exchange: a numeric code, the text shown to
 * the operator, and the command that was being sent. Callers build one from a CommsError, from an
 * ArCommsErrorCode or raw UInt16 code with a format string, or from a WaitTerminationReason. The
 * Is* properties classify the code, and UpdateFailReason merges results so that only a real comms
 * failure replaces the reason already held. The code is kept as UInt16 so the notification numbers
 * declared below can be carried alongside the ArCommsErrorCode values.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms.Properties;

namespace CalroVex.InstrumentARComms
{
    public struct ActualCommsError
    {
        /// <summary>
        /// Shared result for success; both strings are empty, so code and text can be copied from
        /// here by the termination-reason constructor.
        /// </summary>
        public static readonly ActualCommsError NoError
                                 = new ActualCommsError((UInt16)ArCommsErrorCode.None,
                                                        String.Empty, String.Empty);
        /// <summary>
        /// Shared result for an operator abort, with its text from the localized resources.
        /// </summary>
        public static readonly ActualCommsError UserAbort
                                 = new ActualCommsError((UInt16)ArCommsErrorCode.UserAborted,
                                                        Resources.UserAbortedTest, String.Empty);

        #region Construction

        /// <summary>
        /// Construct an ActualCommsError
        /// </summary>
        /// <param name="error">The comms error</param>
        /// <param name="lastCommand">The command we were sending when the error ocurred</param>
        public ActualCommsError(CommsError error, string lastCommand)
        {
            CheckParameter.ForNull(error);

            // The CommsError code is narrowed to UInt16 with a plain cast, so a value above 65535
            // would wrap rather than be rejected.
            _errorCode   = (UInt16)error.ErrorCode;
            _displayText = error.DisplayString;
            _lastCommandSent = lastCommand;
        }

        /// <summary>
        /// Construct an ActualCommsError
        /// </summary>
        /// <param name="code">The error code</param>
        /// <param name="text">The message displayed to the operator</param>
        /// <param name="lastCommand">The command we were sending when the error ocurred</param>
        public ActualCommsError(ArCommsErrorCode code, string text,
                                 [Localizable(false)] string lastCommand)
        {
            CheckParameter.ForMinimum((int)code, (int)ArCommsErrorCode.None);

            _errorCode   = (UInt16)code;
            // The text is a composite format string and the last command fills {0}; for example
            // "No reply to {0}" with "RD" gives "No reply to RD". Unmatched braces in the text
            // make String.Format throw a FormatException.
            _displayText = String.Format(text, lastCommand);
            _lastCommandSent = lastCommand;
        }

        /// <summary>
        /// Construct an ActualCommsError
        /// </summary>
        /// <param name="code">The error code</param>
        /// <param name="text">The message displayed to the operator</param>
        /// <param name="lastCommand">The command we were sending when the error ocurred</param>
        public ActualCommsError(UInt16 code, string text,
                                 [Localizable(false)] string lastCommand = null)
        {
            CheckParameter.ForMinimum(code, (int)ArCommsErrorCode.None);

            _errorCode   = code;
            // With lastCommand left at its default of null, String.Format inserts an empty string
            // for {0}.
            _displayText = String.Format(text, lastCommand);
            _lastCommandSent = lastCommand;
        }

        /// <summary>
        /// Construct an ActualCommsError from a termination reason
        /// </summary>
        /// <param name="terminationReason">The reason termination is required</param>
        public ActualCommsError(WaitTerminationReason terminationReason)
        {
            // Only UserAborted is mapped to an error; any other termination reason yields the
            // NoError code and text.
            if (terminationReason == WaitTerminationReason.UserAborted)
            {
                _errorCode = UserAbort.ErrorCode;
                _displayText = UserAbort.DisplayText;
            }
            else
            {
                _errorCode = NoError.ErrorCode;
                _displayText = NoError.DisplayText;
            }

            // No command is associated with a wait termination, so this is empty rather than null.
            _lastCommandSent = String.Empty;
        }

        #endregion //Construction

        #region Query Methods

        public UInt16 ErrorCode
        {
            get { return _errorCode; }
        }

        public string DisplayText
        {
            get { return _displayText; }
        }

        public string LastCommandSent
        {
            get { return _lastCommandSent; }
        }
        
        public bool IsNoError
        {
            get { return _errorCode == (UInt16)ArCommsErrorCode.None; }
        }

        public bool IsOverridden
        {
            get { return _errorCode == (UInt16)ArCommsErrorCode.Overridden; }
        }

        public bool IsUserAborted
        {
            get { return _errorCode == (UInt16)ArCommsErrorCode.UserAborted; }
        }

        public bool IsOperatorAborted
        {
            // Tests the same UserAborted code as IsUserAborted, so the two always agree.
            get { return _errorCode == (UInt16)ArCommsErrorCode.UserAborted; }
        }

        /// <summary>
        /// Used to tell whether this object is for an actual comms error only
        /// </summary>
        public bool IsActualCommsError
        {
            get
            {
                // True for every code except None, UserAborted and Overridden, which includes the
                // notification numbers declared below.
                return (_errorCode != (UInt16)ArCommsErrorCode.None &&
                        _errorCode != (UInt16)ArCommsErrorCode.UserAborted &&
                        _errorCode != (UInt16)ArCommsErrorCode.Overridden);
            }
        }
        #endregion //Query Methods

        public static ActualCommsError UpdateFailReason(ActualCommsError newFailReason,
                                                        ActualCommsError currentFailReason)
        {
            // Keeps the current reason unless the new one is a real comms failure, so a later
            // abort, override or success never hides an earlier failure. For example, current code
            // 31622 with a new UserAbort returns the 31622 result.
            return newFailReason.IsActualCommsError ? newFailReason : currentFailReason;
        }

        public override string ToString()
        {
            // Shows only the numeric code, such as "Comms error 31605"; the display text and
            // command are left out.
            return "Comms error " + _errorCode;
        }

        #region Notification Numbers

        // Accessory notification numbers (values of our own choosing, above the ArCommsErrorCode range).
        public const UInt16 ARMicroscopeAccessoryNotReady = 31601;
        public const UInt16 ARMicroscopeAccessoryUnavailable = 31602;
        public const UInt16 ARMicroscopeAcquisitionError = 31603;
        public const UInt16 ARMicroscopeBadFrameReceived = 31604;
        public const UInt16 ARMicroscopeCameraStopError = 31605;
        public const UInt16 ARMicroscopeCaptureStoppedAppClosing = 31606;
        public const UInt16 ARMicroscopeFailSetCameraSettings = 31607;
        public const UInt16 ARMicroscopeNewCameraFailed = 31608;
        public const UInt16 ARMicroscopeObjectiveLoadFailed = 31609;
        public const UInt16 ARMicroscopeObjectiveSaveFailed = 31610;
        public const UInt16 ARMicroscopeRealTimeScalarChangedFailed = 31611;
        public const UInt16 ARMicroscopeRecordingFailed = 31612;
        public const UInt16 ARMicroscopeScalarChangedFailed = 31613;
        public const UInt16 ARMicroscopeSingleConditioningStep = 31614;
        public const UInt16 ARMicroscopeTempImageFailed = 31615;
        public const UInt16 ARMicroscopeVideoEnded = 31616;
        public const UInt16 ARMicroscopeVideoEndedByUser = 31617;
        public const UInt16 ARMicroscopeVideoFailedToStop = 31618;
        public const UInt16 ARMicroscopeVideoRecordingFailedStart = 31619;
        public const UInt16 ARMicroscopeVideoStartedViaEvent = 31620;
        public const UInt16 ARMicroscopeVideoStoppedViaEventClearud = 31621;
        public const UInt16 ARMotorCommandFailed = 31622;

        /// <summary>
        /// Continues the notification sequence at the next number after the constants; cast it to
        /// ushort to pass it to the UInt16 constructor.
        /// </summary>
        public enum ErrorNumbers : ushort
        {
            DielectricError = 31623,
        }

        #endregion //Notification Numbers

        #region Private Data

        /// <summary>
        /// Set only in the constructors; a default-initialized struct has code 0 and null strings.
        /// </summary>
        private readonly UInt16 _errorCode;
        private readonly string _displayText;
        private readonly string _lastCommandSent;

        #endregion //Private Data
    }
}
