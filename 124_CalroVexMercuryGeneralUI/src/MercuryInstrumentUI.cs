using CalroVex.AppCommonContainerUI;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The common UI handler of the Mercury instruments (DSC, TGA, SDT, TMA, SA, Rubo TGA). Each
    /// instrument UI derives from it and supplies its own view factory, options items and ribbon.
    /// </summary>
    public class MercuryInstrumentUI : AppInstrumentUI
    {
    }
}
