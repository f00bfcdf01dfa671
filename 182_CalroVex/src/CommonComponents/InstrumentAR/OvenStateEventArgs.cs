/*
 * Event data that carries the oven state reported with ArRequiredControl's OvenStateChanged event.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class OvenStateEventArgs : EventArgs
    {
        #region Construction
        public OvenStateEventArgs(OvenState ovenStatus)
        {
            OvenStatus = ovenStatus;
        }

        #endregion

        #region Properties

        public OvenState OvenStatus { get; set; }

        #endregion
    }
}
