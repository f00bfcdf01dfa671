/*
 * Models a flow ramp segment with a ramp rate and a final flow in mL per minute, edited as text
 * and mirrored into an instrument segment record under FlowRampRate and FinalFlow. Each setter
 * parses with Double.TryParse, stores on success and re-announces the property on failure, and
 * both announce AsString. InstrumentItemSegment refreshes the record from the two doubles whenever
 * it is read and reloads them when a record is assigned. The time estimate is always zero.
 */
using System;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class MercuryRampBalanceFlowSegment : SegmentType2
    {
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Defaults: rate 5 and final flow 10, both limited to 0 to 200.
        /// </summary>
        public MercuryRampBalanceFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : 
            this(unitService, instrumentService, 5, 0, 200, 10, 0, 200)
        {
        }

        public MercuryRampBalanceFlowSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, double value2, double minValue2, double maxValue2) :
            base(SegmentType.RampBalanceFlow, Resources.RampBalanceFlow, unitsService, instrumentService, 196708, false, 
                ThermalVariableConstants.FlowRampRate, value, minValue, maxValue, Resources.to, ThermalVariableConstants.mLPerMinOnly, 
                value2, minValue2, maxValue2)
        {
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue", "MaxValue", "FromLocation", false)]
        public override string Value
        {

            get
            {
                // Two decimals with grouping, e.g. 1500 shows as 1,500.00 under a comma-grouping
                // culture.
                return string.Format("{0:#,0.00}", _value);
            }
            set
            {
                double valueNew;
                if (Double.TryParse(value, out valueNew))
                {
                    SetProperty(ref _value, valueNew, "Value");
                }
                else
                {
                    // The stored rate is unchanged; re-raising Value lets listeners drop the
                    // rejected text.
                    RaisePropertyChanged("Value");
                }
                RaisePropertyChanged("AsString");
            }
        }

        [CalroVex.VelroLio.SupportClasses.Validators.DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ToLocation", false)]
        public override string Value2
        {

            get
            {
                return string.Format("{0:#,0.00}", _value2);
            }
            set
            {
                // Same parse-then-store path as Value, with the out variable declared inline.
                if (Double.TryParse(value, out var valueNew))
                {
                    SetProperty(ref _value2, valueNew, "Value2");
                }
                else
                {
                    RaisePropertyChanged("Value2");
                }
                RaisePropertyChanged("AsString");
            }
        }

        public override IMercurySegment InstrumentItemSegment 
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // The record is updated from the doubles at every read, narrowed to float; a
                    // missing record is returned as null.
                    _instrumentItemSegment["FlowRampRate"] = (float)_value;
                    _instrumentItemSegment["FinalFlow"] = (float)_value2;
                }
                return _instrumentItemSegment;
            } 
            set 
            {
                if (value != null)
                {
                    // Loaded straight into the fields, so no change notifications are raised; null
                    // clears the record and keeps the numbers.
                    _value = value["FlowRampRate"];
                    _value2 = value["FinalFlow"];
                }
                _instrumentItemSegment = value;
            } 
        }

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // No duration is estimated for this segment.
                return TimeSpan.Zero;
            }
        }

        public override string ToString()
        {
            if (_backupString != null)
                return _backupString;
            // A non-null _backupString is returned instead of this text.
            return string.Format("{0} {1} {2} {3} {4} {5}", Name, Value, Units, Separator, Value2, Units2);
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // Receives null when o is not this segment type.
            CheckParameter.ForAsFailure(o as MercuryRampBalanceFlowSegment);
            base.CopyFrom(o);
        }
    }
}
