/*
 * Defines a parameterless step labelled "Fill LNP No Wait" that reports zero estimated time and
 * keeps its instrument-side segment in an auto-property. The segment type it passes to the base is
 * LnpTankRefillSegment, the same one the "Fill LNP Wait" step passes. The two steps therefore
 * differ by class, label and numeric code rather than by that enum value. UnavailableText returns
 * the not-connected resource message unless replaced.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class LnpTankFillSegment : Segment
    {
        #region FIELDS
        #endregion

        public LnpTankFillSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.LnpTankRefillSegment, "Fill LNP No Wait", unitsService, Guid.Empty, instrumentService, 196634u, false)
        {
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        public override IMercurySegment InstrumentItemSegment { get; set; }
        public override string ToString()
        {
            // Falls back to Name, since this class sets no label of its own beyond the base
            // constructor argument.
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

            CheckParameter.ForAsFailure(o as LnpTankFillSegment, nameof(o));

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
        /// Initialised from the resource text, before any constructor body runs.
        /// </summary>
        private string _unavailableText = Resources.Ln2pNotConnected;
    }
}
