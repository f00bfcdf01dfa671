/*
 * Available reduction techniques; EveryXthPoint is the only one and is the factory default.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.Options
{
    public enum DataReductionTechnique
    {
        EveryXthPoint
    }
}
