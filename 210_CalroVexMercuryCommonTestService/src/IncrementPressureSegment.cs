/*
 * Holds a pressure increment segment whose single value is a pressure in stored units. The value
 * is shown and parsed through the units service and sent to the instrument under
 * "IncrementAmount", scaled by 1e-5. The segment also estimates its own run time. While idle, the
 * estimate is derived from the increment; once started, StartTime records the start and fixes an
 * estimate that EstimatedTime counts down against the clock. UpdateLimits resets the pressure
 * range from the limits passed in.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class IncrementPressureSegment : SegmentType1, IGasAffectedSegment
    {
        #region Constructor
        /// <summary>
        /// Default increment is 100000 within 10000 to 4000000 in stored units.
        /// </summary>
        public IncrementPressureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService)
     : base(SegmentType.IncrementPressure, Resources.IncrementPressure, unitsService, instrumentService, 196661u, false, ThermalVariableConstants.Pressure, 100000, 10000, 4000000)
        { }
        public IncrementPressureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.IncrementPressure, "Increment Pressure", unitsService, instrumentService, 196661u, false, ThermalVariableConstants.Pressure, value, minValue, maxValue)
        { }
        /// <summary>
        /// The limits 10000..4000000 are given in stored units, the same as those used by the
        /// default constructor.
        /// </summary>
        public IncrementPressureSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, 10000, 4000000)
        { }
        #endregion
        #region Properties

        /// <summary>
        /// Returns the stored number before any unit conversion.
        /// </summary>
        public double ValueAsBaseDouble
        {
            get { return _value; }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Pressure", true)]
        public override string Value
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value); }
            set
            {
                var v = TruncateStringValueToDouble(value, UnitsGuid, out var unitErrorCode);
                if (unitErrorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, v);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Example: a stored 100000 is sent as 1.0; the setter multiplies back by 1e5.
                _instrumentItemSegment["IncrementAmount"] = (float)_value * 1.0e-5f;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["IncrementAmount"] * 1.0e5f;
                _instrumentItemSegment = value;
            }
        }

        private DateTime _estimationStartTime;
        private TimeSpan _estimatedTimeAtStart;

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // The idle estimate in minutes is 5 plus the absolute rounded increment over 50;
                // Math.Round rounds halves to even, so 125 gives 5 + 2 = 7 minutes and 100000
                // gives 2005.
                if (Status == SegmentStatus.Idle)
                {
                    return TimeSpan.FromMinutes(5 + Math.Abs(Math.Round(_value / 50)));
                }
                // Time elapsed since the estimation start; the remaining time is the estimate
                // fixed at start minus this.
                var currentTime = DateTime.Now - _estimationStartTime;
                // Once the elapsed time passes the estimate, each read moves the estimation start
                // one minute later, which shrinks the elapsed time on later reads; the value
                // returned on this read still uses the elapsed time measured before the shift, so
                // it is negative.
                if (currentTime > _estimatedTimeAtStart)
                {
                    _estimationStartTime += TimeSpan.FromMinutes(1);
                }

                var t = _estimatedTimeAtStart - currentTime;
                return t;
            }
        }
        #endregion


        public override DateTime StartTime
        {
            get
            {
                // The first read of an unset start time stamps the current moment and fixes the
                // estimate from the increment at that moment, so later edits to the increment do
                // not change a running estimate.
                if (StartTimeField == DateTime.MinValue)
                {
                    StartTimeField = DateTime.Now;
                    _estimationStartTime = StartTimeField;
                    var timeInMinutes = 5 + Math.Abs(Math.Round(_value / 50));
                    _estimatedTimeAtStart = TimeSpan.FromMinutes(timeInMinutes);
                }
                return StartTimeField;
            }
            set
            {
                // Setting the start time also restarts the estimate using the increment held at
                // the moment of the call, so the increment should be set first.
                StartTimeField = value;
                _estimationStartTime = value;
                var timeInMinutes = 5 + Math.Abs(Math.Round(_value / 50));
                _estimatedTimeAtStart = TimeSpan.FromMinutes(timeInMinutes);
            }
        }

        #region Functions
        public void UpdateLimits(
            double tempMax,
            double tempMin,
            double pressureMax,
            double pressureMin,
            double flowMax,
            double flowMin)
        {
            // Only the pressure limits apply; the temperature and flow arguments are ignored.
            MaxValue = pressureMax;
            MinValue = pressureMin;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as IncrementPressureSegment);
            base.CopyFrom(o);
        }
        #endregion
    }
}
