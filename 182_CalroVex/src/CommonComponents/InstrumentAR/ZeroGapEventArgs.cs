/*
 * Event data carrying a gap status, set once in the constructor and read-only outside the class.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ZeroGapEventArgs : EventArgs
    {
        public ZeroGapEventArgs(GapStatus gapState)
        {
            GapState = gapState;
        }

        public GapStatus GapState
        {
            get;
            private set;
        }
    }
}
