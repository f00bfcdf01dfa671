/*
 * Adds TGA-specific settings to the shared Procedure base: a cooling target temperature, a cooling
 * time, an end-of-test delay, and air-cool and weight-stabilization flags. The constructor builds
 * the three validatable settings. Each one is replaced through a private setter that unhooks and
 * disposes the old instance, hooks the new one's error and change events, and raises a change
 * notification. MaxValue passes its limit on to the cooling temperature setting. Clone creates a
 * fresh instance with those settings cleared and then runs CopyFrom, and Dispose clears them
 * through the same setters.
 */
namespace CalroVex.MercuryTGATestService
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using MercuryCommonTestService;
    using MercuryCommonTestService.Enums;
    using MercuryCommonTestService.Model;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryCommonUnitsService;
    using CalroVex.VelroLio.SupportClasses.Validators;
    using Thermal.Mercury.InstrumentSupport;
    using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

    public class TgaProcedure : Procedure, ITgaProcedure
    {
        private bool _skipWeightStabilization;
        private IValidatableProperty _coolUntilTemperature;
        private IValidatableProperty _coolForTime;
        private IValidatableProperty _endOfTestDelay;
        /// <summary>
        /// Air cooling starts enabled, while weight-stabilization skipping starts disabled.
        /// </summary>
        private bool _airCoolEnable = true;
        private double _minValue;
        private double _maxValue;

        public TgaProcedure(IUnitsService unitsService, IMercuryInstrument instrumentService, INotificationService notificationService) :
            base(unitsService, instrumentService, notificationService)
        {
            // CoolUntilTemperature is still null here, so the MaxValue setter stores 500 without
            // passing it on, and the next line hands that same value to the new setting directly.
            MaxValue = 500;

            CoolUntilTemperature = new ValidatableVariableProperty(15, MaxValue, 30, _temperatureVariable, false, 2);
            CoolForTime = new ValidatableVariableProperty(0, 60, 5, _timeVariable, true, 1);
            EndOfTestDelay = new ValidatableProperty(0, 200, 0, 2);
        }

        public bool SkipWeightStabilization
        {
            get => _skipWeightStabilization;
            set => RaisePropertyChanged(value, ref _skipWeightStabilization, () => SkipWeightStabilization);
        }

        public bool AirCoolEnable
        {
            get => _airCoolEnable;
            set => RaisePropertyChanged(value, ref _airCoolEnable, () => AirCoolEnable);
        }

        public IValidatableProperty CoolUntilTemperature
        {
            get => _coolUntilTemperature;
            private set
            {
                // The old instance is unsubscribed before it is disposed, so its later events
                // cannot reach this procedure. The null checks let Clone and Dispose pass null to
                // clear the slot.
                if (_coolUntilTemperature != null)
                {
                    _coolUntilTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _coolUntilTemperature.PropertyChanged -= AdvancedOptionChanged;

                    _coolUntilTemperature.Dispose();
                }
                _coolUntilTemperature = value;

                if (_coolUntilTemperature != null)
                {
                    _coolUntilTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _coolUntilTemperature.PropertyChanged += AdvancedOptionChanged;
                }

                // A notification is raised even when the new value is null, so bindings see the
                // slot cleared.
                RaisePropertyChanged(nameof(CoolUntilTemperature));
            }
        }

        public IValidatableProperty CoolForTime
        {
            get => _coolForTime;
            private set
            {
                if (_coolForTime != null)
                {
                    _coolForTime.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _coolForTime.PropertyChanged -= AdvancedOptionChanged;
                    _coolForTime.Dispose();
                }
                _coolForTime = value;

                if (_coolForTime != null)
                {
                    _coolForTime.ErrorsChanged += ValidateablePropertyErrorChange;
                    _coolForTime.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged(nameof(CoolForTime));
            }
        }

        public IValidatableProperty EndOfTestDelay
        {
            get => _endOfTestDelay;
            private set
            {
                if (_endOfTestDelay != null)
                {
                    _endOfTestDelay.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _endOfTestDelay.PropertyChanged -= AdvancedOptionChanged;
                    _endOfTestDelay.Dispose();
                }
                _endOfTestDelay = value;

                if (_endOfTestDelay != null)
                {
                    _endOfTestDelay.ErrorsChanged += ValidateablePropertyErrorChange;
                    _endOfTestDelay.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged(nameof(EndOfTestDelay));
            }
        }

        /// <summary>
        /// This is false when Segments is null or when no segment has the Curie type.
        /// </summary>
        public bool HasCurie => Segments != null && Segments.Any(x => x.Type == SegmentType.Curie);

        public override double MinValue
        {
            get => _minValue;
            set => _minValue = value;
        }

        public override double MaxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                // The guard covers the constructor call, which happens before the setting exists.
                // After that, each new MaxValue also becomes the cooling temperature's upper
                // limit, so the two stay in step.
                if (CoolUntilTemperature != null)
                {
                    CoolUntilTemperature.MaxValue = _maxValue;
                }
            }
        }

        protected override void SegmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            base.SegmentsOnCollectionChanged(sender, args);
            // HasCurie is computed and has no setter, so its notification has to be raised by hand
            // whenever the segment collection changes.
            RaisePropertyChanged(nameof(HasCurie));
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            var tgaProcedure = o as ITgaProcedure;
            CheckParameter.ForAsFailure(tgaProcedure);

            // Each setting is given the result of the source's Clone rather than the source
            // instance itself. The setter disposes and unhooks whatever this procedure held
            // before.
            CoolUntilTemperature = (IValidatableProperty)tgaProcedure.CoolUntilTemperature.Clone();
            EndOfTestDelay = (IValidatableProperty)tgaProcedure.EndOfTestDelay.Clone();
            CoolForTime = (IValidatableProperty)tgaProcedure.CoolForTime.Clone();
            AirCoolEnable = tgaProcedure.AirCoolEnable;
            SkipWeightStabilization = tgaProcedure.SkipWeightStabilization;
        }        

        public override object Clone()
        {
            // The initializer clears the three settings the constructor created, disposing them
            // first. CopyFrom then fills each slot with clones of this instance's settings.
            var procedure = new TgaProcedure(UnitsService, _instrumentService, _notificationService)
            {
                CoolUntilTemperature = null,
                CoolForTime = null,
                EndOfTestDelay = null
            };
            procedure.CopyFrom(this);

            return procedure;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Going through the setters instead of the fields unsubscribes this procedure's
            // handlers and disposes each setting before the slot is set to null.
            CoolForTime = null;
            CoolUntilTemperature = null;
            EndOfTestDelay = null;
        }
    }
}
