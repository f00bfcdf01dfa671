/*
 * An event arguments type that adds no data to EventArgs.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    public class SmartSwapEventArgs : EventArgs
    {
        public SmartSwapEventArgs()
        {
        }
    }
}
