/*
 * Holds a repeat count and the block number to go back to.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class RepeatSetup
{
    public RepeatSetup(int repeats, int blockTo)
    {
        Repeats = repeats;
        BlockTo = blockTo;
    }

    public int Repeats { get; }
    public int BlockTo { get; }
}
