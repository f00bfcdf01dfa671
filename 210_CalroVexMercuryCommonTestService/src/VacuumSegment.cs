/*
 * Models a vacuum step that carries no editable values. It passes a default unit GUID and false to
 * the base and shows its resource name unless a backup string is set. It estimates zero time and
 * keeps its instrument segment as a plain stored reference with no field mapping.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class VacuumSegment : Segment
    {
        #region Object LifeCycle

        public VacuumSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.Vacuum, Resources.Vacuum, unitsService, default(Guid), 
            instrumentService, 196662, false)
        {
            Name = Resources.Vacuum;
        }
        #endregion

        public override IMercurySegment InstrumentItemSegment { get; set; }


        public override string ToString()
        {
            // If we have a backupstring restore it 
            if (_backupString != null)
            {
                return _backupString;
            }
            return Resources.Vacuum;
        }

         protected override TimeSpan EstimatedTime { get { return TimeSpan.Zero; } }

        public override void CopyFrom(object o)
        {
            // Rejects null and any object that is not a VacuumSegment before the base copy runs.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as VacuumSegment);
            base.CopyFrom(o);
        }
    }
}
