/*
 * Extends Procedure with four load and unload temperature limits, an end-of-test pan discard flag
 * and three sample-use flags, and keeps its signal list in step with instrument nodes. The
 * constructor builds the limits and subscribes to PropertyChanged on the PCA, Cortex and FEP
 * nodes. Dispose removes those handlers and disposes the limits by setting them to null. A PCA
 * IsEnabled change adds or removes signals 219 and 220, while Cortex and FEP changes only re-raise
 * Signals and IsFacsCooler. Clone builds a fresh instance, clears its default limits and then
 * calls CopyFrom, which copies the limits as clones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryDSCTestService
{
    public class DscProcedure : Procedure, IDscProcedure
    {
        #region members

        // define the load start and end temperatures
        private IValidatableVariableProperty _minLoadTemperature;
        private IValidatableVariableProperty _maxLoadTemperature;
        private IValidatableVariableProperty _minUnloadTemperature;
        private IValidatableVariableProperty _maxUnloadTemperature;
        
        /// <summary>
        /// Defaults to true; CopyFrom overwrites it with the source procedure's value.
        /// </summary>
        private bool _endOfTestDiscardPan = true;
        //init all to true on creation so that pan a is set as active pan during Procedure.CopyFrom
        private bool _useSampleA = true;
        private bool _useSampleB = true;
        private bool _useSampleC = true;
        /// <summary>
        /// Within this class it is only stored and handed on to the new instance that Clone
        /// creates.
        /// </summary>
        private readonly ISignalsService _signalService;


        #endregion

        #region constructor

        public DscProcedure(IUnitsService unitsService,
                            IMercuryInstrument instrumentService,
                            CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService notificationService,
                            ISignalsService signalService)
            : base(unitsService, instrumentService, notificationService)
        {
            _signalService = signalService;
            MinValue = 25;
            MaxValue = 600;

            // Each limit starts with a 0 to 200 range, with the minimums defaulting to 40 and the
            // maximums to 100, all tied to the base class's temperature variable; assigning
            // through the private setters attaches the error and change handlers.
            MinLoadTemperature = new ValidatableVariableProperty(min: 0,
                                                                 max: 200,
                                                                 value: 40,
                                                                 variable: _temperatureVariable,
                                                                 isCritical: false);
            MaxLoadTemperature = new ValidatableVariableProperty(min: 0,
                                                                 max: 200,
                                                                 value: 100,
                                                                 variable: _temperatureVariable,
                                                                 isCritical: false);
            MinUnloadTemperature = new ValidatableVariableProperty(min: 0,
                                                                   max: 200,
                                                                   value: 40,
                                                                   variable: _temperatureVariable,
                                                                   isCritical: false);
            MaxUnloadTemperature = new ValidatableVariableProperty(min: 0,
                                                                   max: 200,
                                                                   value: 100,
                                                                   variable: _temperatureVariable,
                                                                   isCritical: false);
            ((DSCInstrument)instrumentService).PCA.PropertyChanged += PcaOnPropertyChanged;
            // The PCA subscription just above casts instrumentService to DSCInstrument, so any
            // other IMercuryInstrument makes the constructor throw; the handlers attached here are
            // removed again in Dispose.
            instrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;
            // FEP may be null, so its handler is attached only when the node exists at
            // construction.
            if (instrumentService.FEP != null)
            {
                instrumentService.FEP.PropertyChanged += Fep_PropertyChanged;
            }

        }

        private void Fep_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two names matter because IsFacsCooler reads just CoolerType and IsOnline.
            if (e.PropertyName == nameof(DSCFEPNode.CoolerType) || e.PropertyName == nameof(DSCFEPNode.IsOnline))
            {
                RaisePropertyChanged(nameof(IsFacsCooler));
            }
        }

        /// <summary>
        /// True only when FEP is a DSCFEPNode that is online with a FACS cooler; a null instrument
        /// service, a null FEP or another node type gives false.
        /// </summary>
        public bool IsFacsCooler
        {
            get
            {
                var fep = _instrumentService?.FEP as DSCFEPNode;
                return fep != null && fep.IsOnline && fep.CoolerType == MercuryCoolerTypeEnum.FACS;
            }
        }

        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sample flags are matched by literal names on the Cortex node; the handler leaves
            // Signals unchanged and only tells listeners to read it again.
            if (e.PropertyName == "UseSampleA" ||
                e.PropertyName == "UseSampleB" ||
                e.PropertyName == "UseSampleC")
            {
                RaisePropertyChanged(nameof(Signals));
            }
        }

        private void PcaOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Other PCA property changes are ignored; the signal list only reacts to the enabled
            // state.
            if (propertyChangedEventArgs.PropertyName == nameof(IDscPcaNode.IsEnabled))
            {
                // Names come from the instrument, and KeyValuePair equality compares both id and
                // name, so an entry with id 219 but a different name counts as absent.
                KeyValuePair<int, string> blowerSampletemp = new KeyValuePair<int, string>(219, _instrumentService.SignalIdToName(219));
                KeyValuePair<int, string> blowerReferencetemp = new KeyValuePair<int, string>(220, _instrumentService.SignalIdToName(220));
                IDscPcaNode pca = ((DSCInstrument)_instrumentService).PCA;
                // The edits go to a copy so Signals is assigned at most once per event.
                var oldSignals = new List<KeyValuePair<int, string>>(Signals);
                // Blower signals are kept only when the PCA is enabled and the model is none of
                // the three listed; for example, an enabled PCA on a listed model takes the
                // removal branch.
                if (pca.IsEnabled &&
                    _instrumentService.Cortex.Model != MercuryInstrumentModels.InstrumentModel_DSC214Polyma419 &&
                    _instrumentService.Cortex.Model != MercuryInstrumentModels.InstrumentModel_DSC214PolymaUVIVO &&
                    _instrumentService.Cortex.Model != MercuryInstrumentModels.InstrumentModel_DSC214Polyma514)
                {
                    // The Contains checks keep a pair from being added twice when the event
                    // repeats.
                    if (!Signals.Contains(blowerSampletemp))
                    {
                        oldSignals.Add(blowerSampletemp);
                    }
                    if (!Signals.Contains(blowerReferencetemp))
                    {
                        oldSignals.Add(blowerReferencetemp);
                    }
                }
                else
                {
                    if (Signals.Contains(blowerSampletemp))
                    {
                        oldSignals.Remove(blowerSampletemp);
                    }
                    if (Signals.Contains(blowerReferencetemp))
                    {
                        oldSignals.Remove(blowerReferencetemp);
                    }
                }

                // Each add or remove shifts the count, so equal counts mean nothing changed; for
                // example, 5 signals plus both blower pairs gives 7 and triggers the assignment,
                // while a repeat event leaves 5 and raises no change.
                if (oldSignals.Count != Signals.Count())
                {
                    Signals = oldSignals.ToArray();
                }
            }
        }
        #endregion
        #region attributes

        /// <summary>
        /// The setter detaches and disposes the previous property before taking the new one, so
        /// this procedure owns whatever it holds; null is allowed and is how Clone and Dispose
        /// release a limit. The three other limit properties follow the same pattern.
        /// </summary>
        public IValidatableVariableProperty MinLoadTemperature
        {
            get => _minLoadTemperature;
            private set
            {
                if (_minLoadTemperature != null)
                {
                    _minLoadTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _minLoadTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _minLoadTemperature.Dispose();
                }
                _minLoadTemperature = value;
                if (_minLoadTemperature != null)
                {
                    _minLoadTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _minLoadTemperature.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged(nameof(MinLoadTemperature));
            }
        }

        public IValidatableVariableProperty MaxLoadTemperature
        {
            get => _maxLoadTemperature;
            private set
            {
                if (_maxLoadTemperature != null)
                {
                    _maxLoadTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _maxLoadTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _maxLoadTemperature.Dispose();
                }
                _maxLoadTemperature = value;
                if (_maxLoadTemperature != null)
                {
                    _maxLoadTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _maxLoadTemperature.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged(nameof(MaxLoadTemperature));
            }
        }

        public IValidatableVariableProperty MinUnloadTemperature
        {
            get => _minUnloadTemperature;
            private set
            {
                if (_minUnloadTemperature != null)
                {
                    _minUnloadTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _minUnloadTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _minUnloadTemperature.Dispose();
                }
                _minUnloadTemperature = value;
                if (_minUnloadTemperature != null)
                {
                    _minUnloadTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _minUnloadTemperature.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged(nameof(MinUnloadTemperature));
            }
        }

        public IValidatableVariableProperty MaxUnloadTemperature
        {
            get => _maxUnloadTemperature;
            private set
            {
                if (_maxUnloadTemperature != null)
                {
                    _maxUnloadTemperature.ErrorsChanged -= ValidateablePropertyErrorChange;
                    _maxUnloadTemperature.PropertyChanged -= AdvancedOptionChanged;
                    _maxUnloadTemperature.Dispose();
                }
                _maxUnloadTemperature = value;
                if (_maxUnloadTemperature != null)
                {
                    _maxUnloadTemperature.ErrorsChanged += ValidateablePropertyErrorChange;
                    _maxUnloadTemperature.PropertyChanged += AdvancedOptionChanged;
                }
                RaisePropertyChanged(nameof(MaxUnloadTemperature));
            }
        }
        public bool EndOfTestDiscardPan
        {
            get => _endOfTestDiscardPan;
            set => RaisePropertyChanged(value, ref _endOfTestDiscardPan, () => EndOfTestDiscardPan);
        }

        /// <summary>
        /// Setting the current value does nothing, and clearing A is silently refused while B and C
        /// are both false, so at least one sample flag stays true. For example, with A true and B
        /// and C false, setting A false leaves A true and raises no change.
        /// </summary>
        public bool UseSampleA
        {
            get => _useSampleA;
            set
            {
                if (_useSampleA == value) { return; }
                if (value == false && !(UseSampleB || UseSampleC)) { return; }
                RaisePropertyChanged(value, ref _useSampleA, () => UseSampleA);
            }
        }
        
        public bool UseSampleB
        {
            get => _useSampleB;
            set
            {
                if (_useSampleB == value) { return; }
                // Same rule as UseSampleA: B can only be cleared while A or C is set.
                if (value == false && !(UseSampleA || UseSampleC)) { return; }
                RaisePropertyChanged(value, ref _useSampleB, () => UseSampleB);
            }
        }
        
        public bool UseSampleC
        {
            get => _useSampleC;
            set
            {
                if (_useSampleC == value) { return; }
                // C can only be cleared while A or B is set.
                if (value == false && !(UseSampleA || UseSampleB)) { return; }
                RaisePropertyChanged(value, ref _useSampleC, () => UseSampleC);
            }
        }
        #endregion

        #region method overrides

        public override void CopyFrom(object o)
        {
            // Base state is copied first; the dereferences below assume the source is a
            // DscProcedure.
            base.CopyFrom(o);

            var thatDSCProcedure = o as DscProcedure;
            CheckParameter.ForAsFailure(thatDSCProcedure);

            EndOfTestDiscardPan = thatDSCProcedure.EndOfTestDiscardPan;

            // Limits are cloned rather than shared, so edits to this copy do not reach the source;
            // each setter disposes the limit it replaces.
            MinLoadTemperature = (IValidatableVariableProperty)thatDSCProcedure.MinLoadTemperature.Clone();
            MaxLoadTemperature = (IValidatableVariableProperty)thatDSCProcedure.MaxLoadTemperature.Clone();
            MinUnloadTemperature = (IValidatableVariableProperty)thatDSCProcedure.MinUnloadTemperature.Clone();
            MaxUnloadTemperature = (IValidatableVariableProperty)thatDSCProcedure.MaxUnloadTemperature.Clone();
            // Sample flags are first all set true, then copied in A, B, C order; clearing a
            // flag is rejected if no other flag is set at that moment.
            UseSampleA = true;
            UseSampleB = true;
            UseSampleC = true;
            // Resetting to true first keeps clears from being refused. For example, if this held
            // only A and the source only B, setting A false directly would be refused because B
            // and C were still false, leaving A on; after the reset, A false is accepted since B
            // is true, B stays true and C false is accepted.
            UseSampleA = thatDSCProcedure.UseSampleA;
            UseSampleB = thatDSCProcedure.UseSampleB;
            UseSampleC = thatDSCProcedure.UseSampleC;

        }

        /// <summary>
        /// The new instance subscribes to the same instrument events in its constructor, so it must
        /// be disposed like the original.
        /// </summary>
        public override object Clone()
        {
            var newDsc = new DscProcedure(UnitsService,
                                          _instrumentService,
                                          _notificationService, _signalService);
            // Nulling the defaults made by the constructor disposes them and drops their handlers
            // before CopyFrom assigns clones of this procedure's limits.
            newDsc.MinLoadTemperature = null;
            newDsc.MaxLoadTemperature = null;
            newDsc.MaxUnloadTemperature = null;
            newDsc.MinUnloadTemperature = null;

            newDsc.CopyFrom(this);

           return newDsc;
        }

        public override void Dispose()
        {
            // Handlers are removed with the same node checks used when they were attached; the PCA
            // check again casts to DSCInstrument.
            if (_instrumentService != null)
            {
                if (((DSCInstrument)_instrumentService).PCA != null)
                {
                    ((DSCInstrument)_instrumentService).PCA.PropertyChanged -= PcaOnPropertyChanged;
                }

                if (_instrumentService.Cortex != null)
                {
                    _instrumentService.Cortex.PropertyChanged -= Cortex_PropertyChanged;
                }

                if (_instrumentService.FEP != null)
                {
                    _instrumentService.FEP.PropertyChanged -= Fep_PropertyChanged;
                }
            }

            base.Dispose();
            // Nulling each limit through its setter unsubscribes and disposes it.
            MinLoadTemperature = null;
            MaxLoadTemperature = null;
            MinUnloadTemperature = null;
            MaxUnloadTemperature = null;
        }

        #endregion
    }
}
