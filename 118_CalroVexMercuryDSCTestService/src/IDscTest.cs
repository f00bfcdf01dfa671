using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// Interface for DSC tests; its members stand in IDscTest.ReferencePan.cs.
    /// </summary>
    public partial interface IDscTest : ITest
    {
    }
}
