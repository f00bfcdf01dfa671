/*
 * Wraps a System.IO.Ports.SerialPort as a line-based device: Connect opens the port, SendMsg
 * writes one CRLF-terminated line, and SendQueryMsg discards any unread input, writes, then reads
 * one reply line. Each call maps InvalidOperationException to InvalidOperation and read timeouts
 * to WaitForResponseTimeout instead of throwing.
 */
using System;
using System.IO.Ports;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    internal sealed class HiokiSerialPortDevice : IHiokiSerialPortDevice
    {
        private SerialPort _serialPort;

        #region IHiokiSerialPort
        
        /// <inheritdoc />
        public bool Connect(string port, int baudRate)
        {
            try
            {
                // Any exception other than OutOfMemoryException while creating or opening the
                // port, such as a missing or busy port, makes Connect return false.
                _serialPort = new SerialPort(port, baudRate);
                // Replies are read up to '\n', so a reply that ends in CRLF arrives with a
                // trailing '\r'.
                _serialPort.NewLine = "\n";
                _serialPort.Open();
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Does nothing if Connect never created the port.
            _serialPort?.Dispose();
        }

        /// <inheritdoc />
        public HiokiSerialPortCommunicationError SendMsg(string strMsg)
        {
            try
            {
                // Trim removes any whitespace or line ending the caller supplied before the single
                // CRLF terminator is added; exceptions other than InvalidOperationException from
                // Write propagate.
                _serialPort.Write(strMsg.Trim() + "\r\n");
            }
            catch (InvalidOperationException)
            {
                return HiokiSerialPortCommunicationError.InvalidOperation;
            }
            return HiokiSerialPortCommunicationError.NoError;
        }

        private HiokiSerialPortCommunicationError ReceiveMsg(int timeout_ms, out string messageReceived)
        {
            // The timeout is set on the port before every read, so each query gets its own limit.
            _serialPort.ReadTimeout = timeout_ms;

            try
            {
                // ReadLine() seems to leave the \r character on the message; replace that.
                messageReceived = _serialPort.ReadLine().Replace("\r", "");
                return HiokiSerialPortCommunicationError.NoError;
            }
            catch (TimeoutException)
            {
                messageReceived = "";
                return HiokiSerialPortCommunicationError.WaitForResponseTimeout;
            }
            catch (InvalidOperationException)
            {
                messageReceived = "";
                return HiokiSerialPortCommunicationError.InvalidOperation;
            }
        }

        /// <inheritdoc />
        public HiokiSerialPortCommunicationError SendQueryMsg(string strMsg, int timeout_ms, out string reply)
        {
            var result = Flush();
            if (result == HiokiSerialPortCommunicationError.NoError)
            {
                result = SendMsg(strMsg);
                if (result == HiokiSerialPortCommunicationError.NoError)
                {
                    return ReceiveMsg(timeout_ms, out reply);
                }
            }

            reply = "";
            return result;
        }

        /// <inheritdoc />
        public HiokiSerialPortCommunicationError Flush()
        {
            try
            {
                // Dropping unread bytes before a query keeps a late reply to an earlier, timed-out
                // query from being read as this query's answer.
                if (_serialPort.BytesToRead > 0) // DISCARD PENDING I/O
                {
                    _serialPort.ReadExisting();
                }
            }
            catch (InvalidOperationException)
            {
                return HiokiSerialPortCommunicationError.InvalidOperation;
            }
            return HiokiSerialPortCommunicationError.NoError;
        }
        #endregion
    }
}
