/*
 * Specializes the Mercury instrument for TMA, so that signals, procedures, pan types and sample
 * shapes all come from the TMA types. Both constructors set Limits. InitializeDefinitions
 * registers the procedure set and get commands, builds the cortex, GDM, FEP and FCM nodes, and
 * subscribes to FEP and Cortex property changes. The sample-shape list is shared state: it is
 * replaced whenever the FEP probe type changes and reset to the full set on disconnect, and each
 * replacement raises a change notification. The real-time signal list depends on the user level
 * and on whether the cortex model is TMA_EM, and the busy state of the cortex decides CanRun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTma.ProcedureClasses;
using CalroVex.InstrumentMercuryTma.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercuryTma.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTma
{
    /// <inheritdoc cref="IMercuryTmaInstrument" />
    public class MercuryTmaInstrument : MercuryInstrument, IMercuryTmaInstrument
    {
        /// <summary>
        /// Null until the first read of PanTypesList, which builds and caches it.
        /// </summary>
        private List <MercuryPanType> _panTypeList;
        /// <summary>
        /// Starts empty and is only ever replaced as a whole through SampleShapePairs, so each new
        /// list raises a change notification.
        /// </summary>
        private List<KeyValuePair<SampleShapesEnum, string>> _sampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>();

        /// <inheritdoc />
        public MercuryTmaInstrument(IMercuryCommsEx comms)
            : base(comms)
        {
            // Both constructors run Initialize, so Limits exists whether or not comms are
            // supplied.
            Initialize();
        }

        /// <inheritdoc />
        public MercuryTmaInstrument()
        {
            Initialize();
        }
        private void Initialize()
        {
            // The limits object holds a reference back to this instrument.
            Limits = new MercuryTmaInstrumentLimits(this);
        }

        /// <inheritdoc />
        public override string InstrumentTypeName => "TMA";

        /// <inheritdoc />
        public override List<string> GetSupportedSignalNames()
        {
            // Includes every member of the enum, None among them.
            return Enum.GetNames(typeof (TmaSignalIds)).ToList();
        }

        #region IMercuryInstrument Implementation

        /// <inheritdoc />
        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.TMA;

        /// <inheritdoc />
        public override string GetInstrumentTypeUserString => "TMA";

        /// <inheritdoc />
        public override int SignalNameToId(string name)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name; a
            // numeric string such as "5" is also accepted and returns 5.
            return (int)Enum.Parse(typeof(TmaSignalIds), name);
        }

        /// <inheritdoc />
        public override string SignalIdToName(int id) { 
            // An id with no matching member comes back as its decimal digits, since enum ToString
            // falls back to the number.
            return ((TmaSignalIds)id).ToString();
        }

        /// <inheritdoc />
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC) {
            // Local copies of the limits, used only by the two verification cases below.
            var LowerTemperatureLimit = lowerLimitC;
            var upperTemperatureLimit = upperLimitC;

            IMercuryProcedure procedure;
            // Each supported type gets a fresh instance on every call. Probe_Motion_Resume reuses
            // the plain probe-motion class, and any unlisted type throws
            // UnknownProcedureTypeException carrying the type's integer value.
            switch (type)
            {
                case MercuryProcedureType.StandardCustom:
                    procedure = new TmaStandardCustomProcedure();
                    break;
                case MercuryProcedureType.CalibrationTemperature:
                    procedure = new TMATempCalibrationProcedure();
                    break;
                case MercuryProcedureType.CalibrationCTE:
                    procedure = new TMACTECalibrationProcedure();
                    break;
                case MercuryProcedureType.CalibrationMTMACTE:
                    procedure = new TMAMTMACTECalibrationProcedure();
                    break;
                case MercuryProcedureType.TempRamp:
                    procedure = new TmaTempRampProcedure();
                    break;
                case MercuryProcedureType.ForceRamp:
                    procedure = new TmaForceRampProcedure();
                    break;
                case MercuryProcedureType.IsoStrainTempRamp:
                    procedure = new TmaIsoStrainTempRampProcedure();
                    break;
                case MercuryProcedureType.StressRamp:
                    procedure = new TmaStressRampProcedure();
                    break;
                case MercuryProcedureType.StrainRamp:
                    procedure = new TmaStrainRampProcedure();
                    break;
                case MercuryProcedureType.StressCreep:
                    procedure = new TmaStressCreepProcedure();
                    break;
                case MercuryProcedureType.ForceCreep:
                    procedure = new TmaForceCreepProcedure();
                    break;
                case MercuryProcedureType.StressRelaxation:
                    procedure = new TmaStressRelaxationProcedure();
                    break;
                case MercuryProcedureType.ProbeMotion:
                    procedure = new TmaProbeMotionProcedure();
                    break;
                case MercuryProcedureType.Probe_Motion_Resume:
                    procedure = new TmaProbeMotionProcedure();
                    break;
                case MercuryProcedureType.ProbeShuttleMotion:
                    procedure = new TmaProbeShuttleProcedure();
                    break;
                case MercuryProcedureType.FurnaceMotion:
                    procedure = new TmaFurnaceMotionProcedure();
                    break;
                case MercuryProcedureType.AllMotion:
                    procedure = new TmaAllMotionProcedure();
                    break;
                // CertifyInstrument and StandardVerifyTemperature build the same verification procedure with a
                // first argument of 10 and the caller's temperature limits.
                case MercuryProcedureType.CertifyInstrument:
                    procedure = new CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard.TmaTempStandardVerificationProcedure(10.0f, LowerTemperatureLimit, upperTemperatureLimit);
                    break;
                case MercuryProcedureType.StandardVerifyTemperature:
                    procedure = new CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard.TmaTempStandardVerificationProcedure(10.0f, LowerTemperatureLimit, upperTemperatureLimit);
                    break;
                case MercuryProcedureType.ModulatedTempRamp:
                    // Built with fixed starting values (start 50, amplitude 5, period 300, ramp
                    // rate 5, upper 300) rather than the caller's limits.
                    procedure = new TmaModulatedTempRamp(startTemp: 50, amplitude: 5, period: 300, rampRate: 5, upperTemperature: 300);
                    break;
                case MercuryProcedureType.DynamicTempRamp:
                    // Same fixed start, ramp rate and upper values as the modulated ramp, with
                    // amplitude 0.1 and frequency 0.5 in place of amplitude and period.
                    procedure = new TmaDynamicTempRampProcedure(startTemp: 50,
                        amplitude: 0.1, frequency: 0.5f,
                        rampRate: 5, upperTemperature: 300);
                    break;
                case MercuryProcedureType.SetProcedure:
                    // The set-procedure command action is returned through the same
                    // IMercuryProcedure path as the procedures.
                    procedure = new TMACmdSetProcedureAction();
                    break;
                default:
                    throw new UnknownProcedureTypeException((int)type);
            }
            // Every procedure, whatever its type, has the basic cortex signals appended after
            // construction.
            procedure.SignalSection.AddList(Cortex.GetBasicSignals());

            // The modulated signal set is appended only when some element enumerated from the
            // procedure has Id 196617; otherwise the procedure keeps just the basic set.
            if(procedure.Any(x=>x.Id==196617u))
                procedure.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
            
            return procedure;
        }

        /// <summary>
        /// Gets or sets the sample shape pairs.
        /// </summary>
        /// <value>The sample shape pairs.</value>
        public List<KeyValuePair<SampleShapesEnum, string>> SampleShapePairs
        {
            get { return _sampleShapePairs; }
            // Raises the notification even when the same list instance is assigned again.
            set
            {
                _sampleShapePairs = value;
                OnPropertyChanged("SampleShapePairs");
            }
        }

        /// <inheritdoc />
        public override List<MercuryPanType> PanTypesList
        {
            get
            {
                // The ??= pattern builds the two-entry list once, and every later read returns
                // that same instance, so changes a caller makes to it persist.
                var list = _panTypeList ??
                           (_panTypeList = new List<MercuryPanType>
                           {
                               new MercuryPanType(MercuryPanTypesEnum.Other, Resources.Other),
                               new MercuryPanType(MercuryPanTypesEnum.Alumina100uL, Resources.Alumina100uL)
                           });

                return list;
            }
        }

        /// <inheritdoc />
        public override MercuryPanType GetDefaultPanType()
        {
            // Returns a new object on each call rather than the cached Other entry from
            // PanTypesList.
            return new MercuryPanType(MercuryPanTypesEnum.Other, Resources.Other);
        }

        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            // Converts the pan type to its name and parses that name back as MercuryPanTypesEnum,
            // so the result is the enum's underlying integer. A name that is not a member throws.
            return (int)Enum.Parse(typeof (MercuryPanTypesEnum),mercuryPanType.PanType.ToString()) ;
        }

        /// <inheritdoc />
        protected override void InitializeDefinitions()
        {
            // The base definitions are registered before the TMA commands are appended.
            base.InitializeDefinitions();

            // The set command has no response action, unlike the get command below.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, nameof(TMACmdSetProcedureAction),
                                new TMACmdSetProcedureAction(),
                                null) { ResponseTimeout = 10000, }); // must build procedure on device.

            // Separate instances serve as the request and response actions.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, nameof(TMACmdGetProcedureAction),
                                new TMACmdGetProcedureAction(),
                                new TMACmdGetProcedureAction()) { ResponseTimeout = 10000, }); // must build procedure on device.

            // Nodes must exist before the subscriptions below. The FEP subscription uses the out
            // parameter, while the cortex subscription goes through the Cortex property.
            InitializeNodes(out var cortex, out var fep);

            fep.PropertyChanged += MercuryTmaFep_PropertyChanged;

            Cortex.PropertyChanged += Cortex_PropertyChanged;

            // The handler only reacts to later changes, so the shapes are seeded here from the
            // probe type the FEP holds now.
            SetSampleShapeFromProbeType(fep.ProbeType);

        }

        /// <summary>
        /// Initializes the nodes.
        /// </summary>
        /// <param name="cortex">The cortex.</param>
        /// <param name="fep">The FEP.</param>
        protected virtual void InitializeNodes(out TmaCortexNode cortex, out TMAFEPNode fep)
        {
            // The cortex is created first because the FEP node takes it as a constructor argument.
            cortex = new TmaCortexNode(this);
            fep = new TMAFEPNode(this, cortex);

            // Nodes is replaced wholesale in the order cortex, GDM, FEP, FCM; TmaFEP later finds
            // the FEP by role rather than by position.
            Nodes = new List<IMercuryNode>
            {
                cortex,
                new MercuryGDMNode(instrument: this),
                fep,
                new TMAFCMNode(this),
            };
        }

         /// <inheritdoc />
        protected override void ConnectionStateChange()
        {
            // The base transition runs first. On disconnect the full nine-entry shape list
            // replaces whatever the probe type had selected.
            base.ConnectionStateChange();
            if (!IsConnected)
            {
                SampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>
                {
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.Unknown,
                        Resources.Unknown),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.ROUND_DISK,
                        Resources.kTmaSampleShapeRoundDisk),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.SQUARE_DISK,
                        Resources.kTmaSampleShapeSquareDisk),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.RING,
                        Resources.kTmaSampleShapeRing),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.GENERIC,
                        Resources.kTmaSampleShapeGeneric),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.SHEAR,
                        Resources.kTmaSampleShapeGeneric),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.RECTANGULAR,
                        Resources.kTmaSampleShapeRectangular),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.CYLINDRICAL,
                        Resources.kTmaSampleShapeCyclindrical),
                    new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.TUBULAR,
                        Resources.kTmaSampleShapeTubular)
                };
            }
        }

        private void SetSampleShapeFromProbeType(ProbeTypeEnum value)
        {
            // Probe types not listed here leave the current list unchanged.
            switch (value)
            {
                // The five round-disk probes offer Unknown plus round disk, square disk, ring and
                // generic.
                case ProbeTypeEnum.ROUND_DISK_STANDARD:
                case ProbeTypeEnum.ROUND_DISK_GENERIC:
                case ProbeTypeEnum.ROUND_DISK_EXPANDER:
                case ProbeTypeEnum.ROUND_DISK_FILM:
                case ProbeTypeEnum.ROUND_DISK_FIBER:
                    SampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>
                    {
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.Unknown,
                            Resources.Unknown),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.ROUND_DISK,
                            Resources.kTmaSampleShapeRoundDisk),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.SQUARE_DISK,
                            Resources.kTmaSampleShapeSquareDisk),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.RING,
                            Resources.kTmaSampleShapeRing),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.GENERIC,
                            Resources.kTmaSampleShapeGeneric),
                    };
                    break;
                // Tension and shear probes offer Unknown plus generic, rectangular, cylindrical
                // and tubular.
                case ProbeTypeEnum.TENSION_STANDARD:
                case ProbeTypeEnum.SHEAR_GENERIC:
                    SampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>
                    {
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.Unknown,
                            Resources.Unknown),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.GENERIC,
                            Resources.kTmaSampleShapeGeneric),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.RECTANGULAR,
                            Resources.kTmaSampleShapeRectangular),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.CYLINDRICAL,
                            Resources.kTmaSampleShapeCyclindrical),
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.TUBULAR,
                            Resources.kTmaSampleShapeTubular)
                    };
                    break;
                // An empty probe slot and an unknown probe both narrow the list to round disk
                // alone, with no Unknown entry.
                case ProbeTypeEnum.TMA_PROBE_TYPE_EMPTY:
                    SampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>
                    {
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.ROUND_DISK,
                            Resources.kTmaSampleShapeRoundDisk),
                    };
                    break;
                case ProbeTypeEnum.UNKNOWN:
                    SampleShapePairs = new List<KeyValuePair<SampleShapesEnum, string>>
                    {
                        new KeyValuePair<SampleShapesEnum, string>(SampleShapesEnum.ROUND_DISK,
                            Resources.kTmaSampleShapeRoundDisk),
                    };
                    break;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the MercuryTmaFep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void MercuryTmaFep_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The string must match the property name the FEP raises exactly.
            if (e.PropertyName == "ProbeType")
            {
                // Reads the probe type through the FEP property cast to IMercuryTMAFEP rather than
                // through sender.
                SetSampleShapeFromProbeType((FEP as IMercuryTMAFEP).ProbeType);
            }
        }
        private void Cortex_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of cortex model can flip IsEMMode, so listeners are told to re-read it.
            if(e.PropertyName == nameof(IMercuryCortex.Model))
            {
                OnPropertyChanged(nameof(IsEMMode));
            }
        }
        /// <inheritdoc />
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel) 
        {
            var signalList = new List<int>();
            // Service, manufacturing and admin levels get every enum value except None and 191.
            // The production-test, customer and applications levels get composed lists. Any other
            // level gets FundamentalList itself.
            switch (userLevel)
            {
                case ApplicationUserLevel.TAService:
                case ApplicationUserLevel.Manufacturing:
                case ApplicationUserLevel.Admin:
                    // Enum.GetValues yields boxed enum values; the filter compares them as
                    // TmaSignalIds, and Cast<int> then unboxes them to their underlying integers.
                    signalList.AddRange(Enum.GetValues(typeof (TmaSignalIds))
                        .Cast<object>()
                        .Where(value => (TmaSignalIds)value !=
                                        TmaSignalIds.None &&
                                        (int)(TmaSignalIds)value != 191)
                        .Cast<int>());
                    return signalList;
                case ApplicationUserLevel.ProductionTest:
                case ApplicationUserLevel.Customer:
                case ApplicationUserLevel.Applications:
                    if (IsEMMode)
                    {
                        // Copies FundamentalList so the additions below do not change the shared
                        // list.
                        signalList = new List<int>(TmaSignalLists.FundamentalList);
                        signalList.Add((int)TmaSignalIds.TMA_RI_PLATFORM);
                        // Each Contains check keeps the order of first appearance and drops
                        // repeats, so the result is fundamental, then the platform signal, then
                        // extended, then the EM-only lists.
                        foreach (var signal in TmaSignalLists.Extended.Where(signal => !signalList.Contains(signal))
                        )
                            signalList.Add(signal);

                        foreach (var signal in TmaSignalLists.FundamentalEMList.Where(signal => !signalList.Contains(signal)))
                            signalList.Add(signal);

                        foreach (var signal in TmaSignalLists.EnhancedModeExtendedList.Where(signal => !signalList.Contains(signal)))
                            signalList.Add(signal);

                        return signalList;
                    }
                    // The non-EM path builds the same first three parts as the EM path and stops
                    // after the extended list.
                    signalList = new List<int>(TmaSignalLists.FundamentalList);
                    signalList.Add((int)TmaSignalIds.TMA_RI_PLATFORM);

                    foreach (var signal in TmaSignalLists.Extended.Where(signal => !signalList.Contains(signal)))
                        signalList.Add(signal);
                    return signalList;
            }
            // Returns the shared list instance, not a copy.
            return TmaSignalLists.FundamentalList;
        }

        /// <inheritdoc />
        public override int GetTemperatureEnum()
        {
            // Both the measured and the control temperature report the same TMA_PV_TEMPERATURE id.
            return (int)TmaSignalIds.TMA_PV_TEMPERATURE;
        }

        /// <inheritdoc />
        public override int GetControlStressEnum()
        {
            return (int) TmaSignalIds.TMA_PV_STRESS;
        }

        /// <inheritdoc />
        public override int GetControlStrainEnum()
        {
            return (int) TmaSignalIds.TMA_PV_STRAIN;
        }

        /// <inheritdoc />
        public int GetForceEnum()
        {
            return (int) TmaSignalIds.TMA_PV_FORCE;
        }

        /// <summary>
        /// Returns the numeric id of the stress signal, converted to float.
        /// </summary>
        public override float GetIdleStress()
        {
            return GetControlStressEnum();
        }
        /// <summary>
        /// Likewise returns the strain signal id as a float.
        /// </summary>
        public override float GetIdleStrain()
        {
            return GetControlStrainEnum();
        }

        public int GetDimensionEnum()
        {
            return (int)TmaSignalIds.TMA_PV_DIMENSION;
        }

        /// <inheritdoc />
        public override int GetControlTemperatureEnum()
        {
            return (int)TmaSignalIds.TMA_PV_TEMPERATURE;
        }

        /// <inheritdoc />
        public override int GetWeightEnum()
        {
            // TMA has no weight signal here, so None is returned.
            return (int) TmaSignalIds.None;
        }

        /// <inheritdoc />
        public override string GetSignalEnumToString(int signalEnum)
        {
            // Same conversion as SignalIdToName, including the numeric fallback for undefined ids.
            return ((TmaSignalIds)signalEnum).ToString();
        }

        /// <inheritdoc />
        public override int MaxPanNumber => 250;

        /// <inheritdoc />
        public override int MinPanNumber => 0;

        /// <inheritdoc />
        public override List<int> MfgSignals => TmaSignalLists.Manufacturing;

        /// <inheritdoc />
        public override List<int> GetAccessoryBasedSignals()
        {
            // A new empty list on every call, so no accessory-based signals are added.
            return new List<int>();
        }

        /// <inheritdoc />
        public override bool CanTare => false;

        /// <inheritdoc />
        public override float GetIdleTemperature(){ return FEP.StandbyTemperature; }

        /// <inheritdoc />
        public override float GetIdleForce(){ return TmaFEP.PreLoadForceUI; }

        /// <inheritdoc />
        public override float GetDefaultGdmFlow(){ return 50; }

        /// <inheritdoc />
        public override bool CanRunMode(MercuryTestMode mode, out string localizedReason)
        {
            // No mode is rejected, and the reason is always empty.
            localizedReason = "";
            return true;
        }

        /// <inheritdoc />
        public override bool CanRunSegment(IMercurySegment segment, out string localizedReason)
        {
            // No segment is rejected either.
            localizedReason = "";
            return true;
        }

        /// <inheritdoc />
        public override bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason)
        {
            // Every pan type passes as well.
            localizedReason = "";
            return true;
        }

        /// <inheritdoc />
        public override IInstrumentItemSegmentFactory SegmentFactory => TMAInstrumentItemSegmentFactory.Instance;

        /// <inheritdoc />
        protected override void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The base handler runs first. Events from nodes that are not yet initialized are then
            // ignored.
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);

            if (!((IMercuryNode)sender).NodeInitialized) return;

            // Only InstrumentIsBusy from the cortex triggers revalidation; other properties and
            // other nodes stop here.
            if (sender is IMercuryCortex cortex)
            {
                if (propertyChangedEventArgs.PropertyName == nameof(IMercuryCortex.InstrumentIsBusy))
                {
                    ValidateInstrumentCanRun();
                }
            }
        }

        /// <inheritdoc />
        public override bool ValidateInstrumentCanRun()
        {
            // If the base check fails, false is returned without CanRun being set here.
            if (!base.ValidateInstrumentCanRun())
            {
                return false;
            }

            if (Cortex.InstrumentIsBusy)
            {
                // The busy reason shown to users is the name of the cortex progress mode; on the
                // success path CanRunString is left as it was.
                CanRunString = Cortex.ProgressMode.ToString();

                CanRun = false;
                return false;
            }

            // Reached only when the base check passes and the cortex is idle.
            CanRun = true;
            return true;
        }
        public TMAFEPNode TmaFEP
        {
            get
            {
                // Searches a copy of Nodes for the FEP_TMA_Node role on each access. A node with
                // that role that is not a TMAFEPNode throws InvalidCastException, and no match
                // throws NotSupportedException.
                var fep = (TMAFEPNode) Nodes.ToList().Find(n => n.Role == MercuryNodeRole.FEP_TMA_Node);
                if (fep == null)
                    throw new NotSupportedException("FEP NOT AVAILBLE IN THIS INSTRUMENT!");

                return fep;
            }
        }
        /// <summary>
        /// Evaluated on each read from the current cortex model, and true only for TMA_EM.
        /// </summary>
        public bool IsEMMode => Cortex.Model == MercuryInstrumentModels.TMA_EM;

        #endregion
    }
}
