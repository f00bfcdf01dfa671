/*
 * Holds timed acquisition settings: scan duration, points per scan and scan count, plus a required
 * ScanConfiguration. Passing a null configuration throws ArgumentNullException.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class TimedAcqSetup
{
    public TimedAcqSetup(double scanTime, int scanPoints, int numberOfScans, ScanConfiguration scanConfiguration)
    {
        ScanTime = scanTime;
        ScanPoints = scanPoints;
        NumberOfScans = numberOfScans;
        ScanConfiguration = scanConfiguration ?? throw new ArgumentNullException(nameof(scanConfiguration));
    }

    public double ScanTime { get; }
    public int ScanPoints { get; }
    public int NumberOfScans { get; }
    public ScanConfiguration ScanConfiguration { get; }
}
