/*
 * Defines a segment with no settings of its own, shown as the EmptyCondenser resource text. It
 * passes an empty variable GUID and a fixed code to Segment. It keeps any instrument segment it is
 * given unchanged, and it reports a zero estimated time.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{

    public class EmptyH20Segment : Segment
    {

        public EmptyH20Segment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(SegmentType.EmptyH20, Resources.EmptyCondenser, unitsService, System.Guid.Empty, instrumentService, 0x00030070, false)
        {
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get;
            set;
        }

        public override string ToString()
        {
            return (_backupString == null) ? Resources.EmptyCondenser : _backupString;
        }

        protected override System.TimeSpan EstimatedTime
        {
            get
            {
                return new System.TimeSpan();
            }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            // Checks that o is an EmptyH20Segment before the base class copies the shared segment
            // state.
            CheckParameter.ForAsFailure(o as EmptyH20Segment);
            base.CopyFrom(o);
        }
    }
}
