/*
 * Lists the instrument kinds as enum members with fixed numeric values, each paired through a
 * Description attribute with a display text that code can read back by reflection. The values fall
 * into two numeric bands: 0 to 14, and 1000 to 1045 starting at ThermalGeneral. No value is named
 * between 15 and 999, so a cast such as (InstrumentType)500 gives an unnamed value for which
 * Enum.IsDefined returns false. Because every value is set explicitly, reordering the members
 * leaves their numbers unchanged.
 */
using System.ComponentModel;

namespace ZalsaNex
{
    /// <summary>
    /// Instruments types for AR, Mark I and ELEXSYS - in addition to Thermal types. Now defined in BASE
    /// </summary>
    public enum InstrumentType
    {
        /// <summary>
        /// Zero makes Undefined the default(InstrumentType), so an unassigned field or a fresh
        /// array element reads as Undefined.
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,
        [Description("Ares G (G2)")]
        AresG2 = 1,
        [Description("Advanced Rheometer G (G2)")]
        ARG2 = 2,
        [Description("AR2000ex")]
        AR2000EX = 3,
        [Description("AR1500ex")]
        AR1500EX = 4,
        [Description("AR500")]
        AR500 = 5,
        [Description("AR G")]
        ARGeneric = 6,
        [Description("Ares G (G1)")]
        AresG1 = 7,
        [Description("RSA G (G1)")]
        RSAG1 = 8,
        [Description("RSA G (G2)")]
        RSAG2 = 9,
        /// <summary>
        /// NGDMA through NGTMA carry the same display texts as DMA, DSC, TGA and TMA at 1040 to
        /// 1043, so a display text alone cannot tell these pairs apart.
        /// </summary>
        [Description("DMA")]
        NGDMA = 10,
        [Description("DSC")]
        NGDSC = 11,
        [Description("SDT")]
        NGSDT = 12,
        [Description("TGA")]
        NGTGA = 13,
        [Description("TMA")]
        NGTMA = 14,
        [Description("Thermal unknown")]
        ThermalGeneral  = 1000,
        [Description("Auto DSC")]
        AutoDSC = 1001,
        [Description("DSC 2010")] 
        DSC2010 = 1002,
        [Description("DSC 2910")] 
        DSC2910 = 1003,
        [Description("MDSC 2910")] 
        MDSC2910 = 1004,
        [Description("DSC 2920")] 
        DSC2920 = 1005,
        [Description("MDSC 2920")] 
        MDSC2920 = 1006,
        [Description("TGA 2050")] 
        TGA2050 = 1007,
        [Description("TGAhr 2950")] 
        TGAhr2950 = 1008,
        [Description("TGA 2950")] 
        TGA2950 = 1009,
        [Description("TGAhr Auto 2950")] 
        TGAHrAuto2950 = 1010,
        [Description("TGA Auto 2950")] 
        TGAAuto2950 = 1011,
        [Description("TMA 2940")] 
        TMA2940 = 1012,
        [Description("SDT 2960")] 
        SDT2960 = 1013,
        [Description("DMA 2980")] 
        DMA2980 = 1014,
        [Description("DEA 2970")] 
        DEA2970 = 1015,
        [Description("Loader")] 
        Loader = 1016,
        [Description("DMA 983")] 
        DMA983 = 1017,
        [Description("MIM")] 
        MIM = 1018,
        [Description("DSC Auto 2910")] 
        DSCAuto2910 = 1019,
        [Description("DSC Auto 2920")] 
        DSCAuto2920 = 1020,
        [Description("Test Instrument")] 
        TESTINSTR = 1021,
        [Description("Q10 DSC")]
        Q10DSC = 1022,
        [Description("Q100 DSC")]
        Q100DSC = 1023,
        [Description("Q50 TGA")]
        Q50TGA = 1024,
        [Description("Q500 TGA")]
        Q500TGA = 1025,
        [Description("Q400 TMA")]
        Q400TMA = 1026,
        [Description("Q600 SDT")]
        Q600SDT = 1027,
        [Description("Q800 DMA")]
        Q800DMA = 1028,
        /// <summary>
        /// DSCAuto3910 here and DSCAuto3920 at 1031 share one display text, so the text shown does
        /// not identify which of the two values it came from.
        /// </summary>
        [Description("Discovery 3 Series DSC")]
        DSCAuto3910 = 1029,
        [Description("Q1000 DSC")]
        Q1000DSC = 1030,
        [Description("Discovery 3 Series DSC")]
        DSCAuto3920 = 1031,
        [Description("Q10-P DSC")]
        Q10PDSC = 1032,
        [Description("Q5000SA TGA")]
        Q5000TGA = 1033,
        [Description("Q20 DSC")]
        Q20DSC = 1034,
        [Description("Q200 DSC")]
        Q200DSC = 1035,
        [Description("Q2000 DSC")]
        Q2000DSC = 1036,
        [Description("Q20-P DSC")]
        Q20PDSC = 1037,
        [Description("TGA 1000")]
        TGA1000 = 1038,
        [Description("DEA")]
        DEA = 1039,
        [Description("DMA")]
        DMA = 1040,
        [Description("DSC")]
        DSC = 1041,
        [Description("TMA")]
        TMA = 1042,
        [Description("TGA")]
        TGA = 1043,
        /// <summary>
        /// EndOfThermal at 1044 directly follows the last named thermal kind, yet DataServerFile
        /// comes after it at 1045, so a range test such as value &lt; EndOfThermal excludes both
        /// EndOfThermal and DataServerFile.
        /// </summary>
        [Description("End of Thermal")]
        EndOfThermal = 1044,
        [Description("Data server file")]
        DataServerFile = 1045,

    }
}
