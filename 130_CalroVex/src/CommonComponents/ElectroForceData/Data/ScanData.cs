using System.Collections.Generic;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

/// <summary>
/// Describes how raw scan values map to channels.
/// </summary>
public class ScanInfo
{
    public int ChannelCount { get; set; }

    public double ScanTime { get; set; }

    // Number of data points in a scan
    public int PointsPerScan { get; set; }

    public List<ScanChannel> ScanChannels { get; set; }
}

public class ScanChannel
{
    // Channel ID
    public int ChannelId { get; set; }

    // Conversion factor between binary data and true value
    public double ConversionFactor { get; set; }

    public int DisplayPrecision { get; set; }

    public int DisplayDigits { get; set; }
}
