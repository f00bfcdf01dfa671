/*
 * Holds timed acquisition settings for a block: the number of scans, scan duration, points per
 * scan and time between scans, all stored without checks.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class TimeDataBlockSetup
{
    public TimeDataBlockSetup(int numberOfScans, double scanTime, int scanPoints, double timeBetweenScans)
    {
        NumberOfScans = numberOfScans;
        ScanTime = scanTime;
        ScanPoints = scanPoints;
        TimeBetweenScans = timeBetweenScans;
    }

    public int NumberOfScans { get; }
    public double ScanTime { get; }
    public int ScanPoints { get; }
    public double TimeBetweenScans { get; }
}
