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
    /// This class models the isothermal element of the method.
    /// </summary>
    public class IsoThermalSegment : SegmentType1
    {
        #region Fields

        // the object state as the instrument sees it.
        private IMercurySegment _instrumentItemSegment;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the IsoThermalSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        public IsoThermalSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 0.0, 0.01, 99999.0)
        {
        }

        /// <summary>
        /// Initialize the IsoThermalSegment.
        /// </summary>
        /// <param name="unitService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="isoTime">Specify the initial value for the segment.</param>
        public IsoThermalSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double isoTime)
            : this(unitService, instrumentService, isoTime, 0.01, 99999.0)
        {
        }

        /// <summary>
        /// Initialize the IsoThermalSegment.
        /// </summary>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify the instrument itself.</param>
        /// <param name="value">Specify the initial value for the segment.</param>
        /// <param name="minValue">Specify the minimum value for the segment.</param>
        /// <param name="maxValue">Specify the maximum value for the segment.</param>
        public IsoThermalSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
            double value, double minValue, double maxValue)
            : base(SegmentType.Isothermal, Resources.Isothermal, unitsService, instrumentService, 0x30004, false, VariableConstants.TimeMinutes, value, minValue, maxValue)
        {
            // On a TMA instrument this same class acts as an isothermal-pressure step; only its
            // type and name change.
            if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.TmaMercury)
            {
                Type = SegmentType.IsothermalPressure;
                Name = Resources.IsothermalPressure;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The temperature band the sample must settle within before the segment counts as equilibrated.
        /// </summary>
        public EquilibrationParameter TempEquilibratedBandwidth { get; } = new EquilibrationParameter();

        /// <summary>
        /// Return a value from the instrument measured against the destination units.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "TimeMinutes")]
        public override string Value
        {
            get
            {
                // The value is shown to two decimals.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 2);
            }

            set
            {
                NumberParseErrorCode type;
                // Input is cut to two decimals with no units conversion; the value is stored as
                // minutes.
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
                if (index == "IsothermTime")
                {
                    return Value;
                }

                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }

            set
            {
                if (index == "IsothermTime")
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
                // The instrument receives minutes as a float.
                _instrumentItemSegment["IsothermTime"] = (float)_value;
                return _instrumentItemSegment;
            }

            set
            {
                _value = value["IsothermTime"];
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
                // The remaining time is the hold time minus the time since StartTime. It goes
                // negative once the hold overruns and is not clamped.
                if (Status == SegmentStatus.Executing)
                {
                    return TimeSpan.FromMinutes(_value) - (DateTime.Now - StartTime);
                }
                else
                {
                    // Outside execution the full hold time is returned, including after the
                    // segment completes.
                    return TimeSpan.FromMinutes(_value);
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
            IsoThermalSegment from = o as IsoThermalSegment;
            CheckParameter.ForAsFailure(from, null);
            base.CopyFrom(o);
        }

        #endregion
    }
}
