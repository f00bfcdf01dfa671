namespace CalroVex.MercuryCommonTestService.Model
{
    using System;

    using CommonComponents.General;
    using CommonComponents.Variables;

    using MercuryCommonUnitsService;

    using Enums;
    using MercuryCommonTestService.Enums;
    using VelroLio.SupportClasses.Validators;
    using Thermal.Mercury.InstrumentSupport;

    using ThermalResources.Properties;

    /// <summary>
    /// This class models the PCA exposure element of the method.
    /// </summary>
    public class PcaExposureSegment : SegmentType1
    {
        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the PcaExposureSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public PcaExposureSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 1.0, 0.2, 999.9)
        {
        }

        /// <summary>
        /// Initialize the PcaExposureSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="exposureTime">Specify the initial value for the segment.</param>
        public PcaExposureSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double exposureTime)
            : this(unitService, instrumentService, exposureTime, 0.2, 999.9)
        {
        }

        /// <summary>
        /// Initialize the PcaExposureSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        public PcaExposureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue)
            : base(SegmentType.PCAExposure, Resources.PCAExposure, unitsService, instrumentService, 0x30018, false, VariableConstants.TimeSecondsOnly, value, minValue, maxValue)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "TimeSecondsOnly")]
        public override string Value
        {
            get
            {
                // The value is shown to one decimal; the default is 1.0 within the range 0.2 to
                // 999.9.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 1);
            }

            set
            {
                NumberParseErrorCode type;
                // Input is cut to one decimal and stored as seconds.
                double d = TruncateStringValueToDouble(value, 1, out type);
                if (type == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, d);
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        /// <summary>
        /// Wrap access to segment properties by name.
        /// </summary>
        /// <param name="index">Specify the name of the property.</param>
        /// <returns>Return a string representation of the properties value.</returns>
        public override string this[string index]
        {
            get
            {
                if (index == "ExposureTime")
                {
                    return Value;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }

            set
            {
                if (index == "ExposureTime")
                {
                    Value = value;
                    return;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// Access the segment as the backend sees it.
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                _instrumentItemSegment["ExposureTime"] = (float)_value;
                return _instrumentItemSegment;
            }

            set
            {
                _value = value["ExposureTime"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Returns the EstimatedTime of the Segment to Complete.
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                if (Status == SegmentStatus.Executing)
                {
                    // The value is in seconds, unlike the isothermal segment, which uses minutes.
                    // Overrunning gives a negative remainder.
                    return TimeSpan.FromSeconds(_value) - (DateTime.Now - StartTime);
                }
                else
                {
                    return TimeSpan.FromSeconds(_value);
                }
            }
        }

        #endregion

        #region Base Class Overrides


        /// <summary>
        /// Implement a shallow copy.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            PcaExposureSegment from = o as PcaExposureSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        #endregion
    }
}
