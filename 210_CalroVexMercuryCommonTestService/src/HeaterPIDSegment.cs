using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Class to manage segment of type HeaterPID
    /// </summary>
    public class HeaterPIDSegment : SegmentType3
    {
        /// <summary>
        /// Instrument item segment
        /// </summary>
        private IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        public HeaterPIDSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
             : this(unitService, instrumentService,
                    60, 0, 100000, Resources.ITerm,
                    135, 0, 100000, Resources.DTerm,
                    2, 0, 100000)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitsService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <param name="value">First variable value</param>
        /// <param name="minValue">First variable minimum value</param>
        /// <param name="maxValue">First variable maximum value</param>
        /// <param name="separator">First variable separator</param>
        /// <param name="value2">Second variable value</param>
        /// <param name="minValue2">Second variable minimum value</param>
        /// <param name="maxValue2">Second variable maximum value</param>
        /// <param name="separator2">Second variable separator</param>
        /// <param name="value3">Third variable value</param>
        /// <param name="minValue3">Third variable minimum value</param>
        /// <param name="maxValue3">Third variable maximum value</param>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        public HeaterPIDSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                               double value, double minValue, double maxValue, string separator,
                               double value2, double minValue2, double maxValue2, string separator2,
                               double value3, double minValue3, double maxValue3)
             : base(SegmentType.HeaterPid, Resources.HeaterPid, unitsService, instrumentService,
                    196621, false,
                    Guid.Empty, value, minValue, maxValue, separator,
                    Guid.Empty, value2, minValue2, maxValue2,
                    Guid.Empty, value3, minValue3, maxValue3, separator2)
        {
            if (InstrumentService.GetInstrumentType == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.TGA) // TGA
            {
                Type = SegmentType.InternalPidFlow;
            }
        } // ctor

        /// <summary>
        /// Gets/sets the value
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            get => $"{_value:#,0.00}";
            set
            {
                // This parses with the current culture, so the separator formatted by the getter
                // must match the user's culture for it to read back.
                if (double.TryParse(value, out double ret))
                {
                    SetProperty(ref _value, ret);
                }
                else
                {
                    // When parsing fails, the change notification makes the view show the stored
                    // value again.
                    RaisePropertyChanged();
                }

                RaisePropertyChanged("AsString");
            } // set value
        } // Value

        /// <summary>
        /// Gets/sets the value2
        /// </summary>
        [DynamicRangeVariableValidator("MinValue2", "MaxValue2")]
        public override string Value2
        {
            get => $"{_value2:#,0.00}";
            set
            {
                if (double.TryParse(value, out double ret))
                {
                    SetProperty(ref _value2, ret);
                }
                else
                {
                    RaisePropertyChanged();
                }

                RaisePropertyChanged("AsString");
            } // set value2
        }  // Value2

        /// <summary>
        /// Gets/sets the value3
        /// </summary>
        [DynamicRangeVariableValidator("MinValue3", "MaxValue3")]
        public override string Value3
        {
            get => $"{_value3:#,0.00}";
            set
            {
                if (double.TryParse(value, out double ret))
                {
                    SetProperty(ref _value3, ret);
                }
                else
                {
                    RaisePropertyChanged();
                }

                RaisePropertyChanged("AsString");
            }
        } // Value3

        /// <summary>
        /// Returns the serialized string of the current segment
        /// </summary>
        /// <returns>Serialized string</returns>
        public override string ToString()
        {
            // A backup string, when present, takes the place of the built text.
            if (_backupString == null)
            {
                // The P label is written here because there is no separator before the first
                // value. The other labels come from Separator and Separator2.
                return $"{Name} {Resources.PTerm} {Value} {Separator} {Value2} {Separator2} {Value3}";
            }
            else
            {
                return _backupString;
            }
        } // ToString

        /// <summary>
        /// Indexer property
        /// </summary>
        /// <param name="index">Property index</param>
        /// <returns>Property value</returns>
        /// <exception cref="ArgumentException">If property is not valid</exception>
        public override string this[string index]
        {
            get
            {
                switch (index)
                {
                    // These keys are the instrument field names and must match the ones in
                    // InstrumentItemSegment.
                    case "FixedP":
                        return Value;

                    case "FixedI":
                        return Value2;

                    case "FixedD":
                        return Value3;

                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }

            set
            {
                switch (index)
                {
                    case "FixedP":
                        Value = value;
                        break;

                    case "FixedI":
                        Value2 = value;
                        break;

                    case "FixedD":
                        Value3 = value;
                        break;

                    default:
                        throw new ArgumentException($"Segment unknown parm:{index}");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the instrument item segment
        /// </summary>
        public override IMercurySegment InstrumentItemSegment
        {
            // The terms are written into the instrument item as float on every read, so the item
            // always reflects the latest edits.
            get
            {
                ((IInstrumentItem)_instrumentItemSegment)["FixedP"] = (float)_value;
                ((IInstrumentItem)_instrumentItemSegment)["FixedI"] = (float)_value2;
                ((IInstrumentItem)_instrumentItemSegment)["FixedD"] = (float)_value3;
                return _instrumentItemSegment;
            }

            set
            {
                // Reading from the item overwrites the fields without raising change events.
                _value = ((IInstrumentItem)value)["FixedP"];
                _value2 = ((IInstrumentItem)value)["FixedI"];
                _value3 = ((IInstrumentItem)value)["FixedD"];
                _instrumentItemSegment = value;
            }
        }

        /// <summary>
        /// Gets the estimated time
        /// </summary>
        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        /// <summary>
        /// Implement the ICloneable interface
        /// </summary>
        /// <param name="o">Object to copy from</param>
        /// <exception cref="ArgumentNullException">o == null</exception>
        /// <exception cref="ArgumentException">Object type != SegmentType</exception>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The copy source must be a HeaterPIDSegment.
            CheckParameter.ForAsFailure(o as HeaterPIDSegment);
            base.CopyFrom(o);
        } // CopyFrom
    } // HeaterPIDSegment
} // CalroVex.MercuryCommonTestService.Model
