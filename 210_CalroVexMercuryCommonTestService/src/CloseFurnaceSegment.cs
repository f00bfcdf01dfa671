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
    /// Step with no value of its own; only its name and instrument code reach the instrument.
    /// </summary>
    public class CloseFurnaceSegment : Segment
    {
        /// <summary>
        /// Constructor <code>Segment</code> object
        /// </summary>
        /// <param name="unitsService">Interface to the units service</param>
        /// <param name="instrumentService">Reference to the instrument handle</param>
        public CloseFurnaceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.Close, Resources.CloseFurnace, unitsService, Guid.Empty, instrumentService, 196672u, false)
        {
            // The constructor sets Name again after passing the same resource to the base
            // constructor.
            Name = Resources.CloseFurnace;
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
            // Uses the fixed resource text, so the string never shows any number.
            return _backupString ?? Resources.CloseFurnace;
        }

        /// <summary>
        /// Returns the estimated time to execute this segment in days, hours,
        /// and minutes format <code>TimeSpan</code> structure.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Takes no planned time, so it adds nothing to total run-time estimates.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Copy values from one CloseFurnaceSegment object to this one
        /// </summary>
        /// <param name="o">The CloseFurnaceSegment object to copy values from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as CloseFurnaceSegment);

            // copy base values
            base.CopyFrom(o);
        }
    }
}
