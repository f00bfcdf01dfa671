/*
 * Defines the instrument type enumeration and the smallest instrument contract: connection state,
 * a log sink, the type, a serial number and a read-only list of nodes, each exposing a role and
 * firmware versions. Many enumeration names share one value, so several spellings map to the same
 * type.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    using System.Collections.Generic;

    /// <summary>
    /// Implicit values run from Dsc = 0 to HAST = 11, and the explicit ones carry on from 12.
    /// Aliases reuse earlier values; for example, DSC, MercuryDSC, T1Dsc and DifferentialScan all
    /// equal Dsc (0). A switch therefore cannot list two of them as separate cases, and ToString
    /// may return any alias.
    /// </summary>
    public enum MercuryInstrumentTypes
    {
        Dsc,
        Tga,
        Sdt,
        RuboTga,
        Tma,
        AR,
        ARES,
        Sa,
        TmaRH,
        DTGA,
        DMA,
        HAST,
        // Further types the callers name.
        TMA6000 = 12,
        Combo = 13,
        UDMA = 14,
        MercuryDMA_TMARH = 15,
        FEP = 16,
        MercuryInstrumentTma_Humidity = 17,
        TMA_HC = 18,
        Sunrise = 19,
        FC = 20,
        Hybrid = 21,
        Bending = 22,
        Rubo = 23,
        MvM = 24,
        RCS2 = 25,
        Eos = 26,
        Auto = 27,
        StandardTGA = 28,
        HalcyonAccessorySipper = 29,
        AR_RHEOMETER = 30,
        Discovery = 31,
        JalraRix = 32,
        TMA450 = 33,
        SDTQ600 = 34,
        Sta = 35,
        QStandardTGAandDTAModelA4 = 36,
        SDT650 = 37,
        Rvsh = 38,
        RootInstrument = 39,
        MercuryDSCMultiSample = 40,
        MercuryDMA_TMA = 41,
        None = 42,
        InstrumentSdt = 43,
        Teweta = 44,
        Mechanical = 45,
        Curie = 46,
        Lisa = 47,
        GartanorIsoTGA = 48,
        Autosampler = 49,
        AnyTma = 50,
        Q2KSeries = 51,
        SdtProtocol = 52,
        TRIOSNativeXR = 53,
        TRIOSNativeHPTGA = 54,
        TRIOSNative = 55,
        FCM = 56,
        // The SA instrument's own name for its type.
        PHOEBUS_SA = Sa,
        TMATestExpress = 58,
        RheologyAccessoryChamber = 59,
        Ddsc = 60,
        Uniplex = 61,
        HeatFlux = 62,
        Nexus = 63,
        HumidInstrument = 64,
        GDM = 65,
        QSeries = 66,
        HAF750 = 67,
        HSM100 = 68,
        Umbrella = 69,
        EnergySearch = 70,
        EnergyTMA = 71,
        TmaMercury = 72,
        MercuryHPTGA = 73,
        TA_THERMOMETER = 74,
        T1Dsc = Dsc,
        THERMAL = 76,
        MercuryAT = 77,
        ARESG3 = 78,
        HPTGA = 79,
        // Other names callers use for the same types.
        DSC = Dsc,
        TGA = Tga,
        SDT = Sdt,
        TMA = Tma,
        SA = Sa,
        TMARH = TmaRH,
        MercurySdt = Sdt,
        MercuryTGA = Tga,
        MercuryDSC = Dsc,
        MercuryTma = Tma,
        eTwmMercuryTMARH = TmaRH,
        DifferentialScan = Dsc,
        MercurySA = Sa,
        MercuryTMARH = TmaRH,
        Tma_rh = TmaRH,
    };

    public interface IMercuryInstrumentBase
    {
        #region Public Properties

        bool IsConnected { get; }
        /// <summary>
        /// Settable, so the log sink can be replaced after the instrument is created.
        /// </summary>
        IMercuryInstrumentLogDelegate Log { get; set; }
        MercuryInstrumentTypes GetInstrumentType { get; }
        string SerialNumber { get; set; }
        /// <summary>
        /// The read-only list type stops callers adding or removing nodes through this property.
        /// </summary>
        IReadOnlyList<IMercuryNodeBase> Nodes { get; }

        #endregion
    }
}
