/*
 * Models a program step that raises the channel B share of a blend by a percentage, using one
 * stored number, _value, that the UI edits as text and the instrument receives as a float. Value
 * converts between _value and display text. The string indexer maps the instrument parameter name
 * "IncrementPercent" onto Value, and InstrumentItemSegment copies _value into and out of the
 * instrument-side segment. The channel B gas type can change only while the step is pending, and
 * EndPercent adds _value to the blend percent set by earlier steps.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class BlendedIncrementSegment : SegmentType1, IShowGasTypeB, IBlendControlSegment
    {
        /// <summary>
        /// Uses an increment of 5 within 0 to 100. Unlike the percentIncrease overload, it does not
        /// read the gas type from the blending device.
        /// </summary>
        public BlendedIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService) 
            : this(unitService, instrumentService, 5, 0, 100)
        {
        }

        /// <summary>
        /// When a blending device is present, its channel B gas type is copied in. The copy goes
        /// through the GasTypeForChannelB setter, so it only takes effect if Status is Pending at
        /// that point.
        /// </summary>
        public BlendedIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double percentIncrease)
            : this(unitService, instrumentService, percentIncrease, 0, 100)
        {
            if (instrumentService.BlendingGdm != null)
            {
                GasTypeForChannelB = instrumentService.BlendingGdm.GasBType;
            }
        }

        private string _unavailableText = Resources.BlendingNotConnected;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public BlendedIncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.BlendedGasIncrement, Resources.BlendedGasIncrement, unitsService, instrumentService, 50528291u, true, VariableConstants.Integer1To100, value, minValue, maxValue)
        { }

        public override string UnavailableText
        {
            get { return _unavailableText; }
            set
            {
                _unavailableText = value;
                RaisePropertyChanged("UnavailableText");
            }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get { return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 3); }
            // Text that fails to parse leaves _value unchanged but still raises a Value change, so
            // bound views read back the old number. AsString is raised in both cases.
            set
            {
                NumberParseErrorCode numberParseError;
                var newValue = TruncateStringValueToDouble(value, 2, out numberParseError);
                if (numberParseError == NumberParseErrorCode.None)
                {
                    SetProperty<double>(ref _value, newValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override string this[string index]
        {
            get
            {
                if (index == "IncrementPercent")
                {
                    return Value;
                }
                // Any name other than "IncrementPercent" throws ArgumentException, for reads and
                // writes alike.
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "IncrementPercent")
                {
                    Value = value;
                    return;
                }
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            // Writes the current _value into the held segment before returning it, so a segment
            // must have been assigned through the setter first.
            get
            {
                _instrumentItemSegment["IncrementPercent"] = (float)_value;
                return _instrumentItemSegment;
            }
            set
            {
                _value = value["IncrementPercent"];
                _instrumentItemSegment = value;
            }
        }

        private IMercurySegment _instrumentItemSegment;

        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            // A non-null _backupString replaces the generated text of localized words, the display
            // value and a percent sign.
            if (_backupString == null)
            {
                return string.Format("{0} {1} {2} {3}", Resources.Increment, Resources.ChannelB, Value, "%");
            }
            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            // Rejects null and any object that is not a BlendedIncrementSegment before the base
            // copy runs.
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as BlendedIncrementSegment, null);

            base.CopyFrom(o);
        }

        private MercurySourceTwoGasType _gasTypeForChannelB;

        public MercurySourceTwoGasType GasTypeForChannelB
        {
            get { return _gasTypeForChannelB; }
            set
            {
                if (Status == SegmentStatus.Pending)
                {
                    _gasTypeForChannelB = value;
                    RaisePropertyChanged("GasTypeForChannelB");
                }
            }
        }

        /// <summary>
        /// For example, a previous blend percent of 20 plus an increment of 5 gives 25.
        /// </summary>
        public float EndPercent { get { return (float)(GetPreviousSetBlendPercent() + _value); } }
    }
}
