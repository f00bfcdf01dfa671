using System.Collections.Specialized;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySATestService
{
    public class SaProcedure : Procedure, ISaProcedure
    {
        #region Fields

        // New StaticStabilzation options
        private bool _skipWeightStabilization;

        // Enable segments
        private bool _postTestTemperatureMethod;
        private bool _postTestHumidityMethod;
        private bool _unloadSampleEndOfTest;

        // Advanced options
        private bool _enablePretestDrying;
        private bool _enablePretestDryingStabilization;
        private IValidatableProperty _dryingTemperature;
        private IValidatableProperty _maxStabilizationDwellTime;
        private IValidatableProperty _pretestDryingStabilizationPercent;
        private IValidatableProperty _pretestDryingStabilizationTime;
        private bool _postTestGas4ConcMethod;

        #endregion

        #region Construction and Initialization

        public SaProcedure(IUnitsService unitsService, IMercuryInstrument instrumentService, INotificationService notificationService) : base(unitsService, instrumentService, notificationService)
        {
            // The initial drying and stabilization properties are built here. Clone replaces them
            // before copying.
            DryingTemperature = new ValidatableVariableProperty(5, 85, 60, _temperatureVariable, false, 2);
            MaxStabilizationDwellTime = new ValidatableVariableProperty(0.1, 100000, 60, _timeVariable, true, 2);
            PretestDryingStabilizationPercent = new ValidatableProperty(0, 100, 0, 2);
            PretestDryingStabilizationTime = new ValidatableVariableProperty(0.1, 1000, 10, _timeVariable, true, 1);
        }

        #endregion

        #region -------Public Properties -------

        /// <summary>
        /// The specimen Weight Stablization is skipped
        /// </summary>
        public bool SkipWeightStabilization
        {
            get => _skipWeightStabilization;
            set
            {
                _skipWeightStabilization = value;
                RaisePropertyChanged(nameof(SkipWeightStabilization));
            }
        }

        /// <summary>
        /// After taking the weight option
        /// the temp and humidity in the chamber will change 
        /// So it will be recaptured to show the current temp and humidity values and provide better accuracy
        /// </summary>
        public bool PostTestTemperatureMethod
        {
            get => _postTestTemperatureMethod;
            set
            {
                _postTestTemperatureMethod = value;
                RaisePropertyChanged(nameof(PostTestTemperatureMethod));
            }
        }

        /// <summary>
        /// After taking the weight option
        /// the temp and humidity in the chamber panel  will change 
        /// So it will be recaptured to show the current temp and humidity values and provide better accuracy
        /// </summary>
        public bool PostTestHumidityMethod
        {
            get => _postTestHumidityMethod;
            set
            {
                _postTestHumidityMethod = value;
                RaisePropertyChanged(nameof(PostTestHumidityMethod));
            }
        }

        /// <summary>
        /// To Enable the Unloading of Specimen pan at the end of experiment
        /// </summary>
        public bool UnloadSampleEndOfTest
        {
            get => _unloadSampleEndOfTest;
            set
            {
                _unloadSampleEndOfTest = value;
                RaisePropertyChanged(nameof(UnloadSampleEndOfTest));
            }
        }

        /// <summary>
        /// To Enable the Pretest Drying Option,Enabling this Pretest Drying Temperatue and Maximum
        /// Stabilization Dwell time should be Editable and the values that are already present
        /// should be properly Displayed and used
        /// </summary>
        public bool EnablePretestDrying
        {
            get => _enablePretestDrying;
            set
            {
                _enablePretestDrying = value;
                RaisePropertyChanged(nameof(EnablePretestDrying));
            }
        }

        /// <summary>
        /// Enable the Pretest Stability percent and Pretest Stabilization Time
        /// </summary>
        public bool EnablePretestDryingStabilization
        {
            get => _enablePretestDryingStabilization;
            set
            {
                _enablePretestDryingStabilization = value;
                RaisePropertyChanged(nameof(EnablePretestDryingStabilization));
            }
        }

        /// <summary>
        /// Drying Temperature in the user interface
        /// </summary>
        public IValidatableProperty DryingTemperature
        {
            get => _dryingTemperature;
            set
            {
                // The old instance is unhooked before it is disposed, so it cannot call back into
                // this procedure afterwards. Null is accepted and leaves the property with no
                // handlers attached.
                if (_dryingTemperature != null)
                {
                    _dryingTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _dryingTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _dryingTemperature.Dispose();
                }

                _dryingTemperature = value;

                // Only a non-null value is hooked. Its validation errors then feed
                // ValidateablePropertyErrorChange and its value changes feed
                // AdvancedOptionChanged.
                if (_dryingTemperature != null)
                {
                    _dryingTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _dryingTemperature.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged(nameof(DryingTemperature));
            }
        }

        /// <summary>
        /// MaxStabilizationDwellTime value in the User Interface
        /// </summary>
        public IValidatableProperty MaxStabilizationDwellTime
        {
            get => _maxStabilizationDwellTime;
            set
            {
                if (_maxStabilizationDwellTime != null)
                {
                    _maxStabilizationDwellTime.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _maxStabilizationDwellTime.PropertyChanged -= AdvancedOptionChanged;
                    _maxStabilizationDwellTime.Dispose();
                }

                _maxStabilizationDwellTime = value;

                if (_maxStabilizationDwellTime != null)
                {
                    _maxStabilizationDwellTime.ErrorsChanged += ValidateablePropertyErrorChange;
                    _maxStabilizationDwellTime.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged(nameof(MaxStabilizationDwellTime));
            }
        }

        /// <summary>
        /// PretestDryingStabilizationPercent value in the user interface
        /// </summary>
        public IValidatableProperty PretestDryingStabilizationPercent
        {
            get => _pretestDryingStabilizationPercent;
            set
            {
                if (_pretestDryingStabilizationPercent != null)
                {
                    _pretestDryingStabilizationPercent.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _pretestDryingStabilizationPercent.PropertyChanged -= AdvancedOptionChanged;
                    _pretestDryingStabilizationPercent.Dispose();
                }

                _pretestDryingStabilizationPercent = value;

                if (_pretestDryingStabilizationPercent != null)
                {
                    _pretestDryingStabilizationPercent.ErrorsChanged += ValidateablePropertyErrorChange;
                    _pretestDryingStabilizationPercent.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged(nameof(PretestDryingStabilizationPercent));
            }
        }

        /// <summary>
        /// Pretest Drying Stabilization Time Value in the user interface
        /// </summary>
        public IValidatableProperty PretestDryingStabilizationTime
        {
            get => _pretestDryingStabilizationTime;
            set
            {
                if (_pretestDryingStabilizationTime != null)
                {
                    _pretestDryingStabilizationTime.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _pretestDryingStabilizationTime.PropertyChanged -= AdvancedOptionChanged;
                    _pretestDryingStabilizationTime.Dispose();
                }

                _pretestDryingStabilizationTime = value;

                if (_pretestDryingStabilizationTime != null)
                {
                    _pretestDryingStabilizationTime.ErrorsChanged += ValidateablePropertyErrorChange;
                    _pretestDryingStabilizationTime.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged(nameof(PretestDryingStabilizationTime));
            }
        }

        /// <summary>
        /// After Taking Weight measurements gas Conditioning will be in Previous mode
        /// So for accurate reading, Gas conditioning values and creating gas percentage (this will also create moisture percentage) 
        /// will be same as defined in the experiement parameter.
        /// </summary>
        public bool PostTestGas4ConcMethod
        {
            get => _postTestGas4ConcMethod;
            set
            {
                _postTestGas4ConcMethod = value;
                RaisePropertyChanged(nameof(PostTestGas4ConcMethod));
            }
        }

        #endregion

        #region -------Public/Internal Methods-------
        protected override void SegmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (ISegment removed in args.OldItems)
                {
                    removed.PropertyChanged -= SegmentOnPropertyChanged;
                }
            }

            // Every segment is re-pointed at the current collection on any change, not only the
            // added items. This keeps all segments consistent after a replace, move or reset.
            foreach (ISegment o in Segments)
            {
                o.SegmentCollection = Segments;

                // Removing the handler before adding it keeps segments that were already in the
                // collection from being subscribed twice.
                o.PropertyChanged -= SegmentOnPropertyChanged;
                o.PropertyChanged += SegmentOnPropertyChanged;
            }

            // Refresh and validation are skipped while ValidateEnabled is false. When they do run,
            // the remaining time is refreshed before Validate, and Segments is raised last.
            if (ValidateEnabled)
            {
                ForceRemainingTimeRefresh();
                Validate(false);
                RaisePropertyChanged(nameof(Segments));
            }

        }

        /// <summary>
        /// The pretest parameter needs to reset to default values once the Enable buttons are disabled
        /// </summary>
        public void ResetPretestValues()
        {
            // Turning off drying also clears the stabilization flag. Because the second block
            // tests that same field, its values are then reset too. Reordering the two blocks
            // would leave the stabilization values unreset when only drying is switched off.
            if (!_enablePretestDrying)
            {
                MaxStabilizationDwellTime.DoubleValue = 60;
                DryingTemperature.DoubleValue = 60;
                // The flag is cleared through its setter, so PropertyChanged is raised for
                // EnablePretestDryingStabilization here. Bound views are told that the flag
                // changed.
                EnablePretestDryingStabilization = false;
            }

            if (!_enablePretestDryingStabilization)
            {
                // These reset targets are not the constructor's initial values for every property.
                // The constructor starts the percent at 0, while the reset sets it to 5.
                PretestDryingStabilizationPercent.DoubleValue = 5;
                PretestDryingStabilizationTime.DoubleValue = 10;
            }
        }

        #endregion

        #region -------Overridden Methods-------

        /// <summary>
        /// The constructor creates its own validatable properties. Setting them to null
        /// unsubscribes and disposes those instances before CopyFrom assigns clones of the source's
        /// values.
        /// </summary>
        public override object Clone()
        {
            // create the clone as it would be created under normal circumstances
            SaProcedure returnObject = new SaProcedure(UnitsService, _instrumentService, _notificationService)
            {
                // next remove some items that need to be cloned, but CopyFrom doesn't clone these
                DryingTemperature = null,
                MaxStabilizationDwellTime = null,
                PretestDryingStabilizationPercent = null,
                PretestDryingStabilizationTime = null
            };

            // finally call CopyFrom since that will perform most of the heavy-lifting
            returnObject.CopyFrom(this);

            // and return the newly cloned object
            return returnObject;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // The check runs before the cast's result is used. An object that is not an
            // ISaProcedure fails here rather than throwing a null reference on the first Clone
            // call below. Note that base.CopyFrom has already run by this point.
            CheckParameter.ForAsFailure(o as ISaProcedure);
            var copyFromRef = o as ISaProcedure;

            // Each value is cloned so this procedure never shares a validatable instance with the
            // source. Editing one procedure's drying values therefore cannot change the other's.
            // The setters dispose whatever instance they replace.
            DryingTemperature = (IValidatableProperty)copyFromRef.DryingTemperature.Clone();
            MaxStabilizationDwellTime = (IValidatableProperty)copyFromRef.MaxStabilizationDwellTime.Clone();
            PretestDryingStabilizationPercent = (IValidatableProperty)copyFromRef.PretestDryingStabilizationPercent.Clone();
            PretestDryingStabilizationTime = (IValidatableProperty)copyFromRef.PretestDryingStabilizationTime.Clone();

            SkipWeightStabilization = copyFromRef.SkipWeightStabilization;

            PostTestTemperatureMethod = copyFromRef.PostTestTemperatureMethod;
            PostTestHumidityMethod = copyFromRef.PostTestHumidityMethod;
            UnloadSampleEndOfTest = copyFromRef.UnloadSampleEndOfTest;

            // The enable flags are copied after the values. Their setters only raise
            // PropertyChanged and do not reset the values just cloned.
            EnablePretestDrying = copyFromRef.EnablePretestDrying;
            EnablePretestDryingStabilization = copyFromRef.EnablePretestDryingStabilization;
            PostTestGas4ConcMethod = copyFromRef.PostTestGas4ConcMethod;

        }

        /// <summary>
        /// Setting each validatable property to null goes through its setter, which detaches the
        /// handlers and disposes the instance. This happens after the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            // let the base go first
            base.Dispose();

            // and then do our own cleanup
            DryingTemperature = null;
            MaxStabilizationDwellTime = null;
            PretestDryingStabilizationPercent = null;
            PretestDryingStabilizationTime = null;
        }

        #endregion
    }
}
