/*
 * Models a force-modulation segment that pairs a force amplitude with a modulation frequency
 * chosen from a fixed list. Force text is parsed directly, while frequency text goes through the
 * units service. SelectedForceFrequency feeds Value2 by formatting its float and reusing that
 * conversion path. The InstrumentItemSegment getter pushes both values out under ForceAmplitude
 * and ModulationFrequency. Its setter pulls them back in, routing the frequency through
 * SelectedForceFrequency so the selector, Value2 and their notifications stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class ModulateForceSegment : SegmentType2
    {
        /// <summary>
        /// Defaults are a force of 0.1 within 0 to 1.2 and a frequency of 0.5 within 0 to 2.0, the
        /// largest entry in ForceFrequencies.
        /// </summary>
        public ModulateForceSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService,instrumentService, 0.1, 0.0, 1.2,0.5,0,2.0)
        {
        }

        /// <summary>
        /// Written only by the SelectedForceFrequency setter; setting Value2 directly leaves it
        /// unchanged.
        /// </summary>
        private float _selectedForceFrequency;

        private bool _isIncompatibleValues = true;

        /// <summary>
        /// Ten choices from 0 to 2.0, and the Value2 getter has a fixed text form for each of them.
        /// </summary>
        public List<float> ForceFrequencies { get; } = new List<float>
                                                           {
                                                               0,
                                                               .01f,
                                                               .02f,
                                                               .05f,
                                                               .10f,
                                                               .20f,
                                                               .50f,
                                                               1.0f,
                                                               1.5f,
                                                               2.0f,
                                                           };

        public ModulateForceSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue,
            double value2, double minValue2, double maxValue2) : base(
            SegmentType.ModulateForce, Resources.ModulateForce, unitsService, instrumentService, 196680u,false, CommonComponents.Variables.VariableConstants.Force,
            value, minValue, maxValue, Resources.at, CommonComponents.Variables.VariableConstants.Frequency, value2, minValue2, maxValue2)
        {
        }

        public bool IsIncompatibleValues
        {
            get => _isIncompatibleValues;
            set
            {
                _isIncompatibleValues = value;
                RaisePropertyChanged("IsIncompatibleValues");
            }
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue", "Force", false)]
        public override string Value
        {
            // Uses a group separator and two decimals, so 0.1 shows as 0.10, a form the default
            // double.TryParse in the setter reads back.
            get => string.Format("{0:#,0.00}", _value);
            set
            {
                if (double.TryParse(value, out var doubleValue))
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    // Unparsable text leaves the force unchanged and re-notifies, so the view
                    // shows the stored value again.
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        [DynamicRangeVariableValidator("MinValue2", "MaxValue2", "ModulationFrequency", false)]
        public override string Value2
        {
            get
            {
                var str = "";
                // Rounding to two places absorbs float noise: a frequency stored from 0.1f is
                // about 0.10000000149 as a double, which rounds to 0.1 and displays as 0.10.
                var num = Math.Round(_value2, 2);
                if (num == 0.0)
                {
                    str = "0";
                }
                else if (num == 0.01)
                {
                    str = "0.01";
                }
                else if (num == 0.02)
                {
                    str = "0.02";
                }
                else if (num == 0.05)
                {
                    str = "0.05";
                }
                else if (num == 0.10)
                {
                    str = "0.10";
                }
                else if (num == 0.20)
                {
                    str = "0.20";
                }
                else if (num == 0.50)
                {
                    str = "0.50";
                }
                else if (num == 1.00)
                {
                    str = "1.00";
                }
                else if (num == 1.50)
                {
                    str = "1.50";
                }
                else if (num == 2.00)
                {
                    str = "2.00";
                }
                else
                {
                    // A value that is not in the list, such as 0.3, is shown in full with
                    // invariant formatting rather than with two fixed decimals.
                    str = _value2.ToString(CultureInfo.InvariantCulture);
                }

                return str;
            }
            set
            {
                NumberParseErrorCode errCode = default;
                try
                {
                    // The text is converted by the units service for this segment's UnitsGuid; a
                    // non-None error code or any exception leaves _value2 unchanged and
                    // re-notifies Value2, so the view reverts.
                    var num = UnitsService.ConvertFromDisplay(UnitsGuid, value, out errCode);
                    if (errCode == NumberParseErrorCode.None)
                    {
                        SetProperty(ref _value2, num, "Value2");
                    }
                    else
                    {
                        RaisePropertyChanged("Value2");
                    }
                }
                catch (Exception)
                {
                    RaisePropertyChanged("Value2");
                }

                RaisePropertyChanged("AsString");
            }
        }

        public float SelectedForceFrequency
        {
            get => _selectedForceFrequency;
            set
            {
                _selectedForceFrequency = value;
                // Goes through the Value2 setter, so a chosen frequency gets the same conversion
                // and notifications as typed text; for example, 0.5f becomes the text 0.5 before
                // conversion.
                Value2 = value.ToString();
                RaisePropertyChanged("SelectedForceFrequency");
            }
        }

        private IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Refreshed on each read, so the returned object carries the current edits as
                    // floats.
                    _instrumentItemSegment["ForceAmplitude"] = (float)_value;
                    _instrumentItemSegment["ModulationFrequency"] = (float)_value2;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // The Value notification is raised by hand because the field is assigned
                    // directly, while the frequency goes through SelectedForceFrequency, which
                    // raises its own notifications.
                    _value = value["ForceAmplitude"];
                    RaisePropertyChanged("Value");
                    SelectedForceFrequency = value["ModulationFrequency"];
                }

                // A null assignment skips the loads and only clears the stored object.
                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override string ToString()
        {
            if (_backupString == null)
            {
                // Separator sits between the force and frequency parts; a non-null _backupString
                // replaces the whole text.
                return $"{Name} {Value} {Units} {Separator} {Value2} {Units2}";
            }

            return _backupString;
        }

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast yields null for other types, and ForAsFailure receives that result
            // before base.CopyFrom.
            CheckParameter.ForAsFailure(o as ModulateForceSegment);
            base.CopyFrom(o);
        }
    }
}
