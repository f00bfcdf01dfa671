using System;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Perform ECAL segment.
    /// </summary>
    public class PerformEcalSegment : Segment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PerformEcalSegment"/> class.
        /// </summary>
        /// <param name="unitsService">The units service.</param>
        /// <param name="instrumentService">An instance of IInstrumentService.</param>
        public PerformEcalSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.PerformEcal, "Perform ECAL", unitsService, Guid.Empty, instrumentService, 196695u, false)
        {
            // cant be inside the options dialog box so hard coded to English
            Name = "Perform ECAL";
        }

        /// <summary>
        /// Plain auto-property: nothing is read from or written into the instrument segment, since
        /// this step carries no values.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment { get; set; }

        /// <summary>
        /// Toes the string.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // With no backup string the display text is fixed in English, matching the Name set in
            // the constructor.
            if (_backupString == null)
            {
                return "Perform ECAL";
            }

            return _backupString;
        }

        /// <summary>
        /// Estimates the time of the Perform ECAL segment.
        /// </summary>
        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        /// <summary>
        /// Overriden CopyFrom of Segment
        /// </summary>
        /// <param name="o">Object to be copied from</param>
        public override void CopyFrom(object o)
        {
            // Throws when o is null or is not a PerformEcalSegment, before the base copies any
            // field.
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as PerformEcalSegment);
            base.CopyFrom(o);
        }
    }
}
