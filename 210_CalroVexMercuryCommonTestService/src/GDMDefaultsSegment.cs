using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Step with no user value; it only restores defaults through its instrument code.
    /// </summary>
    public class GDMDefaultsSegment : Segment
    {

        public GDMDefaultsSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.GDMDefaults, Resources.GDMDefaults, unitsService, Guid.Empty, instrumentService, 196673u, false)
        {
            // Name is set again here after the base constructor already received the same
            // resource.
            Name = Resources.GDMDefaults;
        }

        /// <summary>
        /// Gets the Instrument Segment Item used to send/retrieve information to/from the instrument.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment { get; set; }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>String representation of the segment.</returns>
        public override string ToString()
        {
            // Shows only the fixed resource text unless a backup string is present.
            return _backupString ?? Resources.GDMDefaults;
        }

        /// <summary>
        /// Returns the estimated time to execute this segment in days, hours,
        /// and minutes format <code>TimeSpan</code> structure.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Zero duration, so it does not change the test's estimated time.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Copy values from one GDMDefaultsSegment object to this one
        /// </summary>
        /// <param name="o">The GDMDefaultsSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as GDMDefaultsSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
