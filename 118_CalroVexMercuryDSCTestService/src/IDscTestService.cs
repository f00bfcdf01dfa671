using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// The DSC test service.
    /// </summary>
    public interface IDscTestService : ITestService
    {
    }
}
