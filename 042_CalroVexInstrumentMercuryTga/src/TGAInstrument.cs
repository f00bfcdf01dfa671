/*
 * Presents a Mercury TGA as a set of nodes (cortex, autosampler, transducer, PCU, GDM and blending
 * GDM) created in InitializeDefinitions and found again by role through the node properties. Most
 * other members read those nodes to answer questions about the instrument: which signals a user
 * level may see, which pan types exist, whether a tare or a run may start, and which procedure
 * object matches a procedure type. Initialize, called by both constructors, sets limits and
 * settings and then reloads the settings file on a background task each time the connection
 * becomes Connected. NodeOnPropertyChanged keeps the run state, the cached inert pan entry and the
 * HasCurieMagnet notification in step with node changes.
 */
namespace CalroVex.InstrumentMercuryTga
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using MercuryDeviceSupport;
    using InstrumentMercury;
    using InstrumentMercury.Nodes;
    using InstrumentMercuryTypesTga;
    using InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
    using InstrumentMercuryTga.Nodes.Transducer;
    using InstrumentMercuryTga.ProcedureClasses.Calibrations;
    using InstrumentMercuryTga.ProcedureClasses.HighRes;
    using InstrumentMercuryTga.ProcedureClasses.MTGA;
    using InstrumentMercuryTga.ProcedureClasses.Standard;
    using Thermal.Mercury.InstrumentSupport;
    using Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using ThermalResources.Properties;
    using InstrumentSupportComms;
    using InstrumentMercuryTga.Nodes;
    using InstrumentMercuryTypesTga.Actions.Commands.PCU;

    /// <summary>
    /// Instrument representation.
    /// </summary>
    public class TGAInstrument : MercuryInstrument, ITGAInstrument
    {
        /// <summary>
        /// Cache for PanTypesList; it is built on first read and is not rebuilt afterwards, so only
        /// the inert entry's enabled flag is changed later.
        /// </summary>
        private List<MercuryPanType> _panTypeList;

        /// <summary>
        /// No force is applied to the sample, so the idle force is zero.
        /// </summary>
        public override float GetIdleForce() => 0f;

        /// <summary>
        /// The pan controller PCU.
        /// </summary>
        public override IMercuryPCU PCU => (ITGAPCU)Nodes.ToList<IMercuryNodeBase>().Find(n => n.Role == MercuryNodeRole.PCU)
                                            ?? throw new NotSupportedException("PCU NOT AVAILBLE IN THIS INSTRUMENT!");

        /// <summary>
        /// Looks up the blending GDM node by role on each read, copying Nodes to a list and
        /// searching it. A missing node throws NotSupportedException, and a node of that role that
        /// is not a TGABlendingGDMNode throws InvalidCastException from the cast.
        /// </summary>
        public TGABlendingGDMNode TGABlendingGDM => (TGABlendingGDMNode)Nodes.ToList<IMercuryNodeBase>().Find(n => n.Role == MercuryNodeRole.TGABlendingGDM)
                                                  ?? throw new NotSupportedException("TGABlendingGDMNode NOT AVAILBLE IN THIS INSTRUMENT!");

        /// <summary>
        /// The communication interface between instrument and user applications.
        /// </summary>
        public ITGACortex TGACortex => (ITGACortex)Nodes.ToList<IMercuryNodeBase>().Find(n => n.Role == MercuryNodeRole.Cortex)
                                       ?? throw new NotSupportedException("TGACortex NOT AVAILBLE IN THIS INSTRUMENT!");

        /// <summary>
        /// The transducer node.
        /// </summary>
        public override IMercuryTransducer Transducer => (ITGATransducer)Nodes.ToList<IMercuryNodeBase>().Find(n => n.Role == MercuryNodeRole.Transducer)
                                                         ?? throw new NotSupportedException("TRANSDUCER NOT AVAILBLE IN THIS INSTRUMENT!");

        /// <summary>
        /// The autosampler of this instrument.
        /// </summary>
        public override IMercuryAutoSampler AutoSampler => (ITGAASNode)Nodes.ToList<IMercuryNodeBase>().Find(n => n.Role == MercuryNodeRole.PCU)
                                                           ?? throw new NotSupportedException("AUTOSAMPLER NOT AVAILABLE!");

        /// <summary>
        /// Initializes a new instance of the <see cref="TGAInstrument"/> class.
        /// </summary>
        /// <param name="comms">Communication interface used to talk to this instrument.</param>
        public TGAInstrument(IMercuryCommsEx comms) : base(comms)
        {
            // Both constructors end here so that limits, settings and the connection hook exist
            // whatever way the instrument is built.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TGAInstrument"/> class.
        /// </summary>
        public TGAInstrument()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Limits keeps a reference to this instrument.
            Limits = new TGAInstrumentLimits(this);
            Settings = new TGAInstrumentSettings();

            // Check if Temperature Calibration Standards file exists.
            var fileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TgaTempCalStandards.xml";
            File.Exists(fileName);

            // Hook to load instrument setting file as soon as the instrument comes online.
            ConnectionStateChanged += (state) =>
            {
                if (state == InstrumentConnectionState.Connected)
                {
                    // The settings load runs off the event thread, so Settings is replaced later
                    // from a worker thread and not at the moment Connected is raised.
                    Task.Factory.StartNew(() =>
                    {
                        var settingsLoadSuccessful = LoadSettingsFile();
                        if (!settingsLoadSuccessful)
                        {
                            // A failed load falls back to default settings rather than keeping
                            // values from a previous connection.
                            Settings = new TGAInstrumentSettings();
                        }
                    });
                }
            };
        }

        /// <summary>
        /// The instrument type name for debugging purpose.
        /// </summary>
        public override string InstrumentTypeName => "Mercury TGA";

        /// <summary>
        /// Returns every name in TgaSignalIds, including IdCommonTime, which GetRealTimeSignalList
        /// leaves out.
        /// </summary>
        public override List<string> GetSupportedSignalNames() => Enum.GetNames(typeof(TgaSignalIds)).ToList();

        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.TGA;

        public override string GetInstrumentTypeUserString => "TGA";

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is not in
        /// TgaSignalIds.
        /// </summary>
        public override int SignalNameToId(string name) => (int)Enum.Parse(typeof(TgaSignalIds), name);

        /// <summary>
        /// An id with no matching enum member comes back as its number in text form, not as an
        /// exception.
        /// </summary>
        public override string SignalIdToName(int id) => ((TgaSignalIds)id).ToString();

        /// <summary>
        /// Returns a procedure instance done by the instrument native class with the given type id.
        /// </summary>
        /// <param name="type">The procedure type identifier.</param>
        /// <param name="upperLimitC">The upper limit..</param>
        /// <param name="lowerLimitC">The lower limit.</param>
        /// <returns>The procedure instance.</returns>
        /// <exception cref="UnknownProcedureTypeException">If procedure type not found in the instrument.</exception>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            // Only the ramp, stepwise isothermal and hi-res dynamic procedures take upperLimitC;
            // lowerLimitC is not used by any case.
            IMercuryProcedure procedure;
            switch (type)
            {
                // Standard TGA
                case MercuryProcedureType.StandardCustom:
                    procedure = new TGAStandardCustomProcedure();
                    break;
                case MercuryProcedureType.StandardHeatHold:
                    procedure = new TGAHeatHoldStandardProcedure();
                    break;
                case MercuryProcedureType.StandardTGRamp:
                    procedure = new TGARampStandardProcedure(upperLimitC);
                    break;
                case MercuryProcedureType.BulbCheck:
                    procedure = new TGAIRBulbCheckStandardProcedure();
                    break;
                case MercuryProcedureType.StandardStepwiseIsothermal:
                    procedure = new TGAStepwiseIsoStandardProcedure(upperLimitC);
                    break;
                case MercuryProcedureType.StandardVerifyCurie:
                    procedure = new TGACuriePointStandardProcedure(this);
                    break;
                case MercuryProcedureType.HiResDynamic:
                    procedure = new TGAHiResDynamicStandardProcedure(upperLimitC);
                    break;
                case MercuryProcedureType.HiResConstantReactionRate:
                    procedure = new TGAHiResConstantStandardProcedure();
                    break;
                case MercuryProcedureType.CalibrationCurie:
                    procedure = new TGACalibrationCurieProcedure(this);
                    break;
                case MercuryProcedureType.CalibrationMagnet:
                    procedure = new TGACalibrationMagnetProcedure(this);
                    break;
                case MercuryProcedureType.CalibrationTgaDta:
                    procedure = new TGADTACalibrationProcedure(this);
                    break;

                // MTGA
                case MercuryProcedureType.ModulatedHiRes:
                    procedure = new TGAModHiResProcedure();
                    break;
                case MercuryProcedureType.ModulatedStandard:
                    procedure = new TGAModStandardProcedure();
                    break;
                case MercuryProcedureType.SetCortexProcedure:
                    procedure = new TGACmdSetProcedureAction();
                    break;

                // Any type not listed, for example a DSC-only type, throws instead of returning
                // null.
                default:
                    throw new UnknownProcedureTypeException((int)type);
            }

            // The set-procedure command is returned bare; every other procedure gets the cortex's
            // basic signals added to its signal section.
            if (type != MercuryProcedureType.SetCortexProcedure)
            {
                procedure.SignalSection.AddList(((ICortexSignalSelection)Cortex).GetBasicSignals());
                // The procedure is searched as a sequence of instrument items, and the modulated
                // signals are added only when one of them has this item id.
                var hasModulation = procedure.Any(x => ((IInstrumentItem)x).Id == 196617u);
                if (hasModulation)
                {
                    procedure.SignalSection.AddList(((ICortexSignalSelection)Cortex).GetModulatedBasicSignals());
                }
            }
            return procedure;
        }

        /// <summary>
        /// Gets the pan types list.
        /// </summary>
        /// <value>The pan types list.</value>
        public override List<MercuryPanType> PanTypesList
        {
            get
            {
                // Reading the list for the first time needs the PCU node, because the cast below
                // throws when there is no PCU.
                if (_panTypeList == null)
                {
                    var inertPanType = new MercuryPanType(MercuryPanTypesEnum.Inert, Resources.InertPan);

                    var cortex = Cortex as ITGACortex;
                    if (cortex != null)
                    {
                        // Without an ITGACortex the inert pan keeps the enabled state its
                        // constructor gave it.
                        inertPanType.IsPanTypeEnabled = cortex.IsInertPanTypeEnabled;
                    }

                    var panTypeList = new List<MercuryPanType>
                    {
                        new MercuryPanType(MercuryPanTypesEnum.Platinum100ul,  Resources.Platinum100ul),
                        new MercuryPanType(MercuryPanTypesEnum.ALUM,           Resources.Aluminum),
                        new MercuryPanType(MercuryPanTypesEnum.Alumina100ul,     Resources.Alumina100uL),
                        new MercuryPanType(MercuryPanTypesEnum.Alumina250ul,       Resources.Alumina250uL),
                        new MercuryPanType(MercuryPanTypesEnum.Platinum50ul,      Resources.Platinum50uL),
                        new MercuryPanType(MercuryPanTypesEnum.PlatinumHT,     Resources.PlatinumHT),
                        new MercuryPanType(MercuryPanTypesEnum.SealedAluminum,    Resources.SealedAluminum),
                        new MercuryPanType(MercuryPanTypesEnum.SealedCopper,   Resources.SealedCopper),
                        new MercuryPanType(MercuryPanTypesEnum.Other,           Resources.Other),
                        inertPanType
                    };

                    var autoSampler = (ITGAASNode)PCU;

                    // Sealed aluminum and sealed copper pans are offered only when the autosampler
                    // reports a pan punch, so a list built without one holds eight entries instead
                    // of ten.
                    if (!autoSampler.PanPunchAvailable)
                    {
                        panTypeList.Remove(panTypeList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.SealedAluminum));
                        panTypeList.Remove(panTypeList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.SealedCopper));
                    }

                    _panTypeList = panTypeList;
                }

                return _panTypeList;
            }
        }

        /// <summary>
        /// A new object is returned on each call, so it is a different instance from the
        /// Platinum100ul entry in PanTypesList.
        /// </summary>
        public override MercuryPanType GetDefaultPanType() => new MercuryPanType(MercuryPanTypesEnum.Platinum100ul, Resources.Platinum100ul);

        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            // Converts the pan type to its enum name and parses it back, so the result is just the
            // integer value of PanType.
            return (int)Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
        }

        protected override void InitializeDefinitions()
        {
            base.InitializeDefinitions();
            // The set command has no response prototype (null), while the get command uses a
            // second TGACmdGetProcedureAction for its response; both wait up to 10000 for a reply.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.TGACmdSetProcedureAction, "TGACmdSetProcedureAction", new TGACmdSetProcedureAction(), null, uint.MaxValue, int.MaxValue) {ResponseTimeout = 10000});
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.TGACmdGetProcedureAction, "TGACmdGetProcedureAction", new TGACmdGetProcedureAction(), new TGACmdGetProcedureAction(), uint.MaxValue, int.MaxValue) {ResponseTimeout = 10000});
            // The cortex is created first because the blending GDM node is given a reference to
            // it.
            var cortex = new TGACortexNode(this);
            var nodes = new List<IMercuryNode>
            {
                cortex,
                new TGAASNode(this),
                new TGATransducerNode(this),
                new TGAPCUNode(this),
                new MercuryGDMNode(this),
                new TGABlendingGDMNode(this, cortex)
            };
            // These six nodes are what the role lookups in PCU, Transducer, TGACortex, AutoSampler
            // and TGABlendingGDM search.
            Nodes = nodes;
        }

        /// <summary>
        /// Returns a list with the named enums for the signals available in the instrument.
        /// </summary>
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            var signalList = new List<int>();
            // Any user level not named in the switch gets an empty list.
            switch (userLevel)
            {
                case ApplicationUserLevel.Manufacturer:
                case ApplicationUserLevel.Root:
                case ApplicationUserLevel.Service:
                    // Service-level users see every TgaSignalIds value except IdCommonTime and the
                    // value 145.
                    signalList.AddRange(from object value in Enum.GetValues(typeof(TgaSignalIds))
                                        where (TgaSignalIds)value != TgaSignalIds.IdCommonTime && (int)(TgaSignalIds)value != 145
                                        select (int)(TgaSignalIds)value);
                    break;
                case ApplicationUserLevel.Operator:
                case ApplicationUserLevel.Supervisor:
                case ApplicationUserLevel.LabManager:
                    // Operator-level users get a fixed set in this order, with DTA, heat flow and
                    // the two modulation signals only when the cortex enables them. For example,
                    // with DTA off and modulation on, the list holds nine ids before any GDM
                    // signals.
                    signalList.Add((int)TgaSignalIds.IdSetPointTemperature_C);
                    signalList.Add((int)TgaSignalIds.IdWeight_mg);
                    if (Cortex.IsDtaEnabled) signalList.Add((int)TgaSignalIds.IdDta_C);
                    signalList.Add((int)TgaSignalIds.IdWeightChangePercent);
                    signalList.Add((int)TgaSignalIds.IdWeightPercentDerivative);
                    signalList.Add((int)TgaSignalIds.PUMP_POS_ID);
                    signalList.Add((int)TgaSignalIds.LSD);
                    if (Cortex.IsModulationEnabled)
                        signalList.Add((int)TgaSignalIds.HEAT_FLOW_ID);
                    signalList.Add((int)TgaSignalIds.IdBasePurgeFlowRate_mLperMin);
                    if (Cortex.IsModulationEnabled)
                    {
                        signalList.Add((int)TgaSignalIds.MODFOURPHASE_ID);
                        signalList.Add((int)TgaSignalIds.MODLOCKIN_ID);
                    }
                    // The four GDM signals match GetAccessoryBasedSignals and appear only while a
                    // blending GDM is present and online.
                    if (BlendingGdm != null && BlendingGdm.IsOnline)
                    {
                        signalList.Add((int)TgaSignalIds.GDM_ANCILLARY_OUTPUT_ID);
                        signalList.Add((int)TgaSignalIds.GDM_ANCILLARY_CURRENT_ID);
                        signalList.Add((int)TgaSignalIds.GDM_TRANSDUCER_OUTPUT_ID);
                        signalList.Add((int)TgaSignalIds.GDM_TRANSDUCER_CURRENT_ID);
                    }

                    break;
            }

            return signalList;
        }

        public override int GetTemperatureEnum() => (int)TgaSignalIds.IdSampleTemperature_C;

        public override int GetControlTemperatureEnum() => (int)TgaSignalIds.IdSetPointTemperature_C;

        public override int GetWeightEnum() => (int)TgaSignalIds.IdWeight_mg;

        public override string GetSignalEnumToString(int signalEnum) => ((TgaSignalIds)signalEnum).ToString();

        /// <summary>
        /// Pan positions run from MinPanNumber to MaxPanNumber, that is 1 to 25.
        /// </summary>
        public override int MaxPanNumber => 25;

        public override int MinPanNumber => 1;

        /// <summary>
        /// The special signals for manufacturing.
        /// </summary>
        public override List<int> MfgSignals => new List<int>();

        /// <summary>
        /// Gets the accessory available signals.
        /// </summary>
        /// <returns>The signals.</returns>
        public override List<int> GetAccessoryBasedSignals()
        {
            var result = new List<int>();
            // When BlendingGdm is null or offline the result is empty, never null.
            if (BlendingGdm != null && BlendingGdm.IsOnline)
            {
                result.Add((int)TgaSignalIds.GDM_ANCILLARY_OUTPUT_ID);
                result.Add((int)TgaSignalIds.GDM_ANCILLARY_CURRENT_ID);
                result.Add((int)TgaSignalIds.GDM_TRANSDUCER_OUTPUT_ID);
                result.Add((int)TgaSignalIds.GDM_TRANSDUCER_CURRENT_ID);
            }

            return result;
        }

        /// <summary>
        /// It is possible to tare the instrument.
        /// </summary>
        public override bool CanTare => !Cortex.InstrumentIsBusy && ((IMercuryNode)PCU).IsMajorErrorActive == false && ((IMercuryNode)PCU).IsCriticalErrorActive == false &&
                                            ((IMercuryNode)Transducer).IsMajorErrorActive == false && ((IMercuryNode)Transducer).IsCriticalErrorActive == false && (AutoSampler.IsAvailable == false ||
                                            (((IMercuryNode)AutoSampler).IsCriticalErrorActive == false && ((IMercuryNode)AutoSampler).IsMajorErrorActive == false));

        /// <summary>
        /// Gets he Idle Temperature for the instrument.
        /// </summary>
        public override float GetIdleTemperature()
        {
            // When the PCU is not an ITGAPCU the null from the conditional access becomes 0
            // through GetValueOrDefault.
            var tgaQuadaRioor = PCU as ITGAPCU;
            return (tgaQuadaRioor?.IdleTemperature).GetValueOrDefault();
        }

        /// <summary>
        /// Default flow based on the furnace the instrument is using
        /// TGAL120 // 60
        /// TGAL1500 //25
        /// TGAXL 90
        /// </summary>
        /// <returns>default flow value</returns>
        public override float GetDefaultGdmFlow()
        {
            if (!(PCU is ITGAPCU tgaPcu))
                return 50;
            // Any furnace type other than the three compared here gets 50, the same value used
            // when the PCU is not an ITGAPCU.
            return tgaPcu.FurnaceType == TgaFurnaceTypes.TGA_120 ? 60f :
                tgaPcu.FurnaceType == TgaFurnaceTypes.TGAXL_1500 ? 25f :
                tgaPcu.FurnaceType == TgaFurnaceTypes.TGA_XL ? 90f :
                50f;
        }

        /// <summary>
        /// Every mode, segment and pan type is accepted, each with an empty reason string.
        /// </summary>
        public override bool CanRunMode(MercuryTestMode mode, out string localizedReason)
        {
            localizedReason = "";
            return true;
        }

        public override bool CanRunSegment(IMercurySegment segment, out string localizedReason)
        {
            localizedReason = "";
            return true;
        }

        public override bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason)
        {
            localizedReason = "";
            return true;
        }

        public override IInstrumentItemSegmentFactory SegmentFactory => Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.TGAInstrumentItemSegmentFactory.Instance;

        protected override void NodeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The base handler runs first, and changes from nodes that have not finished
            // initializing are ignored; the cast throws if the sender is not an IMercuryNode.
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);

            if (!((IMercuryNode)sender).NodeInitialized)
                return;

            // A change in the cortex busy flag recomputes CanRun and CanRunString at once.
            if (sender is Thermal.Mercury.InstrumentSupport.IMercuryCortex && propertyChangedEventArgs.PropertyName == nameof(IMercuryCortex.InstrumentIsBusy))
                ValidateInstrumentCanRun();

            // A change in the cortex inert flag updates the inert entry already cached in
            // PanTypesList.
            if (sender is Thermal.Mercury.InstrumentSupport.IMercuryCortex && propertyChangedEventArgs.PropertyName == nameof(ITGACortex.IsInertPanTypeEnabled))
                UpdateInertPanEnabledState();

            // A change of the PCU's furnace is handed on as the instrument's own HasCurieMagnet
            // change, so open tests add or remove their magnet segment.
            if (sender is IMercuryPCU && propertyChangedEventArgs.PropertyName == nameof(IMercuryPCU.HasCurieMagnet))
                OnPropertyChanged(nameof(IMercuryPCU.HasCurieMagnet));
        }

        private void UpdateInertPanEnabledState()
        {
            // Reading PanTypesList builds and caches the list if it does not exist yet, so after
            // this call it always exists and the null-conditional never applies.
            MercuryPanType inertSupport = PanTypesList?.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.Inert);
            if (inertSupport != null)
            {
                // Reads the flag through TGACortex, which throws NotSupportedException if no
                // cortex node is present.
                inertSupport.IsPanTypeEnabled = TGACortex.IsInertPanTypeEnabled;
            }
        }

        public override bool ValidateInstrumentCanRun()
        {
            // When the base check fails, CanRun and CanRunString are left as the base set them.
            if (!base.ValidateInstrumentCanRun())
            {
                return false;
            }

            if (Cortex.InstrumentIsBusy)
            {
                // The reason shown is the cortex's current progress mode name.
                CanRunString = Cortex.ProgressMode.ToString();
                CanRun = false;
                return false;
            }

            // CanRunString is not cleared here, so it keeps the last busy reason after the
            // instrument becomes free.
            CanRun = true;
            return true;
        }

        public bool IsInertPanSupported()
        {
            var isInertPanSupported = false;

            // Inert pans count as supported only when the PCU is the concrete TGAPCUNode and the
            // cortex reports one of the three listed models; any other model gives false.
            if (PCU is TGAPCUNode)
            {
                if (Cortex.Model == MercuryInstrumentModels.TGA_TGAQ50B1 ||
                    Cortex.Model == MercuryInstrumentModels.TGA_TGAQ500B1 ||
                    Cortex.Model == MercuryInstrumentModels.TGA_TGAQ5000B1)
                {
                    isInertPanSupported = true;
                }
            }

            return isInertPanSupported;
        }
    }
}
