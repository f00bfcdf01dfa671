/*
 * Event data that carries the SmartSwap serial number, stored as a long, reported when that number
 * changes.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class SmartSwapSerialNumberEventArgs : EventArgs
    {
        #region Construction
        public SmartSwapSerialNumberEventArgs(long serialNumber)
        {
            SerialNumber = serialNumber;
        }

        #endregion

        #region Properties

        public long SerialNumber { get; set; }

        #endregion
    }
}
