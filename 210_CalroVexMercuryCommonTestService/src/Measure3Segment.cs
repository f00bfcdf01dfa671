/*
 * Defines the Measure3Step step type, which has no editable values. It passes no unit id to the
 * base, stores whatever instrument segment is assigned, and contributes nothing to time estimates.
 */
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using CalroVex.MercuryCommonTestService.Enums;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class Measure3Segment : Segment
    {
        public Measure3Segment(IUnitsService unitsService, IMercuryInstrument instrumentService)
			: base(SegmentType.Measure3Step, "Measure3", unitsService, Guid.Empty, instrumentService, 196643u, false)
			{
				Name = "Measure3";
			}

        public override IMercurySegment InstrumentItemSegment { get; set; }

        public override string ToString()
        {
            // A non-null backup string replaces the fixed "Measure3" label.
            if (_backupString == null)
            {
                return "Measure3";
            }
            return _backupString;
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }
    }
}
