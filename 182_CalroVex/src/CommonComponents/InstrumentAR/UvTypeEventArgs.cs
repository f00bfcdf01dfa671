/*
 * Event data that carries the UV type reported with ArRequiredControl's UvTypeChanged event.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class UvTypeEventArgs : EventArgs
    {
        #region Construction
        public UvTypeEventArgs(UvType type)
        {
            Type = type;
        }

        #endregion

        #region Properties

        public UvType Type { get; set; }

        #endregion
    }
}
