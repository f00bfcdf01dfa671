using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercurySATestService
{
    /// <summary>
    /// The SA test service.
    /// </summary>
    public interface ISaTestService : ITestService
    {
    }
}
