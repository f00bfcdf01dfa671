/*
 * Marks objects that record, as a DateTime, when they were applied.
 */
#region using

using System;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface ISupportTimeApplied
    {
        DateTime TimeApplied { get; set; }
    }
}
