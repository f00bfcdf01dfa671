using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    //this class is used to access Scalar databases for Ares G2.
    public sealed class AresG2ScalarPoolIds
    {
        public AresG2ScalarPoolIds() { }

        /// <summary>
        /// Fixed keys for stored calibration pools; changing a value breaks lookup of records
        /// already saved under it.
        /// </summary>
        public static readonly Guid AresXducerCal = new Guid("E4934E61-0336-42aa-B340-DCCE4E2A1AD5");
        public static readonly Guid AresToolExpansionCal = new Guid("AA6F46BB-9EE3-496d-9D2E-A9497B5C6FEF");
    }
}
