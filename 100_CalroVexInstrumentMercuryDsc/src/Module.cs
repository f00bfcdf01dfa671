/*
 * Declares a module subclass whose Initialize override does nothing.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDSC
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize()
        {
        }
    }
}
