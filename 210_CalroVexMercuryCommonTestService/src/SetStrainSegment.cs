/*
 * Models a single-value step that sets strain. The value is edited as text and kept in step with
 * an instrument segment under the Strain key. As an IStrainControlSegment, its EndStrain is simply
 * that strain value, and its time estimate is zero.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class SetStrainSegment : SegmentType1, IStrainControlSegment
    {
        /// <summary>
        /// The default strain is 1, within 0 to 100.
        /// </summary>
        public SetStrainSegment(IUnitsService unitService, IMercuryInstrument instrumentService) : this(unitService, instrumentService, 1, 0, 100)
        {
        }

        public SetStrainSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue) : base(
            SegmentType.SetStrain, Resources.SetStrain, unitsService, instrumentService,196682u ,false, ThermalVariableConstants.IdFepStrain_Percent,
            value, minValue, maxValue)
        {
        }

        [DynamicRangeVariableValidator("MinValue", "MaxValue")]
        public override string Value
        {
            // Two decimals with a group separator, so 12.5 shows as 12.50; the default
            // double.TryParse in the setter reads that form back.
            get => string.Format("{0:#,0.00}", _value);
            set
            {
                if (double.TryParse(value, out var doubleValue))
                {
                    SetProperty(ref _value, doubleValue, "Value");
                }
                else
                {
                    // Unparsable text keeps the stored strain and re-notifies, so the view
                    // reverts.
                    RaisePropertyChanged("Value");
                }

                RaisePropertyChanged("AsString");
            }
        }

        private IMercurySegment _instrumentItemSegment;

        public override IMercurySegment InstrumentItemSegment
        {
            get
            {
                if (_instrumentItemSegment != null)
                {
                    // Written on each read, so the caller gets the current strain as a float.
                    _instrumentItemSegment["Strain"] = (float)_value;
                }
                return _instrumentItemSegment;
            }
            set
            {
                if (value != null)
                {
                    // Assigned to the field directly, so no Value notification is raised; a null
                    // assignment skips the load.
                    _value = value["Strain"];
                }

                _instrumentItemSegment = value;
            }
        }

        protected override TimeSpan EstimatedTime => TimeSpan.Zero;

        public override string ToString()
        {
            if (_backupString == null)
            {
                // A non-null _backupString replaces the generated text.
                return $"{Name} {Value} {Units}  ";
            }

            return _backupString;
        }

        /// <summary>
        /// The set value itself is the end point, narrowed to float.
        /// </summary>
        public float EndStrain => (float)_value;

        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            // The as-cast is null for other types and is checked before base.CopyFrom.
            CheckParameter.ForAsFailure(o as SetStrainSegment);
            base.CopyFrom(o);
        }
    }
}
