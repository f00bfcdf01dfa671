namespace CalroVex.MercuryCommonTestService.Model
{
    using System;

    using CommonComponents.General;
    using CommonComponents.Variables;

    using MercuryCommonUnitsService;

    using MercuryCommonTestService.Enums;
    using VelroLio.SupportClasses.Validators;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalCommon;

    using ThermalResources.Properties;

    /// <summary>
    /// This class contains the sample interval element of the method.
    /// </summary>
    public class SampleIntervalSegment : SegmentType1
    {
        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the SampleIntervalSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public SampleIntervalSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0.1, 0.1, 1000.0)
        {
        }

        /// <summary>
        /// Initialize the SampleIntervalSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        public SampleIntervalSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, 0.1, 1000.0)
        {
        }

        /// <summary>
        /// Initialize the SampleIntervalSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        public SampleIntervalSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue)
            : base(SegmentType.SampleInterval, Resources.SampleInterval, unitsService, instrumentService, 0x30002, false, ThermalVariableConstants.SampleInterval, value, minValue, maxValue)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "SampleInterval")]
        public override string Value
        {
            get
            {
                // The interval is shown to two decimals.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 2);
            }

            set
            {
                NumberParseErrorCode type;
                // Input is cut to two decimals without units conversion.
                double d = TruncateStringValueToDouble(value, 2, out type);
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
                if (index == "Interval")
                {
                    return Value;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }

            set
            {
                if (index == "Interval")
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
                _instrumentItemSegment["Interval"] = (float)_value;
                return _instrumentItemSegment;
            }

            set
            {
                _value = value["Interval"];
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
                // A sample interval only sets the data rate and adds no run time.
                return TimeSpan.Zero;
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
            SampleIntervalSegment from = o as SampleIntervalSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        #endregion
    }
}
