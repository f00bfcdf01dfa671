/*
 * Models a probe-down step with no editable values. It passes default for the base's unit
 * argument, stores and returns the instrument segment unchanged, and reports a zero time estimate.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class ProbeDown : Segment
    {
        

        public ProbeDown(IUnitsService unitsService, IMercuryInstrument instrumentService) : base(
            SegmentType.ProbeDown, Resources.ProbeDown, unitsService, default, instrumentService,196692u,false)
        {
            Name = Resources.ProbeDown;
        }
        public override IMercurySegment InstrumentItemSegment { get; set; }

        public override string ToString()
        {
            // Shows the fixed probe-down text unless a _backupString has been set.
            if (_backupString == null)
            {
                return Resources.ProbeDown;
            }

            return _backupString;
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast gives null for any object that is not a ProbeDown, and that result is
            // checked before the base copy.
            CheckParameter.ForAsFailure(o as ProbeDown);
            base.CopyFrom(o);
        }
    }
}
