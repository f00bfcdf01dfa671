/*
 * Holds peak/valley settings for a block: scan points, number of scans, and a subsequent-scan type
 * code. Unlike ScanConfiguration, it stores both a count and a time between scans, whatever the
 * type.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class PeakValleyBlockSetup
{
    public PeakValleyBlockSetup(int scanPoints, int numberOfScans, int subsequentScanType, int countsBetweenScans,
        double timeBetweenScans)
    {
        ScanPoints = scanPoints;
        NumberOfScans = numberOfScans;
        SubsequentScanType = subsequentScanType;
        CountsBetweenScans = countsBetweenScans;
        TimeBetweenScans = timeBetweenScans;
    }

    public int ScanPoints { get; }
    public int NumberOfScans { get; }
    public int SubsequentScanType { get; }
    public int CountsBetweenScans { get; }
    public double TimeBetweenScans { get; }
}
