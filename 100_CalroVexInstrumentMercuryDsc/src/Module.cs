using CalroVex.Common.PrismUtility.Modules;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.SmartAccessories;

namespace CalroVex.InstrumentMercuryDSC
{
    /// <summary>
    /// Initialize is empty, so loading this module registers nothing.
    /// </summary>
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize()
        {
        }
    }
}
