/*
 * Defines a program step with no editable parameter, labelled with the IR bulb check resource
 * text, whose time estimate counts down from ten seconds while it runs. The base constructor gets
 * an empty units Guid and a fixed numeric code. The instrument-side segment is kept in a plain
 * auto-property.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BulbCheckSegment : Segment
    {
        #region FIELDS
        #endregion

        public BulbCheckSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.BulbCheckSegment, Resources.IRBulbCheckTabName, unitsService, Guid.Empty, instrumentService, 50528282u, false)
        {
            // Name is set to the same resource text that the base constructor received as the
            // display text.
            Name = Resources.IRBulbCheckTabName;
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        public override IMercurySegment InstrumentItemSegment { get; set; }
        public override string ToString()
        {
            // _backupString comes from the base class and wins when it is set; otherwise the
            // resource label is shown.
            return _backupString ?? Resources.IRBulbCheckTabName;
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (Status == MercuryCommonTestService.Enums.SegmentStatus.Running)
                {
                    // While running, the estimate is ten seconds minus the time since StartTime.
                    // For example, 3 s after start it gives 7 s. Nothing clamps it, so after ten
                    // seconds it turns negative.
                    return TimeSpan.FromSeconds(10) - (DateTime.Now - StartTime);
                }
                else
                {
                    return TimeSpan.FromSeconds(10);
                }
            }
        }
        #endregion

        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            // Rejects a source of another segment type before base.CopyFrom runs.
            CheckParameter.ForAsFailure(o as BulbCheckSegment, nameof(o));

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
