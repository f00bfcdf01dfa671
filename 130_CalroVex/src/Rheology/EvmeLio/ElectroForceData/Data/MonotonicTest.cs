/*
 * Groups the four steps of a monotonic test. The preload, precycle and soak steps each carry an
 * enable flag, and the test step has none; references are stored without null checks.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MonotonicTest
{
    public MonotonicTest(MonotonicPreloadStep preloadStep, MonotonicPrecycleStep precycleStep,
        MonotonicTemperatureSoakStep soakStep, MonotonicTestStep testStep)
    {
        PreloadStep = preloadStep;
        PrecycleStep = precycleStep;
        SoakStep = soakStep;
        TestStep = testStep;
    }

    public MonotonicPreloadStep PreloadStep { get; }
    public MonotonicPrecycleStep PrecycleStep { get; }
    public MonotonicTemperatureSoakStep SoakStep { get; }
    public MonotonicTestStep TestStep { get; }
}
