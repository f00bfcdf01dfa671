/*
 * Abstract base for an instrument connection that turns parameter, configuration, flash and
 * scratch reads and writes into text commands. Each command is a keyword, a number and an optional
 * value, sent as a request object bound to the Comms link a derived class assigns. Read helpers
 * return the request's error and pass out the parsed value, or a sentinel when the request failed.
 * The constructor fills a list that maps instrument reply texts to error codes; derived classes
 * can extend it and FindCommsError searches it. Static helpers classify errors and format firmware
 * versions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARComms
{
    public abstract class ArInstrumentBase : IInstrumentNotifications, IInstrumentArComms, IArInstrumentBase
    {
        /// <summary>
        /// Runs before any derived constructor body, so the base error entries always come first in
        /// the list.
        /// </summary>
        protected ArInstrumentBase()
        {
            InitializeCommsErrorList();
        }


        public abstract InstrumentType InstrumentType
        {
            get;
        }

        public abstract void ClearErrorState();

        public abstract void SetErrorState(CommsError commsError);

        public abstract void UpdateInstrumentState();


        public abstract ActualCommsError CheckAccessAllowed(ConnectionTypes connectionType);

        public abstract ActualCommsError FinishInitializeInstrument(ConnectionTypes connectionType);

        public abstract void BeforeInstrumentConnect(ConnectionTypes connectionType);

        public abstract void AfterInstrumentConnect(ConnectionTypes connectionType);

        /// <summary>
        /// Set only by derived classes; every request helper passes it to the request it builds.
        /// </summary>
        public IArComms Comms
        {
            get;
            protected set;
        }

        public abstract string PromptInstrumentPassword();

        public abstract bool MatchingInstrumentType(string type);

        /// <summary>
        /// True for any known reply error except a command error; null gives false.
        /// </summary>
        public static bool IsInstrumentErrorState(CommsError commsError)
        {
            if (commsError != null)
            {
                return (commsError.ErrorCode != ArCommsErrorCode.CommandError);
            }

            return false;
        }

        public static bool IsInstrumentErrorState(ActualCommsError commsError)
        {
            // Codes from 30002 to 30999 count as instrument error states, except 30020. For
            // example, 30005 counts, but 30020 and 31000 do not.
            return ((commsError.ErrorCode >= 30002) && (commsError.ErrorCode <= 30999) && (commsError.ErrorCode != 30020));
        }

        /// <summary>
        /// Set only by PostDeferredNotifications and never cleared in this class.
        /// </summary>
        public bool AfterStartup
        {
            get;
            private set;
        }

        public static bool IsErrorOkDuringConnection(ActualCommsError failReason)
        {
            // A connection can go on when the request succeeded, or when the instrument only
            // reported one of its own error states.
            return failReason.IsNoError || IsInstrumentErrorState(failReason);
        }

        /// <summary>
        /// Uses the invariant culture so the number is formatted the same way whatever the current
        /// culture; ("PRMRD", 12) gives "PRMRD 12".
        /// </summary>
        public static string MakeParameteredCommand([Localizable(false)] string command,
                                                    int parameterNumber)
        {
            CheckParameter.ForNull(command);
            StringBuilder sb = new StringBuilder();
            sb.Append(command);
            sb.Append(" ");
            sb.Append(parameterNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));

            return sb.ToString();
        }

        /// <summary>
        /// newValue is appended as given, so the caller formats it; ("PRMWR", 12, "3.5") gives
        /// "PRMWR 12 3.5".
        /// </summary>
        public static string MakeParameteredCommand([Localizable(false)] string command,
                                                    int parameterNumber, string newValue)
        {
            CheckParameter.ForNull(command);
            StringBuilder sb = new StringBuilder();
            sb.Append(command);
            sb.Append(" ");
            sb.Append(parameterNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(" ");
            sb.Append(newValue);

            return sb.ToString();
        }

        /// <summary>
        /// Divides by 100, so 150 becomes 1.5. It then pads with zeros until at least two
        /// characters follow the current culture's decimal separator, so a formatted "1.5" becomes
        /// "1.50". Text without a separator is returned unpadded.
        /// </summary>
        public static string FormatFirmwareVersion(int version)
        {
            string value = DoubleFormatter.Format(version / 100.0, DoubleFormatter.DoubleFormat.Decimal, 0, 2);
            int decSep = value.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                       StringComparison.Ordinal);
            if (decSep >= 0)
            {
                // Length minus the separator index counts the separator plus the digits after it,
                // so the loop stops once two digits follow.
                while (value.Length - decSep <= 2)
                {
                    value += "0";
                }
            }

            return value;
        }

        /// <summary>
        /// Case-sensitive ordinal match on the reply text. The first entry in list order wins, so
        /// an entry added later with the same text as an earlier one is never returned. Returns
        /// null when nothing matches.
        /// </summary>
        public CommsError FindCommsError(string errorText)
        {
            foreach (CommsError error in _commsErrors)
            {
                if (string.Compare(errorText, error.ErrorString, StringComparison.Ordinal) == 0)
                {
                    return error;
                }
            }

            return null;
        }

        /// <summary>
        /// Marks startup as finished, then asks the link to report its last error; this step is
        /// skipped when no link is assigned. An override that does not call the base leaves
        /// AfterStartup false.
        /// </summary>
        public virtual void PostDeferredNotifications()
        {
            AfterStartup = true;
            Comms?.NotifyLastError();
        }

        /// <summary>
        /// Sends the command unchanged and returns the error from the request.
        /// </summary>
        public ActualCommsError SendCommsRequest([Localizable(false)] string command, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CommsRequest request = new CommsRequest(command, flags, Comms);
            ActualCommsError commsRequestError = request.Request();
            return commsRequestError;
        }

        public ActualCommsError ReadPrmValue(ParameterConstant parameterNumber,
                                             CommsRequestFlags flags,
                                             out double value)
        {
            return ReadParameteredValue(ParameterReadCommand, (int)parameterNumber, flags, out value);
        }

        /// <summary>
        /// Integer counterpart of ReadParameteredValue, using CNFRD; value is int.MinValue whenever
        /// the request fails.
        /// </summary>
        public ActualCommsError ReadCnfValue(ConfigurationParameterConstant parameterNumber,
                                             CommsRequestFlags flags,
                                             out int value)
        {
            string command = MakeParameteredCommand(ConfigurationReadCommand, (int)parameterNumber);
            CommsValueRequest request = new CommsValueRequest(command, flags, Comms);
            ActualCommsError commsError = request.Request();
            value = commsError.IsNoError ? request.IntValue : int.MinValue;

            return commsError;
        }

        public ActualCommsError ReadFlashValue(int parameterNumber,
                                               CommsRequestFlags flags,
                                               out double value)
        {
            return ReadParameteredValue(FlashParameterReadCommand, parameterNumber, flags, out value);
        }

        /// <summary>
        /// Builds "command N", sends it as a value request and reads the reply as a double. Value
        /// is NaN when the request fails, so callers should test the returned error, not the value.
        /// </summary>
        public ActualCommsError ReadParameteredValue(string command,
                                                     int parameterNumber,
                                                     CommsRequestFlags flags,
                                                     out double value)
        {
            string readCommand = MakeParameteredCommand(command, parameterNumber);
            CommsValueRequest request = new CommsValueRequest(readCommand, flags, Comms);
            ActualCommsError commsError = request.Request();
            value = commsError.IsNoError ? request.DoubleValue : double.NaN;

            return commsError;
        }

        /// <summary>
        /// Appends a space and the value formatted by CommsRequest.FormatValueForComms, then sends
        /// with CheckUserAbort. The result is read from the request's RequestError after the send.
        /// </summary>
        public ActualCommsError SendNewValue([Localizable(false)] string command,
                                             double value,
                                             CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(command);
            string commandToSend = command + " " + CommsRequest.FormatValueForComms(value);
            CommsRequest request = new CommsRequest(commandToSend, CommsRequestFlags.CheckUserAbort, Comms);
            request.Request();
            return request.RequestError;
        }

        /// <summary>
        /// Same as the double overload, for an integer value.
        /// </summary>
        public ActualCommsError SendNewValue([Localizable(false)] string command,
                                             int value,
                                             CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(command);
            string commandToSend = command + " " + CommsRequest.FormatValueForComms(value);
            CommsRequest request = new CommsRequest(commandToSend, CommsRequestFlags.CheckUserAbort, Comms);
            request.Request();
            return request.RequestError;
        }

        /// <summary>
        /// Sends "PRMWR N value" with the value formatted for comms and the caller's flags.
        /// </summary>
        public ActualCommsError SendNewPrmValue(ParameterConstant parameterNumber,
                                                double value,
                                                CommsRequestFlags flags)
        {
            string command = MakeParameteredCommand(ParameterWriteCommand,
                                                    (int)parameterNumber, CommsRequest.FormatValueForComms(value));
            CommsRequest request = new CommsRequest(command, flags, Comms);
            return request.Request();
        }

        /// <summary>
        /// Builds the request through GetSendNewCnfValueRequest and sends it at once.
        /// </summary>
        public ActualCommsError SendNewCnfValue(ConfigurationParameterConstant parameterNumber,
                                                int value,
                                                CommsRequestFlags flags)
        {
            CommsRequest request = GetSendNewCnfValueRequest(parameterNumber, value, flags);
            return request.Request();
        }

        /// <summary>
        /// Flash counterpart of SendNewPrmValue, sending "FPRMWR N value".
        /// </summary>
        public ActualCommsError SendNewFlashValue(int parameterNumber,
                                                  double value,
                                                  CommsRequestFlags flags)
        {
            string command = MakeParameteredCommand(FlashParameterWriteCommand,
                                                    parameterNumber, CommsRequest.FormatValueForComms(value));
            CommsRequest request = new CommsRequest(command, flags, Comms);
            return request.Request();
        }

        /// <summary>
        /// Only builds the CNFWR request without sending it, so a caller can hold it and call
        /// Request later.
        /// </summary>
        public CommsRequest GetSendNewCnfValueRequest(ConfigurationParameterConstant parameterNumber,
                                                      int value,
                                                      CommsRequestFlags flags)
        {
            string command = MakeParameteredCommand(ConfigurationWriteCommand, (int)parameterNumber,
                                                    CommsRequest.FormatValueForComms(value));
            return new CommsRequest(command, flags, Comms);
        }


        /// <summary>
        /// Lets derived classes add reply texts beyond the base list; see FindCommsError for how
        /// duplicate texts resolve.
        /// </summary>
        protected void AddCommsError(CommsError item)
        {
            CheckParameter.ForNull(item);
            _commsErrors.Add(item);
        }

        /// <summary>
        /// Reads count bytes from offset with SCRATCHRD; offset must be at least 0 and count at
        /// least 1. The byte request is built on this instrument rather than on Comms. Data is the
        /// first reply, or empty on failure.
        /// </summary>
        protected ActualCommsError ScratchRead(int offset,
                                               int count,
                                               CommsRequestFlags flags,
                                               out string data)
        {
            CheckParameter.ForMinimum(offset, 0);
            CheckParameter.ForMinimum(count, 1);

            string command = string.Format("SCRATCHRD {0} {1}", offset, count);
            CommsRequestBytes request = new CommsRequestBytes(command, flags, this, count);
            ActualCommsError commsError = request.Request();
            data = commsError.IsNoError ? request.GetReply(0) : string.Empty;

            return commsError;
        }

        /// <summary>
        /// Sends the SCRATCHWR command and the data through the byte request's SendData, with
        /// CheckUserAbort.
        /// </summary>
        protected ActualCommsError ScratchWrite(int offset,
                                                int count,
                                                string data)
        {
            string command = string.Format("SCRATCHWR {0} {1}", offset, count);
            CommsRequestBytes request = new CommsRequestBytes(command, CommsRequestFlags.CheckUserAbort, this, count);
            ActualCommsError commsError = request.SendData(data);

            return commsError;
        }

        /// <summary>
        /// COMERR, ACCESS and ENCLIN are registered as not ignorable; every other entry can be
        /// ignored. Only COMERR maps to CommandError, which IsInstrumentErrorState treats as not an
        /// instrument state.
        /// </summary>
        private void InitializeCommsErrorList()
        {
            AddCommsError(new CommsError("COMERR", ArCommsErrorCode.CommandError,
                                         CommsError.CanIgnore.No));
            AddCommsError(new CommsError("SETERR", ArCommsErrorCode.InstrumentErrorStart,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("SPDERR", ArCommsErrorCode.OverspeedError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("TORERR", ArCommsErrorCode.TorsionError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("NFERR", ArCommsErrorCode.NormalForceError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("OPERR", ArCommsErrorCode.OperatorShutdownError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("BPLERR", ArCommsErrorCode.BearingPressureLowError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("AGERR", ArCommsErrorCode.AutoGapError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("TRANERR", ArCommsErrorCode.TransducerError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PELTERR", ArCommsErrorCode.PeltierError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PTAERR", ArCommsErrorCode.PtaError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PTBERR", ArCommsErrorCode.PtbError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PTCERR", ArCommsErrorCode.PtcError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PTDERR", ArCommsErrorCode.PtdError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("CABERR", ArCommsErrorCode.CableError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("INTERR", ArCommsErrorCode.SafetyInterlockError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("OVHTERR", ArCommsErrorCode.OverheatError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("GTERR", ArCommsErrorCode.GeneralTemperatureError,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PT100ERR", ArCommsErrorCode.Pt100Error,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("ACCESS", ArCommsErrorCode.AccessRequest,
                                         CommsError.CanIgnore.No));
            AddCommsError(new CommsError("EPINIT", ArCommsErrorCode.EpInitErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("EPERR", ArCommsErrorCode.EpErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PPINIT", ArCommsErrorCode.PpInitErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PPERR", ArCommsErrorCode.PpErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("IPINIT", ArCommsErrorCode.IpInitErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("IPERR", ArCommsErrorCode.IpErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PWRCAB", ArCommsErrorCode.PwrCabErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("SIGCAB", ArCommsErrorCode.SigCabErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("OTERR", ArCommsErrorCode.OtErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("SENSOR", ArCommsErrorCode.SensorErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("ELEMENT", ArCommsErrorCode.ElementErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("ENVIRON", ArCommsErrorCode.EnvironErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("PREINIT", ArCommsErrorCode.PreInitErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("CJCERR", ArCommsErrorCode.CjcErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("NFPTERR", ArCommsErrorCode.NfPtErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("CRERR", ArCommsErrorCode.CrErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("ENCLIN", ArCommsErrorCode.EnclinErr,
                                         CommsError.CanIgnore.No));
            AddCommsError(new CommsError("PFERR", ArCommsErrorCode.PfErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("SYSTEMERR", ArCommsErrorCode.SystemErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("MAGBERR", ArCommsErrorCode.MagbErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("POSTERR", ArCommsErrorCode.PostErr,
                                         CommsError.CanIgnore.Yes));
            AddCommsError(new CommsError("MOTORTP", ArCommsErrorCode.MotorTp,
                                         CommsError.CanIgnore.Yes));
        }


        /// <summary>
        /// Command keywords that MakeParameteredCommand joins with a parameter number and, for
        /// writes, a value.
        /// </summary>
        private const string ParameterReadCommand = "PRMRD";
        private const string ParameterWriteCommand = "PRMWR";
        private const string ConfigurationReadCommand = "CNFRD";
        private const string ConfigurationWriteCommand = "CNFWR";
        private const string FlashParameterReadCommand = "FPRMRD";
        private const string FlashParameterWriteCommand = "FPRMWR";

        private readonly List<CommsError> _commsErrors = new List<CommsError>();
    }
}
