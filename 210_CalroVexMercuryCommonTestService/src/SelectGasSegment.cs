/*
 * Models a gas-selection step that stores 1, 2 or 3 for gas 1, gas 2 or the auxiliary gas,
 * defaulting to 1 within a 1 to 3 range. The editor works with the localized gas names. The getter
 * maps the stored number to a resource string, and the setter maps a matching string back to a
 * digit before converting it through the units service. The number is exchanged with the relayed
 * instrument segment under "GasSelect", written as a float on read and taken back on assignment,
 * so assignment must come first. The constructor also records whether an auxiliary gas is present,
 * and the step adds nothing to the time estimate.
 */
using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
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
    /// SelectGasSegment parameters
    /// </summary>
    public class SelectGasSegment : SegmentType1
    {
        #region Private Fields

        /// <summary>
        /// has auxiliary
        /// </summary>
        private bool _hasAuxiliary;

        /// <summary>
        /// Instrument item segment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;


        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectGasSegment(IUnitsService unitsService,  IMercuryInstrument instrumentService, bool hasAuxiliary)
            : base(SegmentType.SelectGas, Resources.SelectGas, unitsService, instrumentService,
                   (uint)MvpCommand.SetGas, false, 
                   ThermalVariableConstants.PanNumber, 1, 1, 3)
        {
            HasAuxiliary = hasAuxiliary;
        }

        #endregion Constructors

        /// <summary>
        /// Gets or sets a value indicating whether has auxiliary.
        /// </summary>
        public bool HasAuxiliary
        {
            get
            {
                return _hasAuxiliary;
            }

            set
            {
                _hasAuxiliary = value;
            }
        }

      
        /// <summary>
        /// Value in display format
        /// includes units if supported
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", "GasSelect")]
        public override string Value
        {
            get
            {
                double index = (_value);
                // The number is compared as invariant text, so 2.0 matches "2", while 2.5 or 0
                // fall to the default and show gas 1.
                switch (index.ToString(CultureInfo.InvariantCulture))
                {
                    case "1":
                        return Resources.Gas1;
                    case "2":
                        return Resources.Gas2;
                    case "3":
                        return Resources.AuxiliaryGas;
                    default:
                         return Resources.Gas1;
                }

                
            }
            set
            {
            string uiValue = "";

            // Each name is tested in turn, and a later match overwrites an earlier one; text
            // matching no name reaches the conversion with uiValue still empty.
            if (value == CalroVex.ThermalResources.Properties.Resources.Gas1)
            {
                uiValue = "1";
            }
			if (value == CalroVex.ThermalResources.Properties.Resources.Gas2)
			{
				uiValue = "2";
			}
			if (value == CalroVex.ThermalResources.Properties.Resources.AuxiliaryGas)
			{
				uiValue = "3";
			}
            
            try
            {
                NumberParseErrorCode result;

                // The digit is converted with the pan-number units before it is stored.
                var thermalValue = UnitsService.ConvertFromDisplay(UnitsGuid, uiValue, out result);

                if (result == NumberParseErrorCode.None)
                {
                    SetProperty(ref _value, thermalValue, "Value");
                }
                else
                {
                    // A failed conversion keeps the old selection and raises Value so views show
                    // it again.
                    RaisePropertyChanged("Value");
                }
            }
            catch (Exception)
            {

            }

            // AsString is raised even after a discarded conversion exception.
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
                // GasSelect is the only key. Indexer writes pass the text to the Value setter, so
                // they must use the resource names rather than digits.
                if (index == "GasSelect")
                {
                    return Value;
                }
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
            set
            {
                if (index == "GasSelect")
                {
                    Value = value;
                    return;
                }
                throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
            }
        }

        /// <summary>
        /// Relayed instrument segment type
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                // Each read writes the current selection into the relayed segment as a float.
                // Reading before the setter has run throws NullReferenceException on the null
                // field.
                _instrumentItemSegment["GasSelect"] = (float)_value;

                return _instrumentItemSegment;
            }
            set
            {
                // The selection is taken straight from the relayed segment, skipping the name
                // mapping and notifications of the Value setter.
                this._value = value["GasSelect"];
                this._instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Estimated time for this segment
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
 	            return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Perform a deep copy -- overridden in derived classes
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var s = o as SelectGasSegment;
            CheckParameter.ForAsFailure(s);
            // Only base.CopyFrom does any copying; this override adds nothing but the type check.
            base.CopyFrom(o);
        }
    }
}
