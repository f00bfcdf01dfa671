/*
 * Name and unit pair for a channel. The constructor rejects null for either value, but the public
 * setters can later assign anything.
 */
using System;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class ChannelDefinition
{
    public ChannelDefinition(string name, string unit)
    {
        Name = name ?? throw new ArgumentNullException(nameof(name));
        Unit = unit ?? throw new ArgumentNullException(nameof(unit));
    }

    public string Name { get; set; }

    public string Unit { get; set; }
}
