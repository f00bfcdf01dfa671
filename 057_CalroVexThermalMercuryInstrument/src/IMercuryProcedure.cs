/*
 * A procedure is an ordered list of segments that belongs to an instrument. It can be versioned
 * and serialized, and it carries signal and setup sections, a template type, a calibration flag
 * and a GUID.
 */
#region using

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryProcedure : IInstrumentItem, IList<IMercurySegment>, IMercuryVersionable, IInstrumentItemWritableAndBinaryWritable, IInstrumentItemBinaryReadable
    {
        IMercuryInstrument Instrument { get; }
        bool IsValid { get; }
        
        bool IsCalibration { get; set; }
        MercuryProcedureType TemplateType { get; set; }
        SignalSectionData SignalSection { get; set; }
        IInstrumentItem SetupSection { get; set; }

        Guid ProcedureGuid { get; set; }
        /// <summary>
        /// Finds a segment by its UniqueTag, which IMercurySegment holds as a nullable uint.
        /// </summary>
        IMercurySegment GetSegmentFromUniqueTag(UInt32 uniqueTag);
    }
}
