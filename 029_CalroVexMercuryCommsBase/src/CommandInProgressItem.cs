using System;
using System.Threading;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommsBase
{
    /// <summary>
    /// A class which implements an in-progress item.
    /// </summary>
    public class CommandInProgressItem
    {
        /// <summary>
        /// The event kicked when the command has a response
        /// </summary>
        public ManualResetEvent Event { get; set; }

        /// <summary>
        /// Instance of the command being executed.
        /// </summary>
        public InstrumentCommand Command { get; set; }

        /// <summary>
        /// The callback on command completion
        /// </summary>
        public Action<InstrumentCommand> Callback { get; set; }

        /// <summary>
        /// The response timeout
        /// </summary>
        public int ResponseTimeout { get; set; }

        /// <summary>
        /// Time when the request was started
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Time when the request was received
        /// </summary>
        public DateTime ReceivedTime { get; set; }

        /// <summary>
        /// Flag indicating whether the command has been 'started', meaning that 
        /// communication has been accomplished and receipt can occur.
        /// </summary>
        public bool Started { get; set; }

        /// <summary>
        /// Flag indicating whether the command has been received
        /// </summary>
        public bool Received { get; set; }

        /// <summary>
        /// Whether this has been checked.
        /// </summary>
        public bool Checked { get; set; }
    }
}
