using System;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Class sits in the queue to the file.
    /// </summary>
    public class ReceivedStatusItem
    {
        /// <summary>
        /// Item received from instrument.
        /// </summary>
        public ReceivedInstrumentItem Item;
        /// <summary>
        /// Result exception.
        /// </summary>
        public Exception Exception;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReceivedStatusItem()
        {
        }
    }
}
