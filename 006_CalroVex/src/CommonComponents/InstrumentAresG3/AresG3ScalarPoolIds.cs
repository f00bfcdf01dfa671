/*
 * Declares two fixed Guid values as static readonly fields, each parsed from its string once when
 * the class initializes.
 */
using System;
using CalroVex.Rheology.Common.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class AresG3ScalarPoolIds
    {
        public static readonly Guid AresXducerCal = new Guid("E4934E61-0336-42aa-B340-DCCE4E2A1AD5");
        public static readonly Guid AresToolExpansionCal = new Guid("AA6F46BB-9EE3-496d-9D2E-A9497B5C6FEF");
    }
}
