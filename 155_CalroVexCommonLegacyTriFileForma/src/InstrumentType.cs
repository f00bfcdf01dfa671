/*
 * Defines a fixed set of Keyword values that name instrument types, each obtained once from
 * Keyword.Intern when the class is initialized. Every keyword shares one namespace string, held in
 * the Namespace constant. Each keyword takes its name from its own field identifier through
 * nameof, so the field name and the keyword name always match. Callers read these static fields
 * directly, and the class holds no other state and has no methods.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

/// <summary>
/// Being static, the class cannot be instantiated, and its members are shared read-only values
/// built by static field initializers. The runtime runs these initializers once per application
/// domain, in declaration order, before any of the static fields is first read. Every call to
/// Keyword.Intern below therefore happens during that single initialization.
/// </summary>
public static class InstrumentType
{
    /// <summary>
    /// Being const rather than static readonly, the compiler copies this string into every place
    /// that reads it, including other assemblies. Changing it alters the namespace of every keyword
    /// below, while code compiled elsewhere keeps the old string until it is rebuilt.
    /// </summary>
    public const string Namespace            = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.InstrumentType";
    /// <summary>
    /// Undefined is interned exactly like every other entry. Nothing in this class makes it a
    /// default, so a Keyword field or variable that was never assigned does not hold this value
    /// automatically.
    /// </summary>
    public static readonly Keyword Undefined = Keyword.Intern(Namespace, nameof(Undefined));
    /// <summary>
    /// Every entry follows one pattern: the namespace is the Namespace constant and the name is the
    /// field identifier produced by nameof. Renaming this field from AresG2 to AresG2X, for
    /// example, changes the interned name to AresG2X as well, with no other edit.
    /// </summary>
    public static readonly Keyword AresG2    = Keyword.Intern(Namespace, nameof(AresG2));
    /// <summary>
    /// Similar-looking identifiers such as AresG2 and ARG2 give different strings under nameof, so
    /// they produce separate keywords.
    /// </summary>
    public static readonly Keyword ARG2      = Keyword.Intern(Namespace, nameof(ARG2));
    public static readonly Keyword AR2000EX  = Keyword.Intern(Namespace, nameof(AR2000EX));
    public static readonly Keyword AR1500EX  = Keyword.Intern(Namespace, nameof(AR1500EX));
    public static readonly Keyword AR500     = Keyword.Intern(Namespace, nameof(AR500));
    public static readonly Keyword ARGeneric = Keyword.Intern(Namespace, nameof(ARGeneric));
    public static readonly Keyword AresG1    = Keyword.Intern(Namespace, nameof(AresG1));
    public static readonly Keyword RSAG1     = Keyword.Intern(Namespace, nameof(RSAG1));
    public static readonly Keyword RSAG2     = Keyword.Intern(Namespace, nameof(RSAG2));
    public static readonly Keyword NGDMA     = Keyword.Intern(Namespace, nameof(NGDMA));
    public static readonly Keyword NGDSC     = Keyword.Intern(Namespace, nameof(NGDSC));
    public static readonly Keyword NGSDT     = Keyword.Intern(Namespace, nameof(NGSDT));
    public static readonly Keyword NGTGA     = Keyword.Intern(Namespace, nameof(NGTGA));
    public static readonly Keyword NGSA      = Keyword.Intern(Namespace, nameof(NGSA));
    public static readonly Keyword NGTMA     = Keyword.Intern(Namespace, nameof(NGTMA));
    public static readonly Keyword DHR1      = Keyword.Intern(Namespace, nameof(DHR1));
    public static readonly Keyword DHR2      = Keyword.Intern(Namespace, nameof(DHR2));
    public static readonly Keyword DHR3      = Keyword.Intern(Namespace, nameof(DHR3));

    /// <summary>
    /// MercuryFirst is an ordinary keyword like its neighbours. Nothing in this class orders the
    /// entries or compares them, so it marks no range by itself.
    /// </summary>
    public static readonly Keyword MercuryFirst            = Keyword.Intern(Namespace, nameof(MercuryFirst));
    public static readonly Keyword MercuryDSC              = Keyword.Intern(Namespace, nameof(MercuryDSC));
    public static readonly Keyword MercuryTGA              = Keyword.Intern(Namespace, nameof(MercuryTGA));
    public static readonly Keyword MercurySDT              = Keyword.Intern(Namespace, nameof(MercurySDT));
    public static readonly Keyword DSC2500                 = Keyword.Intern(Namespace, nameof(DSC2500));
    public static readonly Keyword DSC250                  = Keyword.Intern(Namespace, nameof(DSC250));
    public static readonly Keyword DSC25                   = Keyword.Intern(Namespace, nameof(DSC25));
    public static readonly Keyword DSC25JPN                = Keyword.Intern(Namespace, nameof(DSC25JPN));
    public static readonly Keyword DSC25L                  = Keyword.Intern(Namespace, nameof(DSC25L));
    public static readonly Keyword TGA5500                 = Keyword.Intern(Namespace, nameof(TGA5500));
    public static readonly Keyword TGA550                  = Keyword.Intern(Namespace, nameof(TGA550));
    public static readonly Keyword SDT650                  = Keyword.Intern(Namespace, nameof(SDT650));
    public static readonly Keyword TGA55                   = Keyword.Intern(Namespace, nameof(TGA55));
    public static readonly Keyword HPTGA                   = Keyword.Intern(Namespace, nameof(HPTGA));
    public static readonly Keyword DSC25P                  = Keyword.Intern(Namespace, nameof(DSC25P));
    public static readonly Keyword SDT65                   = Keyword.Intern(Namespace, nameof(SDT65));
    public static readonly Keyword SDT650LT                = Keyword.Intern(Namespace, nameof(SDT650LT));
    public static readonly Keyword X3DSC                   = Keyword.Intern(Namespace, nameof(X3DSC));
    public static readonly Keyword DSC250M                 = Keyword.Intern(Namespace, nameof(DSC250M));
    public static readonly Keyword DSC25M                  = Keyword.Intern(Namespace, nameof(DSC25M));
    /// <summary>
    /// A longer identifier gives a longer keyword name verbatim: nameof yields
    /// MercuryDSCMultiSample here, with no shortening or separators added.
    /// </summary>
    public static readonly Keyword MercuryDSCMultiSample   = Keyword.Intern(Namespace, nameof(MercuryDSCMultiSample));
    public static readonly Keyword MercuryTMA              = Keyword.Intern(Namespace, nameof(MercuryTMA));
    public static readonly Keyword TMA450                  = Keyword.Intern(Namespace, nameof(TMA450));
    public static readonly Keyword TMA4500                 = Keyword.Intern(Namespace, nameof(TMA4500));
    public static readonly Keyword HPTGA750                = Keyword.Intern(Namespace, nameof(HPTGA750));
    public static readonly Keyword HPTGA75                 = Keyword.Intern(Namespace, nameof(HPTGA75));
    public static readonly Keyword TMA450EM                = Keyword.Intern(Namespace, nameof(TMA450EM));
    public static readonly Keyword SA                      = Keyword.Intern(Namespace, nameof(SA));
    public static readonly Keyword MercurySA               = Keyword.Intern(Namespace, nameof(MercurySA));
    public static readonly Keyword TMARH                   = Keyword.Intern(Namespace, nameof(TMARH));
    public static readonly Keyword HPTGA7500               = Keyword.Intern(Namespace, nameof(HPTGA7500));
    /// <summary>
    /// MercuryLast, like MercuryFirst, is just another interned keyword. Declaration order only
    /// affects the order in which the initializers run, not any value a keyword carries.
    /// </summary>
    public static readonly Keyword MercuryLast             = Keyword.Intern(Namespace, nameof(MercuryLast));
    public static readonly Keyword ThermalGeneral          = Keyword.Intern(Namespace, nameof(ThermalGeneral));
    public static readonly Keyword AutoDSC                 = Keyword.Intern(Namespace, nameof(AutoDSC));
    public static readonly Keyword DSC2010                 = Keyword.Intern(Namespace, nameof(DSC2010));
    public static readonly Keyword DSC2910                 = Keyword.Intern(Namespace, nameof(DSC2910));
    public static readonly Keyword MDSC2910                = Keyword.Intern(Namespace, nameof(MDSC2910));

    /// <summary>
    /// From this group onward the initializers are not column-aligned, but the pattern and its
    /// behaviour are identical to the entries above.
    /// </summary>
    public static readonly Keyword DSC2920 = Keyword.Intern(Namespace, nameof(DSC2920));
    public static readonly Keyword MDSC2920 = Keyword.Intern(Namespace, nameof(MDSC2920));
    public static readonly Keyword TGA2050 = Keyword.Intern(Namespace, nameof(TGA2050));
    /// <summary>
    /// nameof keeps the identifier's exact casing, so this field yields the name TGAhr2950, while
    /// the entry two lines below yields TGAHrAuto2950. The casing is part of each keyword's name.
    /// </summary>
    public static readonly Keyword TGAhr2950 = Keyword.Intern(Namespace, nameof(TGAhr2950));
    public static readonly Keyword TGA2950 = Keyword.Intern(Namespace, nameof(TGA2950));
    public static readonly Keyword TGAHrAuto2950 = Keyword.Intern(Namespace, nameof(TGAHrAuto2950));
    public static readonly Keyword TGAAuto2950 = Keyword.Intern(Namespace, nameof(TGAAuto2950));
    public static readonly Keyword TMA2940 = Keyword.Intern(Namespace, nameof(TMA2940));
    public static readonly Keyword SDT2960 = Keyword.Intern(Namespace, nameof(SDT2960));
    public static readonly Keyword DMA2980 = Keyword.Intern(Namespace, nameof(DMA2980));
    public static readonly Keyword DEA2970 = Keyword.Intern(Namespace, nameof(DEA2970));
    public static readonly Keyword Loader = Keyword.Intern(Namespace, nameof(Loader));
    public static readonly Keyword DMA983 = Keyword.Intern(Namespace, nameof(DMA983));
    public static readonly Keyword MIM = Keyword.Intern(Namespace, nameof(MIM));
    public static readonly Keyword DSCAuto2910 = Keyword.Intern(Namespace, nameof(DSCAuto2910));
    public static readonly Keyword DSCAuto2920 = Keyword.Intern(Namespace, nameof(DSCAuto2920));
    /// <summary>
    /// TESTINSTR is interned in the same namespace as every other entry, so nothing in this class
    /// separates it from the rest.
    /// </summary>
    public static readonly Keyword TESTINSTR = Keyword.Intern(Namespace, nameof(TESTINSTR));

    public static readonly Keyword Q10DSC = Keyword.Intern(Namespace, nameof(Q10DSC));
    public static readonly Keyword Q100DSC = Keyword.Intern(Namespace, nameof(Q100DSC));
    public static readonly Keyword Q50TGA = Keyword.Intern(Namespace, nameof(Q50TGA));
    public static readonly Keyword Q500TGA = Keyword.Intern(Namespace, nameof(Q500TGA));
    public static readonly Keyword Q400TMA = Keyword.Intern(Namespace, nameof(Q400TMA));
    public static readonly Keyword Q600SDT = Keyword.Intern(Namespace, nameof(Q600SDT));
    public static readonly Keyword Q800DMA = Keyword.Intern(Namespace, nameof(Q800DMA));
    public static readonly Keyword DSCAuto3910 = Keyword.Intern(Namespace, nameof(DSCAuto3910));
    public static readonly Keyword Q1000DSC = Keyword.Intern(Namespace, nameof(Q1000DSC));
    public static readonly Keyword DSCAuto3920 = Keyword.Intern(Namespace, nameof(DSCAuto3920));
    public static readonly Keyword Q10PDSC = Keyword.Intern(Namespace, nameof(Q10PDSC));
    public static readonly Keyword Q5000TGA = Keyword.Intern(Namespace, nameof(Q5000TGA));
    public static readonly Keyword Q20DSC = Keyword.Intern(Namespace, nameof(Q20DSC));
    public static readonly Keyword Q200DSC = Keyword.Intern(Namespace, nameof(Q200DSC));
    public static readonly Keyword Q2000DSC = Keyword.Intern(Namespace, nameof(Q2000DSC));
    public static readonly Keyword Q20PDSC = Keyword.Intern(Namespace, nameof(Q20PDSC));
    public static readonly Keyword TGA1000 = Keyword.Intern(Namespace, nameof(TGA1000));
    public static readonly Keyword DEA = Keyword.Intern(Namespace, nameof(DEA));
    /// <summary>
    /// Short identifiers such as DMA here produce the names DEA, DMA, DSC, TMA and TGA. These are
    /// distinct from longer names like Q800DMA or DSC25 that merely contain them.
    /// </summary>
    public static readonly Keyword DMA = Keyword.Intern(Namespace, nameof(DMA));
    public static readonly Keyword DSC = Keyword.Intern(Namespace, nameof(DSC));
    public static readonly Keyword TMA = Keyword.Intern(Namespace, nameof(TMA));
    public static readonly Keyword TGA = Keyword.Intern(Namespace, nameof(TGA));

    /// <summary>
    /// Blank lines group the entries visually, but EndOfThermal is an ordinary keyword. The
    /// grouping carries no meaning that the code enforces.
    /// </summary>
    public static readonly Keyword EndOfThermal            = Keyword.Intern(Namespace, nameof(EndOfThermal));

    /// <summary>
    /// Entries after this point are interned with the same Namespace constant, so they belong to
    /// the same keyword namespace as every entry above.
    /// </summary>
    public static readonly Keyword Analysis = Keyword.Intern(Namespace, nameof(Analysis));
    public static readonly Keyword NanoDSC = Keyword.Intern(Namespace, nameof(NanoDSC));
    public static readonly Keyword ElectroForce = Keyword.Intern(Namespace, nameof(ElectroForce));
    public static readonly Keyword RPA = Keyword.Intern(Namespace, nameof(RPA));
    public static readonly Keyword HR10 = Keyword.Intern(Namespace, nameof(HR10));
    public static readonly Keyword HR20 = Keyword.Intern(Namespace, nameof(HR20));
    public static readonly Keyword HR30 = Keyword.Intern(Namespace, nameof(HR30));
    public static readonly Keyword AresG3 = Keyword.Intern(Namespace, nameof(AresG3));
    public static readonly Keyword AresRDA = Keyword.Intern(Namespace, nameof(AresRDA));
    public static readonly Keyword DCR = Keyword.Intern(Namespace, nameof(DCR));

    public static readonly Keyword LS1 = Keyword.Intern(Namespace, nameof(LS1));
    /// <summary>
    /// A new entry needs only another field in this pattern. Passing nameof of the field to Intern
    /// keeps the keyword name tied to the identifier, so the two cannot drift apart.
    /// </summary>
    public static readonly Keyword COINCELLDSC = Keyword.Intern(Namespace, nameof(COINCELLDSC));
}
