using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Set Humidity Segment
    /// </summary>
    /// <seealso cref="CalroVex.MercuryCommonTestService.IHumidityControlSegment"/>
    public class MercuryHumiditySegment : SegmentType1, IHumidityControlSegment
    {
        /// <summary>
        /// Instance of IMercurySegment implemented by the InstrumentService
        /// </summary>
        private IMercurySegment _instrumentItemSegment;


        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryHumiditySegment"/> class.
        /// </summary>
        /// <param name="unitService">Instance of IUnitsService</param>
        /// <param name="instrumentService">Instance of IInstrumentService.</param>
        public MercuryHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService)
              : this(unitService, instrumentService, 10d, 0d, 98d)
        {
            return;
        }

        public MercuryHumiditySegment(IUnitsService unitsService,
                              IMercuryInstrument instrumentService,
                              double value, double minValue, double maxValue)
            : base(SegmentType.Humidity, Resources.MercuryHumiditySegment, unitsService, instrumentService, 196696u, false, ThermalVariableConstants.Humidity, value, minValue, maxValue)
        {
            return;
        }

        /// <summary>
        /// Value property
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Humidity", false)]
        public override string Value
        {
            get
            {
                // Shown through the units service at 2 decimals, so a stored 10 reads as its
                // converted display form.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 2);
            }

            set
            {
                var error = NumberParseErrorCode.None;
                // Input is truncated to 2 decimals rather than rounded; for example 45.678 is
                // stored as 45.67.
                var convertedValue = TruncateStringValueToDouble(value, 2, out error);
                if (error == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, convertedValue);
                }
                else
                {
                    // On a parse error the stored value is kept and Value is re-raised so the
                    // field reverts.
                    RaisePropertyChanged(propertyName: "Value");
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
                // A null instrument segment is returned as is and the value is not pushed, so
                // reading before assignment is allowed.
                if (_instrumentItemSegment != null)
                {
                    _instrumentItemSegment["Humidity"] = (float)_value;
                }

                return _instrumentItemSegment;
            }
            set
            {
                // Assigning null keeps the current humidity and only clears the reference.
                if (value != null)
                {
                    _value = value["Humidity"];

                }

                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// gets the estimated time of the Humidity Segment
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Tos the string.
        /// </summary>
        public override string ToString()
        {
            if (_backupString == null)
            {
                // The two trailing spaces are part of the display text.
                return $"{Name} {Value} {Units}  ";
            }

            return _backupString;
        }

        /// <summary>
        /// Gets the end humidity.
        /// </summary>
        public float EndHumidity => (float)_value;

        /// <summary>
        /// Overriden CopyFrom of Segment
        /// </summary>
        /// <param name="o">Object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as MercuryHumiditySegment);
            base.CopyFrom(o);
        }
    }
}
