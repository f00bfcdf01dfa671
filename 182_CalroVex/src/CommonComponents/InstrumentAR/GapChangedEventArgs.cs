/*
 * Event data that carries a GapValue to handlers; its Gap stays settable after construction.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class GapChangedEventArgs : EventArgs
    {
        public GapChangedEventArgs(GapValue gap)
        {
            Gap = gap;
        }

        public GapValue Gap { get; set; }
    }
}
