/*
 * Models a measure step with no editable values. It passes default for the base's unit argument,
 * stores any instrument segment unchanged and reports a zero time estimate.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class MeasureSegment : Segment
    {
        public MeasureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) : base(
            SegmentType.Measure, Resources.Measure, unitsService, default, instrumentService,196685u,false)
        {
            Name = Resources.Measure;
        }

        /// <summary>
        /// Defaults to the probe-not-zeroed resource text; the setter raises a notification so
        /// bound views pick up a replacement.
        /// </summary>
        private string _unavailableText = Resources.ProbeNotZeroed;

        public override string UnavailableText
        {
            get => _unavailableText;
            set
            {
                _unavailableText = value;
                RaisePropertyChanged("UnavailableText");
            }
        }

        public override IMercurySegment InstrumentItemSegment { get; set; }

        public override string ToString()
        {
            // Falls back to the fixed measure text unless a _backupString has been set.
            if (_backupString == null)
            {
                return Resources.Measure;
            }

            return _backupString;
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast is null for input that is not a MeasureSegment, and ForAsFailure
            // receives that result before the base copy.
            CheckParameter.ForAsFailure(o as MeasureSegment);
            base.CopyFrom(o);
        }
    }
}
