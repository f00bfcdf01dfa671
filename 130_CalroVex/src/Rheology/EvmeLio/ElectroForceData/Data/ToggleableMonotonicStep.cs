/*
 * Base for optional monotonic steps; IsEnabled() reports true for any nonzero integer flag,
 * negatives included.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class ToggleableMonotonicStep
{
    public ToggleableMonotonicStep(int enabled)
    {
        Enabled = enabled;
    }

    public int Enabled { get; }

    public bool IsEnabled()
    {
        return Enabled != 0;
    }
}
