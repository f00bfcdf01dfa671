using System;
using Immutable2;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// A communications occurrence.
    /// </summary>
    public enum CommsEventCategory
    {
        /// <summary>
        /// Connect.
        /// </summary>
        Connect,
        /// <summary>
        /// Disconnect.
        /// </summary>
        Disconnect,
        /// <summary>
        /// LoginCommand.
        /// </summary>
        Login,
        /// <summary>
        /// Command sent.
        /// </summary>
        SendCommand,
        /// <summary>
        /// Response received.
        /// </summary>
        ResponseReceived,
        /// <summary>
        /// Status received
        /// </summary>
        StatusReceived,
        /// <summary>
        /// Async exception
        /// </summary>
        AsyncException,
    }

    /// <summary>
    /// A the result.
    /// </summary>
    public enum CommsEventResult
    {
        /// <summary>
        /// Ok.
        /// </summary>
        Ok,
        /// <summary>
        /// Failed.
        /// </summary>
        Failed,
    }

    /// <summary>
    /// Instrument communications log.
    /// </summary>
    public interface IMercuryInstrumentCommsLog
    {
        /// <summary>
        /// Get the length of the current log
        /// </summary>
        Int32 Count { get; }
    }
}
