/*
 * Defines a parameterless step with a fixed English label, an empty units Guid and a zero time
 * estimate. The instrument-side segment is a plain auto-property. Copying checks the source type
 * and then defers to the base class.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class LidBakeoutPositionSegment : Segment
    {
        #region FIELDS
        #endregion

        public LidBakeoutPositionSegment(
            IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.LidBakeoutPositionSegment,
                 "Move Lid to Bakeout Position",
                 unitsService,
                 Guid.Empty,
                 instrumentService,
                 196648u,
                 false)
        {
            // Repeats the literal passed to the base as display text. Changing the label means
            // changing it here, in the base call and in ToString's fallback.
            Name = "Move Lid to Bakeout Position";
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        public override IMercurySegment InstrumentItemSegment { get; set; }
        public override string ToString()
        {
            // A backup string, when set, overrides the fixed label.
            return _backupString ?? "Move Lid to Bakeout Position";
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            // Rejects a source of another segment type before the base copy.
            CheckParameter.ForAsFailure(o as LidBakeoutPositionSegment, nameof(o));

            base.CopyFrom(o);
        }
        #endregion

        #region Methods - event handler

        #endregion

        #endregion

        #region PUBLIC METHODS

        #region Base Overrides
        #endregion

        #region "Other" methods
        #endregion

        #endregion

        #region PRIVATE METHODS

        #endregion
    }
}
