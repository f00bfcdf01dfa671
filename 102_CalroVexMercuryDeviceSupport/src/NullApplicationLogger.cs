using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// A log delegate (contains dummy methods to support application and vision logging).
    /// </summary>
    public class NullApplicationLogger : IMercuryInstrumentLogDelegate
    {
        /// <summary>
        /// Trace logger.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void Log(string message, Exception exception = null) { }

        /// <summary>
        /// Debug level logger.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="postPopUp">Value indicating whether or not to posts the log message to the operator message queue (optional)</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void Debug(string message, bool postPopUp = false, Exception exception = null) { }

        /// <summary>
        /// Info level logger.
        /// </summary>
        /// <param name="code">Code that uniquely identifies the message (optional)</param>
        /// <param name="message">Message to log</param>
        /// <param name="postPopUp">Value indicating whether or not to posts the log message to the operator message queue (optional)</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void Info(UInt16 code, string message, bool postPopUp = false, Exception exception = null) { }

        /// <summary>
        /// Warning level logger.
        /// </summary>
        /// <param name="code">Code that uniquely identifies the message (optional)</param>
        /// <param name="message">Message to log</param>
        /// <param name="postPopUp">Value indicating whether or not to posts the log message to the operator message queue (optional)</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void Warning(UInt16 code, string message, bool postPopUp = false, Exception exception = null) { }

        /// <summary>
        /// Error level logger.
        /// </summary>
        /// <param name="code">Code that uniquely identifies the message (optional)</param>
        /// <param name="message">Message to log</param>
        /// <param name="postPopUp">Value indicating whether or not to posts the log message to the operator message queue (optional)</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void Error(UInt16 code, string message, bool postPopUp = false, Exception exception = null) { }

        /// <summary>
        /// A debug message only for output when configuration is set to debug.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="postPopUp">Value indicating whether or not to posts the log message to the operator message queue (optional)</param>
        /// <param name="exception">Exception to log (optional)</param>
        public void DebugConfigOnlyDebug(string message, bool postPopUp = false, Exception exception = null) { }
    }
}
