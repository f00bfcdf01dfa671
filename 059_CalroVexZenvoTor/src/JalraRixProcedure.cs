using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.ZenvoTor

{
     /// <summary>
     /// Extends Procedure with the prep list, the initial-condition properties and the per-gas-line
     /// pressure checks. Every initial-condition property is created in the constructor and
     /// replaced only through its setter, so event wiring and disposal stay in one place.
     /// </summary>
     public class JalraRixProcedure : Procedure, IJalraRixProcedure
    {
        /// <summary>
        /// Variable id passed to InitialPressure so the property knows which quantity it holds;
        /// assigned once in the constructor from ThermalVariableConstants.Pressure.
        /// </summary>
        private readonly Guid _pressureVariable;
        /// <summary>
        /// Variable id given to InitialGasFlow and the three per-line flow properties; assigned
        /// once in the constructor from VariableConstants.Flow1.
        /// </summary>
        private readonly Guid _flowrateVariable;

        #region Private properties

        /// <summary>
        /// Backing value for SkipWeightStabilization, copied across by CopyFrom.
        /// </summary>
        private bool _skipWeightStabilization;

        /// <summary>
        /// Chooses the target list for clear, delete, move and single-index delete, and makes
        /// Validate also check PrepSegments when true.
        /// </summary>
        private bool _buoyancySegmentsAreSelected;

        /// <summary>
        /// This and the following initial-condition fields should only be written through their
        /// properties. The setters move the ErrorsChanged and PropertyChanged handlers and dispose
        /// the object being replaced.
        /// </summary>
        private IValidatableProperty _initialPressure;

        private IValidatableProperty _initialTemperature;

        private IValidatableProperty _initialGasSelection;

        private IValidatableProperty _initialGasFlow;

        private IValidatableProperty _initialPressureRate;

        private IHPTGAGasEnableValidatableProperty _initialGas2Enabled;

        private IHPTGAFlowValidatableVariableProperty _initialGas2Flow;

        private IHPTGAGasEnableValidatableProperty _initialGas3Enabled;

        private IHPTGAFlowValidatableVariableProperty _initialGas3Flow;

        private IHPTGAGasEnableValidatableProperty _initialGas4Enabled;

        private IHPTGAFlowValidatableVariableProperty _initialGas4Flow;

        private double totalFlow
        {
            get
            {
                double flowCount = 0;
                if (InitialGas2Enabled != null && InitialGas2Flow != null && InitialGas2Enabled.Enabled)
                {
                    flowCount += InitialGas2Flow.DoubleValue;
                }
                if (InitialGas3Enabled != null && InitialGas3Flow != null && InitialGas3Enabled.Enabled)
                {
                    flowCount += InitialGas3Flow.DoubleValue;
                }
                if (InitialGas4Enabled != null && InitialGas4Flow != null && InitialGas4Enabled.Enabled)
                {
                    flowCount += InitialGas4Flow.DoubleValue;
                }
                return flowCount;
            }
        }

        #endregion

        #region Public properties

        public bool SkipWeightStabilization
        {
            get { return this._skipWeightStabilization; }
            // RaisePropertyChanged receives the new value, the backing field by ref and a property
            // expression, so the helper both stores the value and raises the notification.
            set { RaisePropertyChanged(value, ref this._skipWeightStabilization, () => SkipWeightStabilization); }
        }

        /// <summary>
        /// True only when a main segment (not a prep segment) is of type CheckCurieTemperature.
        /// Returns false while Segments is null. SegmentsOnCollectionChanged raises its change
        /// notification after every main-list change.
        /// </summary>
        public bool HasCurie
        {
            get
            {
                if (Segments != null)
                {
                   return Segments.Any(x => x.Type == SegmentType.CheckCurieTemperature);
                }
                return false;
            }
        }

        /// <summary>
        /// Changing the active list immediately runs a segments-only Validate. When true, that
        /// validation covers PrepSegments as well, so IsValid and SegmentsAreValid reflect the
        /// newly chosen list without waiting for another edit.
        /// </summary>
        public bool BuoyancySegmentsAreSelected
        {
            get { return _buoyancySegmentsAreSelected; }
            set
            {
                _buoyancySegmentsAreSelected = value;
                RaisePropertyChanged("BuoyancySegmentsAreSelected");
                // Passing true skips the initial-condition revalidation in Validate, so only
                // segment checks run here.
                Validate(true);
            }
        }

        /// <summary>
        /// The setter order is detach from the old object, dispose it, store the new one, attach,
        /// then notify. Assigning null therefore detaches and disposes the current object and
        /// leaves the property empty, which Dispose relies on.
        /// </summary>
        public IValidatableProperty InitialPressure
        {
            get => this._initialPressure;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialPressure != null)
                {
                    this._initialPressure.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialPressure.PropertyChanged -= AdvancedOptionChanged;
                    // The outgoing object is disposed here. CopyFrom assigns clones, so the source
                    // procedure's objects are never passed to this setter and are not disposed by
                    // it.
                    _initialPressure.Dispose();
                }

                this._initialPressure = value;

                // Subscribe
                if (_initialPressure != null)
                {
                    this._initialPressure.ErrorsChanged += ValidateablePropertyErrorChange;
                    // AdvancedOptionChanged is attached to every initial-condition property except
                    // the enable flags, so edits to any of them reach the same handler.
                    this._initialPressure.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("InitialPressure");
            }
        }

        /// <summary>
        /// Same detach, dispose, attach and notify sequence as InitialPressure.
        /// </summary>
        public IValidatableProperty InitialTemperature
        {
            get => this._initialTemperature;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialTemperature != null)
                {
                    this._initialTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _initialTemperature.Dispose();
                }
                this._initialTemperature = value;
                // Subscribe
                if (_initialTemperature != null)
                {
                    this._initialTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialTemperature.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialTemperature");
            }
        }

        /// <summary>
        /// Same setter sequence as InitialPressure. Used only for instruments that are not a 750
        /// model, where Validate checks it instead of the per-line settings.
        /// </summary>
        public IValidatableProperty InitialGasSelection
        {
            get => this._initialGasSelection;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialGasSelection != null)
                {
                    this._initialGasSelection.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialGasSelection.PropertyChanged -= AdvancedOptionChanged;
                    _initialGasSelection.Dispose();
                }

                this._initialGasSelection = value;

                // Subscribe
                if (_initialGasSelection != null)
                {
                    this._initialGasSelection.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialGasSelection.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("InitialGasSelection");
            }
        }

        /// <summary>
        /// Same setter sequence as InitialPressure. Like InitialGasSelection, Validate checks it
        /// only for instruments that are not a 750 model.
        /// </summary>
        public IValidatableProperty InitialGasFlow
        {
            get => this._initialGasFlow;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialGasFlow != null)
                {
                    this._initialGasFlow.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialGasFlow.PropertyChanged -= AdvancedOptionChanged;
                    _initialGasFlow.Dispose();
                }
                this._initialGasFlow = value;
                // Subscribe
                if (_initialGasFlow != null)
                {
                    this._initialGasFlow.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialGasFlow.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialGasFlow");
            }
        }

        /// <summary>
        /// Same setter sequence as InitialPressure. Validate rechecks it together with
        /// InitialTemperature for Generic and CurveSelection procedures.
        /// </summary>
        public IValidatableProperty InitialPressureRate
        {
            get => this._initialPressureRate;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialPressureRate != null)
                {
                    this._initialPressureRate.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialPressureRate.PropertyChanged -= AdvancedOptionChanged;
                    _initialPressureRate.Dispose();
                }

                this._initialPressureRate = value;
                // Subscribe
                if (_initialPressureRate != null)
                {
                    this._initialPressureRate.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialPressureRate.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialPressureRate");
            }
        }

        /// <summary>
        /// Unlike the other settings, this setter is public and only PropertyChanged is hooked, to
        /// GasEnableChanged, so toggling Enabled recomputes compatibility and limits for all three
        /// lines.
        /// </summary>
        public IHPTGAGasEnableValidatableProperty InitialGas2Enabled
        {
            get => this._initialGas2Enabled;
            set
            {
                // Unsubscribe
                if (_initialGas2Enabled != null)
                {
                    this._initialGas2Enabled.PropertyChanged -= GasEnableChanged;
                    _initialGas2Enabled.Dispose();
                }

                this._initialGas2Enabled = value;
                // Subscribe
                if (_initialGas2Enabled != null)
                {
                    this._initialGas2Enabled.PropertyChanged += GasEnableChanged;
                }

                RaisePropertyChanged("InitialGas2Enabled");
            }
        }
        /// <summary>
        /// Exposed as IValidatableProperty but stored with the flow interface.
        /// </summary>
        public IValidatableProperty InitialGas2Flow
        {
            get => this._initialGas2Flow;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialGas2Flow != null)
                {
                    this._initialGas2Flow.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialGas2Flow.PropertyChanged -= AdvancedOptionChanged;
                    _initialGas2Flow.Dispose();
                }
                // The value is stored with an as-cast, so any object that does not implement the
                // flow interface is stored as null and gets no handlers.
                this._initialGas2Flow = value as IHPTGAFlowValidatableVariableProperty;
                // Subscribe
                if (_initialGas2Flow != null)
                {
                    this._initialGas2Flow.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialGas2Flow.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialGas2Flow");
            }
        }

        public IHPTGAGasEnableValidatableProperty InitialGas3Enabled
        {
            get => this._initialGas3Enabled;
            set
            {
                // Unsubscribe
                if (_initialGas3Enabled != null)
                {
                    this._initialGas3Enabled.PropertyChanged -= GasEnableChanged;
                    _initialGas3Enabled.Dispose();
                }

                this._initialGas3Enabled = value;
                // Subscribe
                if (_initialGas3Enabled != null)
                {
                    this._initialGas3Enabled.PropertyChanged += GasEnableChanged;
                }

                RaisePropertyChanged("InitialGas3Enabled");
            }
        }
        public IValidatableProperty InitialGas3Flow
        {
            get => this._initialGas3Flow;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialGas3Flow != null)
                {
                    this._initialGas3Flow.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialGas3Flow.PropertyChanged -= AdvancedOptionChanged;
                    _initialGas3Flow.Dispose();
                }
                this._initialGas3Flow = value as IHPTGAFlowValidatableVariableProperty;
                // Subscribe
                if (_initialGas3Flow != null)
                {
                    this._initialGas3Flow.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialGas3Flow.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialGas3Flow");
            }
        }

        public IHPTGAGasEnableValidatableProperty InitialGas4Enabled
        {
            get => this._initialGas4Enabled;
            set
            {
                // Unsubscribe
                if (_initialGas4Enabled != null)
                {
                    this._initialGas4Enabled.PropertyChanged -= GasEnableChanged;
                    _initialGas4Enabled.Dispose();
                }

                this._initialGas4Enabled = value;
                // Subscribe
                if (_initialGas4Enabled != null)
                {
                    this._initialGas4Enabled.PropertyChanged += GasEnableChanged;
                }

                RaisePropertyChanged("InitialGas4Enabled");
            }
        }
        public IValidatableProperty InitialGas4Flow
        {
            get => this._initialGas4Flow;
            // private to allow us to manage property changed losing focus subscriptions
            private set
            {
                // Unsubscribe
                if (_initialGas4Flow != null)
                {
                    this._initialGas4Flow.ErrorsChanged -= ValidateablePropertyErrorChange;
                    this._initialGas4Flow.PropertyChanged -= AdvancedOptionChanged;
                    _initialGas4Flow.Dispose();
                }
                this._initialGas4Flow = value as IHPTGAFlowValidatableVariableProperty;
                // Subscribe
                if (_initialGas4Flow != null)
                {
                    this._initialGas4Flow.ErrorsChanged += ValidateablePropertyErrorChange;
                    this._initialGas4Flow.PropertyChanged += AdvancedOptionChanged;
                }

                RaisePropertyChanged("InitialGas4Flow");
            }
        }

        /// <summary>
        /// Optional checker supplied through the constructor. When present, it gives IsHPTGA750 a
        /// second way to report the 750 model. Clone builds its copy without one.
        /// </summary>
        public IHPTGAModelChecker HPTGAModelChecker { get; set; }

        /// <summary>
        /// True when the instrument reports HpTga750 or HpTga750Lt, or when a checker is set and
        /// reports the model. The instrument model is read first, so Cortex must be available even
        /// when a checker exists.
        /// </summary>
        public bool IsHPTGA750  
        {
            get
            {
                if ((this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750 || this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750Lt) || 
                    (HPTGAModelChecker != null && HPTGAModelChecker.IsHPTGA750()))
                    return true;
                else 
                    return false;
            }
        }

        /// <summary>
        /// Created and hooked to PrepSegmentsOnCollectionChanged in the constructor. Dispose swaps
        /// in a fresh, unhooked collection.
        /// </summary>
        public ObservableCollection<ISegment> PrepSegments { get; private set; }

        private double _minValue;
        /// <summary>
        /// Plain stored value with no notification. The constructor sets MaxValue to 500 and
        /// nothing here sets MinValue.
        /// </summary>
        public override double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        private double _maxValue;
        public override double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        /// <summary>
        /// Runs on every change to the main list. It unhooks removed segments, rewires the rest,
        /// adds or drops modulated signals, then refreshes time and validation.
        /// </summary>
        protected override void SegmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                // Removed segments lose this procedure's handler so later edits to them no longer
                // trigger validation.
                foreach (ISegment removed in args.OldItems)
                {
                    removed.PropertyChanged -= this.SegmentOnPropertyChanged;
                }
            }

            // Every remaining segment is pointed at a new AllSegments snapshot, because that
            // property builds a new collection on each read.
            foreach (var segment in Segments)
            {
                segment.SegmentCollection = AllSegments;


                // The handler is removed before being added, so a segment already wired is
                // attached only once.
                segment.PropertyChanged -= this.SegmentOnPropertyChanged;
                segment.PropertyChanged += this.SegmentOnPropertyChanged;
            }

            // Only the first new item is inspected. When it is a ModulateTemperatureSegment, the
            // instrument's basic modulated signals are appended to Signals if not already present.
            // Example: Signals holds 5 pairs and two basic modulated ids exist, one already
            // listed; the list grows to 6 and Signals is reassigned.
            if (args.NewItems != null && args.NewItems[0] is ModulateTemperatureSegment)
            {
                if (Segments.Any(x => x is ModulateTemperatureSegment))
                {
                    List<KeyValuePair<int, string>> tempSignals = new List<KeyValuePair<int, string>>(this.Signals);
                    foreach (int signalId in this._instrumentService.Cortex.GetModulatedBasicSignals())
                    {
                        var kvp = new KeyValuePair<int, string>(signalId, this._instrumentService.SignalIdToName(signalId));
                        // KeyValuePair equality compares both the id and the name, so a listed id
                        // with a different name counts as missing and is added again.
                        if (!tempSignals.Contains(kvp))
                        {
                            tempSignals.Add(kvp);
                        }
                    }
                    // Signals is reassigned only when the count changed, which avoids a needless
                    // update when every signal was already present.
                    if (tempSignals.Count != this.Signals.Count())
                    {
                        this.Signals = tempSignals.ToArray();
                    }
                }
            }
            // Applies only to pure removals (no new items), for example Remove, not Replace. Basic
            // and extended modulated signals are dropped only when no ModulateTemperature segment
            // is left in either list, because the check uses AllSegments.
            if (args.NewItems == null && args.OldItems != null && args.OldItems[0] is ModulateTemperatureSegment)
            {
                if (AllSegments.All(x => ((Segment)x).Type != SegmentType.ModulateTemperature))
                {
                    List<KeyValuePair<int, string>> tempSignals = new List<KeyValuePair<int, string>>(this.Signals);
                    List<int> modulatedIds = new List<int>(this._instrumentService.Cortex.GetModulatedBasicSignals());
                    modulatedIds.AddRange(this._instrumentService.Cortex.GetModulatedExtendedSignals());
                    foreach (int signalId in modulatedIds)
                    {
                        var kvp = new KeyValuePair<int, string>(signalId, this._instrumentService.SignalIdToName(signalId));
                        if (tempSignals.Contains(kvp))
                        {
                            tempSignals.Remove(kvp);
                        }
                    }
                    if (tempSignals.Count != this.Signals.Count())
                    {
                        this.Signals = tempSignals.ToArray();
                    }
                }
            }

            // When validation is enabled, the time estimate and full validation run before the
            // Segments notification, so listeners read updated values. The HasCurie notification
            // below is raised regardless.
            if (this.ValidateEnabled)
            {
                this.ForceRemainingTimeRefresh();
                this.Validate();
                this.RaisePropertyChanged("Segments");
            }
            this.RaisePropertyChanged("HasCurie");
        }

        /// <summary>
        /// Takes the minimum of GetSegmentTemperatureValue over prep and main segments, skipping
        /// NaN results. The first non-NaN value seeds the minimum. Example: NaN, 25, 10 gives 10.
        /// It returns NaN when no segment supplies a value, including for empty lists.
        /// </summary>
        public override float GetLowestTempValue()
        {
            var lowestValue = float.NaN;
            foreach (var segment in this.AllSegments)
            {
                var tempValue = this.GetSegmentTemperatureValue(segment);
                if (!float.IsNaN(tempValue))
                {
                    if (float.IsNaN(lowestValue))
                    {
                        lowestValue = tempValue;
                    }
                    else if (lowestValue > tempValue)
                    {
                        lowestValue = tempValue;
                    }
                }
            }
            return lowestValue;
        }

        /// <summary>
        /// Mirror of GetLowestTempValue that keeps the maximum. Example: NaN, 25, 10 gives 25. It
        /// is NaN when no segment supplies a value.
        /// </summary>
        public override float GetHighestTempValue()
        {
            var highestValue = float.NaN;
            foreach (var segment in this.AllSegments)
            {
                var tempValue = this.GetSegmentTemperatureValue(segment);
                if (!float.IsNaN(tempValue))
                {
                    if (float.IsNaN(highestValue))
                    {
                        highestValue = tempValue;
                    }
                    else if (highestValue < tempValue)
                    {
                        highestValue = tempValue;
                    }
                }
            }
            return highestValue;
        }

        public Dictionary<GasLineEnum, float> GetHighestPressureValue(ObservableCollection<ISegment> segmentsList)
        {
            var highestPresGasLine1 = float.NaN;
            var highestPresGasLine2 = float.NaN;
            var highestPresGasLine3 = float.NaN;
            var highestPresGasLine4 = float.NaN;
            var pressureValues = new Dictionary<GasLineEnum, float>();
            foreach (var segment in segmentsList)
            {
                // The four maxima are passed by value. Any increment applied inside the callee
                // reaches this method only through the returned dictionary.
                var presValues = this.GetSegmentPressureValue(segment, highestPresGasLine1,
                    highestPresGasLine2, highestPresGasLine3, highestPresGasLine4);

                // check with segment has the highest initial pressure values and set the new var if needed
                if (float.IsNaN(highestPresGasLine1))
                {
                    highestPresGasLine1 = presValues[GasLineEnum.GAS1];
                }
                if (float.IsNaN(highestPresGasLine2))
                {
                    highestPresGasLine2 = presValues[GasLineEnum.GAS2];
                }
                if (float.IsNaN(highestPresGasLine3))
                {
                    highestPresGasLine3 = presValues[GasLineEnum.GAS3];
                }
                if (float.IsNaN(highestPresGasLine4))
                {
                    highestPresGasLine4 = presValues[GasLineEnum.GAS4];
                }

                // Comparisons involving NaN are false, so a NaN segment value never replaces an
                // existing maximum.
                if (highestPresGasLine1 < presValues[GasLineEnum.GAS1])
                {
                    highestPresGasLine1 = presValues[GasLineEnum.GAS1];
                }
                if (highestPresGasLine2 < presValues[GasLineEnum.GAS2])
                {
                    highestPresGasLine2 = presValues[GasLineEnum.GAS2];
                }
                if (highestPresGasLine3 < presValues[GasLineEnum.GAS3])
                {
                    highestPresGasLine3 = presValues[GasLineEnum.GAS3];
                }
                if (highestPresGasLine4 < presValues[GasLineEnum.GAS4])
                {
                    highestPresGasLine4 = presValues[GasLineEnum.GAS4];
                }
            }
            // The result always holds all four line keys, which IsProcMaxPressureValid indexes
            // directly.
            pressureValues.Add(GasLineEnum.GAS1, highestPresGasLine1);
            pressureValues.Add(GasLineEnum.GAS2, highestPresGasLine2);
            pressureValues.Add(GasLineEnum.GAS3, highestPresGasLine3);
            pressureValues.Add(GasLineEnum.GAS4, highestPresGasLine4);

            return pressureValues;
        }

        /// <summary>
        /// Returns the pressure one segment sets on each gas line, keyed by all four lines, with
        /// NaN where the segment sets nothing. Which line receives the value depends on the
        /// segment's SubCommandId and on the first Gas or GasLine segment found in AllSegments.
        /// </summary>
        private Dictionary<GasLineEnum, float> GetSegmentPressureValue(ISegment segment, float highestPresGasLine1,
                    float highestPresGasLine2, float highestPresGasLine3, float highestPresGasLine4)
        {
            var pressureVal = new Dictionary<GasLineEnum, float>();
            float stepPresSegGasLine1 = float.NaN; //values not nullable, init as NaN in case no pressure was set
            float stepPresSegGasLine2 = float.NaN;
            float stepPresSegGasLine3 = float.NaN;
            float stepPresSegGasLine4 = float.NaN;

            uint subCommandId = segment.SubCommandId;


            // Segments whose SubCommandId matches none of these cases leave all four lines as NaN.
            switch (subCommandId)
            {
                case (uint)MercurySubCommandIds.GasLine:
                    // The segment's GasLine number minus one is used as the GasLineEnum value.
                    // Only the first three lines have cases, so a value mapping to GAS4 or beyond
                    // sets nothing.
                    if (segment.InstrumentItemSegment is JalraRixGasLineSegment JalraRixGasLineSegment)
                        switch ((GasLineEnum)(JalraRixGasLineSegment.GasLine - 1))
                        {
                            case GasLineEnum.GAS1:
                                stepPresSegGasLine1 = JalraRixGasLineSegment.Pressure;
                                break;
                            case GasLineEnum.GAS2:
                                stepPresSegGasLine2 = JalraRixGasLineSegment.Pressure;
                                break;
                            case GasLineEnum.GAS3:
                                stepPresSegGasLine3 = JalraRixGasLineSegment.Pressure;
                                break;
                        }
                    break;
                case (uint)MercurySubCommandIds.OpenGasLine750:
                    // One pressure is written to every line among 2 to 4 whose enable flag is set
                    // on the segment.
                    if (segment.InstrumentItemSegment is JalraRixGasLineSegment750 JalraRixGasLineSegment750)
                    {
                        if (JalraRixGasLineSegment750.Gas2Enabled)
                            stepPresSegGasLine2 = JalraRixGasLineSegment750.Pressure;
                        if (JalraRixGasLineSegment750.Gas3Enabled)
                            stepPresSegGasLine3 = JalraRixGasLineSegment750.Pressure;
                        if (JalraRixGasLineSegment750.Gas4Enabled)
                            stepPresSegGasLine4 = JalraRixGasLineSegment750.Pressure;
                    }
                    break;
                case (uint)MercurySubCommandIds.IncrementPressure:
                    // Increments apply to the running highest value of each affected line. If a
                    // line has no earlier pressure, NaN plus the increment stays NaN, so the
                    // increment has no effect until a pressure has been set.
                    if (segment.InstrumentItemSegment is JalraRixIncrementPressureSegment JalraRixIncrementPressureSegment)
                    {
                        var gasSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.Gas);
                        if (gasSegment != null)
                        {
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas2Enabled) //>>> HP/HPX800
                            {
                                highestPresGasLine2 += JalraRixIncrementPressureSegment.IncrementAmount;
                                stepPresSegGasLine2 = highestPresGasLine2;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas3Enabled) //>>> HP/HPX800
                            {
                                highestPresGasLine3 += JalraRixIncrementPressureSegment.IncrementAmount;
                                stepPresSegGasLine3 = highestPresGasLine3;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas4Enabled) //>>> HP/HPX800
                            {
                                highestPresGasLine4 += JalraRixIncrementPressureSegment.IncrementAmount;
                                stepPresSegGasLine4 = highestPresGasLine4;
                            }
                        }

                        // The first GasLine-type segment can add one more line. When both a Gas
                        // and a GasLine segment exist, the same line can be incremented twice.
                        var gasLineSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.GasLine);
                        if (gasLineSegment != null)
                        {
                            switch ((GasLineEnum)(gasLineSegment.InstrumentItemSegment as JalraRixGasLineSegment).GasLine - 1)
                            {
                                case GasLineEnum.GAS1:
                                    highestPresGasLine1 += JalraRixIncrementPressureSegment.IncrementAmount;
                                    stepPresSegGasLine1 = highestPresGasLine1;
                                    break;
                                case GasLineEnum.GAS2:
                                    highestPresGasLine2 += JalraRixIncrementPressureSegment.IncrementAmount;
                                    stepPresSegGasLine2 = highestPresGasLine2;
                                    break;
                                case GasLineEnum.GAS3:
                                    highestPresGasLine3 += JalraRixIncrementPressureSegment.IncrementAmount;
                                    stepPresSegGasLine3 = highestPresGasLine3;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                case (uint)MercurySubCommandIds.EquilibratePressure:
                    // The target line comes from the first GasLine segment in the procedure.
                    // Without one, nothing is set.
                    if (segment.InstrumentItemSegment is JalraRixEquilibratePressureSegment JalraRixEquilibratePressureSegment)
                    {
                        var gasLineSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.GasLine);
                        if (gasLineSegment != null)
                        {
                            switch ((GasLineEnum)(gasLineSegment.InstrumentItemSegment as JalraRixGasLineSegment).GasLine - 1)
                            {
                                case GasLineEnum.GAS1:
                                    stepPresSegGasLine1 = JalraRixEquilibratePressureSegment.Pressure;
                                    break;
                                case GasLineEnum.GAS2:
                                    stepPresSegGasLine2 = JalraRixEquilibratePressureSegment.Pressure;
                                    break;
                                case GasLineEnum.GAS3:
                                    stepPresSegGasLine3 = JalraRixEquilibratePressureSegment.Pressure;
                                    break;
                            }
                        }
                    }
                    break;
                case (uint)MercurySubCommandIds.StepPressure:
                    // FinalPressure is written to the line named by the first GasLine segment,
                    // then to each enabled line of the first Gas segment. When both exist, both
                    // sets of lines receive it.
                    if (segment.InstrumentItemSegment is JalraRixStepPressureSegment JalraRixStepPressureSegment)
                    {
                        var gasLineSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.GasLine);
                        if (gasLineSegment != null)
                        {
                            switch ((GasLineEnum)(gasLineSegment.InstrumentItemSegment as JalraRixGasLineSegment).GasLine - 1)
                            {
                                case GasLineEnum.GAS1:
                                    stepPresSegGasLine1 = JalraRixStepPressureSegment.FinalPressure;
                                    break;
                                case GasLineEnum.GAS2:
                                    stepPresSegGasLine2 = JalraRixStepPressureSegment.FinalPressure;
                                    break;
                                case GasLineEnum.GAS3:
                                    stepPresSegGasLine3 = JalraRixStepPressureSegment.FinalPressure;
                                    break;
                                default:
                                    break;
                            }
                        }
                        var gasSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.Gas);
                        if (gasSegment != null)
                        {
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas2Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine2 = JalraRixStepPressureSegment.FinalPressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas3Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine3 = JalraRixStepPressureSegment.FinalPressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas4Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine4 = JalraRixStepPressureSegment.FinalPressure;
                            }
                        }
                    }
                    break;
                case (uint)MercurySubCommandIds.EquilibratePressure750:
                    // Writes the segment's pressure to each line among 2 to 4 enabled on the first
                    // Gas segment.
                    if (segment.InstrumentItemSegment is JalraRixEquilibratePressureSegment750 JalraRixEquilibratePressureSegment750)
                    {
                        var gasSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.Gas);
                        if (gasSegment != null)
                        {
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas2Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine2 = JalraRixEquilibratePressureSegment750.Pressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas3Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine3 = JalraRixEquilibratePressureSegment750.Pressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas4Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine4 = JalraRixEquilibratePressureSegment750.Pressure;
                            }
                        }
                    }
                    break;
                case (uint)MercurySubCommandIds.EquilibrateTP:
                    // Writes EquilibratePressure to the line named by the first GasLine segment.
                    // Lines mapping beyond the third are ignored.
                    if (segment.InstrumentItemSegment is JalraRixEquilibrateTPSegment JalraRixEquilibrateTPSegment)
                    {
                        var gasLineSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.GasLine);
                        if (gasLineSegment != null)
                        {
                            switch ((GasLineEnum)((gasLineSegment.InstrumentItemSegment as JalraRixGasLineSegment).GasLine - 1))
                            {
                                case GasLineEnum.GAS1:
                                    stepPresSegGasLine1 = JalraRixEquilibrateTPSegment.EquilibratePressure;
                                    break;
                                case GasLineEnum.GAS2:
                                    stepPresSegGasLine2 = JalraRixEquilibrateTPSegment.EquilibratePressure;
                                    break;
                                case GasLineEnum.GAS3:
                                    stepPresSegGasLine3 = JalraRixEquilibrateTPSegment.EquilibratePressure;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                case (uint)MercurySubCommandIds.EquilibrateTP750:
                    // Writes EquilibratePressure to each line among 2 to 4 enabled on the first
                    // Gas segment.
                    if (segment.InstrumentItemSegment is JalraRixEquilibrateTPSegment750 JalraRixEquilibrateTPSegment750)
                    {
                        var gasSegment = this.AllSegments.FirstOrDefault(x => x.Type == SegmentType.Gas);
                        if (gasSegment != null)
                        {
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas2Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine2 = JalraRixEquilibrateTPSegment750.EquilibratePressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas3Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine3 = JalraRixEquilibrateTPSegment750.EquilibratePressure;
                            }
                            if ((gasSegment.InstrumentItemSegment as JalraRixGasLineSegment750).Gas4Enabled) //>>> HP/HPX800
                            {
                                stepPresSegGasLine4 = JalraRixEquilibrateTPSegment750.EquilibratePressure;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            pressureVal.Add(GasLineEnum.GAS1, stepPresSegGasLine1);
            pressureVal.Add(GasLineEnum.GAS2, stepPresSegGasLine2);
            pressureVal.Add(GasLineEnum.GAS3, stepPresSegGasLine3);
            pressureVal.Add(GasLineEnum.GAS4, stepPresSegGasLine4);
            return pressureVal;
        }

        
        public bool IsProcMaxPressureValid(out float maxPressureAllowed, Dictionary<GasLineEnum, float> maxPressureDictionary)
        {
            var valid = true;
            foreach (var item in maxPressureDictionary)
            {
                // Each requested line and value is written to the console before the check.
                Console.WriteLine("Key = {0}, Value = {1}", item.Key, item.Value);
            }

            // get actural gas pressure
            var actualPresGasLine1 = ((this._instrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[26] - 5.0f) * 100000.0f;
            var actualPresGasLine2 = ((this._instrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[27] - 5.0f) * 100000.0f;
            var actualPresGasLine3 = ((this._instrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[28] - 5.0f) * 100000.0f;
            var actualPresGasLine4 = ((this._instrumentService.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[29] - 5.0f) * 100000.0f;
            var PressureExceedMaxAvailable = new List<float>();

            var highestPresGasLine2 = maxPressureDictionary[GasLineEnum.GAS2] * 100000;   // convert bar to pascal
            var highestPresGasLine3 = maxPressureDictionary[GasLineEnum.GAS3] * 100000;
            if (this._instrumentService.Cortex.Model != MercuryInstrumentModels.Signature)
            {
                var highestPresGasLine4 = maxPressureDictionary[GasLineEnum.GAS4] * 100000;
                if (highestPresGasLine2 > actualPresGasLine2)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine2);
                    valid = false;
                }
                if (highestPresGasLine3 > actualPresGasLine3)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine3);
                    valid = false;
                }
                if (highestPresGasLine4 > actualPresGasLine4)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine4);
                    valid = false;
                }
                if (PressureExceedMaxAvailable.Count != 0)
                {
                    // With several failing lines, the smallest collected value is reported.
                    maxPressureAllowed = PressureExceedMaxAvailable.Min();
                }
                else
                {
                    // When no line fails, the out value is the fixed 8000000 and the method
                    // returns true.
                    maxPressureAllowed = 8000000;
                }
                return valid;
            }
            else
            {
                // For Signature, the shortfall (requested minus actual) is collected instead.
                // Example: 30 bar requested against 1,500,000 actual adds 1,500,000, and the
                // smallest shortfall is reported.
                var highestPresGasLine1 = maxPressureDictionary[GasLineEnum.GAS1] * 100000; //100000: bar to pascal
                if (highestPresGasLine1 > actualPresGasLine1)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine1 - actualPresGasLine1);
                    valid = false;
                }
                if (highestPresGasLine2 > actualPresGasLine2)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine2 - actualPresGasLine2);
                    valid = false;
                }
                if (highestPresGasLine3 > actualPresGasLine3)
                {
                    PressureExceedMaxAvailable.Add(highestPresGasLine3 - actualPresGasLine3);
                    valid = false;
                }
                if (PressureExceedMaxAvailable.Count != 0)
                {
                    maxPressureAllowed = PressureExceedMaxAvailable.Min();
                }
                else
                {
                    maxPressureAllowed = 8000000;
                }
                return valid;
            }
           
        }

        /// <summary>
        /// Recomputes EstimatedSegmentTimes only while the test is Idle, Ready or Running; other
        /// states keep the previous estimate. Any segment with errors forces zero. Otherwise the
        /// RemainingTime of each segment not inside a repeat is summed. Example: top-level segments
        /// of 10 and 20 minutes plus one inside a repeat give 30 minutes.
        /// </summary>
        public override void ForceRemainingTimeRefresh()
        {
            if (this.TestStatus != MercuryTestStatus.Idle && this.TestStatus != MercuryTestStatus.Ready && this.TestStatus != MercuryTestStatus.Running)
            {
                return;
            }

            if (this.AllSegments.Any(x => ((Segment)x).HasErrors))
            {
                this.EstimatedSegmentTimes = TimeSpan.Zero;
                return;
            }

            TimeSpan segTime = new TimeSpan();
            foreach (var segment in this.AllSegments)
            {
                if (!segment.IsInsideRepeat)
                {
                    // The sum stops growing once it equals TimeSpan.MaxValue.
                    if (segTime == TimeSpan.MaxValue)
                    {
                        // already hit the max, don't bother looking again
                        break;
                    }
                    segTime += segment.RemainingTime;
                }
            }

            this.EstimatedSegmentTimes = segTime;
        }

        /// <summary>
        /// With buoyancy selected, only the prep list is cleared, through ClearPrepSegments.
        /// Otherwise the base clear runs on the main list.
        /// </summary>
        protected override void OnClearSegments(Object arg)
        {
            if (BuoyancySegmentsAreSelected)
            {
                this.ClearPrepSegments();
                return;
            }
            base.ClearSegments();
        }

        /// <summary>
        /// Walks the active list from the end so RemoveAt does not shift items not yet visited.
        /// Selected segments that are Running are kept.
        /// </summary>
        protected override void OnDeleteSegments(Object arg)
        {
            if (BuoyancySegmentsAreSelected)
            {
                for (var i = this.PrepSegments.Count - 1; i >= 0; i--)
                {
                    if (this.PrepSegments[i].IsSelected && ((Segment)this.PrepSegments[i]).Status != SegmentStatus.Running)
                    {
                        this.PrepSegments.RemoveAt(i);
                    }
                }
            }
            else
            {
                for (var i = this.Segments.Count - 1; i >= 0; i--)
                {
                    if (this.Segments[i].IsSelected && ((Segment)this.Segments[i]).Status != SegmentStatus.Running)
                    {
                        this.Segments.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// The index refers to whichever list BuoyancySegmentsAreSelected chooses. Removal runs on
        /// the dispatcher thread, directly when already on it and through a synchronous Invoke
        /// otherwise.
        /// </summary>
        public override void DeleteSegment(Dispatcher dispatcher, int index)
        {
            if (dispatcher.CheckAccess())
            {
                if (this.BuoyancySegmentsAreSelected)
                {
                    this.PrepSegments.RemoveAt(index);
                    this.RaisePropertyChanged("PrepSegments");
                    return;
                }

                this.Segments.RemoveAt(index);
                this.RaisePropertyChanged("Segments");
            }
            else
            {
                dispatcher.Invoke(() =>
                {
                    if (this.BuoyancySegmentsAreSelected)
                    {
                        this.PrepSegments.RemoveAt(index);
                        this.RaisePropertyChanged("PrepSegments");
                    }
                    else
                    {
                        this.Segments.RemoveAt(index);
                        this.RaisePropertyChanged("Segments");
                    }
                });
            }
        }

        /// <summary>
        /// Applies post-test statuses only when the procedure is running, an instrument Cortex
        /// exists, it reports the run as Done and at least one list exists. Prep statuses are
        /// applied before main ones, then the time estimate is refreshed.
        /// </summary>
        public override void ApplyPostTestSegmentStatuses()
        {
            if (!this.IsRunning)
            {
                return;
            }

            if (this._instrumentService?.Cortex == null)
            {
                return;
            }

            if (this._instrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Done)
            {
                return;
            }

            if (Segments == null && PrepSegments == null)
            {
                return;
            }

            if (PrepSegments != null)
            {
                Procedure.ApplyPostTestStatusesToSegments(PrepSegments);
            }

            if (Segments != null)
            {
                Procedure.ApplyPostTestStatusesToSegments(Segments);
            }
            ForceRemainingTimeRefresh();
        }

        /// <summary>
        /// Maps the instrument's current segment index onto segment statuses during a run. A Done
        /// run is handed to ApplyPostTestSegmentStatuses; any state other than InProgress, or a
        /// missing procedure status, leaves statuses as they are.
        /// </summary>
        public override void ReEvaluateStatuses()
        {
            if (!this.IsRunning)
            {
                return;
            }

            if (Segments == null)
            {
                return;
            }

            if (this._instrumentService?.Cortex == null)
            {
                return;
            }

            if (this._instrumentService.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Done)
            {
                this.ApplyPostTestSegmentStatuses();
                return;
            }

            if (this._instrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.InProgress)
            {
                return;
            }

            var procStatus = this._instrumentService.Cortex.ProcedureStatus as MercuryProcedureStatus;
            if (procStatus == null)
            {
                return;
            }
            // The instrument's index counts across the whole run, so it is compared with positions
            // in AllSegments. Example: two prep segments, a Baseline procedure, current index 3:
            // prep 0 and 1 become Completed, and the first main segment (combined index 2, shifted
            // to 3) becomes Running.
            uint currentSegment = procStatus.CurrentSegmentIndex;
            var allSegments = AllSegments;
            foreach (ISegment test1 in allSegments)
            {
                Segment segment = (Segment)test1;
                // The index is looked up in the combined list, so prep segments come first and
                // main segments follow them, after the prep-end divider that baseline and
                // buoyancy template procedures put on the instrument.
                int index = allSegments.IndexOf(test1);
                if (index >= PrepSegments.Count && (ProcedureType == MercuryProcedureType.Baseline || ProcedureType == MercuryProcedureType.BuoyancyTemplate))
                {
                    index++;
                }
                // The cast to long keeps the comparison signed.
                if (index < (long)currentSegment)
                {
                    segment.Status = SegmentStatus.Completed;
                }
                if (index == (long)currentSegment)
                {
                    segment.Status = SegmentStatus.Running;
                }
                if (index > (long)currentSegment)
                {
                    segment.Status = SegmentStatus.Ready;
                }
            }
        }

        /// <summary>
        /// Scans from the second item downward through the list. A selected item whose predecessor
        /// is unselected swaps up one place, so selected blocks move together. Example: [A, B*, C*]
        /// becomes [B, A, C*] at i = 1, then [B, C, A] at i = 2. A selected block already at the
        /// top stays put.
        /// </summary>
        protected override void OnMoveUpSegments(Object arg)
        {
            var i = 1;
            if (BuoyancySegmentsAreSelected)
            {
                while (i < this.PrepSegments.Count)
                {
                    if (this.PrepSegments[i].IsSelected && !this.PrepSegments[i - 1].IsSelected)
                    {
                        var segment = (Segment)this.PrepSegments[i];
                        this.PrepSegments.RemoveAt(i);
                        this.PrepSegments.Insert(i - 1, segment);
                    }
                    i++;
                }
                return;
            }
            while (i < this.Segments.Count)
            {
                if (this.Segments[i].IsSelected && !this.Segments[i - 1].IsSelected)
                {
                    var segment = (Segment)this.Segments[i];
                    this.Segments.RemoveAt(i);
                    this.Segments.Insert(i - 1, segment);
                }

                i++;
            }
        }

        /// <summary>
        /// Mirror of OnMoveUpSegments that scans from the second-to-last item upward. A selected
        /// item whose successor is unselected swaps down one place, and a selected block already at
        /// the bottom stays put.
        /// </summary>
        protected override void OnMoveDownSegments(Object arg)
        {
            int i;

            if (BuoyancySegmentsAreSelected)
            {
                i = this.PrepSegments.Count - 2;
                while (i >= 0)
                {
                    if (this.PrepSegments[i].IsSelected && !this.PrepSegments[i + 1].IsSelected)
                    {
                        var segment = (Segment)this.PrepSegments[i];
                        this.PrepSegments.RemoveAt(i);
                        this.PrepSegments.Insert(i + 1, segment);
                    }
                    i--;
                }
                return;
            }

            i = this.Segments.Count - 2;
            while (i >= 0)
            {
                if (this.Segments[i].IsSelected && !this.Segments[i + 1].IsSelected)
                {
                    var segment = (Segment)this.Segments[i];
                    this.Segments.RemoveAt(i);
                    this.Segments.Insert(i + 1, segment);
                }
                i--;
            }
        }

        /// <summary>
        /// Rebuilds IsValid, InvalidText and SegmentsAreValid from scratch. Later failures
        /// overwrite InvalidText, so the last failing check sets the message. When justSegments is
        /// false, the initial-condition properties are rechecked afterwards for Generic and
        /// CurveSelection procedures.
        /// </summary>
        public override void Validate(bool justSegments = false)
        {
            if (!ValidateEnabled)
            {
                return;
            }
            var ok = true;
            this.IsValid = true; // assume true - proven otherwise by the next statements
            this.InvalidText = "";

            // An empty main list is always invalid. It returns here unless buoyancy is selected,
            // in which case the prep list is still validated below.
            if (this.Segments.Count == 0)
            {
                this.IsValid = false;
                this.InvalidText = Resources.EmptyMethodList;
                if (!this.BuoyancySegmentsAreSelected)
                {
                    this.SegmentsAreValid = false;
                    return;
                }
            }
            // Segments are iterated from a copy so that ValidateProperties cannot disturb the loop
            // by changing the collection. Gas-affected segments are gathered in list order for the
            // ordering rule below.
            ObservableCollection<ISegment> tempSegments = new ObservableCollection<ISegment>(Segments);
            ObservableCollection<ISegment> gasAffectedSegments = new ObservableCollection<ISegment>();
            foreach (Segment segment in tempSegments)
            {
                if (segment == null)
                {
                    continue;
                }
                segment.ValidateProperties();
                if (segment.HasErrors)
                {
                    this.InvalidText = Resources.MethodSegmentsInvalid;
                    this.IsValid = false;
                    ok = false;
                }
                if (segment is IGasAffectedSegment)
                {
                    gasAffectedSegments.Add(segment);
                }
            }

            // Any segment not available to the user ends validation early with
            // unsupported-segments text. In that case the initial-condition checks do not run.
            if (!Segments.All(x => x.IsAvailableToUser))
            {
                InvalidText = Resources.UnsupportedSegments;
                IsValid = false;
                SegmentsAreValid = false;
                _ignoreValidateFlags = false;
                return;
            }
            else
            {
                if (BuoyancySegmentsAreSelected == false)
                {
                    this.SegmentsAreValid = ok;
                }
                else
                {
                    // ok is reset, so with buoyancy selected SegmentsAreValid reflects only the
                    // prep list. Main-list errors still leave IsValid false.
                    ok = true;
                    ObservableCollection<ISegment> tempPrepSegments = new ObservableCollection<ISegment>(PrepSegments);
                    foreach (Segment segment in tempPrepSegments)
                    {
                        if (segment == null)
                        {
                            continue;
                        }
                        segment.ValidateProperties();
                        if (segment.HasErrors)
                        {
                            this.InvalidText = Resources.MethodSegmentsInvalid;
                            this.IsValid = false;
                            ok = false;
                        }
                    }
                    this.SegmentsAreValid = ok;
                }

                // When vacuum, vacuum-valve, vent or cap segments are present, the first
                // gas-affected segment must be a GasLine segment on Signature, or a Gas segment on
                // other models. Otherwise the method is marked invalid with the
                // no-gas-line-pressure text.
                if (gasAffectedSegments.Count != 0)
                {
                    ISegment firstGasAffectedSegment = gasAffectedSegments.FirstOrDefault();
                    if (_instrumentService.Cortex.Model == MercuryInstrumentModels.Signature)
                    {
                        if (firstGasAffectedSegment.Type != SegmentType.GasLine)
                        {
                            if (tempSegments.Any(x => x.Type == SegmentType.CreateVacuum) || tempSegments.Any(x => x.Type == SegmentType.HpxOpenVacuumValve)
                                || tempSegments.Any(x => x.Type == SegmentType.Vent) || tempSegments.Any(x => x.Type == SegmentType.HpxCap750))
                            {
                                this.IsValid = false;
                                this.InvalidText = Resources.NoGasLinePressureSegment;
                                this.SegmentsAreValid = false;
                            }
                        }
                    }
                    else
                    {
                        if (firstGasAffectedSegment.Type != SegmentType.Gas)
                        {
                            if (tempSegments.Any(x => x.Type == SegmentType.CreateVacuum) || tempSegments.Any(x => x.Type == SegmentType.HpxOpenVacuumValve)
                                || tempSegments.Any(x => x.Type == SegmentType.Vent) || tempSegments.Any(x => x.Type == SegmentType.HpxCap750))
                            {
                                this.IsValid = false;
                                this.InvalidText = Resources.NoGasLinePressureSegment;
                                this.SegmentsAreValid = false;
                            }
                        }
                    }
                }
            }
            if (!justSegments)
            {
                // _ignoreValidateFlags is held true while the initial-condition properties
                // revalidate and is set back to false afterwards.
                _ignoreValidateFlags = true;
                // We only want to check about constant T and dynamic range if we are doing buoyancy type
                // No need to return inside the if statement
                if (this.ProcedureType == MercuryProcedureType.Generic || this.ProcedureType == MercuryProcedureType.CurveSelection)
                {
                    InitialTemperature.ReValidate();
                    InitialPressureRate.ReValidate();
                    if (InitialPressureRate.HasErrors || InitialTemperature.HasErrors)
                    {
                        this.InvalidText = Resources.BuoyancySettingsError;
                        this.IsValid = false;
                    }
                    // 750 models check the three per-line enable and flow settings. Other models
                    // check the single gas selection and flow instead.
                    if (this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750 || this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750Lt)
                    {
                        InitialGas2Enabled.ReValidate();
                        InitialGas3Enabled.ReValidate();
                        InitialGas4Enabled.ReValidate();
                        InitialGas2Flow.ReValidate();
                        InitialGas3Flow.ReValidate();
                        InitialGas4Flow.ReValidate();
                        if (InitialGas2Enabled.HasErrors || InitialGas3Enabled.HasErrors || InitialGas4Enabled.HasErrors ||
                            InitialGas2Flow.HasErrors || InitialGas3Flow.HasErrors || InitialGas4Flow.HasErrors)
                        {
                            this.InvalidText = Resources.BuoyancySettingsError;
                            this.IsValid = false;
                        }
                    }
                    else
                    {
                        InitialGasSelection.ReValidate();
                        InitialGasFlow.ReValidate();
                        if (InitialGasFlow.HasErrors || 
                            InitialGasSelection.HasErrors)
                        {
                            this.InvalidText = Resources.BuoyancySettingsError;
                            this.IsValid = false;
                        }
                    }
                }
                _ignoreValidateFlags = false;
            }
        }
        /// <summary>
        /// Counterpart of SegmentsOnCollectionChanged for the prep list. It differs in three ways:
        /// it checks PrepSegments for modulated segments on add, it raises both PrepSegments and
        /// Segments, and it does not raise HasCurie. ClearPrepSegments unhooks it during Clear, so
        /// clearing does not trigger it.
        /// </summary>
        protected virtual void PrepSegmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (ISegment removed in args.OldItems)
                {
                    removed.PropertyChanged -= this.PrepSegmentOnPropertyChanged;
                }
            }

            foreach (var segment in this.PrepSegments)
            {
                // Prep segments receive the same combined snapshot as main segments, so each
                // segment sees the whole procedure.
                segment.SegmentCollection = this.AllSegments;

                segment.PropertyChanged -= this.PrepSegmentOnPropertyChanged;
                segment.PropertyChanged += this.PrepSegmentOnPropertyChanged;
            }

            if (args.NewItems != null && args.NewItems[0] is ModulateTemperatureSegment)
            {
                if (this.PrepSegments.Any(x => x is ModulateTemperatureSegment))
                {

                    List<KeyValuePair<int, string>> tempSignals = new List<KeyValuePair<int, string>>(this.Signals);
                    foreach (int signalId in this._instrumentService.Cortex.GetModulatedBasicSignals())
                    {
                        var kvp = new KeyValuePair<int, string>(signalId, this._instrumentService.SignalIdToName(signalId));
                        if (!tempSignals.Contains(kvp))
                        {
                            tempSignals.Add(kvp);
                        }
                    }
                    if (tempSignals.Count != this.Signals.Count())
                    {
                        this.Signals = tempSignals.ToArray();
                    }
                }
            }
            // Modulated signals are dropped only after a pure removal, and only when no
            // ModulateTemperature segment remains in either list.
            if (args.NewItems == null && args.OldItems != null && args.OldItems[0] is ModulateTemperatureSegment)
            {
                if (this.AllSegments.All(x => ((Segment)x).Type != SegmentType.ModulateTemperature))
                {
                    List<KeyValuePair<int, string>> tempSignals = new List<KeyValuePair<int, string>>(this.Signals);
                    List<int> modulatedIds = new List<int>(this._instrumentService.Cortex.GetModulatedBasicSignals());
                    modulatedIds.AddRange(this._instrumentService.Cortex.GetModulatedExtendedSignals());
                    foreach (int signalId in modulatedIds)
                    {
                        var kvp = new KeyValuePair<int, string>(signalId, this._instrumentService.SignalIdToName(signalId));
                        if (tempSignals.Contains(kvp))
                        {
                            tempSignals.Remove(kvp);
                        }
                    }
                    if (tempSignals.Count != this.Signals.Count())
                    {
                        this.Signals = tempSignals.ToArray();
                    }
                }
            }

            if (this.ValidateEnabled)
            {
                this.ForceRemainingTimeRefresh();
                this.Validate();
                this.RaisePropertyChanged("PrepSegments");
                this.RaisePropertyChanged("Segments");
            }
        }

        /// <summary>
        /// Handles edits to individual prep segments. Status and AsString changes refresh the time
        /// estimate when validation is on. The first prep segment entering Running stamps
        /// StartTime, which marks the start of the run. An AsString change also revalidates and
        /// raises "Procedure".
        /// </summary>
        private void PrepSegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!(sender is Segment))
            {
                return;
            }
            if (propertyChangedEventArgs.PropertyName == "Status"
                || propertyChangedEventArgs.PropertyName == "AsString")
            {
                if (this.ValidateEnabled)
                {
                    this.ForceRemainingTimeRefresh();
                }
                if (propertyChangedEventArgs.PropertyName == "Status")
                {
                    if (((Segment)sender).Status == SegmentStatus.Running)
                    {
                        // Only the first prep segment starts the clock. Later prep or main
                        // segments entering Running leave StartTime unchanged.
                        if (this.PrepSegments.FirstOrDefault() == sender)
                        {
                            this.ForceRemainingTimeRefresh();
                            this.StartTime = DateTime.Now;
                        }
                    }
                }
            }
            if (propertyChangedEventArgs.PropertyName == "Status")
            {
                // During a run, every Status change refreshes the estimate, even with validation
                // disabled.
                if (this.IsRunning)
                {
                    this.ForceRemainingTimeRefresh();
                }
            }
            if (propertyChangedEventArgs.PropertyName == "AsString")
            {
                if (this.ValidateEnabled)
                {
                    this.Validate();
                }
                this.RaisePropertyChanged("Procedure");
            }
        }

        #endregion

        /// <summary>
        /// Order matters here. PrepSegments must exist and be hooked before anything can add to it,
        /// and each setting is assigned through its setter so its handlers attach. Pressure limits
        /// come from the instrument's limits scaled by 100000, with a default of 200000.
        /// </summary>
        public JalraRixProcedure(IUnitsService unitsService, IMercuryInstrument instrumentService, Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService notificationService, IHPTGAModelChecker modelChecker = null)
            : base(unitsService, instrumentService, notificationService)
        {
            _pressureVariable = ThermalVariableConstants.Pressure;
            _flowrateVariable = VariableConstants.Flow1;
            this.MaxValue = 500;

            #region Not in manual actually

            this.PrepSegments = new ObservableCollection<ISegment>();
            
            this.PrepSegments.CollectionChanged += PrepSegmentsOnCollectionChanged;
            this.InitialPressure = new ValidatableVariableProperty(this._instrumentService.Limits.MinPressure * 100000, this._instrumentService.Limits.MaxPressure * 100000,
                200000.0, _pressureVariable, false, 3);
            this.InitialTemperature = new ValidatableVariableProperty(this._instrumentService.Limits.MinTemperature, this._instrumentService.Limits.MaxTemperature, 50.0, _temperatureVariable, false, 2);
            // Gas selection accepts 1 to 3 with default 1. The flow and pressure-rate settings
            // accept 0 to 100 with default 10.
            this.InitialGasSelection = new ValidatableProperty(1, 3, 1);
            this.InitialGasFlow = new ValidatableVariableProperty(0, 100, 10, _flowrateVariable);
            this.InitialPressureRate = new ValidatableProperty(0, 100, 10);

            // The three line flows share the same bounds and arguments. After creation, each flow
            // is given the other two lines' fields by reference through AddReferenceProperty.
            this.InitialGas2Flow = new HPTGAFlowValidatableVariableProperty(0, 100, 10,
                _flowrateVariable,
                true,
                150,
                false);
            this.InitialGas3Flow = new HPTGAFlowValidatableVariableProperty(0, 100, 10,
                _flowrateVariable,
                true,
                150,
                false);
            this.InitialGas4Flow = new HPTGAFlowValidatableVariableProperty(0, 100, 10,
                _flowrateVariable,
                true,
                150,
                false);

            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas2Flow).AddReferenceProperty(ref _initialGas3Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas2Flow).AddReferenceProperty(ref _initialGas4Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas3Flow).AddReferenceProperty(ref _initialGas2Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas3Flow).AddReferenceProperty(ref _initialGas4Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas4Flow).AddReferenceProperty(ref _initialGas3Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas4Flow).AddReferenceProperty(ref _initialGas2Flow);

            // The enable flags are created after the flows. Their setters only attach
            // GasEnableChanged, so compatibility and limits are first computed on the first
            // Enabled change.
            this.InitialGas2Enabled = new HPTGAGasEnableValidatableProperty();
            this.InitialGas3Enabled = new HPTGAGasEnableValidatableProperty();
            this.InitialGas4Enabled = new HPTGAGasEnableValidatableProperty();
            HPTGAModelChecker = modelChecker;
            #endregion
        }

        #region ICloneable implementation

        /// <summary>
        /// Copies base state, then replaces every setting with a clone of the source's through the
        /// setters, which disposes this instance's current objects. The flow references are then
        /// cleared and rebuilt so the clones refer to this procedure's fields rather than the
        /// source's.
        /// </summary>
        public override void CopyFrom(object o)
        {
           

            base.CopyFrom(o);

            JalraRixProcedure procedure = o as JalraRixProcedure;
            // The source is checked by CheckParameter.ForAsFailure before any of its fields are
            // read.
            CheckParameter.ForAsFailure(procedure);

            // Handle our local objects
            this.InitialGasFlow = (IValidatableProperty)procedure._initialGasFlow.Clone();
            this.InitialGasSelection = (IValidatableProperty)procedure._initialGasSelection.Clone();
            this.InitialPressure = (IValidatableProperty)procedure._initialPressure.Clone();
            this.InitialPressureRate = (IValidatableProperty)procedure._initialPressureRate.Clone();
            this.InitialTemperature = (IValidatableProperty)procedure._initialTemperature.Clone();

            this.InitialGas2Enabled = (IHPTGAGasEnableValidatableProperty)procedure._initialGas2Enabled.Clone();
            this.InitialGas2Flow = (IValidatableProperty)procedure._initialGas2Flow.Clone();
            this.InitialGas3Enabled = (IHPTGAGasEnableValidatableProperty)procedure._initialGas3Enabled.Clone();
            this.InitialGas3Flow = (IValidatableProperty)procedure._initialGas3Flow.Clone();
            this.InitialGas4Enabled = (IHPTGAGasEnableValidatableProperty)procedure._initialGas4Enabled.Clone();
            this.InitialGas4Flow = (IValidatableProperty)procedure._initialGas4Flow.Clone();

            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas2Flow).ClearReferences();
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas2Flow).AddReferenceProperty(ref _initialGas3Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas2Flow).AddReferenceProperty(ref _initialGas4Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas3Flow).ClearReferences();
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas3Flow).AddReferenceProperty(ref _initialGas4Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas3Flow).AddReferenceProperty(ref _initialGas2Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas4Flow).ClearReferences();
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas4Flow).AddReferenceProperty(ref _initialGas3Flow);
            ((IHPTGAFlowValidatableVariableProperty)this.InitialGas4Flow).AddReferenceProperty(ref _initialGas2Flow);

            // Copied through the property so listeners are notified.
            this.SkipWeightStabilization = procedure.SkipWeightStabilization;

            // Handle our local object collections
            this.ClearPrepSegments();
            foreach (Segment seg in procedure.PrepSegments)
            {
                PrepSegments.Add((Segment)seg.Clone());
            }
        }

        public override object Clone()
        {
            // The copy gets the same services but no model checker, then CopyFrom fills in the
            // state.
            JalraRixProcedure temp = new JalraRixProcedure(UnitsService, _instrumentService, _notificationService);
            temp.CopyFrom(this);
            return temp;
        }

        /// <summary>
        /// Disposes the base first, then unhooks and disposes each prep segment and swaps in an
        /// empty, unhooked collection. Assigning null to each setting runs its setter, which
        /// detaches and disposes the object.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (PrepSegments != null)
            {
                PrepSegments.CollectionChanged -= PrepSegmentsOnCollectionChanged;
                foreach (var command in PrepSegments)
                {
                    command.PropertyChanged -= PrepSegmentOnPropertyChanged;
                    command.Dispose();
                }
                PrepSegments = new ObservableCollection<ISegment>();
            }
            InitialPressure = null;
            InitialTemperature = null;
            InitialGasSelection = null;
            InitialGasFlow = null;
            InitialPressureRate = null;

            InitialGas2Enabled = null;
            InitialGas2Flow = null;
            InitialGas3Enabled = null;
            InitialGas3Flow = null;
            InitialGas4Enabled = null;
            InitialGas4Flow = null;
        }

        #endregion

        /// <summary>
        /// The collection handler is removed during Clear, so clearing raises no signal updates,
        /// validation or notifications. The segments are unhooked and disposed first, and the
        /// handler is restored afterwards.
        /// </summary>
        public void ClearPrepSegments()
        {
            PrepSegments.CollectionChanged -= PrepSegmentsOnCollectionChanged;
            foreach (var command in PrepSegments)
            {
                command.PropertyChanged -= PrepSegmentOnPropertyChanged;
                command.Dispose();
            }
            PrepSegments.Clear();
            PrepSegments.CollectionChanged += PrepSegmentsOnCollectionChanged;
        }

        /// <summary>
        /// Builds a new collection on every read, prep segments first and then main segments.
        /// Changes to the result do not affect either source list. ReEvaluateStatuses depends on
        /// this order when it looks up indices. Segments must not be null.
        /// </summary>
        public ObservableCollection<ISegment> AllSegments
        {
            get
            {
                var allSegments = new ObservableCollection<ISegment>();
                if (PrepSegments != null)
                {
                    foreach (var command in PrepSegments)
                    {
                        allSegments.Add(command);
                    }
                }

                foreach (var command in Segments)
                {
                    allSegments.Add(command);
                }
                return allSegments;
            }
        }

        /// <summary>
        /// Same model test as the first part of IsHPTGA750, without the optional checker.
        /// </summary>
        public bool IsGasBlendingCapable { get => (this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750 || this._instrumentService.Cortex.Model == MercuryInstrumentModels.HpTga750Lt); }

        private void UpdateInitialConditionsLimit()
        {
            if (InitialGas2Flow == null || InitialGas3Flow == null || InitialGas4Flow == null || InitialPressure == null || InitialTemperature == null || 
                InitialGas2Enabled == null || InitialGas3Enabled == null || InitialGas4Enabled == null)
            {
                return;
            }

            double minPressureConditions = this._instrumentService.Limits.MinPressure * 100000;
            double maxPressureConditions = this._instrumentService.Limits.MaxPressure * 100000;
            float minTemperatureConditions = this._instrumentService.Limits.MinTemperature;
            float maxTemperatureConditions = this._instrumentService.Limits.MaxTemperature;
            
            IRuboTgaCortex gartanor = this._instrumentService.Cortex as IRuboTgaCortex;
            // Runs only when the instrument's Cortex is an IRuboTgaCortex with a gas-line
            // dictionary; otherwise all limits stay as they were.
            if (gartanor != null && gartanor.GasLineDictionary != null)
            {
                if (gartanor.GasLineDictionary != null)
                {
                    // A line is used only when enabled and mapped in the dictionary. A disabled
                    // line keeps whatever flow range it had before.
                    if (_initialGas2Enabled.Enabled && gartanor.GasLineDictionary.ContainsKey(2))
                    {
                        GartanorGasTypeRecord gas2Type = gartanor.GasTypeRecords[gartanor.GasLineDictionary[2]];
                        minPressureConditions = (float)Math.Max(minPressureConditions, gas2Type.PressureMin);
                        maxPressureConditions = (float)Math.Min(maxPressureConditions, gas2Type.PressureMax);
                        minTemperatureConditions = (float)Math.Max(minTemperatureConditions, gas2Type.TempMin);
                        maxTemperatureConditions = (float)Math.Min(maxTemperatureConditions, gas2Type.TempMax);
                        InitialGas2Flow.MaxValue = gas2Type.FlowMax;
                        InitialGas2Flow.MinValue = gas2Type.FlowMin;
                    }
                    if (_initialGas3Enabled.Enabled && gartanor.GasLineDictionary.ContainsKey(3))
                    {
                        GartanorGasTypeRecord gas3Type = gartanor.GasTypeRecords[gartanor.GasLineDictionary[3]];
                        minPressureConditions = (float)Math.Max(minPressureConditions, gas3Type.PressureMin);
                        maxPressureConditions = (float)Math.Min(maxPressureConditions, gas3Type.PressureMax);
                        minTemperatureConditions = (float)Math.Max(minTemperatureConditions, gas3Type.TempMin);
                        maxTemperatureConditions = (float)Math.Min(maxTemperatureConditions, gas3Type.TempMax);
                        InitialGas3Flow.MaxValue = gas3Type.FlowMax;
                        InitialGas3Flow.MinValue = gas3Type.FlowMin;
                    }
                    if (_initialGas4Enabled.Enabled && gartanor.GasLineDictionary.ContainsKey(4))
                    {
                        GartanorGasTypeRecord gas4Type = gartanor.GasTypeRecords[gartanor.GasLineDictionary[4]];
                        minPressureConditions = (float)Math.Max(minPressureConditions, gas4Type.PressureMin);
                        maxPressureConditions = (float)Math.Min(maxPressureConditions, gas4Type.PressureMax);
                        minTemperatureConditions = (float)Math.Max(minTemperatureConditions, gas4Type.TempMin);
                        maxTemperatureConditions = (float)Math.Min(maxTemperatureConditions, gas4Type.TempMax);
                        InitialGas4Flow.MaxValue = gas4Type.FlowMax;
                        InitialGas4Flow.MinValue = gas4Type.FlowMin;
                    }

                    // Ranges are written even when no line contributed, which resets them to the
                    // instrument's full limits.
                    InitialPressure.MaxValue = maxPressureConditions;
                    InitialPressure.MinValue = minPressureConditions;
                    InitialTemperature.MaxValue = maxTemperatureConditions;
                    InitialTemperature.MinValue = minTemperatureConditions;
                    ((IHPTGAFlowValidatableVariableProperty)InitialGas2Flow).Enabled = _initialGas2Enabled.Enabled;
                    ((IHPTGAFlowValidatableVariableProperty)InitialGas3Flow).Enabled = _initialGas3Enabled.Enabled;
                    ((IHPTGAFlowValidatableVariableProperty)InitialGas4Flow).Enabled = _initialGas4Enabled.Enabled;
                }
            }
        }

        private void UpdateGasCompatibility()
        {
            if (InitialGas2Enabled == null || InitialGas3Enabled == null || InitialGas4Enabled == null)
            {
                return;
            }

            IRuboTgaCortex gartanor = this._instrumentService.Cortex as IRuboTgaCortex;
            if (gartanor != null && gartanor.GasLineDictionary != null)
            {
                if (gartanor.GasLineDictionary != null)
                {
                    // All three lines must be mapped; otherwise no flag is changed.
                    if (gartanor.GasLineDictionary.ContainsKey(2) && gartanor.GasLineDictionary.ContainsKey(3) && gartanor.GasLineDictionary.ContainsKey(4))
                    {
                        int gas2Behavior = gartanor.GasTypeRecords[gartanor.GasLineDictionary[2]].ChemicalBehavior;
                        int gas3Behavior = gartanor.GasTypeRecords[gartanor.GasLineDictionary[3]].ChemicalBehavior;
                        int gas4Behavior = gartanor.GasTypeRecords[gartanor.GasLineDictionary[4]].ChemicalBehavior;

                        bool gas1Compat = true;
                        bool gas2Compat = true;
                        bool gas3Compat = true;

                        if (InitialGas2Enabled.Enabled)
                        {
                            gas2Compat &= Math.Abs(gas3Behavior - gas2Behavior) < 2;
                            gas3Compat &= Math.Abs(gas4Behavior - gas2Behavior) < 2;
                        }

                        if (InitialGas3Enabled.Enabled)
                        {
                            gas1Compat &= Math.Abs(gas2Behavior - gas3Behavior) < 2;
                            gas3Compat &= Math.Abs(gas4Behavior - gas3Behavior) < 2;
                        }

                        if (InitialGas4Enabled.Enabled)
                        {
                            gas1Compat &= Math.Abs(gas2Behavior - gas4Behavior) < 2;
                            gas2Compat &= Math.Abs(gas3Behavior - gas4Behavior) < 2;
                        }

                        // Compatible is assigned only when it differs from the current value.
                        if (InitialGas2Enabled.Compatible != gas1Compat)
                        {
                            InitialGas2Enabled.Compatible = gas1Compat;
                        }

                        if (InitialGas3Enabled.Compatible != gas2Compat)
                        {
                            InitialGas3Enabled.Compatible = gas2Compat;
                        }

                        if (InitialGas4Enabled.Compatible != gas3Compat)
                        {
                            InitialGas4Enabled.Compatible = gas3Compat;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to changes of Enabled on a line's enable flag. Compatibility is recomputed
        /// before the limits, and both read all three lines.
        /// </summary>
        private void GasEnableChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IHPTGAGasEnableValidatableProperty.Enabled))
            {
                this.UpdateGasCompatibility();
                this.UpdateInitialConditionsLimit();
            }
        }
    }
}
