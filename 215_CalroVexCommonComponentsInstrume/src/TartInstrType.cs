/*
 * Numbers instrument configurations: the first nine count 0 to 8, and later members either alias
 * those or are pinned at 9 and at 14 to 21.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
 /// <summary>
 /// Enumerated value of instrument configurations
 /// 
 /// Project         : Ares
 /// 
 /// File            : ITartInstrType.cs
 /// 
 /// Created         : 2010 12
 /// </summary>

    public enum TartInstrType
    {

        AresG2,

        AresG2Offline,

        RSAG2,

        RSAG2Offline,

        NGDMA,

        NGDMAOffline,

        AresG2Server,

        RSAG2Server,

        NGDMAServer,
        ARES_G2_DMA = 9,
        ARES_G2_FT = AresG2Offline,
        ARES_ND_G2 = AresG2,
        DMA = NGDMA,
        /// <summary>
        /// RSA equals AresG2 (0), not RSAG2, so comparing against RSA also matches AresG2, Ares2
        /// and ARES_ND_G2.
        /// </summary>
        RSA = AresG2,
        RSA2 = RSAG2,
        RSA3_Ares = 14,
        RSA_G2 = RSAG2,
        RSA_G2_DMA = 15,
        RSA_G2_SOLOIST = 16,
        nInstrumentAresHW = 17,
        nInstrumentRsaG2 = 18,
        Ares2 = AresG2,
        Ares3 = 19,
        RSA3 = 20,
        SIM_RAPIDE2000 = 21,

    };


}
