/*
 * Registers this assembly as a Prism-utility module whose Initialize step does nothing.
 */
namespace CalroVex.InstrumentMercuryDSCCoinCell
{
    using CalroVex.Common.PrismUtility;

    internal class Module : Common.PrismUtility.Module
    {
        public override void Initialize()
        {
        }
    }
}
