namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// indiactes a signals exotherm direction
    /// </summary>
    public enum MercuryExothermDirectionEnum
    {
        /// <summary>
        /// The values start at 1. UnSet means no direction has been set.
        /// </summary>
        ExothermDown = 1,
        ExothermUp   = 2,
        UnSet        = 3,
        Unknown = 4,
    }
}
