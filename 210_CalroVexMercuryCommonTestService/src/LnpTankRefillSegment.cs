/*
 * Defines a parameterless step labelled "Fill LNP Wait" with zero estimated time and an
 * auto-property for its instrument-side segment. It passes the base the same LnpTankRefillSegment
 * type as the no-wait fill step, with a different numeric code and label. UnavailableText returns
 * a literal not-connected message unless replaced.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class LnpTankRefillSegment : Segment
    {
        #region FIELDS
        #endregion

        /// <summary>
        /// Empty units Guid: this step carries no value to convert.
        /// </summary>
        public LnpTankRefillSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.LnpTankRefillSegment, "Fill LNP Wait", unitsService,
                 Guid.Empty, instrumentService, 196633u, false)
        {
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        public override IMercurySegment InstrumentItemSegment { get; set; }
        public override string ToString()
        {
            // Backup string first, then Name.
            return _backupString ?? Name;
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        public override string UnavailableText
        {
            get { return _unavailableText; }
            // Replacing the message raises a change notice so bound views update.
            set { _unavailableText = value; RaisePropertyChanged(nameof(UnavailableText)); }
        }
        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            CheckParameter.ForAsFailure(o as LnpTankRefillSegment, nameof(o));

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

        /// <summary>
        /// A literal English message here, while the no-wait fill step uses the resource text.
        /// </summary>
        private string _unavailableText = "LN2P not connected";
    }
}
