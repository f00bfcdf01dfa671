using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// Adds pans and names for samples B and C alongside the reference pan of IDscTest.
    /// </summary>
    public interface IDscMultiSampleSupport : IDscTest
    {
        /// <summary>
        /// Sample B pan number.
        /// </summary>
        int SampleBPanNumber { get; set; }
        /// <summary>
        /// Pan for sample B, read-only here and set through SampleBPanNumber.
        /// </summary>
        IThermalPan SampleBPan { get; }

        /// <summary>
        /// Sample C pan number.
        /// </summary>
        int SampleCPanNumber { get; set; }
        IThermalPan SampleCPan { get; }
        string SampleBName { get; set; }
        string SampleCName { get; set; }
    }
}
