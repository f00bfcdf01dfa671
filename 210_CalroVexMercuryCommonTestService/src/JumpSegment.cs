/*
 * Models a step that jumps to an absolute temperature held in _value, limited by the instrument's
 * min and max temperature. The value is exposed as display text, under the "JumpTemperature"
 * indexer key and on the instrument-side segment. The end temperature is that value alone, not an
 * offset from earlier steps. ExclusionValue depends on the instrument type and is handed by name
 * to the range validator along with MinValue and MaxValue. UpdateLimits lets callers replace the
 * temperature limits later.
 */
using System;
using CalroVex.Common.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class JumpSegment : SegmentType1, ITemperatureControlSegment, IGasAffectedSegment
    {
        #region FIELDS
        private IMercurySegment _instrumentItemSegment;
        #endregion

        /// <summary>
        /// Default target of 50 with adjustable limits, which are read from the instrument once, at
        /// construction.
        /// </summary>
        public JumpSegment(IUnitsService unitsService, IMercuryInstrument instrumentService) 
            : base(CalroVex.MercuryCommonTestService.Enums.SegmentType.JumpSegment,
                   Resources.Jump,
                   unitsService,
                   instrumentService,
                   196616u,
                   true,
                   TemperatureVariable,
                   50,
                   instrumentService.Limits.MinTemperature,
                   instrumentService.Limits.MaxTemperature)
        {
        }

        #region EVENTS
        #endregion

        #region PROPERTIES

        #region Base Overrides
        /// <summary>
        /// The validator is given MinValue, MaxValue and ExclusionValue by property name, so it
        /// sees their current values.
        /// </summary>
        [DynamicRangeVariableValidator(nameof(MinValue), nameof(MaxValue), nameof(ExclusionValue), "Temperature")]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false);
            }
            set
            {
                NumberParseErrorCode errorCode;
                // A failed parse leaves _value alone and re-announces Value so the display
                // reverts. AsString is announced either way.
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

        public double ExclusionValue
        {
            get
            {
                // EnergySearch and EnergyTMA instruments give 5.0; every other instrument type
                // gives 0.0.
                switch (InstrumentService.GetInstrumentType)
                {
                    case MercuryInstrumentTypes.EnergySearch:
                    case MercuryInstrumentTypes.EnergyTMA:
                        return 5.0;
                    default:
                        return 0.0;
                }
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Writes the target as a float into the instrument object before handing it out;
                // an instrument segment must have been set first.
                _instrumentItemSegment["JumpTemperature"] = (float)_value;

                return _instrumentItemSegment;
            }
            set
            {
                _value = value["JumpTemperature"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Only "JumpTemperature" is accepted; other keys throw ArgumentException on read and on
        /// write.
        /// </summary>
        public override string this[string index]
        {
            get
            {
                if (index == "JumpTemperature")
                    return Value;

                throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));

            }
            set
            {
                if (index == "JumpTemperature")
                {
                    Value = value;
                }
                else
                {
                    throw (new ArgumentException(string.Format("Segment unknown parm:{0}", index)));
                }
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        public float EndTemperature
        {
            get
            {
                // Narrowed to float and returned directly.
                return (float)_value;
            }
        }
        #endregion

        #region PROTECTED METHODS

        #region Base Overrides
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));

            CheckParameter.ForAsFailure(o as JumpSegment, nameof(o));

            base.CopyFrom(o);
        }
        #endregion

        #region Methods - event handler

        #endregion

        #endregion

        #region PUBLIC METHODS

        #region Interface methods
        /// <summary>
        /// Only the temperature pair is applied to MaxValue and MinValue; the pressure and flow
        /// arguments do not affect this step.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue = tempMax;
            MinValue = tempMin;
        }
        #endregion

        #endregion
    }
}
