/*
 * Mutable header record: a comment, the run date and time, the scan interval, header ticks,
 * channel definitions, movers and a security flag. Both lists start null.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class Header
{
    public string Comment { get; set; }

    public DateTime RunDateTime { get; set; }

    public double ScanInterval { get; set; }

    public long HeaderTicks { get; set; }

    public List<ChannelDefinition> ChannelDefinitions { get; set; }

    public List<string> Movers { get; set; }

    public short SecurityFlag { get; set; }
}
