/*
 * Defines an open-furnace step with no settings. It passes an empty variable GUID and a fixed code
 * to Segment, keeps any instrument segment it is given unchanged, and estimates zero time. Its
 * text is the OpenFurnace resource unless a backup string is set.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{

    public class OpenFurnaceSegment : Segment
    {

        public OpenFurnaceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(SegmentType.OpenFurnace, Resources.OpenFurnace, unitsService, System.Guid.Empty, instrumentService, 0x00030039, false)
        {
            // Sets Name again after the base constructor, which received the same resource text.
            Name = Resources.OpenFurnace;
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get;
            set;
        }

        public override string ToString()
        {
            return (_backupString == null) ? Resources.OpenFurnace : _backupString;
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
            // Only an OpenFurnaceSegment passes this check before the base class copies the shared
            // state.
            CheckParameter.ForAsFailure(o as OpenFurnaceSegment);
            base.CopyFrom(o);
        }
    }
}
