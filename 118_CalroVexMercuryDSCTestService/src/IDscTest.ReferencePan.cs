/*
 * Adds the reference pan to IDscTest as a settable pan number and a read-only IThermalPan.
 */
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDSCTestService
{
    public partial interface IDscTest : ITest     {
        /// <summary>
        /// Reference pan number.
        /// </summary>
        int ReferencePanNumber { get; set; }
        IThermalPan ReferencePan { get; }
    }
}
