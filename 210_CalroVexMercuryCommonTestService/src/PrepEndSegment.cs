/*
 * Defines the PrepEndStep step type, which has no editable values. It passes no unit id to the
 * base, stores whatever instrument segment is assigned, and contributes nothing to time estimates.
 */
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class PrepEndSegment : Segment
    {
        public PrepEndSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
			: base(SegmentType.PrepEndStep, "PrepEnd", unitsService, Guid.Empty, instrumentService, 196640u, false)
			{
				Name = "PrepEnd";
			}

        public override IMercurySegment InstrumentItemSegment { get; set; }

        public override string ToString()
        {
            // A non-null backup string replaces the fixed "PrepEnd" label.
            if (_backupString == null)
            {
                return "PrepEnd";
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
