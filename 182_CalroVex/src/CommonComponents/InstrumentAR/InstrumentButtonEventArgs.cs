/*
 * Event data that carries which instrument button was pressed; ArRequiredControl raises it for the
 * Start button.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class InstrumentButtonEventArgs : EventArgs
    {
        #region Construction
        public InstrumentButtonEventArgs(InstrumentButtonType type)
        {
            Type = type;
        }

        #endregion

        #region Properties

        public InstrumentButtonType Type { get; set; }

        #endregion
    }
}
