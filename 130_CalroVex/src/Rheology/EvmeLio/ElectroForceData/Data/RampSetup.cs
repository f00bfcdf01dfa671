/*
 * Holds a ramp's rate and target level, stored without checks.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class RampSetup
{
    public RampSetup(double rate, double level)
    {
        Rate = rate;
        Level = level;
    }

    public double Rate { get; }
    public double Level { get; }
}
