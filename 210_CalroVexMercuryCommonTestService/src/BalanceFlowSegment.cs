/*
 * Holds a single flow rate in mL/min for a step sent with a numeric command code, by default 10
 * within a 0 to 500 range. Edited text is parsed with a two-digit argument and shown with two
 * decimals, while the validator attribute names MinValue and MaxValue as the range. The rate moves
 * to and from the relayed instrument segment under the "FlowRate" key. It is written as a float
 * when InstrumentItemSegment is read and read back when that property is assigned, so assignment
 * must come first. The step adds nothing to the time estimate.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// BalanceFlowSegment parameters
    /// </summary>
    public class BalanceFlowSegment : SegmentType1
    {
		
        #region Private Fields

        /// <summary>
        /// Instrument item segment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;
 
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public BalanceFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this( unitService, instrumentService, 10, 0, 500)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BalanceFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value)
            : this(unitService, instrumentService, value, 0, 500)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public BalanceFlowSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.BalanceFlow, Resources.BalanceFlow, unitsService, instrumentService,
                   50528275u, false, 
                   ThermalVariableConstants.mLPerMinOnly, value, minValue, maxValue)
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Value in display format
        /// includes units if supported
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "mLPerMinOnly")]
        public override string Value
        {
            get
            {
                // Shown rounded to 2 decimals with the trailing-zeroes flag set, unlike the purge flow,
                // which passes false.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, true, 2);
            }
            set
            {
				NumberParseErrorCode result;
                // The base helper parses the text with a two-digit argument and reports success
                // through result; unlike MassFlowSegment, no units GUID is passed.
                double newvalue = TruncateStringValueToDouble(value,2, out result);
                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, newvalue, "Value");
                }
                else
                {
                    // A failed parse keeps the old rate and raises Value so bound views show it
                    // again.
                    RaisePropertyChanged("Value");
                }

                // AsString follows every edit, whether or not the parse succeeded.
                RaisePropertyChanged("AsString");
            }
        }


        /// <summary>
        /// Indexer for IInstrumentItem
        /// </summary>
        public override string this[string index]
        {
            get
            {
                // FlowRate is the only key; any other name throws ArgumentException for both reads
                // and writes.
                if (index == "FlowRate")
                {
                    return Value;
                }
                throw new System.ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "FlowRate")
                {
                    // Routing through Value gives indexer writes the same parsing and
                    // notifications as an edit from the view.
                    Value = value;
                    return;
                }
                throw new System.ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// Relayed instrument segment type
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // The current rate is pushed into the relayed segment on every read, narrowed to
                // float. If the setter has not run yet, the field is null and this line throws
                // NullReferenceException.
                _instrumentItemSegment["FlowRate"] = (float)this._value;

                return _instrumentItemSegment;
            }
            set
            {
                // Reading the rate straight into the field skips the Value setter, so no parsing
                // or change notification happens here.
                this._value = value["FlowRate"];
                this._instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Estimated time for this segment
        /// </summary>
        protected override System.TimeSpan EstimatedTime
        {
            get
            {
                return System.TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Perform a deep copy -- overridden in derived classes
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            CalroVex.CommonComponents.General.CheckParameter.ForNull(o);
            var s = o as BalanceFlowSegment;
            CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(s);
            // Only base.CopyFrom does any copying; this override adds nothing but the type check
            // on the source.
            base.CopyFrom(o);
        }

        #endregion Properties
    }
}
