/*
 * Holds an integer enable flag; IsEnabled is true for any nonzero value, including negatives.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class OptionalMonotonicStep
{
    public OptionalMonotonicStep(int enabled)
    {
        Enabled = enabled;
    }

    public int Enabled { get; }
    public bool IsEnabled => Enabled != 0;
}
