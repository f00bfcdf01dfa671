/*
 * Holds peak/valley acquisition settings: points per scan, number of scans, and a required
 * ScanConfiguration for how scans start; a null configuration throws ArgumentNullException.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

public class PeakValleyAcqSetup
{
    public PeakValleyAcqSetup(int scanPoints, int numberOfScans, ScanConfiguration scanConfiguration)
    {
        ScanPoints = scanPoints;
        NumberOfScans = numberOfScans;
        ScanConfiguration = scanConfiguration ?? throw new ArgumentNullException(nameof(scanConfiguration));
    }

    public int ScanPoints { get; }
    public int NumberOfScans { get; }
    public ScanConfiguration ScanConfiguration { get; }
}
