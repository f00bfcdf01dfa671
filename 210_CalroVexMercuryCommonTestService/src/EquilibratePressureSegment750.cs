/*
 * Models an equilibrate-to-pressure step with a single pressure setting. The pressure is held in
 * _value, scaled up by 100000 from the instrument segment's "Pressure" entry, so the default of
 * 200000 and the ranges built from the instrument limits use that same scale. The
 * InstrumentItemSegment setter reads the instrument value, scales it up and keeps the object. The
 * getter writes _value back, scaled down, into that same object before returning it. Value
 * converts through the units service for display and parses edits back, and UpdateLimits applies
 * only the pressure bounds.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class EquilibratePressureSegment750 : SegmentType1, IGasAffectedSegment
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// The default pressure is 200000 on the segment scale, which the InstrumentItemSegment
        /// getter sends to the instrument as 2.
        /// </summary>
        public EquilibratePressureSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService)
            : base(SegmentType.Equilibrate750, Resources.Equilibrate, unitsService, instrumentService, 0x0003004F, true, ThermalVariableConstants.Pressure, 200000, instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        /// <summary>
        /// The range passed here is the instrument's pressure limits scaled by the same factor of
        /// 100000.
        /// </summary>
        public EquilibratePressureSegment750(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, instrumentService.Limits.MinPressure * 100000, instrumentService.Limits.MaxPressure * 100000)
        {
        }

        public EquilibratePressureSegment750(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            :
            base(SegmentType.Equilibrate750, Resources.Equilibrate, unitsService, instrumentService, 0x0003004F,
            true,
            ThermalVariableConstants.Pressure,
            value, minValue, maxValue)
        {
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Pressure", false)]
        public override string Value
        {
            get
            {
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false, 5);
            }
            set
            {
                NumberParseErrorCode code;
                // If parsing fails, _value stays unchanged, but Value is still raised so a bound
                // view reads the stored value again.
                double doubleValue = TruncateStringValueToDouble(value, UnitsGuid, out code);
                if (code == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Works on the object kept by the setter, so the setter has to run before this
                // getter. For example, a _value of 150000 is written as 1.5f.
                _instrumentItemSegment["Pressure"] = (float)_value * 1e-05f;
                return _instrumentItemSegment;
            }
            set
            {
                // Scales the instrument value up by 10^5, so 2.5 becomes 250000 here.
                _value = (value["Pressure"]) * ((float)Math.Pow(10, 5));
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime
        {
            get { return new TimeSpan(); }
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            CheckParameter.ForAsFailure(o as EquilibratePressureSegment750);
            base.CopyFrom(o);
        }
        /// <summary>
        /// Accepts the full set of limits shared with other gas-affected segments, but only the
        /// pressure pair changes this segment's range.
        /// </summary>
        public void UpdateLimits(double tempMax, double tempMin, double pressureMax, double pressureMin, double flowMax, double flowMin)
        {
            MaxValue = pressureMax;
            MinValue = pressureMin;
        }
    }
}
