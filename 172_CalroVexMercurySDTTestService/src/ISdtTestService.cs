using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercurySDTTestService
{
    /// <summary>
    /// The SDT test service.
    /// </summary>
    public interface ISdtTestService : ITestService
    {
        bool IgnorePanChanges { get; set; }
    }
}
