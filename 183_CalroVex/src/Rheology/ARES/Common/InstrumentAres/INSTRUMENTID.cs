namespace CalroVex.Rheology.ARES.Common.InstrumentAres
{
    /// <summary>
    /// INSTRUMENTID differentiates between the different instruments that are supported.
    /// </summary>
    public enum INSTRUMENTID : int
    {
        // Dont touch these enums once a product is shipped!

        UNDEFINED = 0,
        AresG2 = 1,
        RSAG2 = 2,
        DMA850 = 3,
        AresG3 = 4,
        AresRDA = 5
    };
 }
