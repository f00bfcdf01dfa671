using System;
using System.Globalization;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// TMA Abort Segment
    /// </summary>
    public class AbortTMASegment : SegmentType3
    {
        /// <summary>
        /// Instance of IMercurySegment implemented by the InstrumentService
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Backing field of the UserLevel property
        /// </summary>
        private ApplicationUserLevel _userLevel = ApplicationUserLevel.Everyone;

        /// <summary>
        /// class Constructor
        /// </summary>
        /// <param name="unitService">Instance of IUnitService</param>
        public AbortTMASegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService,
                   instrumentService,
                   7d,
                   0d,
                   7d,
                   Resources.String_if,
                   0d,
                   0d,
                   1d,
                   Resources.String_is,
                   1d,
                   -1e+10,
                   1e+10)
        {
            return;
        }

        /// <summary>
        /// class Constructor
        /// </summary>
        /// <param name="unitService">Instance of IUnitService</param>
        /// <param name="applicationService">Instance of IApplicationService</param>
        public AbortTMASegment(IUnitsService unitService, IMercuryInstrument instrumentService, IApplicationService applicationService)
            : this(unitService,
                    instrumentService,
                    applicationService,
                    7d,
                    0d,
                    7d,
                    Resources.String_if,
                    0d,
                    0d,
                    1d,
                    Resources.String_is,
                    1d,
                    -1e+10,
                    1e+10)
        {
        }

        /// <summary>
        /// Both full constructors pass the same signal variable twice and Guid.Empty for the third
        /// variable, so Value3 has no unit conversion and is parsed and formatted as a plain
        /// number.
        /// </summary>
        public AbortTMASegment(IUnitsService unitsService,
                               IMercuryInstrument instrumentService,
                               double value, double minValue, double maxValue,
                               string separator,
                               double value2, double minValue2, double maxValue2,
                               string separator2,
                               double value3, double minValue3, double maxValue3)
            : base(SegmentType.Abort_TMA, Resources.Abort, unitsService, instrumentService, 196630u, false, ThermalVariableConstants.PanNumber, value, minValue, maxValue, separator, ThermalVariableConstants.PanNumber, value2, minValue2, maxValue2, Guid.Empty, value3, minValue3, maxValue3, separator2)
        {
            return;
        }

        public AbortTMASegment(IUnitsService unitsService,
                               IMercuryInstrument instrumentService,
                               IApplicationService applicationService,
                               double value, double minValue, double maxValue,
                               string separator,
                               double value2, double minValue2, double maxValue2,
                               string separator2,
                               double value3, double minValue3, double maxValue3)
            : base(SegmentType.Abort_TMA, Resources.Abort, unitsService, instrumentService, 196630u, false, ThermalVariableConstants.PanNumber, value, minValue, maxValue, separator, ThermalVariableConstants.PanNumber, value2, minValue2, maxValue2, Guid.Empty, value3, minValue3, maxValue3, separator2)
        {
            // Only this overload copies the user level from the application service; the overload
            // without it keeps Everyone.
            UserLevel = applicationService.UserLevel;
        }

        /// <summary>
        /// gets or sets the ApplicationUserLevel property
        /// </summary>
        public ApplicationUserLevel UserLevel
        {
            get
            {
                return _userLevel;
            }
            set
            {
                _userLevel = value;
                RaisePropertyChanged(propertyName: "UserLevel");
            }
        }


        /// <summary>
        /// Maps the backend SignalToMonitor values to the displayed comboBox strings for Instrument Type Tma
        /// </summary>
        /// <returns>Signal Id String corresponding to the signal value</returns>
        private string GetSignalIdStringTma()
        {
            var returnValue = string.Empty;
            // The signal id is stored as a double and matched by its invariant-culture text, so
            // 7.0 gives "7"; any id not listed, such as the RH ids on a Tma instrument, shows as
            // an empty string.
            switch (_value.ToString(CultureInfo.InvariantCulture))
            {
                case "1":
                    returnValue = Resources.AbortTmaTime;
                    return returnValue;
                case "7":
                    returnValue = Resources.AbortTmaTemperature;
                    return returnValue;
                case "106":
                    returnValue = Resources.AbortTmaDimension;
                    return returnValue;
                case "38":
                    returnValue = Resources.AbortTmaForce;
                    return returnValue;
                case "70":
                    returnValue = Resources.AbortTmaSample;
                    return returnValue;
                case "21":
                    returnValue = Resources.AbortTmaHeater;
                    return returnValue;
                case "54":
                    returnValue = Resources.AbortTmaPower;
                    return returnValue;
                default:
                    return returnValue;
            }
        }

        /// <summary>
        /// Maps the backend SignalToMonitor values to the displayed comboBox strings for Instrument Type RH
        /// </summary>
        /// <returns>Signal Id String corresponding to the signal value</returns>
        private string GetSignalIdStringTmaRH()
        {
            var returnValue = string.Empty;
            // Reading the RH label also resets the threshold range for that signal, so a getter
            // call changes MinValue3 and MaxValue3 as a side effect.
            switch (_value.ToString(CultureInfo.InvariantCulture))
            {
                case "1":
                    returnValue = Resources.AbortTmaTime;
                    // Time: the threshold must lie between 0.01 and 10000.
                    MinValue3 = 0.01;       // set based on ranges in UI specs
                    MaxValue3 = 10000;      // set based on ranges in UI specs
                    return returnValue;
                case "116":
                    returnValue = Resources.AbortTmaTemperature;
                    MinValue3 = 0.1;        // set based on ranges in UI specs
                    MaxValue3 = 120;        // set based on ranges in UI specs
                    return returnValue;
                case "39":
                    returnValue = Resources.AbortTmaDimension;
                    MinValue3 = 0.01;       // set based on ranges in UI specs
                    MaxValue3 = 10000;      // set based on ranges in UI specs
                    return returnValue;
                case "13":
                    returnValue = Resources.AbortTmaForce;
                    // Force: the threshold may be 0 up to 1.2.
                    MinValue3 = 0.0;        // set based on ranges in UI specs
                    MaxValue3 = 1.2;        // set based on ranges in UI specs
                    return returnValue;
                default:
                    return returnValue;
            }
        }

        /// <summary>
        /// Maps the comboBox strings to backend SignalToMonitor values for Instrument Type Tma
        /// </summary>
        /// <returns>Signal value corresponding to the displayed string</returns>
        private string SetSignalIdStringTma(string value)
        {
            // A label that matches nothing returns an empty string, which the Value setter then
            // tries to convert.
            var returnValue = "";
            if (value == Resources.AbortTmaTime) { returnValue = "1"; }
            if (value == Resources.AbortTmaTemperature) { returnValue = "7"; }
            if (value == Resources.AbortTmaDimension) { returnValue = "106"; }
            if (value == Resources.AbortTmaForce) { returnValue = "38"; }
            if (value == Resources.AbortTmaSample) { returnValue = "70"; }
            if (value == Resources.AbortTmaHeater) { returnValue = "21"; }
            if (value == Resources.AbortTmaPower) { returnValue = "54"; }
            return returnValue;
        }

        /// <summary>
        /// Maps the comboBox strings to backend SignalToMonitor values for Instrument Type RH
        /// </summary>
        /// <returns>Signal value corresponding to the displayed string</returns>
        private string SetSignalIdStringTmaRH(string value)
        {
            // The same label text maps to different ids than on Tma, for example Temperature is
            // 116 here and 7 there, so both maps must be edited together.
            var returnValue = "";
            if (value == Resources.AbortTmaTime)
            {
                returnValue = "1";
                MinValue3 = 0.01;       // set based on ranges in UI specs
                MaxValue3 = 10000;      // set based on ranges in UI specs
            }
            if (value == Resources.AbortTmaTemperature)
            {
                returnValue = "116";
                MinValue3 = 0.1;        // set based on ranges in UI specs
                MaxValue3 = 120;        // set based on ranges in UI specs
            }
            if (value == Resources.AbortTmaDimension)
            {
                returnValue = "39";
                MinValue3 = 0.01;       // set based on ranges in UI specs
                MaxValue3 = 10000;      // set based on ranges in UI specs
            }
            if (value == Resources.AbortTmaForce)
            {
                returnValue = "13";
                MinValue3 = 0.0;        // set based on ranges in UI specs
                MaxValue3 = 1.2;        // set based on ranges in UI specs
            }
            return returnValue;
        }

        /// <summary>
        /// Gets or sets the signal to monitor of the Segment
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "SignalToMonitor", false)]
        public override string Value
        {
            get
            {
                if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Tma) { return GetSignalIdStringTma(); }
                return GetSignalIdStringTmaRH();
            }

            set
            {
                var error = NumberParseErrorCode.None;
                var s = "";
                // The instrument type picks which label-to-id map is used; the getter applies the
                // same test, so a value written under one type reads back empty under the other.
                s = (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Tma) ? SetSignalIdStringTma(value) : SetSignalIdStringTmaRH(value);
                try
                {
                    var convertedValue = UnitsService.ConvertFromDisplay(UnitsGuid, s, out error);
                    if (error == NumberParseErrorCode.None)
                    {
                        SetProperty(ref _value, convertedValue);
                    }
                    else
                    {
                        // A failed conversion leaves _value unchanged and re-raises Value so the
                        // bound control shows the stored label again.
                        RaisePropertyChanged(propertyName: "Value");
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                // AsString is raised on every path, including a failure or an exception.
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// Gets or sets the Abort When value of the Segment
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "AbortWhenLessThan", false)]
        public override string Value2
        {
            get
            {
                // 1 stands for "abort when less than"; every other stored number shows as ">".
                if (_value2.ToString(CultureInfo.InvariantCulture) == "1")
                {
                    return "<";
                }
                return ">";
            }

            set
            {
                var error = NumberParseErrorCode.None;
                var s = "";


                // Text other than "<" or ">" leaves s empty, and the result then depends on how
                // the units service converts an empty string.
                if (value == "<") { s = "1"; }
                if (value == ">") { s = "0"; }

                try
                {
                    var convertedValue = UnitsService.ConvertFromDisplay(UnitsGuid, s, out error);
                    if (error == NumberParseErrorCode.None)
                    {
                        SetProperty(ref _value2, convertedValue);
                    }
                    else
                    {
                        RaisePropertyChanged(propertyName: "Value2");
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                RaisePropertyChanged(propertyName: "AsString");
            }
        }

        /// <summary>
        /// Gets or sets the Abort When Value3 property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue3", "MaxValue3", "0", "")]
        public override string Value3
        {
            get
            {
                // Shown with three decimals and group separators in the current culture; for
                // example 1234.5 becomes "1,234.500" under an English culture.
                return string.Format(provider: CultureInfo.CurrentCulture, "{0:#,0.000}", _value3);
            }

            set
            {
                double d;
                // Parsed with the current culture, matching the format used by the getter.
                if (Double.TryParse(value, out d))
                {
                    SetProperty(ref _value3, d);
                }
                else
                {
                    RaisePropertyChanged(propertyName: "Value3");
                }
                RaisePropertyChanged(propertyName: "AsString");
            }
        }


        /// <summary>
        /// gets or sets the Instrument Service Segment object
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The getter writes the current values into the instrument segment before
                // returning it, so each read pushes edits through; it needs the setter to have run
                // first.
                _instrumentItemSegment["SignalToMonitor"] = (float)_value;
                _instrumentItemSegment["AbortWhenLessThan"] = (float)_value2;
                _instrumentItemSegment["Threshold"] = (float)_value3;
                return _instrumentItemSegment;
            }
            set
            {
                // The setter overwrites all three values from the instrument segment and keeps the
                // reference for later writes.
                _value = value["SignalToMonitor"];
                _value2 = value["AbortWhenLessThan"];
                _value3 = value["Threshold"];
                _instrumentItemSegment = (IMercurySegment)value;
            }
        }


        /// <summary>
        /// gets the estimated time of the Abort Segment
        /// </summary>
        protected override TimeSpan EstimatedTime => TimeSpan.Zero;


        /// <summary>
        /// Overriden CopyFrom of Segment
        /// </summary>
        /// <param name="o">Object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as AbortTMASegment);
            base.CopyFrom(o);
        }


        /// <summary>
        /// Toes the string.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A non-null _backupString always replaces the built text.
            if (_backupString == null) { return $"{Name} {Separator} {Value} {Separator2} {Value2} {Value3}"; }

            return _backupString;
        }
    }
}
