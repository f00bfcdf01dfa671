using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryTGATestService
{
    /// <summary>
    /// A TGA test.
    /// </summary>
    public interface ITgaTest : ITest
    {
    }
}
