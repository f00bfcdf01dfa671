/*
 * Holds a single integer block-movers setting, stored as given.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class SyncSetup
{
    public SyncSetup(int blockMovers)
    {
        BlockMovers = blockMovers;
    }

    public int BlockMovers { get; }
}
