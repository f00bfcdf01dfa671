namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// Access to the test that runs.
    /// </summary>
    public interface IRunningTestSupport
    {
    }
}
