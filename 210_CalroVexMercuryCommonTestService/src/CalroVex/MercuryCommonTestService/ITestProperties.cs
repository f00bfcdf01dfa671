namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Properties common to every test.
    /// </summary>
    public interface ITestProperties
    {
    }
}
