using System;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// Marks a serialized item with the base of its instrument item ids and the id of the
    /// assembly it belongs to, for the tools that look for such classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SelfIdentifyingInstrumentItemAttribute : Attribute
    {
        public int InstrumentItemIdBase { get; set; }

        public int AssemblyId { get; set; }
    }
}
