/*
 * Defines an abort segment with three editable values: a monitored signal chosen from two display
 * choices, a threshold and a duration. Each value carries its own minimum and maximum, and all
 * three are handed to SegmentType3. The shorter constructors fill in defaults and chain to the two
 * long ones, which add the segment kind, the resource name and the variable constants. The string
 * properties parse edits into the backing fields and raise AsString afterward.
 * InstrumentItemSegment moves the three values between those fields and a wrapped instrument
 * segment under fixed keys, so the setter has to supply that segment before the getter is used.
 */
namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonApplicationService;
    using MercuryCommonTestService.Enums;
    using MercuryCommonUnitsService;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentMercuryTypes;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalCommon;
    using VelroLio.SupportClasses.Validators;
    using Properties = ThermalResources.Properties;

    public class AbortTmaRHSegment : SegmentType3
    {
        #region Private Fields 
        /// <summary>
        /// Wrapped instrument segment that InstrumentItemSegment keeps in sync; in this class it is
        /// assigned only through that property's setter.
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
        #endregion

        #region Public Constructors 
        /// <summary>
        /// Takes the threshold and duration from the caller but keeps the signal at 39 within 0–39,
        /// with both other ranges at 0.01–10000 and the separators taken from the String_if and For
        /// resources.
        /// </summary>
        public AbortTmaRHSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double abortLimit, double abortTime)
            : this(unitService, instrumentService, 39.0, 0.0, 39.0, Properties.Resources.String_if, abortLimit, 0.01, 10000, Properties.Resources.For, abortTime, 0.01, 10000)
        {
        }

        /// <summary>
        /// Uses the full default set: signal 39, threshold 50 and duration 5, with the same ranges
        /// as the overload above.
        /// </summary>
        public AbortTmaRHSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, 39.0, 0.0, 39.0, Properties.Resources.String_if, 50.0, 0.01, 10000, Properties.Resources.For, 5.0, 0.01, 10000)
        {
        }

        /// <summary>
        /// Same defaults as the two-argument overload, but chains to the constructor that also
        /// takes the user level from applicationService.
        /// </summary>
        public AbortTmaRHSegment(IUnitsService unitService, IMercuryInstrument instrumentService, IApplicationService applicationService)
            : this(unitService, instrumentService, applicationService, 39.0, 0.0, 39.0, Properties.Resources.String_if, 50.0, 0.01, 10000, Properties.Resources.For, 5.0, 0.01, 10000)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortTmaRHSegment"/> class.
        /// </summary>
        /// <param name="unitsService">
        /// The units service.
        /// </param>
        /// <param name="instrumentService">
        /// The instrument service.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="minValue">
        /// The min value.
        /// </param>
        /// <param name="maxValue">
        /// The max value.
        /// </param>
        /// <param name="separator">
        /// The separator.
        /// </param>
        /// <param name="value2">
        /// The value 2.
        /// </param>
        /// <param name="minValue2">
        /// The min value 2.
        /// </param>
        /// <param name="maxValue2">
        /// The max value 2.
        /// </param>
        /// <param name="separator2">
        /// The separator2.
        /// </param>
        /// <param name="value3">
        /// The value 3.
        /// </param>
        /// <param name="minValue3">
        /// The min value 3.
        /// </param>
        /// <param name="maxValue3">
        /// The max value 3.
        /// </param>
        public AbortTmaRHSegment(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            double value,
            double minValue,
            double maxValue,
            string separator,
            double value2,
            double minValue2,
            double maxValue2,
            string separator2,
            double value3,
            double minValue3,
            double maxValue3)
            : base(
                  SegmentType.Abort,
                  Properties.Resources.AbortDimension,
                  unitsService,
                  instrumentService,
                  196666u,
                  false,
                  ThermalVariableConstants.PanNumber,
                  value, minValue, maxValue,
                  separator,
                  ThermalVariableConstants.PanNumber,
                  value2, minValue2, maxValue2,
                  VariableConstants.TimeMinutes,
                  value3, minValue3, maxValue3,
                  separator2)
        {
        }

        /// <summary>
        /// Passes exactly the same base arguments as the constructor without applicationService;
        /// the only difference is the UserLevel copy in the body.
        /// </summary>
        public AbortTmaRHSegment(
                IUnitsService unitsService,
                IMercuryInstrument instrumentService,
                IApplicationService applicationService, 
                double value,
                double minValue,
                double maxValue,
                string separator,
                double value2,
                double minValue2,
                double maxValue2,
                string separator2,
                double value3,
                double minValue3,
                double maxValue3)
                : base(
                  SegmentType.Abort,
                  Properties.Resources.AbortDimension,
                  unitsService,
                  instrumentService,
                  196666u,
                  false,
                  ThermalVariableConstants.PanNumber,
                  value, minValue, maxValue,
                  separator,
                  ThermalVariableConstants.PanNumber,
                  value2, minValue2, maxValue2,
                  VariableConstants.TimeMinutes,
                  value3, minValue3, maxValue3,
                  separator2)
        {
            // Reads the user level once, after the base constructor has run; this class keeps no
            // further link to applicationService, and a null applicationService throws here.
            UserLevel = applicationService.UserLevel;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Starts as NormalUser, so instances built without an application service still have a
        /// level.
        /// </summary>
        private ApplicationUserLevel _userLevel = ApplicationUserLevel.NormalUser;

        public ApplicationUserLevel UserLevel
        {
            get
            {
                return _userLevel;
            }
            set
            {
                _userLevel = value;
                // The notification is raised on every assignment, even when the new level equals
                // the old one.
                RaisePropertyChanged("UserLevel");
            }
        }

        /// <summary>
        /// Gets or sets the signal to monitor.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "SignalToMonitor")]
        public override string Value
        {
            // Turns the stored numeric code into display text: 39 gives the MicroMeter resource,
            // 122 gives Percent, and any other code gives an empty string. Reading it also sets
            // MaxValue2, so the threshold's upper limit becomes 10000 or 1000 to match the chosen
            // signal.
            get 
            {
                string units = string.Empty;
                // Formats with the invariant culture so the match against the literal case labels
                // does not depend on the current culture's number format.
                switch (_value.ToString(CultureInfo.InvariantCulture))
                {
                    case "39":
                        units = Properties.Resources.MicroMeter;
                        MaxValue2 = 10000;
                        break;
                    case "122":
                        units = Properties.Resources.Percent;
                        MaxValue2 = 1000;
                        break;
                }
                return units;
            }
            set
            {
                // Reverses the getter's mapping: the selected display text is turned back into its
                // code string, and MaxValue2 is adjusted the same way before the code is parsed
                // through the units service.
                NumberParseErrorCode errorCode = default(NumberParseErrorCode);
                string units = string.Empty;
                if (value == Properties.Resources.MicroMeter)
                {
                    units = "39";
                    MaxValue2 = 10000;
                }

                if (value == Properties.Resources.Percent)
                {
                    units = "122";
                    MaxValue2 = 1000;
                }
               
                try
                {
                    // The parsed code is stored only when the units service reports no parse
                    // error.
                    var timeValue = UnitsService.ConvertFromDisplay(UnitsGuid, units, out errorCode);
                    if (errorCode == NumberParseErrorCode.None)
                    {
                        SetProperty(ref _value, timeValue, "Value");
                    }
                    else
                    {
                        // On a parse error the field is left as it was, and only Value is raised
                        // so listeners re-read the unchanged value.
                        RaisePropertyChanged("Value");
                    }
                }
                catch (Exception)
                {
                }

                // Raised after every assignment attempt, including failed parses and a caught
                // exception.
                RaisePropertyChanged("AsString");
            }
        }


        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "Threshold")]
        public override string Value2
        {
            // Shows two decimals with group separators; for example, 1234.5 reads as 1,234.50
            // under a culture that groups with commas.
            get { return string.Format("{0:#,0.00}", _value2); }          
            set
            {
                double val;
                // Parses with the current culture; unparseable text leaves _value2 unchanged and
                // only raises Value2.
                if (Double.TryParse(value, out val))
                {
                    SetProperty(ref _value2, val, "Value2");

                }
                else
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "Duration")]
        public override string Value3
        {
            // Duration is shown with three decimals, so 5 reads as 5.000; parsing and failure
            // handling match Value2.
            get { return string.Format("{0:#,0.000}", _value3); }
            set
            {
                double val;
                if (Double.TryParse(value, out val))
                {
                    SetProperty(ref _value3, val, "Value3");

                }
                else
                {
                    RaisePropertyChanged("Value3");
                }

                RaisePropertyChanged("AsString");
            }
        }
        #endregion

        #region Public Properties - overridden

        /// <summary>
        /// Gets or sets the InstrumentItemSegment.
        /// Returns the current Segment
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Pushes the current field values into the wrapped segment, narrowed to float,
                // before returning it, so callers get the latest edits.
                _instrumentItemSegment["SignalToMonitor"] = (float)_value;
                _instrumentItemSegment["Threshold"] = (float)_value2;
                _instrumentItemSegment["Duration"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                // Writes the fields directly, so none of the Value setters' parsing or change
                // notifications run when a segment is loaded.
                _value = value["SignalToMonitor"];
                _value2 = value["Threshold"];
                _value3 = value["Duration"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            // Abort segments report no time of their own.
            get { return TimeSpan.Zero; }
        }
        #endregion

        #region Public Methods - overridden

        /// <summary>
        /// Copies the state of another object into this one.
        /// </summary>
        /// <param name="o">
        /// The other object.
        /// </param>
        public override void CopyFrom(object o)
        {
            // Hands o to CheckParameter's null check and to its check that o is an
            // AbortTmaRHSegment before the base class copies the shared state.
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as AbortTmaRHSegment, null);
            base.CopyFrom(o);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // A stored _backupString wins; otherwise the text reads name, separator, signal text,
            // a literal <, threshold, second separator, duration and Units3, for example Name
            // <sep> <signal> < 50.00 <sep2> 5.000 <units>.
            return _backupString ?? string.Format(
                                        "{0} {1} {2} {3} {4} {5} {6} {7}",
                                        Name, Separator, Value, "<", Value2, Separator2, Value3, Units3);

        }

        #endregion
    }
}
