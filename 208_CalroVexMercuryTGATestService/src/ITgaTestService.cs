using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryTGATestService
{
    /// <summary>
    /// The TGA test service.
    /// </summary>
    public interface ITgaTestService : ITestService
    {
    }
}
