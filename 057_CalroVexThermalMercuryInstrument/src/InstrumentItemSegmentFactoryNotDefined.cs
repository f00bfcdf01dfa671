using System;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     This is the exception that should be thrown when a segment factory needs to be defined but the plugin dev did not define one.
    /// </summary>
    public class InstrumentItemSegmentFactoryNotDefined : Exception
    {
    }
}
