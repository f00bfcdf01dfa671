/*
 * Lists two named signal groupings, ServiceModulated and ServiceMultiSample.
 */
namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public enum GroupedSignalsEnum
    {
        /// <summary>
        /// Values are implicit, so ServiceModulated is 0 and ServiceMultiSample is 1.
        /// </summary>
        ServiceModulated,
        ServiceMultiSample,
    }
}
