/*
 * Holds a single flow rate in mL/min for a step sent with the SetFCPurgeFlow command, by default
 * 40 within a 0 to 500 range. Edited text is parsed with two digits and the segment's units GUID,
 * then shown with two decimals, and the validator attribute names MinValue and MaxValue as the
 * range. The rate is exchanged with the relayed instrument segment under the "FlowRate" key. It is
 * written as a float when InstrumentItemSegment is read and taken back when that property is
 * assigned, so assignment must come first. The step adds nothing to the time estimate.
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
    public class MassFlowSegment : SegmentType1
    {
        /// <summary>
        /// _relayedInstrumentSegment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public MassFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this ( unitService, instrumentService, 40, 0, 500)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MassFlowSegment(IUnitsService unitService, IMercuryInstrument instrumentService, double value )
            : this(unitService, instrumentService, value, 0, 500)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitsService" type="CalroVex.MercuryCommonUnitsService.IUnitsService">
        ///    <para>
        ///       units service
        ///    </para>
        /// </param>
        /// <param name="instrumentService" type="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument">
        ///    <para>
        ///       instrument service
        ///    </para>
        /// </param>
        public MassFlowSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue)
            : base(SegmentType.MassFlow, Resources.MassFlow, unitsService, instrumentService,
                   (uint)MvpCommand.SetFCPurgeFlow, false, 
                   ThermalVariableConstants.mLPerMinOnly, 
                   value, minValue, maxValue)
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
                // Shown rounded to 2 decimals with the trailing-zeroes flag clear.
                return UnitsService.ConvertToDisplay(UnitsGuid, _value, false, 2);
            }
            set
            {
				NumberParseErrorCode result;
                // Unlike BalanceFlowSegment, the units GUID is handed to the parse helper along
                // with the two-digit argument.
                double newvalue = TruncateStringValueToDouble(value,2, out result, this.UnitsGuid);
                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, newvalue, "Value");
                }
                else
                {
                    // On a failed parse the old rate stays, and Value is raised so bound views
                    // re-read it.
                    RaisePropertyChanged("Value");
                }

                // AsString is raised after every edit, successful or not.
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
                // FlowRate is the only key accepted for reading or writing; any other name throws
                // ArgumentException.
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
                // Each read refreshes the relayed segment with the current rate as a float.
                // Reading before the setter has run indexes a null field and throws
                // NullReferenceException.
                _instrumentItemSegment["FlowRate"] = (float)this._value;

                return _instrumentItemSegment;
            }
            set
            {
                // The rate goes straight into the field, bypassing the Value setter, so nothing is
                // parsed and no change is raised.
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
            var s = o as MassFlowSegment;
            CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(s);
            // Only base.CopyFrom copies anything; the cast exists only for the type check.
            base.CopyFrom(o);
        }

        #endregion Properties
    }
}
