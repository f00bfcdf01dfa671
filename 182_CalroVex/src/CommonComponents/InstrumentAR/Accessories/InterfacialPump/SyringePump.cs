using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using Properties = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
    /// <summary>
    /// This class supports the pump used by the Interfacial Tension AR Accessory.
    /// </summary>
    /// <remarks>
    /// The device used as the pump is a Harvard Apparatus Ultra Precise Syringe Pump.
    /// </remarks>
    public class SyringePump : ISyringePump, ISerialPortConnect, IDisposable
    {
        /// <summary>
        /// Null whenever the pump is not connected. IsConnected, Disconnect, Dispose and Stop all
        /// treat null as "no connection".
        /// </summary>
        private SerialPort SerialPort { get; set; }
        private bool AlreadyDisposed { get; set; }

        public string ShortVersionInformation { get; private set; }

        public string VersionInformation { get; private set; }

        public ActualCommsError ConnectionError { get; private set; }

        /// <summary>
        /// Offered to callers for choosing a rate. Connect itself accepts any baud rate and does
        /// not check it against this list.
        /// </summary>
        public static int[] AvailableBaudRates = new int[] { 9600, 19200, 38400, 57600, 115200, 128000, 230400, 256000, 460800, 921600 };

        // This contains specific prompts that indicate the end of the text retutrned by the pump
        private readonly List<string> _promptIndicators = new List<string> { ":", ">", "<", "*", "T*" };

        /// <summary>
        /// Completed reply lines filled by the DataReceived handlers and drained by WaitReply.
        /// Always accessed under the lock on _inputBuffer.
        /// </summary>
        private List<string> _linesReceived = new List<string>();
        /// <summary>
        /// Holds text not yet split into lines. It is also the lock object shared by both receive
        /// handlers, ClearInput and WaitReply.
        /// </summary>
        private StringBuilder _inputBuffer = new StringBuilder();
        /// <summary>
        /// Signalled by a receive handler once a prompt has been seen. WaitReply waits on it with a
        /// 5 second limit.
        /// </summary>
        private readonly ManualResetEvent _dataReceivedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Serialises SendCommand and SendGetCommand, so only one command is ever waiting for a
        /// reply at a time.
        /// </summary>
        private object _sendKey = new object();

        #region ISyringePump Members

        /// <summary>
        /// True only while a port object exists. A port that failed to open, or failed the version
        /// check, has already been set back to null.
        /// </summary>
        public bool IsConnected
        {
            get { return (SerialPort != null); }
        }

        /// <summary>
        /// Returns false on failure, with the reason left in ConnectionError. Every earlier port is
        /// closed first, so calling Connect again reconnects.
        /// </summary>
        public bool Connect(int portNumber, int baudRate)
        {
            bool connected = false;

            // If already connected, clean up first
            Disconnect(false);

            try
            {
                // Connect to the port in standard 8N1 format
                SerialPort = new SerialPort("COM" + portNumber, baudRate, Parity.None, 8);

                // Open the port
                SerialPort.Open();

                // Identify the pump address and switch the pump to address 0 if needed
                IdentifyPumpAddress();

                // The normal line handler is attached only after address identification, which
                // uses its own handler for the address-prefixed ver reply. Attaching both at once
                // would parse the same input twice.
                SerialPort.DataReceived += SerialPort_DataReceived;
                SerialPort.ErrorReceived += SerialPort_ErrorReceived;

                // Read the version information
                var actualError = GetVersionInformation();
                // A reply that does not start with "PHD ULTRA" fails here, and the port is
                // released so IsConnected reports false.
                if (actualError.IsNoError)
                {
                    connected = true;
                }
                else
                {
                    Disconnect(false);
                    ConnectionError = actualError;
                }
            }
            catch (Exception ex)
            {
                Disconnect(false);
                ConnectionError = new ActualCommsError(
                    (ushort)35051,
                    string.Format(Properties.Resources.InterfacialPumpFailConnect, (ex.Message.Clone())),
                    String.Empty);
            }

            return connected;
        }

        private void SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Safe to call repeatedly, since a null port is skipped. The closeDown argument is not
        /// used by the code.
        /// </summary>
        public void Disconnect(bool closeDown)
        {
            if (SerialPort != null)
            {
                SerialPort.DataReceived -= SerialPort_DataReceived;
                SerialPort.ErrorReceived -= SerialPort_ErrorReceived; 
                SerialPort.Close();
                SerialPort.Dispose();
                SerialPort = null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Pump start command has been sent.
        /// </summary>
        /// <value>
        /// <c>true</c> if the pump start command has been sent; otherwise, <c>false</c>.
        /// </value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool StartCommandSent { get; private set; }

        /// <summary>
        /// Clears the pump's accumulated and target time and volume, stopping at the first command
        /// that fails. StartCommandSent is reset even if a command fails.
        /// </summary>
        public ActualCommsError Clear()
        {
            StartCommandSent = false;

            var command = "cttime";
            var error = SendCommand(command);

            if (error.IsNoError)
            {
                command = "ctvolume";
                error = SendCommand(command);
            }

            if (error.IsNoError)
            {
                command = "cvolume";
                error = SendCommand(command);
            }

            if (error.IsNoError)
            {
                command = "ctime";
                error = SendCommand(command);
            }

            return error;
        }

        public ActualCommsError SetFlowRate(double rate)
        {
            // Direction 0 selects infuse commands, and any other value selects withdraw commands.
            // The same choice is made in GetFlowRate, GetFlowRateRange and Start.
            var command = ((int)Direction == 0) ? "irate" : "wrate";
            // The rate is sent in ml/min ("m/m"). The reply is read back through ReadRate, which
            // also scales to ml/min.
            command += " " + CommsRequest.FormatValueForComms(rate) + " m/m";

            return SendCommand(command);
        }

        public ActualCommsError GetFlowRate(out double rate)
        {
            var command = ((int)Direction == 0) ? "irate" : "wrate";

            string reply;
            var error = SendGetCommand(command, 1, out reply);
            if (error.IsNoError)
            {
                // Returns NaN (reported as error 35068) unless the reply has at least a value and
                // a units word.
                rate = ReadRate(reply);
                if (double.IsNaN(rate))
                {
                    error = new ActualCommsError(
                        35068,
                        string.Format(Properties.Resources.InterfacialPumpReadRateFailed, reply),
                        String.Empty);
                }
            }
            else
            {
                rate = double.NaN;
            }

            return error;
        }

        public ActualCommsError GetFlowRateRange(out double rateMin, out double rateMax)
        {
            rateMin = double.NaN;
            rateMax = double.NaN;

            // The reply is expected as "min units to max units", so index 2 (the separator word)
            // is skipped. Fewer than five words leaves both values NaN and gives error 35069.
            var command = ((int)Direction == 0) ? "irate lim" : "wrate lim";

            string reply;
            var error = SendGetCommand(command, 1, out reply);
            if (error.IsNoError)
            {
                var values = reply.Split(' ');
                if (values.Length >= 5)
                {
                    rateMin = ReadRate(values[0], values[1]);
                    rateMax = ReadRate(values[3], values[4]);
                }

                if ((double.IsNaN(rateMin)) || (double.IsNaN(rateMax)))
                {
                    error = new ActualCommsError(
                        35069,
                        string.Format(Properties.Resources.InterfacialPumpReadRateRangeFailed, reply),
                        String.Empty);
                }
            }

            return error;
        }

        // ReSharper disable once InconsistentNaming
        public ActualCommsError SetTime(double time)
        {
            // target time has the format "ttime {0} s"
            // time is sent to the pump in seconds
            var command = "ttime " + CommsRequest.FormatValueForComms(time) + " s";
            return SendCommand(command);
        }
        
        /// <summary>
        /// Sets the diameter of the syringe in mm for the Injection Pump.
        /// </summary>
        /// <param name="diameter">The diameter.</param>
        /// <returns></returns>
        public ActualCommsError SetDiameter(double diameter)
        {
            var command = "diameter " + CommsRequest.FormatValueForComms(diameter) + " mm";
            return SendCommand(command);
        }

        public ActualCommsError SetTargetVolume(double volume)
        {
            var command = "tvolume " + CommsRequest.FormatValueForComms(volume) + " ml";
            return SendCommand(command);
        }

        /// <summary>
        /// On success, pumpStatus is replaced by the readable form from ConvertPumpStatus. On
        /// failure, the flags are the default and infusedVolume is NaN.
        /// </summary>
        public ActualCommsError RequestStatus(out string pumpStatus, out InterfacialPumpFlags pumpFlags, out double infusedVolume)
        {
            var command = "status";

            infusedVolume = double.NaN;

            var error = SendGetCommand(command, 1, out pumpStatus);

            if (error.IsNoError)
            {
                // Convert the status message to another string for display in a dialog box.
                pumpStatus = ConvertPumpStatus(pumpStatus, out pumpFlags, out infusedVolume);
            }
            else
            {
                pumpFlags = new InterfacialPumpFlags();
            }

            return error;
        }

        public PumpFlowDirection Direction { get; set; }

        public ActualCommsError Start()
        {
            var command = ((int)Direction == 0) ? "irun" : "wrun";
            // Set before sending, so it stays true even when the run command fails.
            StartCommandSent = true;

            return SendCommand(command);
        }

        public ActualCommsError Stop()
        {
            // Returns no error when there is no port, so Stop can be called during teardown
            // without raising comms errors.
            if ((SerialPort == null) || (!SerialPort.IsOpen))
            {
                // We can't do anything if the port has been closed
                return ActualCommsError.NoError;
            }

            var command = "stop";
            StartCommandSent = false;

            return SendCommand(command);
        }

        #endregion

        public void Dispose()
        {
            // Runs before the AlreadyDisposed check, so repeated calls are harmless. After
            // Dispose, the wait event is closed and the object cannot be reconnected.
            GC.SuppressFinalize(this); // to stop finalizer being called twice
            if( AlreadyDisposed )
                return;

            if (SerialPort != null)
            {
                SerialPort.Close();
                SerialPort.DataReceived -= SerialPort_DataReceived;
                SerialPort.ErrorReceived -= SerialPort_ErrorReceived;
                SerialPort.Dispose();
                SerialPort = null;
            }

            _dataReceivedEvent.Close();
            AlreadyDisposed = true;
        }

        /// <summary>
        /// Handles the DataReceived event of the SerialPort control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SerialDataReceivedEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// The pump sends full lines terminated by '\n' (optionally preceded by '\r'), followed by a prompt.
        /// </remarks>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the serial port's thread. The lock keeps line splitting atomic against
            // ClearInput and the reply copying in WaitReply.
            lock (_inputBuffer)
            {
                string readText = ((SerialPort)sender).ReadExisting();
                _inputBuffer.Append(readText);
                var dataReceived = _inputBuffer.ToString();

                // For each line, remove the '\n' from the record, append the record to the received queue.
                while (dataReceived.Contains("\n"))
                {
                    var index = dataReceived.IndexOf("\n", StringComparison.InvariantCulture);
                    // For example, "\r\n" reaching here as a lone "\n" after a previous split
                    // produces no entry.
                    if (index == 0)
                    {
                        // we have an empty line - ignore it
                    }
                    else
                    {
                        // Remove the line terminator plus '\r' (CR) if present
                        var line = dataReceived.Substring(0, index).Replace("\r", string.Empty);

                        _linesReceived.Add(line);
                    }

                    // If there is no more input received, there is nothing more to read.
                    if (index < dataReceived.Length)
                    {
                        // More data after this line.  Remove this line and continue processing
                        dataReceived = dataReceived.Substring(index + 1);
                    }
                    else
                    {
                        // No more data to process
                        dataReceived = string.Empty;
                    }
                }

                // At this point we have processed the input in such a way the remaining text should be
                // a partial record followed by a prompt.  Check for the prompt now.
                if (IsPrompt(dataReceived))
                {
                    // We have found the prompt
                    dataReceived = string.Empty;

                    _dataReceivedEvent.Set();
                }

                // Keep only the unprocessed text in the buffer
                _inputBuffer.Clear();
                _inputBuffer.Append(dataReceived);
            }
        }

        /// <summary>
        /// Uses an exact ordinal match, so a prompt with trailing text or whitespace is not
        /// recognised.
        /// </summary>
        private bool IsPrompt(string text)
        {
            // The text found should be in the list of pump prompt characters
            var found = false;
            foreach (var prompt in _promptIndicators)
            {
                if (string.CompareOrdinal(text, prompt) == 0)
                {
                    found = true;
                    break;
                }
            }
 
            return found;
        }

        private void ClearInput()
        {
            lock (_inputBuffer)
            {
                // The event is reset while holding the lock, so a prompt arriving during the clear
                // cannot be lost after it has been signalled.
                _dataReceivedEvent.Reset();
                _inputBuffer.Clear();
                _linesReceived.Clear();
            }
        }

        private ActualCommsError GetVersionInformation()
        {
            VersionInformation = string.Empty;

            string versionInformation;
            var error = SendGetCommand("ver", 1, out versionInformation);

            if (error.IsNoError)
            {
                // First command sent may cause the pump to count the command as a period of time
                // without the prompt being seen - suppress the failure and try again.
                if (string.IsNullOrEmpty(versionInformation))
                {
                    error = SendGetCommand("ver", 1, out versionInformation);
                }
            }

            if (error.IsNoError)
            {
                if (versionInformation.StartsWith("PHD ULTRA"))
                {

                    ShortVersionInformation = versionInformation;

                    // Next, send the VERSION command
                    error = SendGetCommand("version", 3, out versionInformation);

                    if (error.IsNoError)
                    {
                        VersionInformation = versionInformation;
                    }
                }
                else
                {
                    var message = string.Format(Properties.Resources.NotifyInterfacialPumpVersionCheckFailed, versionInformation);

                    error = new ActualCommsError(35058, message, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35058, message, null, true);
                }
            }

            return error;
        }

        /// <summary>
        /// Sets the syringe count (1-8).
        /// </summary>
        /// <param name="syringeCount">The syringe count.</param>
        /// <returns></returns>
        public ActualCommsError SetSyringeCount(int syringeCount)
        {
            // The count is sent unchecked. An out-of-range value is left to the pump to reject
            // with a command or argument error.
            var command = "gang " + syringeCount;
            return SendCommand(command);
        }

        /// <summary>
        /// Transmits data down the serial port
        /// Waits for receipt of complete line from pump
        /// </summary>
        /// <param name="command">String containing device command</param>
        /// <returns>returns a command comms error occured</returns>
        private ActualCommsError SendCommand(string command)
        {
            lock (_sendKey)
            {
                CheckParameter.ForNullOrEmpty(command, "The Pump command cannot be null or empty");

                ActualCommsError error;
                try
                {
                    // Clear any prompt or responses
                    ClearInput();

                    // Send the command terminated by CR LF
                    SerialPort.Write(command + "\r\n");

                    List<string> replies;
                    error = WaitReply(command, out replies);
                }
                catch (InvalidOperationException ioException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendInvalidOperation, (ioException.Message.Clone()));

                    error = new ActualCommsError(35060, exceptionText, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35060, exceptionText, ioException, true);
                }
                catch (TimeoutException toException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendCommandTimeout, (toException.Message.Clone()));

                    error = new ActualCommsError(35057, exceptionText, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35057, exceptionText, toException, true);
                }
                catch (Exception unknownException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendCommandFailed, (unknownException.Message.Clone()));

                    error = new ActualCommsError(35052, exceptionText, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35052, exceptionText, unknownException, true);
                }

                return error;
            }
        }

        // Clears incoming data buffer and transmits data down the serial port
        // Waits for receipt of complete line from pump
        // Returns a string containing the text from the received reply
        private ActualCommsError SendGetCommand(string command, int replyCount, out string reply)
        {
            lock (_sendKey)
            {
                CheckParameter.ForNullOrEmpty(command, "The Pump command cannot be null or empty");
                reply = string.Empty;

                ActualCommsError error;
                try
                {
                    // Clear any prompt or responses
                    ClearInput();

                    // Send the command terminated by CR LF
                    SerialPort.Write(command + "\r\n");

                    List<string> replies;
                    error = WaitReply(command, out replies);
                    if (error.IsNoError)
                    {
                        if (replies.Count > 0)
                        {
                            reply = replies[0];
                            // Multi-line replies are joined with "\n". For example, the lines "a"
                            // and "b" become "a\nb".
                            for (int index = 1; index < replies.Count; index++)
                            {
                                reply += "\n";
                                reply += replies[index];
                            }
                        }
                    }
                }
                catch (InvalidOperationException ioException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendInvalidOperation, (ioException.Message.Clone()));

                    error = new ActualCommsError(35060, exceptionText, String.Empty);
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        (ushort) 35060, exceptionText, ioException, true);
                }
                catch (TimeoutException toException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendCommandTimeout, (toException.Message.Clone()));

                    error = new ActualCommsError(35057, exceptionText, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35057, exceptionText, toException, true);
                }
                catch (Exception unknownException)
                {
                    var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpSendCommandFailed, (unknownException.Message.Clone()));

                    error = new ActualCommsError(35052, exceptionText, String.Empty);

                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            (ushort) 35052, exceptionText, unknownException, true);
                }

                return error;
            }
        }

        private ActualCommsError WaitReply(string command, out List<string> replies)
        {
            var actualError = ActualCommsError.NoError;
            replies = new List<string>();

            // Read the result until the occurrence of the reply terminator, or the occurrence of the timeout.
            try
            {
                // With no port, or a closed port, this returns no error and no replies. Callers
                // then see an empty reply.
                if (SerialPort != null)
                {
                    if (SerialPort.IsOpen)
                    {
                        // Wait for the events received event to occur or the time to expire.
                        bool dataReceived = _dataReceivedEvent.WaitOne(new TimeSpan(0, 0, 5));
                        if (dataReceived)
                        {
                            // Clear the serial port receive event
                            _dataReceivedEvent.Reset();

                            lock (_inputBuffer)
                            {
                                // Copy the received lines and clear the receivwd list.
                                replies.AddRange(_linesReceived);
                                _linesReceived.Clear();
                            }

                            // Ensure we have results
                            if (replies.Count > 0)
                            {
                                // check for any error contents in the received lines
                                string formatStr;
                                var errorCode = CheckForError(replies, out formatStr);
                                // Only the first line is inspected. The format arguments are the
                                // command, the first line and the second line (or empty).
                                if (errorCode > 0)
                                {
                                    actualError = new ActualCommsError((ushort)errorCode,
                                        string.Format(formatStr, command, replies[0], (replies.Count > 1) ? replies[1] : string.Empty), String.Empty);
                                }
                            }
                        }
                        else
                        {
                            actualError = new ActualCommsError(35056, string.Format(Properties.Resources.InterfacialPumpRequestTimedOut, command), String.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionText = string.Format(Properties.Resources.NotifyInterfacialPumpWaitReplyFailed, command, (ex.Message.Clone()));

                actualError = new ActualCommsError(35056, exceptionText, String.Empty);

                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        (ushort) 35056, exceptionText, ex, true);
            }

            return (actualError);
        }

        // Parse the received data for an argument or command error.
        // If there was no error, errorCode is zero
        // If the text contains an argument error message text, return the module error code (ArgumentError).
        // Otherwise, if the text contains a command error message, return the module error code (CommandError).
        private ushort CheckForError(List<string> replies, out string message)
        {
            ushort errorCode = 0;
            message = string.Empty;
            if (replies.Count > 0)
            {
                // "Argument" is checked before "Command", so a line containing both words reports
                // error 35053.
                if (replies[0].Contains("Argument"))
                {
                    message = "Pump argument error (command={0}) - error = {1}\n{2}";
                    errorCode = 35053;
                }
                else if (replies[0].Contains("Command"))
                {
                    message = "Pump command error (command={0}) - error = {1}\n{2}";
                    errorCode = 35054;
                }
            }
            return errorCode;
        }

        private double ReadRate(string text)
        {
            var rate = double.NaN;
            var values = text.Split(' ');
            if (values.Length >= 2)
            {
                rate = ReadRate(values[0], values[1]);
            }

            return rate;
        }

        private double ReadRate(string valueText, string unitsText)
        {
            CheckParameter.ForNullOrEmpty(valueText);
            CheckParameter.ForNullOrEmpty(unitsText);

            var rate = double.NaN;
            double rateValue;
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out rateValue))
            {
                var rateMultiplier = ReadRateUnitsMultiplier(unitsText);
                // The multiplier is relative to ml/min. For example, "500 ul/min" gives 500 /
                // (1e6/1000) = 0.5 ml/min.
                rate = rateValue / rateMultiplier;
            }

            return rate;
        }

        private double ReadRateUnitsMultiplier(string unitsText)
        {
            CheckParameter.ForNullOrEmpty(unitsText);

            double multiplier = 1000; // default is assumed to be "ml/min"

            var index = unitsText.IndexOf("l/min", StringComparison.InvariantCultureIgnoreCase);
            // Requires index > 0 so that a prefix letter exists. A bare "l/min", or an unknown
            // prefix, keeps the ml/min default.
            if (index > 0)
            {
                var unitsPrefix = unitsText.Substring((index - 1), 1).ToLower();

                switch (unitsPrefix)
                {
                    case "f":
                        multiplier = 1e15;
                        break;
                    case "p":
                        multiplier = 1e12;
                        break;
                    case "n":
                        multiplier = 1e9;
                        break;
                    case "u":
                        multiplier = 1e6;
                        break;
                    case "m":
                        multiplier = 1000;
                        break;
                    default:
                        break;
                }
            }

            return multiplier / 1000;
        }

        // Convert the pump status to text containing more readable values.
        private string ConvertPumpStatus(string pumpStatus, out InterfacialPumpFlags flags, out double infusedVolume)
        {
            infusedVolume = double.NaN;

            var fields = pumpStatus.Split(' ');
            // Expects at least four space-separated fields (rate, time, volume, flags). Otherwise
            // the raw text is returned with default flags and NaN volume.
            if (fields.Length > 3)
            {
                double infusedRate;
                StringBuilder readableStatus = new StringBuilder();
                // The parsed rate is not returned to the caller. Only the volume (field 2) reaches
                // infusedVolume.
                readableStatus.Append(ConvertRate(fields[0], out infusedRate));
                readableStatus.Append(' ');
                readableStatus.Append(ConvertTime(fields[1]));
                readableStatus.Append(' ');
                readableStatus.Append(ConvertRate(fields[2], out infusedVolume));
                readableStatus.Append(' ');

                flags = new InterfacialPumpFlags(fields[3]);

                readableStatus.Append(fields[3]);
                return readableStatus.ToString();
            }

            flags = new InterfacialPumpFlags();
            return pumpStatus;
        }

        private string ConvertRate(string text, out double value)
        {
            value = double.NaN;
            long rateValueLong;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out rateValueLong))
            {
                // Scales the raw integer by 1e-12. For example, 2500000000000 becomes 2.5. A
                // non-integer field is returned unchanged and gives NaN.
                var infusedVolume = (double)rateValueLong * 1e-12;
                text = infusedVolume.ToString(CultureInfo.CurrentCulture);

                value = infusedVolume;
            }

            return text;
        }

        private string ConvertTime(string text)
        {
            int infusedSeconds;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out infusedSeconds))
            {
                // Divides the raw integer count by 56000000. For example, 112000000 becomes 2.
                var infusedMinutes = (double)infusedSeconds / 56000000;
                text = infusedMinutes.ToString(CultureInfo.CurrentCulture);
            }

            return text;
        }

        // Identify the pump address from the version reply and instruct the pump to use address 0 if it uses another address.
        private ActualCommsError IdentifyPumpAddress()
        {
            var actualError = ActualCommsError.NoError;
            
            // Configure a custom processor to Read the returned data and save the Version Information Response Data until a Prompt is found.
            try
            {
                // This temporary handler expects the version line first, then a line that may
                // start with a two-digit address, then the prompt.
                SerialPort.DataReceived += SerialPort_VersionDataReceived;
                string versionInformation;
                actualError = SendGetCommand("ver", 1, out versionInformation);
                if (actualError.IsNoError && string.IsNullOrEmpty(versionInformation))
                {
                    // First command sent may cause the pump to count the command as a period of time
                    // without the prompt being seen - suppress the failure and try again.
                    actualError = SendGetCommand("ver", 1, out versionInformation);
                }

                if (actualError.IsNoError)
                {
                    // Evalue the Version Information Response for the PHD ULTRA or Version Information Response number 
                    // returned when messages are addressed to a device with address for the message 'xx'.
                    int address;
                    if (!IdentifyPumpAddress(versionInformation, out address))
                    {
                        var message = string.Format(Properties.Resources.NotifyInterfacialPumpVersionCheckFailed, versionInformation);

                        actualError = new ActualCommsError(35058, message, String.Empty);
                    }

                    // When parsing fails the address is -1 and error 35058 is kept. The error
                    // returned by this method is not checked by Connect.
                    else if (address != 0)
                    {
                        // instruct the pump to use no address (0) when in use along with the attached instrument.
                        actualError = SetPumpAddressZero();
                        if (actualError.IsNoError)
                        {
                            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
                                (ushort)35064, $@"change pump address from {address} to 0", null, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var message = string.Format(Properties.Resources.NotifyInterfacialPumpVersionCheckFailed, string.Empty);
                actualError = new ActualCommsError(35058, message, ex.ToString());
            }
            finally
            {
                // Always detached, so later replies are parsed only by the normal line handler.
                SerialPort.DataReceived -= SerialPort_VersionDataReceived;
            }

            return actualError;
        }

        // Return the pump address found in a version reply.  
        // A return value of 0 means the device responds to addess 0 or absense of the address value in a line.
        private bool IdentifyPumpAddress(string verReply, out int pumpAddress)
        {
            if (verReply.StartsWith("PHD ULTRA"))
            {
                pumpAddress = 0;
                return true;
            }

            // Ids a reply to a version query, which will be in the form ##:PHD....
            var textReader = new Regex("^[0-9]{2}:PHD ULTRA");
            if (textReader.IsMatch(verReply))
            {
                // For example, "05:PHD ULTRA ..." gives address 5.
                pumpAddress = int.Parse(verReply.Substring(0, 2));
                return true;
            }

            pumpAddress = -1;
            return false;
        }

        private void SerialPort_VersionDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (_inputBuffer)
            {
                string readText = ((SerialPort)sender).ReadExisting();
                _inputBuffer.Append(readText);
                var dataReceived = _inputBuffer.ToString();

                // Take the text after the first CR LF, dropping a leading two digit pump address
                var index = dataReceived.IndexOf("\r\n");
                string lastLine = "";
                if (index >= 0)
                {
                    // Only the text after the first CR LF is tested for a prompt. Until a CR LF
                    // arrives, nothing is signalled.
                    lastLine =dataReceived.Substring(index+2);
                    var textReader = new Regex("^[0-9]{2}");
                    if(textReader.IsMatch(lastLine))
                    {
                        lastLine = lastLine.Substring(2);
                    }
                }

                // The remaining text should be the prompt.  Check for the prompt now.
                if (IsPrompt(lastLine))
                {
                    // We have found the prompt
                    // Move the version line only to the queue
                    _inputBuffer.Clear();
                    // The whole buffer, including the address and the prompt, is queued as one
                    // line with all CR and LF removed.
                    _linesReceived.Add(dataReceived.Replace("\n", string.Empty).Replace("\r", string.Empty));

                    _dataReceivedEvent.Set();
                }
            }
        }

        private ActualCommsError SetPumpAddressZero()
        {
            var command = "address 0";
            return SendCommand(command);
        }
    }
}
