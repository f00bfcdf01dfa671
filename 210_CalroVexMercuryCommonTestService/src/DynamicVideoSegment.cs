/*
 * Represents a dynamic video segment that carries no editable values. The instrument segment is
 * stored and returned unchanged, the estimated time is zero, and its text is the fixed dynamic
 * video name unless a backup string has been set.
 */
using System;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class DynamicVideoSegment : Segment
    {
        #region Constructor
        public DynamicVideoSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.DynamicVideo, Resources.DynamicVideo, unitsService, Guid.Empty, instrumentService, 196656u, false)
        {}
        #endregion

        #region Properties
        /// <summary>
        /// Nothing is copied into or out of this object on get or set.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment { get; set; }
        #endregion

        #region Functions
        public override string ToString()
        {
            if (_backupString == null)
            {
                return Resources.DynamicVideo;
            }
            else
            {
                return _backupString;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        #endregion
    }
}
