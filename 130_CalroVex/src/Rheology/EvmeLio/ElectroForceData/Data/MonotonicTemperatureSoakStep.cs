/*
 * Holds an optional temperature soak step's set point and dwell, switched on or off by the
 * inherited integer flag.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MonotonicTemperatureSoakStep : ToggleableMonotonicStep
{
    public MonotonicTemperatureSoakStep(int enabled, double setPoint, double dwell) : base(enabled)
    {
        SetPoint = setPoint;
        Dwell = dwell;
    }

    public double SetPoint { get; }
    public double Dwell { get; }
}
