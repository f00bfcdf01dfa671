namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using CommonComponents.General;
    using MercuryCommonUnitsService;
    using MercuryCommonTestService.Enums;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalResources.Properties;

    /// <summary>
    /// This class models the mark end of cycle element of the method.
    /// </summary>
    public class MarkDataSegment : Segment
    {
        #region Constructors

        /// <summary>
        /// Initialize the MarkDataSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the reference to the mercury instrument.</param>
        public MarkDataSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.MarkEndofCycle, Resources.MarkEndofCycle,
                    unitsService, default(Guid), instrumentService, 0x30003, false)
        {
            // The constructor's name is replaced by the shorter MarkEnd text, while ToString still
            // shows MarkEndofCycle.
            Name = Resources.MarkEnd;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Access the segment as the backend sees it.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment { get; set; }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Returns the segment's string representation.
        /// </summary>
        /// <returns>Return a string representation of the segment.</returns>
        public override string ToString()
        {
            if (_backupString == null)
            {
                // This segment has no values, so its text is fixed.
                return Resources.MarkEndofCycle;
            }

            return _backupString;
        }

        /// <summary>
        /// Returns the EstimatedTime of the Segment to Complete. it Has none we mark it zero
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                // The mark takes no run time.
                return TimeSpan.Zero;
            }
        }


        /// <summary>
        /// Implement a shallow copy.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            MarkDataSegment from = o as MarkDataSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        #endregion
    }
}
