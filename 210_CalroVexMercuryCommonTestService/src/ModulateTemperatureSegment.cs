using System;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Models a two-value step: amplitude in _value under ModulationAmplitude and period in _value2
    /// under ModulationPeriod. Each value is exposed as display text, under an indexer key of the
    /// same name and as a float written into the instrument-side segment. The default constructor
    /// uses amplitude 1 in 0 to 5 and period 60 in 0 to 200, joined by the SeparatorFor resource
    /// text. Each setter parses its text, keeps the old number on error and always announces
    /// AsString.
    /// </summary>
    public class ModulateTemperatureSegment : SegmentType2
    {
        #region FIELDS
        private IMercurySegment _instrumentItemSegment;
        #endregion

        /// <summary>
        /// Chains to the full constructor with the default amplitude, period and their ranges.
        /// </summary>
        public ModulateTemperatureSegment(IUnitsService unitService, IMercuryInstrument instrumentService) :
            this(unitService, instrumentService,
                1, 0, 5, Resources.SeparatorFor,
                60, 0, 200)
        {
        }

        /// <summary>
        /// Limits are always adjustable here. The separator and the second variable, value and
        /// range go to the two-value base class.
        /// </summary>
        public ModulateTemperatureSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2) :
            base(CalroVex.MercuryCommonTestService.Enums.SegmentType.ModulateTemperatureSegment, Resources.ModulateTemperature, unitsService, instrumentService, 196617u, true, ThermalVariableConstants.ModulationAmplitude, value, minValue, maxValue, separator, ThermalVariableConstants.ModulationPeriod, value2, minValue2, maxValue2)
        {
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        /// <summary>
        /// nameof on the constant yields the text "ModulationAmplitude", not the constant's value,
        /// so the validator receives a name.
        /// </summary>
        [DynamicRangeVariableValidator(nameof(MinValue), nameof(MaxValue), nameof(ThermalVariableConstants.ModulationAmplitude), false)]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // The amplitude is parsed against UnitsGuid; on error, Value is re-announced and
                // the number stays.
                double numericValue = TruncateStringValueToDouble(value, UnitsGuid, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, numericValue);
                }
                else
                {
                    RaisePropertyChanged(nameof(Value));
                }

                RaisePropertyChanged(nameof(AsString));
            }
        }

        [DynamicRangeVariableValidator(nameof(MinValue2), nameof(MaxValue2), nameof(ThermalVariableConstants.ModulationPeriod), false)]
        public override string Value2
        {
            get
            {
                // The period uses UnitsGuid2 with the extra arguments true and 2, unlike the
                // amplitude's display call.
                return UnitsService.ConvertToDisplay(UnitsGuid2, _value2, true, 2);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // Passes 2 instead of a units Guid, so a different overload of
                // TruncateStringValueToDouble handles the period.
                double numericValue = TruncateStringValueToDouble(value, 2, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value2, numericValue);
                }
                else
                {
                    RaisePropertyChanged(nameof(Value2));
                }

                RaisePropertyChanged(nameof(AsString));
            }
        }

        /// <summary>
        /// Two keys are accepted: "ModulationAmplitude" maps to Value and "ModulationPeriod" to
        /// Value2; any other key throws ArgumentException.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                if (index == "ModulationAmplitude")
                    return Value;
                else if (index == "ModulationPeriod")
                    return Value2;

                throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));

            }
            set
            {
                if (index == "ModulationAmplitude")
                {
                    Value = value;
                }
                else if (index == "ModulationPeriod")
                {
                    Value2 = value;
                }
                else
                {
                    throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));
                }
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Both values are narrowed to float and written on every read, so the instrument
                // object always reflects the latest edits.
                _instrumentItemSegment["ModulationAmplitude"] = (float)_value;
                _instrumentItemSegment["ModulationPeriod"] = (float)_value2;

                return _instrumentItemSegment;
            }
            set
            {
                // Both values are read back before the object is stored.
                _value = value["ModulationAmplitude"];
                _value2 = value["ModulationPeriod"];
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            // Rejects a source of another segment type before the base copy.
            CheckParameter.ForAsFailure(o as ModulateTemperatureSegment, nameof(o));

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
