/*
 * Integer peak and valley readings, grouped as one list of readings per channel.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class PeakValleyData
{
    public List<List<PeakValleyReading>> Channels { get; set; }
}

public class PeakValleyReading
{
    public int Peak { get; set; }

    public int Valley { get; set; }
}
