/*
 * Drives an LCR meter over a serial line by sending text commands and checking the meter's
 * standard event register after each one. Public methods build command strings with
 * CreateFullCommand, or join several with ';' through SendCommands, and pass them to one of four
 * senders. SendCommand and SendQuery append *ESR? to the same message. SendCommandAndWait appends
 * *OPC? and then reads *ESR? separately, while SendCalibrationCommand sleeps through a long
 * correction before both checks. Every sender holds _lock for its whole exchange, so only one
 * command and reply pair is on the wire at a time. Transport failures other than timeouts raise
 * ConnectionErrorEncountered and return error 35703.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{

    internal sealed class HiokiLcrMeter : IHiokiLcrMeter
    {
        #region Constants

        private const int DefaultTimeoutMs = 1000;
        private const int DefaultMeasureTimeoutMs = 10000;
        /// <summary>
        /// Default pause of 54000 ms (54 s) that SendCalibrationCommand sleeps after starting a
        /// correction and before it asks *OPC?; the constructor replaces it with the user setting
        /// stored under HiokiLcrMeterWaitForCalibrationTimeMsKey when preferences exist.
        /// </summary>
        public const int DefaultWaitForCalibrationTime = 54000;

        private const double MinVoltage = 0.01;
        /// <summary>
        /// SetVoltage treats any voltage above this 1 V limit as high, and then caps the frequency
        /// at MaxFrequencyAtHighVoltage (1000000) before it sends the voltage.
        /// </summary>
        public const double MaxVoltageAtHighFrequency = 1;
        public const double MaxFrequencyAtHighVoltage = 1000000.0;

        public const string HiokiLcrMeterCalibrationDelayTimeMsKey = "HiokiLcrMeterCalibrationDelayTimeMs";
        public const string HiokiLcrMeterWaitForCalibrationTimeMsKey = "HiokiLcrMeterWaitForCalibrationTimeMs";

        private const string CommandReadAndClearStandardEventRegister = "*ESR?";
        private const string CommandWaitCompletion = "*OPC?";
        private readonly int _calibrationDelayTimeMs;
        private readonly int _waitForCalibrationTimeInMs;

        /// <summary>
        /// Mask 0x3C keeps bits 2 to 5 of the *ESR? reply, so a reply of 32 (bit 5) fails with
        /// 35702, while 1 or 128 passes because 1 &amp; 0x3C and 128 &amp; 0x3C are both 0.
        /// </summary>
        private const int EventRegisterErrorBits = 0x3C;

        // Execute an OPEN correction measurement and output results
        private const string CommandExecuteOpenCorrection = ":CORRection:OPEN ALL";
        // Execute a SHORT correction measurement and output results
        private const string CommandExecuteShortCorrection = ":CORRection:SHORt ALL";
        // Set state to perform open correction
        private const string CommandSetOpenCorrectionState = ":CORRection:OPEN:RETurn";
        // Set state to perform short correction
        private const string CommandSetShortCorrectionState = ":CORRection:SHORt:RETurn";
        private const string CommandCancelOpenCorrection = ":CORRection:OPEN CANCel";
        private const string CommandCancelShortCorrection = ":CORRection:SHORt CANCel"; 


        private const string CommandIdentify = "*IDN?";
        // Perform Measurement using data from MEASure:ITEM command
        private const string CommandMeasure = ":MEASure?";
        // Set measurement data using mask
        private const string CommandSetMeasureItems = ":MEASure:ITEM";
        // Set ASCII data output format in response to the MEASure? subcommand.
        private const string CommandFormatDataAscii = ":FORMat:DATA ASCii";
        private const string CommandGetFrequency = ":FREQuency?";
        private const string CommandSetFrequency = ":FREQuency";
        private const string CommandReset = ":PRESet";
        // Set measurement speed.
        private const string CommandSetAverageSpeed = ":SPEEd"; 
        private const string CommandSetCorrectionLength = ":CORRection:CABLe";
        private const string CommandSetCVoltage = ":LEVel:CVOLTage";
        // Set header mark of the response message to OFF
        private const string CommandSetHeaderOff = ":HEADer OFF";
        private const string CommandSetAutoRangeOn = ":RANGe:AUTO ON";
        private const string CommandTrigger = "*TRG";
        private const string CommandSetTriggerInternal = ":TRIGger INTernal";
        private const string CommandSetTriggerExternal = ":TRIGger EXTernal";
        // Executes the system preset. Resets the measurement channel.
        private const string CommandSysPreset = "*RST";
        private const string CommandFormatLongOff = ":FORMat:LONG OFF";
        // Measurement Control set to Level CV mode
        private const string CommandSetControlCV = ":LEVel CV";

        // Enables synchronization source
        private const string CommandTriggerSync = ":SSOurce ON";
        // Sets time to wait before measure
        private const string CommandTriggerDelay10ms = ":SSOurce:WAIT 0.01";
        #endregion

        /// <summary>
        /// Every sender holds this for its whole request and reply, so calls from different threads
        /// cannot interleave on the port; SendCalibrationCommand keeps it through its sleep, so
        /// other calls wait about a minute during a correction.
        /// </summary>
        private readonly object _lock = new object();
        private const char CommandsSeparator = ';';
        private readonly IHiokiSerialPortDevice _device;

        public HiokiLcrMeter(string port, int baudRate)
            : this(port, baudRate, new HiokiSerialPortDevice())
        {
        }

        internal HiokiLcrMeter(string port, int baudRate, IHiokiSerialPortDevice device)
        {
            // When MainApp.App or its Prefs is null, the 100 ms and 54000 ms defaults apply;
            // otherwise the stored user settings, cast to int, replace them.
            var prefs = MainApp.App?.Prefs;
            _calibrationDelayTimeMs =
                prefs == null ? 100 : (int)prefs.GetUserSetting(HiokiLcrMeterCalibrationDelayTimeMsKey, 100);
            _waitForCalibrationTimeInMs = prefs == null
                ? DefaultWaitForCalibrationTime
                : (int)prefs.GetUserSetting(HiokiLcrMeterWaitForCalibrationTimeMsKey, DefaultWaitForCalibrationTime);
            _device = device;

            _device.Connect(port, baudRate);
            var reply = string.Empty;
            // Reading *ESR? once at connect clears the event register, so error bits left from
            // earlier traffic do not fail the first checked command; the reply itself is not
            // examined.
            _device.SendQueryMsg(CommandReadAndClearStandardEventRegister, DefaultTimeoutMs, out reply);
        }

        #region IHiokiLcrMeter

        public ActualCommsError OnConnected()
        {
            // All nine commands go out as one ';'-joined message with a single *ESR? after them,
            // so an error in any of them fails the whole call with 35702 without saying which one;
            // header off and ASCII format keep replies as bare numbers, which GetFrequency and
            // FetchImpedance parse directly.
            return SendCommands(DefaultTimeoutMs, CommandReset,
                CommandTriggerSync, CommandTriggerDelay10ms,
                CommandSetControlCV,
                CreateFullCommand(CommandSetCVoltage, MinVoltage),
                CommandFormatDataAscii,
                CommandSetHeaderOff,
                CommandSetAutoRangeOn,
                CommandFormatLongOff);
        }

        public ActualCommsError ConnectionError { get; private set; }

        /// <summary>
        /// Returns NoError without sending anything to the meter, as do ClearDisplay,
        /// InitiateImmediate and SendBatchedCommands.
        /// </summary>
        public ActualCommsError AbortCommand()
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError ClearDisplay()
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError CorrectionOpenExecute()
        {
            // Runs, in order, external trigger, a pause, the correction, internal trigger and the
            // measurement items; each step that fails returns its error and stops the sequence.
            var error = SendCommandAndWait(CommandSetTriggerExternal, DefaultTimeoutMs);
            if (!error.IsNoError)
            {
                return error;
            }

            // Pause of _calibrationDelayTimeMs (default 100 ms) between the trigger change and the
            // correction command. The correction call that follows blocks for
            // _waitForCalibrationTimeInMs, plus up to 20000 ms for *OPC? and 1000 ms for *ESR?, so
            // about 75 s at most with the defaults.
            Thread.Sleep(_calibrationDelayTimeMs);

            // Wait for calibration can take 50-60 seconds.
            error = SendCalibrationCommand(CommandExecuteOpenCorrection, _waitForCalibrationTimeInMs, 20000);
            if (!error.IsNoError)
            {
                return error;
            }

            error = SendCommandAndWait(CommandSetTriggerInternal, DefaultTimeoutMs);
            if (!error.IsNoError)
            {
                // If restoring the internal trigger fails, the open correction is cancelled; the
                // cancel's own result is dropped and the trigger error is returned.
                SendCommandAndWait(CommandCancelOpenCorrection, DefaultTimeoutMs);
                return error;
            }

            // CPD maps to items 48,0,0 (0x10|0x20), which gives ':MEASure:ITEM 48,0,0'.
            var (param1, param2, param3) = ConvertToMeasurementParams("CPD");
            error = SendCommandAndWait(CreateFullCommand(CommandSetMeasureItems, param1, param2, param3),
                DefaultTimeoutMs);
            return error;
        }

        public ActualCommsError CorrectionShortExecute()
        {
            // Same sequence as CorrectionOpenExecute, but with the short correction and a
            // different final measurement item set.
            var error = SendCommandAndWait(CommandSetTriggerExternal, DefaultTimeoutMs);
            if (!error.IsNoError)
            {
                return error;
            }

            Thread.Sleep(_calibrationDelayTimeMs);

            // Wait for calibration can take 50-60 seconds.
            error = SendCalibrationCommand(CommandExecuteShortCorrection, _waitForCalibrationTimeInMs, 20000);
            if (!error.IsNoError)
            {
                return error;
            }

            // CPRP maps to 16,8,0, so this sends ':MEASure:ITEM 16,8,0', unlike the CPD set 48,0,0
            // chosen after an open correction.
            var (param1, param2, param3) = ConvertToMeasurementParams("CPRP");
            error = SendCommandAndWait(CommandSetTriggerInternal, DefaultTimeoutMs);
            if (!error.IsNoError)
            {
                SendCommandAndWait(CommandCancelShortCorrection, DefaultTimeoutMs);
                return error;
            }

            error = SendCommandAndWait(CreateFullCommand(CommandSetMeasureItems, param1, param2, param3),
                DefaultTimeoutMs);
            return error;
        }

        public void Dispose()
        {
            _device.Dispose();
        }

        public ActualCommsError EndControl()
        {
            // Drops the CV level back to MinVoltage (0.01), the same level OnConnected starts
            // from, and returns to internal trigger.
            return SendCommands(DefaultTimeoutMs,
                CreateFullCommand(CommandSetCVoltage, MinVoltage),
                CommandSetTriggerInternal);
        }

        public ActualCommsError FetchImpedance(out double capacitance, out double dissipationFactor, out double state)
        {
            // The :MEASure? reply is split on ',' even after a failed query; SendQuery then gives
            // an empty reply, which splits into one element and takes the error path.
            var result = SendQuery(CommandMeasure, out var reply, DefaultTimeoutMs);
            var values = reply.Split(',');
            // Exactly two values are accepted, capacitance then dissipation factor, e.g.
            // '1.2E-10,0.003'; state is always NaN here.
            if (result.IsNoError && values.Length == 2) // values - capacitance|dissipationFactor
            {
                capacitance = double.Parse(values[0], CultureInfo.InvariantCulture);
                dissipationFactor = double.Parse(values[1], CultureInfo.InvariantCulture);
                state = double.NaN;
                return ActualCommsError.NoError;
            }
            capacitance = double.NaN;
            dissipationFactor = double.NaN;
            state = double.NaN;
            // Any failure, including a timeout or port error from SendQuery, is reported as 35020
            // rather than the underlying code, with all three outputs NaN.
            return new ActualCommsError(35020, Resources.DielectricBridgeDataReadError, CommandMeasure);
        }

        public ActualCommsError GetFrequency(out double frequency)
        {
            var result = SendQuery(CommandGetFrequency, out var reply, DefaultTimeoutMs);
            // Frequency is NaN whenever the query fails, and the query's own error is returned
            // unchanged.
            frequency = result.IsNoError? double.Parse(reply, CultureInfo.InvariantCulture) : double.NaN;
            return result;
        }

        public ActualCommsError Identify(out string identifier)
        {
            return SendQuery(CommandIdentify, out identifier, DefaultTimeoutMs);
        }

        public ActualCommsError InitiateImmediate()
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError Reset()
        {
            // Uses :PRESet rather than the *RST of SystemPreset, then reapplies the sync source,
            // its 10 ms wait and CV level mode in the same checked message.
            return SendCommands(DefaultTimeoutMs,
                CommandReset,
                CommandTriggerSync, CommandTriggerDelay10ms,
                CommandSetControlCV);
        }

        public ActualCommsError SetAperture(DielectricAverageMode averageMode)
        {
            string parameter;
            // Fast, Slow and Slowest map to FAST, SLOW and SLOW2, and every other value sends
            // MEDium.
            switch (averageMode)
            {
                case DielectricAverageMode.Fast:
                    parameter = "FAST";
                    break;
                case DielectricAverageMode.Slow:
                    parameter = "SLOW";
                    break;
                case DielectricAverageMode.Slowest:
                    parameter = "SLOW2";
                    break;
                default:
                    parameter = "MEDium";
                    break;
            }
            return SendCommand(CreateFullCommand(CommandSetAverageSpeed, parameter), DefaultTimeoutMs);
        }

        public ActualCommsError SetCorrectionLength(double length)
        {
            return SendCommand(CreateFullCommand(CommandSetCorrectionLength, length), DefaultTimeoutMs);
        }

        public ActualCommsError SetCorrectionOpenState(bool enabled)
        {
            // True sends 'ALL' and false sends 'OFF', e.g. ':CORRection:OPEN:RETurn ALL', followed
            // by *OPC? and a separate *ESR? check.
            return SendCommandAndWait(CreateFullCommand(CommandSetOpenCorrectionState, enabled ? "ALL" : "OFF"), DefaultTimeoutMs);
        }

        public ActualCommsError SetCorrectionShortState(bool enabled)
        {
            var error = SendCommandAndWait(CreateFullCommand(CommandSetShortCorrectionState, enabled ? "ALL" : "OFF"), DefaultTimeoutMs);
            // The 100 ms settle pause is taken only after success; on failure the error returns at
            // once.
            if (error.IsNoError)
            {
                // It takes some time for the device to process state changing.
                Thread.Sleep(100);
            }
            return error;
        }

        public ActualCommsError SetEquivalentCircuit(bool isParallel)
        {
            // Parallel selects CPD (items 48,0,0) and series selects CSD (items 40,0,0).
            return SetImpedanceParameterType(isParallel
                ? "CPD"
                : "CSD");
        }

        public ActualCommsError SetFrequency(double frequency)
        {
            return SendCommand(CreateFullCommand(CommandSetFrequency, frequency), DefaultTimeoutMs);
        }

        public ActualCommsError SetImpedanceDefaultIfChanged()
        {
            return SetImpedanceParameterType("CPD");
        }

        public ActualCommsError SetImpedanceParameterType([Localizable(false)] string type)
        {
            // Any type string other than CSD or CPRP, including an unknown one, is treated as CPD.
            var (param1, param2, param3) = ConvertToMeasurementParams(type);
            var command = CreateFullCommand(CommandSetMeasureItems, param1, param2, param3);
            return SendCommand(command, DefaultTimeoutMs);
        }

        public ActualCommsError SetVoltage(double voltage)
        {
            var error = ActualCommsError.NoError;
            // Up to 1 V the frequency is not queried at all. Above it, the current frequency is
            // read and, if it is over 1 MHz, lowered to exactly 1 MHz first; e.g. SetVoltage(2) at
            // 2 MHz sends ':FREQuency 1000000' and then ':LEVel:CVOLTage 2'.
            if (voltage > MaxVoltageAtHighFrequency)
            {
                error = GetFrequency(out var currentFrequency);
                if (!error.IsNoError) return error;

                if (currentFrequency > MaxFrequencyAtHighVoltage)
                {
                    error = SetFrequency(MaxFrequencyAtHighVoltage);
                }
            }

            // If lowering the frequency failed, the voltage is not sent and that error is
            // returned.
            if (error.IsNoError)
            {
                error = SendCommand(CreateFullCommand(CommandSetCVoltage, voltage), DefaultTimeoutMs);
            }

            return error;
        }

        public ActualCommsError StartControl()
        {
            // Sets CV level mode, auto range and internal trigger in one checked message.
            return SendCommands(DefaultTimeoutMs, CommandSetControlCV, CommandSetAutoRangeOn, CommandSetTriggerInternal);
        }

        public ActualCommsError SystemPreset()
        {
            // Variant of Reset that uses *RST, followed by the same sync source, 10 ms wait and CV
            // mode.
            return SendCommands(DefaultTimeoutMs, 
                CommandSysPreset,
                CommandTriggerSync, CommandTriggerDelay10ms,
                CommandSetControlCV);
        }

        public ActualCommsError TriggerImmediate()
        {
            // *TRG gets the longer 10000 ms timeout; this is the only place
            // DefaultMeasureTimeoutMs is used.
            return SendCommand(CommandTrigger, DefaultMeasureTimeoutMs);
        }

        /// <summary>
        /// Bus triggering here means the external trigger source, the same command the correction
        /// sequences send before calibrating.
        /// </summary>
        public ActualCommsError TriggerSourceBus()
        {
            return SendCommand(CommandSetTriggerExternal, DefaultTimeoutMs);
        }

        public ActualCommsError TriggerSourceInternal()
        {
            return SendCommand(CommandSetTriggerInternal, DefaultTimeoutMs);
        }

        public ActualCommsError SendBatchedCommands()
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError CancelOpenCorrection()
        {
            return SendCommand(CommandCancelOpenCorrection, DefaultTimeoutMs);
        }

        public ActualCommsError CancelShortCorrection()
        {
            return SendCommand(CommandCancelShortCorrection, DefaultTimeoutMs);
        }

        #endregion

        #region Private/Helper Functions

        /// <summary>
        /// Turns a parameter-type name into the three integer masks for :MEASure:ITEM, where the
        /// third is always 0: CSD gives (40,0,0), CPRP gives (16,8,0) and anything else gives
        /// (48,0,0).
        /// </summary>
        private (int, int, int) ConvertToMeasurementParams(string s)
        {
            var primaryParameter = 0;
            var secondaryParameter = 0;
            var secondaryParameterForMeasure = 0;
            switch (s)
            {
                case "CSD":
                    primaryParameter |= 8; // Cp, Cs
                    primaryParameter |= 0x20; // de, tan
                    break;
                case "CPRP":
                    primaryParameter |= 0x10; // Z
                    secondaryParameter |= 8; // Rp
                    break;
                default: // CPD
                    primaryParameter |= 0x10; // Z
                    primaryParameter |= 0x20; // de, tan
                    break;
            }

            return (primaryParameter, secondaryParameter, secondaryParameterForMeasure);
        }

        /// <summary>
        /// Joins the arguments after a single space, separated by ',', with doubles and ints in
        /// invariant culture so the decimal point is always '.' and cannot be read as an argument
        /// separator; e.g. (':MEASure:ITEM', 48, 0, 0) gives ':MEASure:ITEM 48,0,0'.
        /// </summary>
        private string CreateFullCommand(string command, params object[] args)
        {
            var sb = new StringBuilder();
            sb.Append(command);
            sb.Append(" ");
            foreach (var arg in args)
            {
                if (arg is double d)
                {
                    sb.Append(d.ToString(CultureInfo.InvariantCulture));
                }
                else if (arg is int i)
                {
                    sb.Append(i.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    sb.Append(arg.ToString());
                }

                sb.Append(",");
            }

            // Trim drops the last ',' and, when there are no arguments, the space after the
            // command, so a lone ':PRESet' comes back as ':PRESet'.
            return sb.ToString().Trim(',', ' '); // Trim spaces and trailing ','
        }

        /// <summary>
        /// Joins the commands with ';' into one message so they share one *ESR? check; callers pass
        /// the timeout first because params must come last. E.g. (1000, ':LEVel CV', ':RANGe:AUTO
        /// ON') sends ':LEVel CV;:RANGe:AUTO ON;*ESR?'.
        /// </summary>
        private ActualCommsError SendCommands(int timeoutMs = DefaultTimeoutMs, params string[] commands)
        {
            var commandSb = new StringBuilder();
            foreach (var command in commands)
            {
                commandSb.Append(command);
                commandSb.Append(CommandsSeparator);
            }

            return SendCommand(commandSb.ToString().Trim(CommandsSeparator, ' '), timeoutMs);
        }

        /// <summary>
        /// Sends the command with ';*ESR?' appended and expects the reply line to hold only the
        /// register value.
        /// </summary>
        private ActualCommsError SendCommand(string command, int timeoutMs = DefaultTimeoutMs)
        {
            lock (_lock)
            {
                var msg = DateTime.Now.ToString(@"hh:mm:ss.fff");
                Trace.WriteLine($@"{msg} Sending hioki command {command}");
                var result = _device.SendQueryMsg($"{command};{CommandReadAndClearStandardEventRegister}",
                    timeoutMs, out var reply);
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        // A reply that is not an integer, or that has any of bits 2 to 5 set,
                        // gives 35702; e.g. '0' and '1' pass, while '16' fails.
                        return int.TryParse(reply, out var eventState)
                            && (eventState & EventRegisterErrorBits) == 0
                            ? ActualCommsError.NoError
                            : new ActualCommsError(35702, Resources.HiokiLcrMeterCommandError, command);
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        // Only non-timeout transport failures raise ConnectionErrorEncountered;
                        // timeouts return 35701 without it.
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }
            }
        }

        /// <summary>
        /// Special kind of command that is used by equipment in order
        /// to complete aggregation of physical signal which may be
        /// slow compared to control I/O device communications.
        /// 
        /// Use this command with caution!
        /// </summary>
        private ActualCommsError SendCommandAndWait(string command, int timeoutMs = DefaultTimeoutMs)
        {
            lock (_lock)
            {
                var msg = DateTime.Now.ToString(@"hh:mm:ss.fff");
                Trace.WriteLine($@"{msg} hioki send command {command}");
                // The *OPC? query blocks until the meter answers or timeoutMs passes, which holds
                // the next step back until the command finishes; errors then come from the
                // separate *ESR? query below, which uses the 1000 ms default timeout.
                var result = _device.SendQueryMsg($"{command};{CommandWaitCompletion}", timeoutMs, out var reply);
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        break;
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }

                // Read event state to identify errors
                result = _device.SendQueryMsg(CommandReadAndClearStandardEventRegister, DefaultTimeoutMs, out var reply2);
                // Same result mapping as SendCommand: 35702 on a non-integer reply or when any of
                // bits 2 to 5 is set.
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        return int.TryParse(reply2, out var eventState)
                               && (eventState & EventRegisterErrorBits) == 0
                            ? ActualCommsError.NoError
                            : new ActualCommsError(35702, Resources.HiokiLcrMeterCommandError, command);
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }
            }
        }
        /// <summary>
        /// Starts a correction with a plain write that reads no reply, sleeps for the whole wait
        /// time, then asks *OPC? within timeoutMs and finally *ESR?. A failed write raises
        /// ConnectionErrorEncountered and returns 35703 at once, before any sleep.
        /// </summary>
        private ActualCommsError SendCalibrationCommand(string command, int waitForCalibrationTimeInMs, int timeoutMs)
        {
            lock (_lock)
            {
                var result = _device.SendMsg(command);
                if (result != HiokiSerialPortCommunicationError.NoError)
                {
                    OnConnectionErrorEncountered();
                    return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }

                // The sleep runs inside the lock, so every other call on this meter blocks for the
                // default 54000 ms.
                Thread.Sleep(waitForCalibrationTimeInMs);

                result = _device.SendQueryMsg(CommandWaitCompletion, timeoutMs, out var reply);
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        break;
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }

                // Read event state to identify errors
                result = _device.SendQueryMsg(CommandReadAndClearStandardEventRegister, DefaultTimeoutMs, out var reply2);
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        return int.TryParse(reply2, out var eventState)
                               && (eventState & EventRegisterErrorBits) == 0
                            ? ActualCommsError.NoError
                            : new ActualCommsError(35702, Resources.HiokiLcrMeterCommandError, command);
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }
            }

        }

        /// <summary>
        /// Sends 'command;*ESR?' and expects one line that holds both answers separated by ';';
        /// e.g. '1000000;0' gives the reply '1000000' and passes.
        /// </summary>
        private ActualCommsError SendQuery(string command, out string reply, int timeoutMs = DefaultTimeoutMs)
        {
            lock (_lock)
            {
                var result = _device.SendQueryMsg($"{command};{CommandReadAndClearStandardEventRegister}", timeoutMs, out var r);
                switch (result)
                {
                    case HiokiSerialPortCommunicationError.NoError:
                        var ss = r.Split(CommandsSeparator);
                        reply = ss[0];
                        // Any other number of ';' parts fails with 35702, though reply still holds
                        // the first part.
                        return ss.Length == 2 && (int.Parse(ss[1]) & EventRegisterErrorBits) == 0
                            ? ActualCommsError.NoError
                            : new ActualCommsError(35702, Resources.HiokiLcrMeterCommandError, command);
                    case HiokiSerialPortCommunicationError.WaitForResponseTimeout:
                        reply = string.Empty;
                        return new ActualCommsError(35701, Resources.HiokiLcrMeterResponseTimeout, command);
                    default:
                        // As in the other send methods, a port failure here raises
                        // ConnectionErrorEncountered.
                        reply = string.Empty;
                        OnConnectionErrorEncountered();
                        return new ActualCommsError(35703, Resources.HiokiLcrMeterPortClosed, command);
                }
            }
        }
        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Event that is called whenever a connection error has been
        /// encountered.
        /// </summary>
        public event EventHandler ConnectionErrorEncountered;

        private void OnConnectionErrorEncountered()
        {
            // Invoked on the calling thread while the sender still holds _lock.
            ConnectionErrorEncountered?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
