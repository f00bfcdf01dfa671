/*
 * Module whose Initialize override runs no code and skips the base implementation.
 */
namespace CalroVex.InstrumentMercurySdt
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize() { }
    }
}
