/*
 * Holds the mover and the count on it that start the first scan, for a ScanConfiguration with a
 * mover start.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class MoverFirstScanSetup
{
    public MoverFirstScanSetup(int startMover, int startMoverCount)
    {
        StartMover = startMover;
        StartMoverCount = startMoverCount;
    }

    public int StartMover { get; }
    public int StartMoverCount { get; }
}
