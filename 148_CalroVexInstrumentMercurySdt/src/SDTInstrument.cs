/*
 * Specializes the Mercury instrument base for the SDT. It finds its PCU and transducer nodes by
 * role and builds the procedure for each procedure type. It fills each procedure's signal section
 * from the cortex sampling mode and any modulated segments, and keeps a cached pan-type list in
 * step with autosampler availability. InitializeDefinitions registers the SDT commands and
 * installs the node set; members that cast Cortex to SDTCortexNode or ISDTCortex rely on that node
 * set. Whenever the connection reaches Connected, settings are reloaded on a background task and
 * reset to defaults if the load fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercurySdt.ProcedureClasses;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.HighRes;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.MDSC;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.MTGA;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt;
using CalroVex.ThermalResources.Properties;
using CommandDefinition = CalroVex.Thermal.Mercury.InstrumentSupport.CommandDefinition;

namespace CalroVex.InstrumentMercurySdt
{
    /// <summary>
    /// SDT-specific instrument: node lookups, procedure and signal selection, pan types and run and
    /// tare checks, layered over MercuryInstrument.
    /// </summary>
    public class SDTInstrument : MercuryInstrument, ISDTInstrument
    {
        /// <summary>
        /// Searches a fresh copy of Nodes on every read for the first node whose Role is PCU. With
        /// no such node, Find yields null and a NotSupportedException is thrown. A PCU-role node
        /// that does not implement ISDTPCU fails the cast before the null check is reached.
        /// </summary>
        public ISDTPCU SdtPcu
        {
            get
            {
                var pcu = (ISDTPCU)Nodes.ToList().Find(n => n.Role == MercuryNodeRole.PCU);
                if (pcu == null)
                {
                    throw new NotSupportedException("PCU NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return pcu;
            }
        }

        /// <summary>
        /// Same lookup as SdtPcu but for the Transducer role: NotSupportedException when absent,
        /// and a cast failure if the node is not an ISDTTransducer.
        /// </summary>
        public ISDTTransducer SdtTransducer
        {
            get
            {
                var transducer = (ISDTTransducer)Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Transducer);
                if (transducer == null)
                {
                    throw new NotSupportedException("TRANSDUCER NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return transducer;
            }
        }

        /// <summary>
        /// Serializes the in-place edits of the cached _panTypeList made by later reads of
        /// PanTypesList.
        /// </summary>
        private object panListLock = new object();

        /// <summary>
        /// Both constructors end in Initialize, so limits, settings and the reconnect handler are
        /// set up whichever one is used.
        /// </summary>
        public SDTInstrument(IMercuryCommsEx comms) : base(comms)
        {
            Initialize();
        }
        
        public SDTInstrument()
        {
            Initialize();
        }

        /// <summary>
        /// Creates SDT limits bound to this instrument and default settings, then hooks connection
        /// changes so settings are reloaded on each reconnect.
        /// </summary>
        private void Initialize()
        {
            Limits = new SDTInstrumentLimits(this);
            Settings = new SDTSettings();

            string sdtTempStdPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                    "\\" + "SdtTempCalStandards.xml";
            bool fileExists = File.Exists(sdtTempStdPath);
            // Runs on every connection-state change but acts only on Connected, so each reconnect
            // triggers another reload.
            ConnectionStateChanged += (state) =>
            {
                if (state == InstrumentConnectionState.Connected)
                {
                    // The reload runs on a thread-pool task, so the handler returns at once and
                    // Settings is replaced on that task, not on the thread that raised the event.
                    Task.Factory.StartNew(()=>
                    {
                        //the connected made it here.. reload the settings file
                        if (!LoadSettingsFile())
                        {
                            //didn't work.. create a new one
                            Settings = new SDTSettings();
                        }
                    });
                }
            };
        }

        /// <summary>
        /// No force is applied to the sample, so the idle force is zero.
        /// </summary>
        public override float GetIdleForce() => 0f;

        public override string InstrumentTypeName => "Mercury SDT";

        /// <summary>
        /// Enum.GetNames returns every SdtSignalIds name ordered by value, so the list matches the
        /// full signal enum.
        /// </summary>
        public override List<string> GetSupportedSignalNames()
        {
            var result = Enum.GetNames(typeof(SdtSignalIds));
            return result.ToList();
        }

        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.Sdt;
        public override string GetInstrumentTypeUserString => "SDT";

        /// <summary>
        /// Enum.Parse is case-sensitive and throws ArgumentException for an unknown name; a numeric
        /// string such as "3" also parses and yields 3.
        /// </summary>
        public override int SignalNameToId(string name)
        {
            var result = Enum.Parse(typeof(SdtSignalIds), name);
            return (int)result;
        }

        /// <summary>
        /// Casting does not check the id, so an id with no named member comes back as its number in
        /// text.
        /// </summary>
        public override string SignalIdToName(int id)
        {
            var result = ((SdtSignalIds)id);
            return result.ToString();
        }

        /// <summary>
        /// Maps each procedure type to a new SDT procedure; the literal numbers are positional
        /// constructor arguments, and upperLimitC and lowerLimitC fill only the slots shown. Unless
        /// the type is ModifiedCustom, the procedure's signal section is then rebuilt from the SDT
        /// signal lists. An unmapped type throws UnknownProcedureTypeException carrying its integer
        /// value.
        /// </summary>
        public override IMercuryProcedure GetProcedureOfType(
            MercuryProcedureType type,
            float upperLimitC,
            float lowerLimitC)
        {
            IMercuryProcedure result;
            switch (type)
            {
                case MercuryProcedureType.StandardCustom:
                case MercuryProcedureType.UserDefined:
                    result = new SdtStandardCustomProcedure();
                    break;
                case MercuryProcedureType.StandardCyclic:
                    result = new SdtCyclicStandardProcedure(lowerLimitC, 20, 10, upperLimitC);
                    break;
                case MercuryProcedureType.StandardIsothermal:
                    result = new SdtIsothermalStandardProcedure();
                    break;           
                case MercuryProcedureType.StandardRamp:
                    // When the blending gas module reports online, the ramp gets the blending
                    // variant with one extra trailing argument; otherwise the plain ramp is built.
                    if (BlendingGdm.IsOnline) //add blending gdm to procedure
                    {
                        result = new SdtRampBlendingStandardProcedure(
                            lowerLimitC,
                            20,
                            upperLimitC,
                            5); //8.2.1.1
                    }
                    else
                    {
                        result = new SdtRampStandardProcedure(lowerLimitC, 20, upperLimitC);
                    }
                    break;
                case MercuryProcedureType.StandardHeatCoolHeat:
                    result = new SdtHeatCoolHeatStandardProcedure(35, 10, upperLimitC, 5, lowerLimitC);
                    break;
                // StandardVerifyTemperature and HighRes both produce the temperature standard
                // verification procedure.
                case MercuryProcedureType.StandardVerifyTemperature:
                case MercuryProcedureType.HighRes:
                    result = new SDTTempStandardVerificationProcedure();
                    break;
                case MercuryProcedureType.HiResConstantReactionRate:
                    result = new SDTHiResConstantStandardProcedure();
                    break;
                case MercuryProcedureType.HiResDynamic:
                    result = new SDTHiResDynamicStandardProcedure();
                    break;
                // CalibrationTemperature and TemperatureOptimization share one calibration
                // procedure built from 10 and the two limits.
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.TemperatureOptimization:
                    result = new SdtTempCalibrationProcedure(10, lowerLimitC, upperLimitC);
                    break;
                case MercuryProcedureType.CalibrationWeightCalibration:
                    // The weight, heat-flow, reversing heat capacity and baseline calibrations
                    // receive this instrument as their first argument.
                    result = new SdtWeightCalibrationProcedure(this, 20, lowerLimitC, upperLimitC);
                    break;
                case MercuryProcedureType.CalibrationHeatFlow:
                    result = new SdtHeatFlowCalibrationProcedure(this, 20, lowerLimitC, upperLimitC);
                    break;           
                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    result = new SdtRevCpCalibrationProcedure(this, 2, 200, upperLimitC, 10, 200, 1);//8.2.1.3
                    break;
                case MercuryProcedureType.CalibrationDeltaTBaseline:
                    result = new SdtBaselineCalibrationProcedure(this, 20, lowerLimitC, upperLimitC);//8.2.1.2
                    break;
                case MercuryProcedureType.ModulatedConventional:
                    result = new SdtDscConventionalModulatedProcedure(1, 200, 2, 50, upperLimitC); //8.2.1.5
                    break;
                case MercuryProcedureType.ModulatedHeatOnly:
                    result = new SdtHeatOnlyModulatedProcedure(200, 5, 50, upperLimitC);//8.2.1.6
                    break;
                case MercuryProcedureType.ModulatedQuasiIsothermal:
                    result = new SdtDscQuasiIsothermalModulatedProcedure();//8.2.1.7
                    break;
                case MercuryProcedureType.ModulatedTGQuasiIsothermal:
                    result = new SdtTGQuasiIsothermalModulatedProcedure();//8.2.1.10
                    break;
                case MercuryProcedureType.ModulatedTGConventional:
                    result = new SdtTgaConventionalModulatedProcedure(1, 300, 2, 50, upperLimitC);//8.2.1.9
                    break;
                case MercuryProcedureType.SdtModulatedHiRes:
                    result = new SdtHiResModulatedProcedure(1, 300, 2, 50, upperLimitC, 4, 1);//8.2.1.11
                    break;
                case MercuryProcedureType.StandardStepwiseIsothermal:
                    result = new SDTStepwiseIsoStandardProcedure(20, upperLimitC, 1, 0.05f);
                    break;
                case MercuryProcedureType.ModifiedCustom:
                    // ModifiedCustom returns the set-procedure action itself, and its signals are
                    // left as they are.
                    result = new SDTCmdSetProcedureAction();
                    break;
                default:
                    throw new UnknownProcedureTypeException((int)type);
            }
            // no need to update signals for the ModifiedCustom procedure as it uses
            // the rt_signals from the procedure downloaded from cortex.            
            if (type != MercuryProcedureType.ModifiedCustom)
            {
                // load the required signals to the signal section
                var instrumenSampleMode = ((SDTCortexNode) Cortex).SamplingMode;
                // add list of requiered signals
                // all sdt procedures
                result.SignalSection.AddList(SdtSignalLists.FundamentalList);
                // single or dual mode sampling
                if (instrumenSampleMode == SampleModeEnum.SingleSample)
                {
                    // Single-sample mode adds the single-sample fundamentals, then the modulated
                    // lists below only for the listed types and only when the built procedure
                    // already holds a modulate-temperature segment.
                    result.SignalSection.AddList(SdtSignalLists.FundamentalSingleSampleList);
                    // UserDefined builds the same SdtStandardCustomProcedure as StandardCustom but
                    // is not named here or in the next check, so in single-sample mode it never
                    // receives the modulated lists.
                    if (type == MercuryProcedureType.SdtModulatedHiRes || type == MercuryProcedureType.ModulatedTGQuasiIsothermal || type == MercuryProcedureType.ModulatedTGConventional || type == MercuryProcedureType.StandardCustom)
                    {
                        if (result.Any(x=> x is MercuryModulateTemperatureSegment))
                        {
                            result.SignalSection.AddList(SdtSignalLists.SingleModeModulatedTGAList);
                        }
                    }
                    // StandardCustom appears in both checks, so a custom procedure with a modulate
                    // segment gets both the modulated TGA list and the modulated DSC list.
                    if (type == MercuryProcedureType.ModulatedConventional || type == MercuryProcedureType.ModulatedHeatOnly ||
                        type == MercuryProcedureType.ModulatedQuasiIsothermal || type == MercuryProcedureType.StandardCustom)
                    {
                        if (result.Any(x => x is MercuryModulateTemperatureSegment))
                        {
                            result.SignalSection.AddList(SdtSignalLists.ModulatedDSCList);
                        }
                    }
                }
                else
                {
                    // Dual-sample mode adds the dual fundamentals and, for any procedure type, the
                    // dual modulated TGA list whenever a modulate-temperature segment is present.
                    result.SignalSection.AddList(SdtSignalLists.FundamentalDualSampleList);
                    if (result.Any(x => x is MercuryModulateTemperatureSegment))
                    {
                        result.SignalSection.AddList(SdtSignalLists.DualModeModulatedTGAList);
                    }
                }
                // make list of signals come out unique
                var mSignalList = result.SignalSection.Distinct().ToList();
                // The appended lists overlap, so duplicates are dropped while keeping the first
                // occurrence's order. ToList must materialize the result before Clear, because
                // Distinct reads the same section lazily.
                result.SignalSection.Clear();
                result.SignalSection.AddList(mSignalList);
            }
            // Every non-ModifiedCustom result at least holds the fundamental list plus one
            // sampling-mode list.
            return result;
        }

        /// <summary>
        /// Cached pan list, built on the first read of PanTypesList and edited in place afterwards.
        /// </summary>
        private List<MercuryPanType> _panTypeList;

        /// <summary>
        /// Returns the same list instance on every read, reconciled with the current autosampler
        /// availability.
        /// </summary>
        public override List<MercuryPanType> PanTypesList
        {

            get
            {
                // With an autosampler the first build has 7 entries and leaves out Platinum40 and
                // Alumina40; without one it has all 9 pan types.
                if (_panTypeList == null)
                {
                    if (AutoSampler.IsAvailable)
                    {
                        _panTypeList= new List<MercuryPanType>
                        {
                            new MercuryPanType(MercuryPanTypesEnum.NoPan, Resources.None),
                            new MercuryPanType(MercuryPanTypesEnum.Platinum110, Resources.Platinum110ul),
                            new MercuryPanType(MercuryPanTypesEnum.Alumina90, Resources.Alumina90ul),
                            new MercuryPanType(MercuryPanTypesEnum.Sapphire, Resources.Sapphire),
                            new MercuryPanType(MercuryPanTypesEnum.Aluminum40, Resources.Aluminum),
                            new MercuryPanType(MercuryPanTypesEnum.Gold40, Resources.Gold),
                            new MercuryPanType(MercuryPanTypesEnum.Copper40, Resources.Copper),
                        };
                    }
                    else
                    {
                        _panTypeList= new List<MercuryPanType>
                        {
                            new MercuryPanType(MercuryPanTypesEnum.NoPan, Resources.None),
                            new MercuryPanType(MercuryPanTypesEnum.Platinum110, Resources.Platinum110ul),
                            new MercuryPanType(MercuryPanTypesEnum.Platinum40, Resources.Platinum40uL),
                            new MercuryPanType(MercuryPanTypesEnum.Alumina90, Resources.Alumina90ul),
                            new MercuryPanType(MercuryPanTypesEnum.Alumina40, Resources.Alumina40ul),
                            new MercuryPanType(MercuryPanTypesEnum.Sapphire, Resources.Sapphire),
                            new MercuryPanType(MercuryPanTypesEnum.Aluminum40, Resources.Aluminum),
                            new MercuryPanType(MercuryPanTypesEnum.Gold40, Resources.Gold),
                            new MercuryPanType(MercuryPanTypesEnum.Copper40, Resources.Copper)
                        };
                    }
                }
                else
                {
                    // Later reads only edit the list when it disagrees with availability, and
                    // raise PropertyChanged only when an edit happens.
                    lock (panListLock)
                    {
                        if (AutoSampler.IsAvailable)
                        {
                            // Presence of Platinum40 alone decides the removal; if Alumina40 is
                            // already missing, Remove of the null from FirstOrDefault returns
                            // false and nothing else changes.
                            if (_panTypeList
                                .Any(x => x.PanType == MercuryPanTypesEnum.Platinum40))
                            {
                                _panTypeList.Remove(_panTypeList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.Platinum40));
                                _panTypeList.Remove(_panTypeList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.Alumina40));
                                OnPropertyChanged(nameof(PanTypesList));
                            }
                        }
                        else
                        {
                            if (_panTypeList.All(x => x.PanType != MercuryPanTypesEnum.Platinum40))
                            {
                                // Platinum40 goes back at index 2, after NoPan and Platinum110,
                                // but Alumina40 is appended at the end. A rebuilt list is
                                // therefore NoPan, Platinum110, Platinum40, Alumina90, Sapphire,
                                // Aluminum40, Gold40, Copper40, Alumina40, unlike the first-build
                                // order.
                                _panTypeList.Insert(2, new MercuryPanType(MercuryPanTypesEnum.Platinum40, Resources.Platinum40uL));
                                _panTypeList.Add(new MercuryPanType(MercuryPanTypesEnum.Alumina40, Resources.Alumina40ul));
                                OnPropertyChanged(nameof(PanTypesList));
                            }
                        }
                    }
                }
                // Callers get the live cached list, so later edits show through any reference they
                // keep.
                return _panTypeList;
            }
        }

        /// <summary>
        /// Returns a new Alumina90 pan object on each call.
        /// </summary>
        public override MercuryPanType GetDefaultPanType()
        {
            return new MercuryPanType(MercuryPanTypesEnum.Alumina90, Resources.Alumina90ul);
        }

        /// <summary>
        /// Convert the common MercuryPanTypesEnum to the SDT specific
        /// one in the instrument
        /// </summary>
        /// <param name="mercuryPanType"></param>
        /// <returns></returns>
        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            // Round-trips the pan's own enum value through its name back into MercuryPanTypesEnum,
            // so the result equals the numeric value of PanType. For example, Alumina90 gives that
            // enum member's underlying number.
            var result = Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
            return (int) result;
        }

        /// <summary>
        /// Base definitions go first, then four SDT commands, each with a ResponseTimeout of 10000.
        /// The set-procedure command has no response object, while each get command has one.
        /// Finally the node list is installed.
        /// </summary>
        protected override void InitializeDefinitions()
        {
            base.InitializeDefinitions();
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SDTCmdSetProcedureAction",
                new SDTCmdSetProcedureAction(), null)
            {
                ResponseTimeout = 10000
            });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetProcedureAction",
                new SDTCmdGetProcedureAction(), new SDTCmdGetProcedureAction())
            {
                ResponseTimeout = 10000
            });


            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetInitialWeightCommand",
                new SDTCmdGetInitialWeightCommand(), new SDTCmdGetInitialWeightResponse())
            {
                ResponseTimeout = 10000
            });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetInitialRefWeightCommand",
                new SDTCmdGetInitialRefWeightCommand(), new SDTCmdGetInitialRefWeightResponse())
            {
                ResponseTimeout = 10000
            });

            // A single cortex node instance is kept so the blending GDM node receives the same
            // cortex that sits in Nodes.
            var cortexNode = new SDTCortexNode(this);
            var nodes = new List<IMercuryNode>()
            {
                cortexNode,
                new SDTASNode(this),
                new SDTTransducerNode(this),
                new SDTPCUNode(this),
                new MercuryGDMNode(this),
                new SDTBlendingGDMNode(this, cortexNode),                
            };
            Nodes = nodes;
            // if PanType is ever changed update the list
            AutoSampler.PropertyChanged += (sender, args) =>
            {
                OnPropertyChanged(nameof(PanTypesList));
            };
        }

        /// <summary>
        /// Development, manufacturing and service levels get every SdtSignalIds value except
        /// NullValue and 185. Application, admin and power levels get a short list chosen by
        /// sampling mode, plus gas signals when blending is online. Any other level gets an empty
        /// list.
        /// </summary>
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            var signalList = new List<int>();
            switch (userLevel)
            {
                case ApplicationUserLevel.MercuryDevelopment:
                case ApplicationUserLevel.MercuryManufacturing:
                case ApplicationUserLevel.Service:
                    // Each value is boxed as SdtSignalIds and unboxed by Cast<int>, which works
                    // because the enum's values are converted to int elsewhere here.
                    signalList.AddRange(Enum.GetValues(typeof(SdtSignalIds)).Cast<object>()
                        .Where(value => ((SdtSignalIds)value != SdtSignalIds.NullValue) && ((int)(SdtSignalIds)value != 185))
                        .Cast<int>());
                    break;
                case ApplicationUserLevel.Application:
                case ApplicationUserLevel.Admin:
                case ApplicationUserLevel.Power:
                    // Single-sample mode yields 11 signals, including single heat-flow, DMA force
                    // and modulated values. Dual mode yields 14, with separate A and B heat-flow
                    // signals and no DMA force.
                    if (((SDTCortexNode)Cortex).SamplingMode == SampleModeEnum.SingleSample)
                    {
                        signalList.Add((int)SdtSignalIds.TemperatureFractionalDegreesCelsius);
                        signalList.Add((int)SdtSignalIds.Weight);
                        signalList.Add((int) SdtSignalIds.WeightUg);
                        signalList.Add((int) SdtSignalIds.UncalibratedHeatFlowMw);
                        signalList.Add((int) SdtSignalIds.TmaDisplacementUm);
                        signalList.Add((int) SdtSignalIds.AmpTemperatureFractionalDegreesCelsius);
                        signalList.Add((int) SdtSignalIds.DmaForceMilliNewtons);
                        signalList.Add((int) SdtSignalIds.ModulatedHeatFlowRateMilliWatts);
                        signalList.Add((int) SdtSignalIds.ModulatedWeight);
                        signalList.Add((int) SdtSignalIds.AssyPurgeFlowRate);
                        signalList.Add((int) SdtSignalIds.GasDeliveryPressure);
                    }
                    else
                    {
                        signalList.Add((int)SdtSignalIds.TemperatureFractionalDegreesCelsius);
                        signalList.Add((int)SdtSignalIds.Weight);
                        signalList.Add((int) SdtSignalIds.WeightUg);
                        signalList.Add((int) SdtSignalIds.CalibratedHeatFlowMw);
                        signalList.Add((int) SdtSignalIds.UncalibratedHeatFlowMwA);
                        signalList.Add((int) SdtSignalIds.UncalibratedHeatFlowMwB);
                        signalList.Add((int) SdtSignalIds.CalibratedHeatFlowMwA);
                        signalList.Add((int) SdtSignalIds.CalibratedHeatFlowMwB);
                        signalList.Add((int) SdtSignalIds.TmaDisplacementUm);
                        signalList.Add((int) SdtSignalIds.AmpTemperatureFractionalDegreesCelsius);
                        signalList.Add((int) SdtSignalIds.ModulatedHeatFlowRateMilliWatts);
                        signalList.Add((int) SdtSignalIds.ModulatedWeight);
                        signalList.Add((int) SdtSignalIds.AssyPurgeFlowRate);
                        signalList.Add((int) SdtSignalIds.GasDeliveryPressure);
                    }
                    // The four gas-blending signals are appended only when a blending GDM exists
                    // and is online, matching GetAccessoryBasedSignals.
                    if ((BlendingGdm != null) && BlendingGdm.IsOnline)
                    {
                        signalList.Add((int) SdtSignalIds.BlendedFlow);
                        signalList.Add((int) SdtSignalIds.MixedGasValue);
                        signalList.Add((int) SdtSignalIds.HelioxFlow);
                        signalList.Add((int) SdtSignalIds.O2Flow);
                    }
                    break;
            }
            return signalList;
        }

        /// <summary>
        /// These accessors expose the SDT ids that the shared code uses for temperature, control
        /// temperature and weight.
        /// </summary>
        public override int GetTemperatureEnum()
        {
            return (int)SdtSignalIds.TemperatureFractionalDegreesCelsius;
        }

        public override int GetControlTemperatureEnum()
        {
            return (int) SdtSignalIds.TemperatureLatestControlDegreesCelsius;
        }

        public override int GetWeightEnum()
        {
            return (int) SdtSignalIds.Weight;
        }

        public override string GetSignalEnumToString(int signalEnum)
        {
            return ((SdtSignalIds) signalEnum).ToString();
        }

        /// <summary>
        /// Max number of sample pans
        /// </summary>
        public override int MaxPanNumber => 30;
        /// <summary>
        /// Min number of sample pans
        /// </summary>
        public override int MinPanNumber => 0;

        /// <summary>
        /// List of signals to collect during a manufacturing run
        /// </summary>
        public override List<int> MfgSignals => SdtSignalLists.Manufacturing.ToList();

        /// <summary>
        /// Returns the blending-gas signals when the blending GDM exists and is online; otherwise
        /// an empty list.
        /// </summary>
        public override List<int> GetAccessoryBasedSignals()
        {
            var localList=new List<int>();
            
            if ((BlendingGdm != null) && BlendingGdm.IsOnline)
            {
                localList.Add((int) SdtSignalIds.BlendedFlow);
                localList.Add((int) SdtSignalIds.MixedGasValue);
                localList.Add((int) SdtSignalIds.HelioxFlow);
                localList.Add((int) SdtSignalIds.O2Flow);
            }
      
            return localList;
        }

        /// <summary>
        /// Taring needs an idle cortex and no major or critical error on the PCU or transducer.
        /// Autosampler errors count only when an autosampler is available.
        /// </summary>
        public override bool CanTare => ((!Cortex.InstrumentIsBusy) && (!PCU.IsMajorErrorActive) &&
                                         (!PCU.IsCriticalErrorActive) &&
                                         (!Transducer.IsMajorErrorActive) &&
                                         (!Transducer.IsCriticalErrorActive)
                                         &&(!AutoSampler.IsAvailable || (!AutoSampler.IsCriticalErrorActive && !AutoSampler.IsMajorErrorActive)));

        /// <summary>
        /// Idle temperature comes straight from the PCU node.
        /// </summary>
        public override float GetIdleTemperature()
        {
            return PCU.IdleTemperature;
        }

        /// <summary>
        /// Fixed default gas flow of 100.
        /// </summary>
        public override float GetDefaultGdmFlow()
        {
            return 100.0f;
        }

        /// <summary>
        /// Accepts every mode, and the segment and pan-type checks below likewise accept
        /// everything, always with an empty reason.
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

        public override IInstrumentItemSegmentFactory SegmentFactory => SDTInstrumentItemSegmentFactory.Instance;

        /// <summary>
        /// After the base handling, events from nodes that are not yet initialized are ignored. A
        /// cortex change of InstrumentIsBusy re-runs the run check so CanRun tracks the busy state.
        /// </summary>
        protected override void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);

            var mercuryNode = sender as IMercuryNode;

            if (!mercuryNode.NodeInitialized)
            {
                return;
            }

            if ((sender is IMercuryCortex) && (propertyChangedEventArgs.PropertyName == nameof(IMercuryCortex.InstrumentIsBusy)))
            {
                ValidateInstrumentCanRun();
            }
        }


        /// <summary>
        /// The base check runs first, and its false result is returned without changes here. A busy
        /// cortex then blocks running and publishes the cortex progress mode as the reason;
        /// otherwise CanRun becomes true.
        /// </summary>
        public override bool ValidateInstrumentCanRun()
        {
            //SDT needs special procedure because we must be cleared by gas delivery
            if (!base.ValidateInstrumentCanRun())
            {
                return false;
            }           
            if (Cortex.InstrumentIsBusy)
            {
                CanRunString = Cortex.ProgressMode.ToString();
                CanRun = false;
                return false;
            }

            CanRun = true;
            return true;
        }

        /// <summary>
        /// Builds a new two-entry map on each read. Single-sample mode labels the locations Sample
        /// and Reference, and dual-sample mode labels them SampleA and SampleB.
        /// </summary>
        public Dictionary<MercurySensorLocation, string> SensorLocationList
        {
            get
            {
                var result = new Dictionary<MercurySensorLocation, string>();
                result.Add(MercurySensorLocation.Sample, ((ISDTCortex)Cortex).SamplingMode == SampleModeEnum.SingleSample? Resources.Sample:Resources.SampleA);
                result.Add(MercurySensorLocation.Reference, ((ISDTCortex)Cortex).SamplingMode == SampleModeEnum.SingleSample ? Resources.Reference : Resources.SampleB);
                return result;

            }
        }
    }
}
