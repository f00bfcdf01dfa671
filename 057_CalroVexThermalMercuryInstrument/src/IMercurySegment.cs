/*
 * One step of a procedure. It points back to its IMercuryProcedure, reports its validity and run
 * time, and carries an optional UniqueTag that GetSegmentFromUniqueTag looks up.
 */
#region using

using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercurySegment : IInstrumentItem, IMercuryVersionable, IInstrumentItemBinaryReadable, IInstrumentItemBinaryWritable, IInstrumentItemWritable
    {
        IMercuryProcedure Procedure { get; set; }
        bool IsValid { get; }

        int TimeToRun { get; }
        uint? UniqueTag { get; set; }
    }
}
