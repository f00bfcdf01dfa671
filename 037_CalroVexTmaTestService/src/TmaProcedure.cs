/*
 * Holds the TMA-specific settings of a test procedure and keeps its signal list in step with its
 * segments. The settings are the sample size, method parameter, post-test temperature window, tray
 * weight, preload force and the pre-test auto-zero choice. Each validatable setting sits in a
 * wrapper whose setter unhooks and disposes the old wrapper and hooks the new one to the base
 * error and change handlers, so changing a range means swapping the wrapper. FEP change events
 * adjust the post-test window bounds and the probe-up flag. Adding or removing segments adds or
 * drops groups of signal ids in Signals and then revalidates. Clone and Dispose both rely on
 * assigning null to release every wrapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;

namespace CalroVex.TmaTestService
{
    public partial class TmaProcedure : Procedure, ITmaProcedure
    {
        #region fields

        private float standbyTemp;
        /// <summary>
        /// The instrument's FEP cast to the TMA interface; null when there is no instrument service
        /// or its FEP is some other type, in which case no FEP events are followed.
        /// </summary>
        private IMercuryTMAFEP fep;
        /// <summary>
        /// Read by UserAirCoolEnable only; null when the instrument service is null.
        /// </summary>
        private IMercuryGDM _gdm;
        private SampleShapesEnum _userSampleShape;
        /// <summary>
        /// Stored and raised like UserSampleShape, with no logic of its own here.
        /// </summary>
        private SampleShapesEnum _previousUserSampleShape;
        /// <summary>
        /// Checked by ValidatablePropertiesValid: params 1 to 3 for some sample shapes, 1 and 2 for
        /// others, none for the rest.
        /// </summary>
        private IValidatableProperty _sampleSizeParam1;
        private IValidatableProperty _sampleSizeParam2;
        private IValidatableProperty _sampleSizeParam3;
        /// <summary>
        /// Backing field for UserProcedureMode, which the ProcedureParameterType setter rewrites on
        /// every assignment.
        /// </summary>
        private ProcedureModeEnum _procedureMode;
        private ProcedureParameterTypeEnum _procedureParameterType;
        /// <summary>
        /// Replaced, not edited, whenever ProcedureParameterType changes, so its range always
        /// matches the current parameter type.
        /// </summary>
        private IValidatableProperty _methodParameter;
        private bool _sampleShapeInValid;
        private bool _usePostTestTempWindow;
        private bool _useDefaultPreloadForce;
        private IValidatableProperty _userMinPostTestTempWindowVal;
        private IValidatableProperty _userMaxPostTestTempWindowVal;
        private bool _userPostTestOpenFurnace;
        private bool _userPostTestProbeUp;
        private bool _userPostTestCoolerOff;
        /// <summary>
        /// Single source of truth for the Yes/No radio pair; the two radio getters rebuild their
        /// backing fields from it on every read.
        /// </summary>
        private bool _userpreTestAutoZeroDimension;
        /// <summary>
        /// Cached by the radio getters and setters; reads never return it without first recomputing
        /// it.
        /// </summary>
        private bool _yesRadioButton;
        private bool _noRadioButton;
        private IValidatableProperty _userstaticTrayWeight;
        private IValidatableProperty _userpreLoadForce;

        /// <summary>
        /// Temperature limits from the instrument; both stay 0 when the service or its Limits is
        /// null.
        /// </summary>
        private double _minValue;
        private double _maxValue;

        #endregion fields

        #region constructor

        /// <summary>
        /// Builds the TMA procedure with its sample size, method parameter, post-test window, tray
        /// weight and preload settings, and follows the FEP for probe and cooler changes.
        /// </summary>
        public TmaProcedure(IUnitsService unitsService, IMercuryInstrument instrumentService,
                            CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService notificationService)
            : base(unitsService, instrumentService, notificationService)
        {
            // The `as` cast gives null rather than throwing for a non-TMA FEP, which leaves the
            // window bound at 100 and skips the FEP subscription below.
            fep = instrumentService?.FEP as IMercuryTMAFEP;
            _gdm = instrumentService?.GDM;
            if (instrumentService?.Limits != null)
            {
                // Copied once here; later changes to the instrument limits are not followed,
                // though MinValue and MaxValue can be set directly.
                _minValue = instrumentService.Limits.MinTemperature;
                _maxValue = instrumentService.Limits.MaxTemperature;
            }

            // Assigning through the property setters, not the fields, is what hooks each new
            // wrapper's ErrorsChanged and PropertyChanged handlers.
            SampleSizeParam1 = new ValidatableProperty(0, 1000000, 0);
            SampleSizeParam2 = new ValidatableProperty(0, 1000000, 0);
            SampleSizeParam3 = new ValidatableProperty(0, 1000000, 0);
            _procedureMode = ProcedureModeEnum.NA;
            _procedureParameterType = ProcedureParameterTypeEnum.NONE;
            // Starts with the widest range used by ProcedureParameterType, matching the NONE type
            // assigned just above.
            UserMethodParameter = new ValidatableProperty(-1000000, 1000000, 0);

            // The post-test window runs 21 to 25 by default; its upper bound is 60 with a gaseous
            // cooler and 100 otherwise, as FEPOnPropertyChanged keeps it.
            double windowMax = fep != null && fep.CoolerType == MercuryTMACoolerTypeEnum.Gaseous ? 60 : 100;
            // Example: with a gaseous cooler the minimum starts at 21 and the maximum at 25, both
            // allowed from 0 to 60.
            UserMinPostTestTempWindowVal = new ValidatableProperty(0, windowMax, 21);
            UserMaxPostTestTempWindowVal = new ValidatableProperty(0, windowMax, 25);
            UserStaticTrayWeight = new ValidatableProperty(0, 1000000, 0);
            UserPreLoadForce = new ValidatableProperty(0, 1000000, 0);
            // Default preload is on from the start; the preload value wrapper is still built so it
            // can be validated.
            _useDefaultPreloadForce = true;

            // Subscribed only after every wrapper exists, because the handler writes to the window
            // wrappers' MaxValue.
            if (fep != null)
                fep.PropertyChanged += FEPOnPropertyChanged;
        }

        #endregion constructor

        #region private and protected methods

        /// <summary>
        /// Reacts to two FEP properties; fep is non-null here because the handler is attached only
        /// when it is.
        /// </summary>
        void FEPOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Switching to a flexural linear probe clears probe-up; other probe types leave the
            // flag as the user set it.
            if (propertyChangedEventArgs.PropertyName == "ProbeType" && fep.ProbeType == ProbeTypeEnum.FlexualLinear)
                UserPostTestProbeUp = false;
            // The bounds change on the existing wrappers rather than new ones, so current values
            // and subscriptions survive; a value of 80 stays 80 but falls outside 0 to 60 once the
            // cooler turns gaseous.
            if (propertyChangedEventArgs.PropertyName == "CoolerType")
            {
                if (fep.CoolerType == MercuryTMACoolerTypeEnum.Gaseous)
                {
                    // Null checks cover the window after Clone or Dispose has cleared the
                    // wrappers.
                    if (UserMinPostTestTempWindowVal != null)
                        UserMinPostTestTempWindowVal.MaxValue = 60;
                    if (UserMaxPostTestTempWindowVal != null)
                        UserMaxPostTestTempWindowVal.MaxValue = 60;
                }
                else
                {
                    if (UserMinPostTestTempWindowVal != null)
                        UserMinPostTestTempWindowVal.MaxValue = 100;
                    if (UserMaxPostTestTempWindowVal != null)
                        UserMaxPostTestTempWindowVal.MaxValue = 100;
                }
            }
        }
        #endregion private and protected methods

        #region public and internal properties
        /// <summary>
        /// RaisePropertyChanged with a ref field updates the field and notifies through the base
        /// class.
        /// </summary>
        public SampleShapesEnum UserSampleShape { get { return _userSampleShape; } set { RaisePropertyChanged(value, ref _userSampleShape, () => UserSampleShape); } }
        public SampleShapesEnum PreviousUserSampleShape { get { return _previousUserSampleShape; } set { RaisePropertyChanged(value, ref _previousUserSampleShape, () => PreviousUserSampleShape); } }
        /// <summary>
        /// Setter pattern shared by all wrapper properties: detach both handlers from the old
        /// wrapper and dispose it, store the new one, attach both handlers, then always raise
        /// change; null is accepted and just releases the old wrapper.
        /// </summary>
        public IValidatableProperty SampleSizeParam1
        {
            get { return _sampleSizeParam1; }
            set {
                // Unhooking before Dispose keeps the disposed wrapper from calling back into this
                // procedure.
                if (_sampleSizeParam1 != null)
                { _sampleSizeParam1.ErrorsChanged -= ValidateablePropertyErrorChange; _sampleSizeParam1.PropertyChanged -= AdvancedOptionChanged; _sampleSizeParam1.Dispose(); }
                _sampleSizeParam1 = value;
                if (_sampleSizeParam1 != null)
                { _sampleSizeParam1.ErrorsChanged += ValidateablePropertyErrorChange; _sampleSizeParam1.PropertyChanged += AdvancedOptionChanged; }
                RaisePropertyChanged("SampleSizeParam1"); }
        }
        /// <summary>
        /// Same swap-and-hook pattern as SampleSizeParam1.
        /// </summary>
        public IValidatableProperty SampleSizeParam2
        {
            get { return _sampleSizeParam2; }
            set {
                if (_sampleSizeParam2 != null)
                { _sampleSizeParam2.ErrorsChanged -= ValidateablePropertyErrorChange; _sampleSizeParam2.PropertyChanged -= AdvancedOptionChanged; _sampleSizeParam2.Dispose(); }
                _sampleSizeParam2 = value;
                if (_sampleSizeParam2 != null)
                { _sampleSizeParam2.ErrorsChanged += ValidateablePropertyErrorChange; _sampleSizeParam2.PropertyChanged += AdvancedOptionChanged; }
                RaisePropertyChanged("SampleSizeParam2"); }
        }
        /// <summary>
        /// Same swap-and-hook pattern; only the disc, conical, curved and spherical-rounded-tip
        /// shapes validate this third parameter.
        /// </summary>
        public IValidatableProperty SampleSizeParam3
        {
            get { return _sampleSizeParam3; }
            set{
                if (_sampleSizeParam3 != null)
                { _sampleSizeParam3.ErrorsChanged -= ValidateablePropertyErrorChange; _sampleSizeParam3.PropertyChanged -= AdvancedOptionChanged; _sampleSizeParam3.Dispose(); }
                _sampleSizeParam3 = value;
                if (_sampleSizeParam3 != null)
                { _sampleSizeParam3.ErrorsChanged += ValidateablePropertyErrorChange; _sampleSizeParam3.PropertyChanged += AdvancedOptionChanged; }
                RaisePropertyChanged("SampleSizeParam3"); }
        }
        /// <summary>
        /// Sets and notifies unconditionally, even when the mode is unchanged.
        /// </summary>
        public ProcedureModeEnum UserProcedureMode { get { return _procedureMode; } set { _procedureMode = value; RaisePropertyChanged("UserProcedureMode"); } }
        /// <summary>
        /// Each parameter type picks a method-parameter range and a mode; the current value carries
        /// into the new wrapper unchecked, so a value of 5 moving to Strain lands in a -1.2 to 1.2
        /// range and shows as an error only at validation.
        /// </summary>
        public ProcedureParameterTypeEnum ProcedureParameterType
        {
            get { return _procedureParameterType; }
            set
            {
                // Needs UserMethodParameter to be non-null here, since its DoubleValue is read
                // before the swap.
                if (value == ProcedureParameterTypeEnum.Strain)
                {
                    // The replacement goes through UserMethodParameter's setter, which disposes
                    // the old wrapper after DoubleValue has already been read from it.
                    UserMethodParameter = new ValidatableProperty(-1.2, 1.2, UserMethodParameter.DoubleValue);
                    // The mode is raised before _procedureParameterType is stored, so listeners to
                    // UserProcedureMode still read the old parameter type.
                    UserProcedureMode = ProcedureModeEnum.Dynamic;
                }
                else if (value == ProcedureParameterTypeEnum.Stress)
                {
                    UserMethodParameter = new ValidatableProperty(0, 100, UserMethodParameter.DoubleValue);
                    UserProcedureMode = ProcedureModeEnum.Static;
                }
                else if (value == ProcedureParameterTypeEnum.Displacement)
                {
                    UserMethodParameter = new ValidatableProperty(-1000000, 1000000, UserMethodParameter.DoubleValue);
                    UserProcedureMode = ProcedureModeEnum.Dynamic;
                }
                else
                { 
                    // NONE and any other value fall back to the wide range and the NA mode.
                    UserMethodParameter = new ValidatableProperty(-1000000, 1000000, UserMethodParameter.DoubleValue);
                    UserProcedureMode = ProcedureModeEnum.NA; 
                }
                // Stored last; the displace-recover branches of SegmentsOnCollectionChanged read
                // this field to choose signal ids.
                _procedureParameterType = value;
                RaisePropertyChanged("ProcedureParameterType"); 
            }
        }
        /// <summary>
        /// Same swap-and-hook pattern; ProcedureParameterType relies on it to dispose the wrapper
        /// it replaces.
        /// </summary>
        public IValidatableProperty UserMethodParameter
        {
            get { return _methodParameter; }
            set {
                if (_methodParameter != null)
                {
                    _methodParameter.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _methodParameter.PropertyChanged -= AdvancedOptionChanged;
                    _methodParameter.Dispose();
                }                
                _methodParameter = value;
                if (_methodParameter != null)
                {
                    _methodParameter.ErrorsChanged += ValidateablePropertyErrorChange;
                    _methodParameter.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("UserMethodParameter"); 
            }
        }

        public bool SampleShapeInValid
        {
            get { return _sampleShapeInValid; }
            set { RaisePropertyChanged(value, ref _sampleShapeInValid, () => SampleShapeInValid); }
        }

        /// <summary>
        /// Part of the UserAirCoolEnable condition, which raises no change of its own when this
        /// flag changes.
        /// </summary>
        public bool UsePostTestTempWindow { get { return _usePostTestTempWindow; } set { RaisePropertyChanged(value, ref _usePostTestTempWindow, () => UsePostTestTempWindow); } }
        /// <summary>
        /// When true the UserPreLoadForce value is expected to be ignored elsewhere; it is still
        /// validated below regardless.
        /// </summary>
        public bool UseDefaultPreloadForce { get { return _useDefaultPreloadForce; } set { RaisePropertyChanged(value, ref _useDefaultPreloadForce, () => UseDefaultPreloadForce); } }
        /// <summary>
        /// Besides its own change, raises StandbyTemperature, but only when the wrapper is swapped;
        /// value edits inside the wrapper go through AdvancedOptionChanged instead.
        /// </summary>
        public IValidatableProperty UserMinPostTestTempWindowVal
        {
            get { return _userMinPostTestTempWindowVal; }
            set
            {
                if (_userMinPostTestTempWindowVal != null)
                { _userMinPostTestTempWindowVal.ErrorsChanged -= ValidateablePropertyErrorChange; _userMinPostTestTempWindowVal.PropertyChanged -= AdvancedOptionChanged; _userMinPostTestTempWindowVal.Dispose(); }
                _userMinPostTestTempWindowVal = value;
                if (_userMinPostTestTempWindowVal != null)
                { _userMinPostTestTempWindowVal.ErrorsChanged += ValidateablePropertyErrorChange; _userMinPostTestTempWindowVal.PropertyChanged += AdvancedOptionChanged; }
                RaisePropertyChanged("StandbyTemperature");
                RaisePropertyChanged("UserMinPostTestTempWindowVal");
            }
        }
        /// <summary>
        /// Mirrors UserMinPostTestTempWindowVal, including the extra StandbyTemperature
        /// notification.
        /// </summary>
        public IValidatableProperty UserMaxPostTestTempWindowVal
        {
            get { return _userMaxPostTestTempWindowVal; }
            set
            {
                if (_userMaxPostTestTempWindowVal != null)
                { _userMaxPostTestTempWindowVal.ErrorsChanged -= ValidateablePropertyErrorChange; _userMaxPostTestTempWindowVal.PropertyChanged -= AdvancedOptionChanged; _userMaxPostTestTempWindowVal.Dispose(); }
                _userMaxPostTestTempWindowVal = value;
                if (_userMaxPostTestTempWindowVal != null)
                { _userMaxPostTestTempWindowVal.ErrorsChanged += ValidateablePropertyErrorChange; _userMaxPostTestTempWindowVal.PropertyChanged += AdvancedOptionChanged; }
                RaisePropertyChanged("StandbyTemperature");
                RaisePropertyChanged("UserMaxPostTestTempWindowVal");
            }
        }
        public bool UserPostTestOpenFurnace { get { return _userPostTestOpenFurnace; } set { RaisePropertyChanged(value, ref _userPostTestOpenFurnace, () => UserPostTestOpenFurnace); } }
        /// <summary>
        /// Computed on each read with no backing field or notification; true only with an online
        /// GDM, a non-gaseous cooler, the post-test window in use and the furnace opening after the
        /// test.
        /// </summary>
        public bool UserAirCoolEnable
        {
            // The null checks come first, so a missing GDM or FEP gives false instead of throwing.
            get { return _gdm != null && fep != null && _gdm.IsOnline && fep.CoolerType != MercuryTMACoolerTypeEnum.Gaseous && UsePostTestTempWindow && UserPostTestOpenFurnace; }
        }

        /// <summary>
        /// Sets without comparing, so every assignment raises both StandbyTemperature and its own
        /// change; FEPOnPropertyChanged uses this setter to clear it.
        /// </summary>
        public bool UserPostTestProbeUp
        {
            get { return _userPostTestProbeUp; }
            set
            {
                _userPostTestProbeUp = value;
                RaisePropertyChanged("StandbyTemperature");
                RaisePropertyChanged("UserPostTestProbeUp");
            }
        }
        public bool UserPostTestCoolerOff { get { return _userPostTestCoolerOff; } set { RaisePropertyChanged(value, ref _userPostTestCoolerOff, () => UserPostTestCoolerOff); } }
        /// <summary>
        /// Reading true also sets _yesRadioButton, keeping the Yes cache in step; reading false
        /// leaves the caches alone.
        /// </summary>
        public bool UserPreTestAutoZeroDimension
        {
            get { if (_userpreTestAutoZeroDimension) _yesRadioButton = true; return _userpreTestAutoZeroDimension; }
            set
            {
                RaisePropertyChanged(value, ref _userpreTestAutoZeroDimension, () => UserPreTestAutoZeroDimension);
               
            }
        }
        /// <summary>
        /// The getter recomputes the cache from UserPreTestAutoZeroDimension on every read, so the
        /// returned value cannot drift from the underlying choice.
        /// </summary>
        public bool YesRadioButton
        {
            get { if (UserPreTestAutoZeroDimension == true) { _yesRadioButton = true; return _yesRadioButton; } else { _yesRadioButton = false; return _yesRadioButton; } }

            set
            {
                // Only a true assignment drives the choice: it clears No's cache and sets
                // auto-zero on; assigning false changes nothing but this cache.
                if (value == true)
                {
                    _noRadioButton = false;
                    UserPreTestAutoZeroDimension = true;
                }
                // Example: setting Yes to true sets auto-zero true, after which NoRadioButton
                // reads false without being assigned.
                RaisePropertyChanged(value, ref _yesRadioButton, () => YesRadioButton);

            }
        }
        /// <summary>
        /// Mirror of YesRadioButton: reads true exactly when auto-zero is off.
        /// </summary>
        public bool NoRadioButton
        {
            get { if (UserPreTestAutoZeroDimension == false) { _noRadioButton = true;  return _noRadioButton; } else { _noRadioButton = false;  return _noRadioButton; } }
            set
            {
                // Only true drives the choice, clearing Yes's cache and switching auto-zero off.
                if (value == true)
                {
                    _yesRadioButton = false;
                    UserPreTestAutoZeroDimension = false;
                }
                RaisePropertyChanged(value, ref _noRadioButton, () => NoRadioButton);

            }
        }

        /// <summary>
        /// Same swap-and-hook pattern as the sample size wrappers.
        /// </summary>
        public IValidatableProperty UserStaticTrayWeight
        {
            get { return _userstaticTrayWeight; }
            set
            {
                if (_userstaticTrayWeight != null){
                    _userstaticTrayWeight.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _userstaticTrayWeight.PropertyChanged -= AdvancedOptionChanged;
                    _userstaticTrayWeight.Dispose();
                }              
                _userstaticTrayWeight = value;
                if (_userstaticTrayWeight != null)
                {
                    _userstaticTrayWeight.ErrorsChanged += ValidateablePropertyErrorChange;
                    _userstaticTrayWeight.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("UserStaticTrayWeight"); 
            }            
        }
        /// <summary>
        /// Same swap-and-hook pattern; its value applies only when UseDefaultPreloadForce is false.
        /// </summary>
        public IValidatableProperty UserPreLoadForce
        {
            get { return _userpreLoadForce; }
            set
            {
                if (_userpreLoadForce != null){
                    _userpreLoadForce.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _userpreLoadForce.PropertyChanged -= AdvancedOptionChanged;
                    _userpreLoadForce.Dispose();               
                }
               
                _userpreLoadForce = value;
                if (_userpreLoadForce != null)
                {
                    _userpreLoadForce.ErrorsChanged += ValidateablePropertyErrorChange;
                    _userpreLoadForce.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged("UserPreLoadForce"); 
            }
            
        }

        /// <summary>
        /// Overrides the base limits with the values taken from the instrument in the constructor;
        /// the setters raise no change notification.
        /// </summary>
        public override double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public override double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        #endregion public and internal properties

        #region Overrides of Procedure

        /// <summary>
        /// Rehooks segment events, then grows or shrinks Signals by segment kind, and finally
        /// revalidates; only the first added or removed item's type decides which group is touched.
        /// </summary>
        protected override void SegmentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {

            // Removed segments stop reporting changes to this procedure.
            if (args.OldItems != null)
            {
                foreach (ISegment removed in args.OldItems)
                {
                    removed.PropertyChanged -= SegmentOnPropertyChanged;
                }
            }

            // Unsubscribing before subscribing leaves each current segment with exactly one
            // handler, even for segments hooked on an earlier change.
            foreach (ISegment seg in Segments)
            {
                // Every segment, not just new ones, is pointed at the current collection.
                seg.SegmentCollection = Segments;
                seg.PropertyChanged -= SegmentOnPropertyChanged;
                seg.PropertyChanged += SegmentOnPropertyChanged;
            }

            // For a multi-item add, only NewItems[0] is inspected, so later items of other kinds
            // add no signals.
            if (args.NewItems != null)
            {
                if (args.NewItems[0] is ModulateTemperatureSegment)
                {
                    if (Segments.Any(x => x is ModulateTemperatureSegment))
                    {
                        // Works on a copy of Signals; pairs are compared on both id and name, so
                        // an id is added once as long as its name lookup is stable.
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);

                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(161, _instrumentService.SignalIdToName(161));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(162, _instrumentService.SignalIdToName(162));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        // The modulated basic ids come from the instrument's Cortex at call time,
                        // not from a fixed list.
                        foreach (int s in _instrumentService.Cortex.GetModulatedBasicSignals())
                        {
                            comp = new KeyValuePair<int, string>(s, _instrumentService.SignalIdToName(s));
                            if (!signals.Contains(comp))
                                signals.Add(comp);
                        }

                        // Reassigns Signals only when the count grew, so an add that changed
                        // nothing leaves the array as it was.
                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // Force modulation adds the largest group; 47, 48 and 171 are also added by other
                // segment kinds, which the removal branches account for.
                if (args.NewItems[0] is ModulateForceSegment)
                {
                    if (Segments.Any(x => x is ModulateForceSegment))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);

                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(120, _instrumentService.SignalIdToName(120));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(132, _instrumentService.SignalIdToName(132));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(171, _instrumentService.SignalIdToName(171));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(137, _instrumentService.SignalIdToName(137));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(138, _instrumentService.SignalIdToName(138));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(178, _instrumentService.SignalIdToName(178));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(179, _instrumentService.SignalIdToName(179));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(180, _instrumentService.SignalIdToName(180));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(170, _instrumentService.SignalIdToName(170));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // Strain and stress ramps share one group of two ids.
                if (args.NewItems[0] is RampStressSegment || args.NewItems[0] is RampStrainSegment)
                {
                    if (Segments.Any(x => x is RampStrainSegment) || Segments.Any(x => x is RampStressSegment))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);

                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // Which extra pair is added depends on the parameter type at the moment of adding;
                // changing ProcedureParameterType later does not revise the list.
                if (args.NewItems[0] is DisplaceRecoverSegment)
                {
                    if (Segments.Any(x => x is DisplaceRecoverSegment))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);

                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        comp = new KeyValuePair<int, string>(53, _instrumentService.SignalIdToName(53));
                        if (!signals.Contains(comp))
                            signals.Add(comp);

                        // Under Stress the pair is 171 and 49, otherwise 51 and 52.
                        if (_procedureParameterType == ProcedureParameterTypeEnum.Stress)
                        {

                            comp = new KeyValuePair<int, string>(171, _instrumentService.SignalIdToName(171));
                            if (!signals.Contains(comp))
                                signals.Add(comp);
                            comp = new KeyValuePair<int, string>(49, _instrumentService.SignalIdToName(49));
                            if (!signals.Contains(comp))
                                signals.Add(comp);
                        }
                        else
                        {
                            comp = new KeyValuePair<int, string>(51, _instrumentService.SignalIdToName(51));
                            if (!signals.Contains(comp))
                                signals.Add(comp);
                            comp = new KeyValuePair<int, string>(52, _instrumentService.SignalIdToName(52));
                            if (!signals.Contains(comp))
                                signals.Add(comp);
                        }

                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }
            }

            // Removal only drops a group when no segment of that kind is left. Ids shared with
            // another segment kind stay while a segment of that kind is left.
            if (args.NewItems == null && args.OldItems != null)
            {
                // Compared by Type rather than by class; the cast to Segment throws if any
                // remaining item is some other ISegment.
                if (args.OldItems[0] is ModulateTemperatureSegment)
                {
                    // if our new segment collection doesn't any modulate segments
                    if (Segments.All(x => ((Segment)x).Type != SegmentType.ModulatedTemperature))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);
                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(161, _instrumentService.SignalIdToName(161));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(162, _instrumentService.SignalIdToName(162));
                        if (signals.Contains(comp))
                            signals.Remove(comp);

                        // Removal clears both the basic and the extended modulated ids, though
                        // adding puts in only the basic ones.
                        List<int> modulatedSignals = new List<int>(_instrumentService.Cortex.GetModulatedBasicSignals());
                        modulatedSignals.AddRange(_instrumentService.Cortex.GetModulatedExtendedSignals());

                        foreach (int s in modulatedSignals)
                        {
                            comp = new KeyValuePair<int, string>(s, _instrumentService.SignalIdToName(s));
                            if (signals.Contains(comp))
                                signals.Remove(comp);
                        }

                        // Reassigns only when something was removed.
                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // The All check on Type plus the Any check on class together keep 47 and 48 while
                // any segment that added them remains.
                if (args.OldItems[0] is RampStrainSegment || args.OldItems[0] is RampStressSegment)
                {
                    // 47 and 48 stay while a modulated-force or displace-recover segment needs them.
                    if (Segments.All(x => (x as ISegment).Type != SegmentType.RampStrain) && Segments.All(x => (x as ISegment).Type != SegmentType.RampStress)
                        && !Segments.Any(x => x is ModulateForceSegment || x is DisplaceRecoverSegment))
                    {
                        // comp and comp1 hold ids 47 and 48, the whole group a ramp adds.
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);
                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        KeyValuePair<int, string> comp1 = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        if (signals.Contains(comp1))
                            signals.Remove(comp1);

                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // Runs only when the last displace-recover segment is gone.
                if (args.OldItems[0] is DisplaceRecoverSegment)
                {
                    if (Segments.All(x => (x as ISegment).Type != SegmentType.DisplaceRecover))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);
                        // 47 and 48 stay while a ramp or modulated-force segment needs them, and 171
                        // while a modulated-force segment does.
                        bool modulateForce = Segments.Any(x => x is ModulateForceSegment);
                        // Example: removing the last displace-recover segment while a ramp remains
                        // keeps 47 and 48 but drops 53.
                        bool rampOrModulate = modulateForce || Segments.Any(x => x is RampStrainSegment || x is RampStressSegment);
                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        if (!rampOrModulate && signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (!rampOrModulate && signals.Contains(comp))
                            signals.Remove(comp);
                        // 53 belongs to displace-recover alone, so it is always dropped here.
                        comp = new KeyValuePair<int, string>(53, _instrumentService.SignalIdToName(53));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        // The pair removed follows the current parameter type, which decides
                        // between 171/49 and 51/52 just as on add.
                        if (_procedureParameterType == ProcedureParameterTypeEnum.Stress)
                        {

                            comp = new KeyValuePair<int, string>(171, _instrumentService.SignalIdToName(171));
                            if (!modulateForce && signals.Contains(comp))
                                signals.Remove(comp);
                            comp = new KeyValuePair<int, string>(49, _instrumentService.SignalIdToName(49));
                            if (signals.Contains(comp))
                                signals.Remove(comp);
                        }
                        else
                        {
                            comp = new KeyValuePair<int, string>(51, _instrumentService.SignalIdToName(51));
                            if (signals.Contains(comp))
                                signals.Remove(comp);
                            comp = new KeyValuePair<int, string>(52, _instrumentService.SignalIdToName(52));
                            if (signals.Contains(comp))
                                signals.Remove(comp);
                        }
                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }

                // Runs only when no force-modulation segment is left.
                if (args.OldItems[0] is ModulateForceSegment)
                {
                    // if our new segment collection doesn't any modulate segments
                    if (Segments.All(x => (x as ISegment).Type != SegmentType.ModulatedForce))
                    {
                        List<KeyValuePair<int, string>> signals = new List<KeyValuePair<int, string>>(Signals);
                        KeyValuePair<int, string> comp = new KeyValuePair<int, string>(120, _instrumentService.SignalIdToName(120));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(132, _instrumentService.SignalIdToName(132));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        // 47 and 48 stay while a ramp or displace-recover segment needs them, and
                        // 171 while a displace-recover segment added it under Stress.
                        bool displaceRecover = Segments.Any(x => x is DisplaceRecoverSegment);
                        // A displace-recover or ramp segment still needs 47 and 48.
                        bool rampOrDisplace = displaceRecover || Segments.Any(x => x is RampStrainSegment || x is RampStressSegment);
                        comp = new KeyValuePair<int, string>(47, _instrumentService.SignalIdToName(47));
                        if (!rampOrDisplace && signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(48, _instrumentService.SignalIdToName(48));
                        if (!rampOrDisplace && signals.Contains(comp))
                            signals.Remove(comp);
                        // 171 survives only when a displace-recover segment remains under Stress,
                        // the one other case that adds it.
                        comp = new KeyValuePair<int, string>(171, _instrumentService.SignalIdToName(171));
                        if (!(displaceRecover && _procedureParameterType == ProcedureParameterTypeEnum.Stress) && signals.Contains(comp))
                            signals.Remove(comp);
                        // The remaining force ids are added by no other segment kind, so they are
                        // always dropped.
                        comp = new KeyValuePair<int, string>(137, _instrumentService.SignalIdToName(137));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(138, _instrumentService.SignalIdToName(138));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(178, _instrumentService.SignalIdToName(178));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(179, _instrumentService.SignalIdToName(179));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(180, _instrumentService.SignalIdToName(180));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        comp = new KeyValuePair<int, string>(170, _instrumentService.SignalIdToName(170));
                        if (signals.Contains(comp))
                            signals.Remove(comp);
                        if (signals.Count != Signals.Count())
                            Signals = signals.ToArray();
                    }
                }
            }

            // Skipped while validation is off, so bulk edits can change segments without
            // revalidating each time.
            if (ValidateEnabled)
            {
                ForceRemainingTimeRefresh();
                Validate(false);
                // Raised after validation so listeners read Segments with the validity already
                // updated.
                RaisePropertyChanged("Segments");
            }
        }

        /// <summary>
        /// Re-validates each wrapper in a fixed order and stops at the first error, setting
        /// InvalidText to that field's message; which sample size params are checked depends on the
        /// shape.
        /// </summary>
        protected override bool ValidatablePropertiesValid()
        {
            // Shapes not listed, and any new shape, skip sample size checks entirely.
            switch (UserSampleShape)
            {
                case SampleShapesEnum.Disc:
                case SampleShapesEnum.Conical:
                case SampleShapesEnum.CurvedSample:
                case SampleShapesEnum.SphericalRoundedTip:
                    if (SampleSizeParam1 != null)
                    {
                        SampleSizeParam1.ReValidate();
                        if (SampleSizeParam1.HasErrors)
                        {
                            InvalidText = ThermalResources.Properties.Resources.SampleParam1Error;
                            return false;
                        }
                    }
                    if (SampleSizeParam2 != null)
                    {
                        SampleSizeParam2.ReValidate();
                        if (SampleSizeParam2.HasErrors)
                        {
                            InvalidText = ThermalResources.Properties.Resources.SampleParam2Error;
                            return false;
                        }
                    }
                    if (SampleSizeParam3 != null)
                    {
                        SampleSizeParam3.ReValidate();
                        if (SampleSizeParam3.HasErrors)
                        {
                            InvalidText = ThermalResources.Properties.Resources.SampleParam3Error;
                            return false;
                        }
                    }
                    break;
                // Ball, penetration and freely moving cylinder shapes use two size params, so
                // param 3 is not checked.
                case SampleShapesEnum.CylindricalBall:
                case SampleShapesEnum.SphericalBall:
                case SampleShapesEnum.Penetration:
                case SampleShapesEnum.FreelyMovingCylinder:
                    if (SampleSizeParam1 != null)
                    {
                        SampleSizeParam1.ReValidate();
                        if (SampleSizeParam1.HasErrors)
                        {
                            InvalidText = ThermalResources.Properties.Resources.SampleParam1Error;
                            return false;
                        }
                    }
                    if (SampleSizeParam2 != null)
                    {
                        SampleSizeParam2.ReValidate();
                        if (SampleSizeParam2.HasErrors)
                        {
                            InvalidText = ThermalResources.Properties.Resources.SampleParam2Error;
                            return false;
                        }
                    }
                    break;
                default:
                    break;
            }
            // ReValidate is called before reading HasErrors so an error from a range change (as in
            // ProcedureParameterType) shows up even if the value was not touched.
            if (UserMethodParameter != null)
            {
                UserMethodParameter.ReValidate();
                if (UserMethodParameter.HasErrors)
                {
                    InvalidText = ThermalResources.Properties.Resources.ParameterError;
                    return false;
                }
            }
            if (UserStaticTrayWeight != null)
            {
                UserStaticTrayWeight.ReValidate();
                if (UserStaticTrayWeight.HasErrors)
                {
                    InvalidText = ThermalResources.Properties.Resources.WeightTrayError;
                    return false;
                }
            }
            if (UserPreLoadForce != null)
            {
                UserPreLoadForce.ReValidate();
                if (UserPreLoadForce.HasErrors)
                {
                    InvalidText = ThermalResources.Properties.Resources.PreloadError;
                    return false;
                }
            }
            // A window error returns false without setting InvalidText, so any earlier message
            // stays in place.
            if (UserMinPostTestTempWindowVal != null)
            {
                UserMinPostTestTempWindowVal.ReValidate();
                if (UserMinPostTestTempWindowVal.HasErrors)
                {
                    return false;
                }
            }
            if(UserMaxPostTestTempWindowVal != null)
            {
                UserMaxPostTestTempWindowVal.ReValidate();
                if (UserMaxPostTestTempWindowVal.HasErrors)
                {
                    return false;
                }
            }
            // True also when every wrapper is null, as after Dispose.
            return true;
        }

        #endregion Overrides of Procedure

        #region Implementation of ICloneable

        /// <summary>
        /// The initializer assigns null to each wrapper, which disposes and unhooks the ones the
        /// constructor built before CopyFrom fills in the copy.
        /// </summary>
        public override object Clone()
        { 
            // The copy shares this procedure's services and subscribes to the same FEP through its
            // own constructor.
            TmaProcedure p = new TmaProcedure(UnitsService, _instrumentService, _notificationService)
            {
                SampleSizeParam1 = null,
                SampleSizeParam2 = null,
                SampleSizeParam3 = null,
                UserMethodParameter = null,
                UserMinPostTestTempWindowVal = null,
                UserMaxPostTestTempWindowVal = null,
                UserStaticTrayWeight = null,
                UserPreLoadForce = null
            };
            p.CopyFrom(this);

            return p;
        }

        #endregion Implementation of ICloneable

        #region Implementation of IDisposable

        /// <summary>
        /// Base disposal runs first, then each null assignment unhooks and disposes the matching
        /// wrapper through its setter.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // After this, any code that reads UserMethodParameter.DoubleValue, such as the
            // ProcedureParameterType setter, will throw.
            SampleSizeParam1 = null;
            SampleSizeParam2 = null;
            SampleSizeParam3 = null;
            UserMethodParameter = null;
            UserMinPostTestTempWindowVal = null;
            UserMaxPostTestTempWindowVal = null;
            UserStaticTrayWeight = null;
            UserPreLoadForce = null;
        }

        #endregion Implementation of IDisposable
    }
}
