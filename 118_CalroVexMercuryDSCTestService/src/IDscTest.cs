using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// Marker interface for DSC tests. It adds no members to ITest.
    /// </summary>
    public interface IDscTest : ITest
    {
    }
}
