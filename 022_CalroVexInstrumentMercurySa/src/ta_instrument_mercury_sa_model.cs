/*
 * Defines the Mercury SA instrument model: SAInstrument supplies its node set, limits, pan types,
 * signal lists and procedures, and SAInstrumentLimits fixes its temperature range at 5 to 85. The
 * constructors create the limits object. When InitializeDefinitions runs, it registers two
 * procedure commands and six nodes, and the SA properties later look nodes up by role in that
 * list. Pan types and pan count follow the autosampler's tray type: a TrayType change on the
 * sampler node raises PanTypesList and MaxPanNumber notifications, and the PanTypesList getter
 * then rebuilds its cached list to match. GetProcedureOfType maps a procedure type to an SA
 * procedure object and appends signals, and the static SASignalLists tables feed the manufacturing
 * and service signal lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentMercurySa.ProcedureClasses.Standard;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySa.ProcedureClasses;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercurySa
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        //#############################################################################
        // PUBLIC MEMBER METHODS
        //#############################################################################

        override public void Initialize()
        { }
    }


}

namespace CalroVex.InstrumentMercurySa
{
    /// <summary>
    /// SA instrument limits
    /// </summary>
    public class SAInstrumentLimits : MercuryInstrumentLimits
    {
        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="instrument"></param>
        public SAInstrumentLimits(IMercuryInstrument instrument) : base(instrument)
        {
            // Both bounds are set before UpdateLimits runs, because UpdateLimits copies
            // MaxTemperature into MaxServiceTemperature; with this order the service maximum ends
            // up as 85.
            MinTemperature = 5;
            MaxTemperature = 85;
            UpdateLimits();
        }

        #endregion

        #region methods

        /// <summary>
        /// Recomputes the service maximum and then raises a property change, so listeners read the
        /// new MaxServiceTemperature.
        /// </summary>
        protected override void UpdateLimits()
        {
            MaxServiceTemperature = GetMaxServiceUserTemperature();
            RaisePropertyChanged();
        }

        /// <summary>
        /// The service user maximum is the plain maximum temperature, with no separate offset, so
        /// it is 85 after construction.
        /// </summary>
        protected override float GetMaxServiceUserTemperature()
        {
            return MaxTemperature;
        }

        #endregion
    }
}

namespace CalroVex.InstrumentMercurySa
{
    public class SAInstrument : MercuryInstrument, ISAInstrument
    {
        #region properties

        /// <summary>
        /// Returns the first node in Nodes whose role is CORTEX. It throws NotSupportedException
        /// when no such node exists or when that node is not an ISACortexNode, so callers never get
        /// null.
        /// </summary>
        public ISACortexNode SACortex
        {
            get
            {
                ISACortexNode cortex = Nodes.ToList().Find(n => n.Role == MercuryNodeRole.CORTEX) as ISACortexNode;
                if (cortex == null)
                {
                    throw new NotSupportedException("SACortex NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return cortex;
            }
        }

        /// <summary>
        /// Cached view of AutoSampler as an ISAASNode. It is refreshed on sampler property changes
        /// and when PanTypesList first builds its list or MaxPanNumber is read, and the
        /// PanTypesList rebuild check reads the tray type from it.
        /// </summary>
        private ISAASNode _autoSampler;
        /// <summary>
        /// Cached pan type list, null until PanTypesList is first read; afterwards it is replaced
        /// with a new list, not edited, whenever it no longer matches the tray type.
        /// </summary>
        private List<MercuryPanType> _panTypeList;

        /// <summary>
        /// Returns the first node with role BLENDING_GDM, cast to SABlendingGDMNode; throws
        /// NotSupportedException when it is absent or of another type. GetProcedureOfType reads
        /// this property, so a missing blending node makes that method throw.
        /// </summary>
        public SABlendingGDMNode SABlendingGDM
        {
            get
            {
                SABlendingGDMNode blendingGDM = Nodes.ToList().Find(n => n.Role == MercuryNodeRole.BLENDING_GDM) as SABlendingGDMNode;
                if (blendingGDM == null)
                {
                    throw new NotSupportedException("SAABlendingGDMNode NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return blendingGDM;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Both constructors end in Initialize, so Limits is always an SAInstrumentLimits once
        /// construction finishes.
        /// </summary>
        public SAInstrument(IMercuryCommsEx comms) : base(comms)
        {
            Initialize();
        }

        public SAInstrument()
        {
            Initialize();
        }

        private void Initialize()
        {
            Limits = new SAInstrumentLimits(this);
        }

        /// <summary>
        /// Guards the check-and-rebuild path of PanTypesList once the list already exists.
        /// </summary>
        private object panListLock = new object();
        /// <summary>
        /// Ten pan carrier can't have Tunable Pan, Change PanList by TrayType.
        /// </summary>
        private void PanListOnTrayType()
        {
            var node = AutoSampler as ISAASNode;
            
            if (_panTypeList != null)
            {
                if (node.TrayType == TrayTypeEnum.Position10)
                {
                    if (_panTypeList.Exists(x => x.PanType == MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR))
                    {
                        _panTypeList.Remove(PanTypesList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR));
                        return;
                    }
                }
                else
                {
                    if (!_panTypeList.Exists(x => x.PanType == MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR))
                    {
                        _panTypeList.Insert(_panTypeList.FindIndex(x => x.PanType == MercuryPanTypesEnum.SAMPLE_UNSEALED_ALUMINA100) + 1, new MercuryPanType(MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR, Resources.SealedAluminum));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Only sender objects that are autosamplers matter here. Other node changes go straight to
        /// the base handler.
        /// </summary>
        protected override void NodeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (sender is IMercuryAutoSampler)
            {
                _autoSampler = AutoSampler as ISAASNode;
                // A tray change alters both the allowed pan types and the pan count, so both
                // notifications go out and bound readers fetch PanTypesList again, which rebuilds
                // the list.
                if (propertyChangedEventArgs.PropertyName == "TrayType")
                {
                    OnPropertyChanged("PanTypesList");
                    OnPropertyChanged("MaxPanNumber");
                }
            }
            // The base handler runs after the SA-specific notifications for every sender.
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);
        }

        #region overriden methods

        /// <summary>
        /// No force is applied to the sample, so the idle force is zero.
        /// </summary>
        public override float GetIdleForce() => 0f;

        public override string InstrumentTypeName { get => "Mercury SA"; }

        #region methods

        /// <summary>
        /// The names come from the SaSignalIds enum in declaration order, including every member
        /// such as IdInvalid.
        /// </summary>
        public override List<string> GetSupportedSignalNames()
        {
            return Enum.GetNames(typeof(InstrumentMercuryTypesSa.SaSignalIds)).ToList();
        }

        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.PHOEBUS_SA;

        public override string GetInstrumentTypeUserString => "SA";

        /// <summary>
        /// Enum.Parse throws ArgumentException for a name that is not a SaSignalIds member; the
        /// name match is case-sensitive.
        /// </summary>
        public override int SignalNameToId(string name)
        {
            return (int)Enum.Parse(typeof(InstrumentMercuryTypesSa.SaSignalIds), name);
        }

        /// <summary>
        /// An id with no matching enum member comes back as its number in text form, as
        /// Enum.ToString does.
        /// </summary>
        public override string SignalIdToName(int id)
        {
            return ((InstrumentMercuryTypesSa.SaSignalIds)id).ToString();
        }

        public override List<int> MfgSignals => SASignalLists.Manufacturing;

        /// <summary>
        /// Each call creates a new procedure object for the requested type. Any type not listed
        /// throws UnknownProcedureTypeException carrying the type's integer value.
        /// </summary>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            IMercuryProcedure proc;
            switch (type)
            {
                case MercuryProcedureType.StandardCustom:
                    proc = new SAStandardCustomProcedure();
                    break;

                case MercuryProcedureType.HumidityRamp:
                    proc = new SAHumidityRampProcedure();
                    break;

                case MercuryProcedureType.IsohumeStep:
                    proc = new SAIsohumeProcedure();
                    break;

                case MercuryProcedureType.IsohumeRamp:
                    proc = new SAIsohumeRampProcedure();
                    break;

                case MercuryProcedureType.SorptionIsothermSA:
                    proc = new SASorptionIsothermProcedure();
                    break;

                case MercuryProcedureType.AdsorptionDesorptionSA:
                    proc = new SAAdsorptionDesorptionProcedure();
                    break;

                case MercuryProcedureType.SaltDeliquescence:
                    proc = new SASaltDeliquescenceProcedure();
                    break;

                case MercuryProcedureType.HumidityVerificationSA:
                    proc = new SAHumidityVerificationProcedure();
                    break;

                case MercuryProcedureType.CMD_SET_PROCEDURE:    // Command calls for very low level procedure access, which is supported by humidity ramp proc in the server.
                    proc = new SACmdSetProcedureAction();
                    break;


                default:
                    throw new UnknownProcedureTypeException((int)type);
            }

            // The low-level command procedure gets no extra signals. All other procedures get the
            // cortex basic signals, plus the two GDM humidity inputs when the blending node is
            // online.
            if (type != MercuryProcedureType.CMD_SET_PROCEDURE)
            {
                proc.SignalSection.AddList(Cortex.GetBasicSignals());
                if (SABlendingGDM.IsOnline)
                {
                    proc.SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_BLENDED_HUMIDITY_IN);
                    proc.SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_GAS_HUMIDITY_IN);
                }
            }

            return proc;
        }

        /// <summary>
        /// This instrument uses custom handling as the ten pan carrier can not have Tunable Sample Pans.
        /// </summary>
        public override List<MercuryPanType> PanTypesList
        { 
            // The first read builds the list from the current tray type. Later reads check the
            // cached list against the tray: a ten-pan tray must not offer the tunable pan, and any
            // other tray must offer it. For example, after a switch from another tray to
            // Position10, the cached four-entry list contains SAMPLE_TUNEABLE_SADR, so it is
            // replaced by the three-entry list and a change notification is raised.
            get 
            {
                if (_panTypeList == null)
                { 
                    _autoSampler = AutoSampler as ISAASNode;

                    // Only Position10 selects the three-entry list of none, metallized quartz and
                    // hemispherical; every other tray type gets none, platinum, alumina and the
                    // tunable pan.
                    if (_autoSampler.TrayType == TrayTypeEnum.Position10)
                    {
                        _panTypeList = new List<MercuryPanType>
                        {
                            new MercuryPanType(MercuryPanTypesEnum.NONE                     ,Resources.None),
                            new MercuryPanType(MercuryPanTypesEnum.SAMPLE_METALLIZED_QUARTZ ,Resources.MetalizedQuartz),
                            new MercuryPanType(MercuryPanTypesEnum.SAMPLE_HEMISPHERICAL     ,Resources.Hemispherical)
                        };
                    }
                    else
                    {
                        _panTypeList = new List<MercuryPanType>
                        {
                            new MercuryPanType(MercuryPanTypesEnum.NONE                     ,Resources.None),
                            new MercuryPanType(MercuryPanTypesEnum.SAMPLE_UNSEALED_PT       ,Resources.Platinum100ul),
                            new MercuryPanType(MercuryPanTypesEnum.SAMPLE_UNSEALED_ALUMINA100       ,Resources.Alumina100uL),
                            new MercuryPanType(MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR             ,Resources.SealedAluminum)
                        };
                    }
                } 
                else
                {
                    // This path reads the tray type from the cached _autoSampler, which
                    // NodeOnPropertyChanged keeps current, rather than reading AutoSampler again.
                    lock (panListLock)
                    {
                        if (_autoSampler.TrayType == TrayTypeEnum.Position10)
                        {
                            // The rebuild happens only on a mismatch, so repeated reads with an
                            // unchanged tray return the same list object and raise no
                            // notification.
                            if (_panTypeList.Exists(x => x.PanType == MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR))
                            {
                                _panTypeList = new List<MercuryPanType>
                                {
                                new MercuryPanType(MercuryPanTypesEnum.NONE                     ,Resources.None),
                                new MercuryPanType(MercuryPanTypesEnum.SAMPLE_METALLIZED_QUARTZ ,Resources.MetalizedQuartz),
                                new MercuryPanType(MercuryPanTypesEnum.SAMPLE_HEMISPHERICAL     ,Resources.Hemispherical)
                                };

                                // The notification is raised from inside the getter and while the
                                // lock is held.
                                OnPropertyChanged("PanTypesList");
                            }
                           
                        }
                        else
                        {
                            // Checks only for the tunable pan, so any list without it is treated
                            // as a ten-pan list and rebuilt as the four-entry list.
                            if (!_panTypeList.Exists(x => x.PanType == MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR))
                            {
                                _panTypeList = new List<MercuryPanType>
                                {
                                    new MercuryPanType(MercuryPanTypesEnum.NONE                     ,Resources.None),
                                    new MercuryPanType(MercuryPanTypesEnum.SAMPLE_UNSEALED_PT       ,Resources.Platinum100ul),
                                    new MercuryPanType(MercuryPanTypesEnum.SAMPLE_UNSEALED_ALUMINA100       ,Resources.Alumina100uL),
                                    new MercuryPanType(MercuryPanTypesEnum.SAMPLE_TUNEABLE_SADR             ,Resources.SealedAluminum)
                                };

                                OnPropertyChanged("PanTypesList");
                            }
                        }
                    }
                }
                // Callers that kept an earlier list keep its old contents, because a rebuild
                // assigns a new list instead of changing the old one.
                return _panTypeList;
            }
        }

        /// <summary>
        /// A new instance is returned on each call.
        /// </summary>
        public override MercuryPanType GetDefaultPanType()
        {
            return new MercuryPanType(MercuryPanTypesEnum.SAMPLE_METALLIZED_QUARTZ, Resources.MetalizedQuartz);
        }

        /// <summary>
        /// Turns the pan type into its enum name and parses that name back into
        /// MercuryPanTypesEnum, so the result is the integer value of that member.
        /// </summary>
        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            return (int)Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
        }

        /// <summary>
        /// The base definitions are added first, and the two SA commands are appended after them.
        /// The 10000 value is passed as ResponseTimeout for each command.
        /// </summary>
        protected override void InitializeDefinitions()
        {
            base.InitializeDefinitions();

            // Command   
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SACmdSetProcedureAction", new SACmdSetProcedureAction()) { ResponseTimeout = 10000 });

            // Command tester
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SACmdGetProcedureAction",
                new SACmdGetProcedureAction(), new SACmdGetProcedureAction()) { ResponseTimeout = 10000 });

            // The cortex is created first because the blending GDM node receives it in its
            // constructor.
            SACortexNode cortex = new SACortexNode(this);

            // Cortex is listed first, so the role searches in SACortex and SABlendingGDM find
            // these nodes. The list replaces Nodes as a whole, and any nodes set by the base are
            // dropped.
            List<IMercuryNode> nodes = new List<IMercuryNode>
            {
                cortex,
                new SAASNode(this),
                new SAFepNode(this),
                new SAHumidityChamberNode(this),
                new SAGdmNode(this),
                new SABlendingGDMNode(this, cortex)
            };
            Nodes = nodes;
        }

        /// <summary>
        /// Customer, maintenance and remote-test levels get every SaSignalIds value except
        /// IdInvalid and MEASURED_MASS_2. Service, OEM and development levels get the SASignalLists
        /// tables, plus four GDM signals when the blending node is online. Any other level gets an
        /// empty list.
        /// </summary>
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            List<int> signalList = new List<int>();
            switch (userLevel)
            {
                case ApplicationUserLevel.REMOTE_TEST_ONLY:
                case ApplicationUserLevel.CUSTOMER:
                case ApplicationUserLevel.MAINTENANCE:
                    // The enum values are boxed by GetValues, filtered, then unboxed to int
                    // through Cast.
                    signalList.AddRange(Enum.GetValues(typeof(InstrumentMercuryTypesSa.SaSignalIds)).Cast<object>()
                          .Where(value => (InstrumentMercuryTypesSa.SaSignalIds)value != InstrumentMercuryTypesSa.SaSignalIds.IdInvalid &&
                               (InstrumentMercuryTypesSa.SaSignalIds)value != InstrumentMercuryTypesSa.SaSignalIds.MEASURED_MASS_2).Cast<int>());
                    break;

                case ApplicationUserLevel.TA_SERVICE:
                case ApplicationUserLevel.OEM:
                case ApplicationUserLevel.TA_DEVELOPMENT:
                    // Starts from a copy of FundamentalList, so the static table is not changed by
                    // the Add calls below.
                    signalList = new List<int>(SASignalLists.FundamentalList);
                    // ExtendedList entries already in the list are skipped. With the current
                    // tables no entry is shared, so 5 plus 6 gives 11 signals before the GDM
                    // additions.
                    foreach (int signal in SASignalLists.ExtendedList.Where(signal => !signalList.Contains(signal)))
                    {
                        signalList.Add(signal);
                    }
                    {
                        // The null check lets this run when no blending node is set; when it is
                        // online, the two inputs and two outputs bring the example total to 15.
                        if (BlendingGdm != null && BlendingGdm.IsOnline)
                        {
                            signalList.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_BLENDED_HUMIDITY_IN);
                            signalList.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_GAS_HUMIDITY_IN);
                            signalList.Add((int)SaSignalIds.GDM_BLENDED_HUMIDITY_OUT);
                            signalList.Add((int)SaSignalIds.GDM_GAS_HUMIDITY_OUT);
                        }
                    }
                    return signalList;
                default:
                    break;
            }
            return signalList;
        }

        public override int GetTemperatureEnum()
        {
            return (int)InstrumentMercuryTypesSa.SaSignalIds.HCB_TEMPERATURE;
        }

        public override int GetControlTemperatureEnum()
        {
            return (int)InstrumentMercuryTypesSa.SaSignalIds.CONTROL_TEMPERATURE;
        }

        public override int GetControlHumidityEnum()
        {
            return (int)InstrumentMercuryTypesSa.SaSignalIds.CONTROL_HUMIDITY;
        }

        public override float GetIdleHumidity()
        {
            // Reads the standby humidity from the GDM node seen as an SAGdmNode.
            return (GDM as SAGdmNode).StandbyHumidity;
        }

        public override int GetWeightEnum()
        {
            return (int)InstrumentMercuryTypesSa.SaSignalIds.MEASURED_MASS_1;
        }

        public override string GetSignalEnumToString(int signalEnum)
        {
            return ((InstrumentMercuryTypesSa.SaSignalIds)signalEnum).ToString();
        }

        public override int MaxPanNumber 
        { 
            get 
            {
                // The sampler is read here too, so the count does not wait for PanTypesList or a
                // sampler property change. A ten-pan carrier gives 10 and any other tray gives 25.
                _autoSampler = AutoSampler as ISAASNode;
                return _autoSampler.TrayType == TrayTypeEnum.Position10 ? 10 : 25;
            }
        }
        public override int MinPanNumber { get => 0; }

        public override List<int> GetAccessoryBasedSignals()
        {
            return new List<int>();
        }

        /// <summary>
        /// Tare needs an idle cortex and no major or critical FEP error. An autosampler that is not
        /// available is ignored; an available one must also be free of major and critical errors.
        /// </summary>
        public override bool CanTare => !Cortex.InstrumentIsBusy && !FEP.IsMajorErrorActive && !FEP.IsCriticalErrorActive && (!AutoSampler.IsAvailable || (!AutoSampler.IsCriticalErrorActive && !AutoSampler.IsMajorErrorActive));

        public override float GetIdleTemperature()
        {
            return (HCB as SAHumidityChamberNode).StandbyTemperature;
        }

        public override float GetDefaultGdmFlow()
        {
            return 50;
        }

        /// <summary>
        /// Every mode, segment and pan type is accepted here, with an empty reason string.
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

        public override IInstrumentItemSegmentFactory SegmentFactory
        {
            get { return SAInstrumentItemSegmentFactory.Instance; }
        }

        /// <summary>
        /// The base checks run first, and their false result is returned without touching CanRun
        /// here.
        /// </summary>
        public override bool ValidateInstrumentCanRun()
        {
            if (!base.ValidateInstrumentCanRun())
            {
                return false;
            }

            if (Cortex.InstrumentIsBusy)
            {
                // When the cortex is busy, the text of its current progress mode becomes the
                // reason shown for not running.
                CanRunString = Cortex.ProgressMode.ToString();
                CanRun = false;
                return false;
            }
            else
            {
                CanRun = true;
                return true;
            }
        }
        #endregion

        #endregion
    }
}

namespace CalroVex.InstrumentMercurySa.ProcedureClasses
{
    /// <summary>
    /// Static integer signal id tables. FundamentalList and ExtendedList feed the service-level
    /// real-time list, and Manufacturing is returned by MfgSignals.
    /// </summary>
    public static class SASignalLists
    {
        /// <summary>
        /// These are public mutable static lists shared by every instrument; GetRealTimeSignalList
        /// copies FundamentalList before adding to it.
        /// </summary>
        public static List<int> FundamentalList = new List<int>
        {
            1, 8, 27, 53, 41
        };

        public static List<int> ExtendedList = new List<int>
        {
            18, 37, 39, 43, 44, 66
        };

        public static List<int> Manufacturing = new List<int>
            {
                2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, 15, 16, 17,
                22, 23, 24, 25, 26, 28, 29, 30, 31, 32, 33, 34, 35, 36,
                42, 45, 46, 48, 49, 50, 51, 54, 55, 56, 57, 58, 59, 60,
                61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74,
                75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88,
                96, 97, 98, 20, 105, 106
            };
    }
}

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    #region class SAAdsorptionDesorptionProcedure
    public class SAAdsorptionDesorptionProcedure : SACmdSetProcedureAction
    {
        /// <summary>
        /// Chains default values into the full constructor. In argument order, 25 is the
        /// equilibrate temperature, 60 the isothermal time and 10 the start humidity, followed by
        /// data ON and two steps: step 10 for 60 up to 90, then step 10 for 60 down to 10.
        /// </summary>
        public SAAdsorptionDesorptionProcedure() : this(25f, 60f, 10f, OnOffEnum.ON, 10f, 60f, 90f, 10f, 60f, 10f)
        { }

        public SAAdsorptionDesorptionProcedure(float equilibrateTemp, float isoTime, float humidity, OnOffEnum onOff,
                                               float stepHumidity1, float stepTime1, float finalHumidity1,
                                               float stepHumidity2, float stepTime2, float finalHumidity2)
        {
            // The segments are added in run order, which is not the parameter order: humidity is
            // set before the isothermal hold, although isoTime comes before humidity in the
            // argument list.
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });

            Add(new InstrumentMercuryTypesSa.Segments.SAHumidity() { Humidity = humidity });
            Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });

            Add(new MercuryDataOnOffSegment() { OnOff = onOff });

            Add(new InstrumentMercuryTypesSa.Segments.SAStepHumidity() { HumidityStep = stepHumidity1, Time = stepTime1, FinalHumidity = finalHumidity1 });
            Add(new InstrumentMercuryTypesSa.Segments.SAStepHumidity() { HumidityStep = stepHumidity2, Time = stepTime2, FinalHumidity = finalHumidity2 });

            // Nine signals are preset here. When the procedure comes from GetProcedureOfType, the
            // cortex basic signals and, if online, the GDM humidity inputs are added after these.
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.ACTUAL_TEMPERATURE);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.CONTROL_HUMIDITY);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.CONTROL_TEMPERATURE);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_GAS_HUMIDITY_IN);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_BLENDED_HUMIDITY_IN);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.GDM_FLOW_RATE);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.HCB_TEMPERATURE);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.MEASURED_MASS_1);
            SignalSection.Add((int)InstrumentMercuryTypesSa.SaSignalIds.HCB_PROPORTIONAL_VALVE_DRIVE_VALUE);
        }

        #region properties

        public override bool IsCalibration { get => false; }

        /// <summary>
        /// The template type is ADSORPTION_DESORPTION, while GetProcedureOfType creates this class
        /// for AdsorptionDesorptionSA.
        /// </summary>
        public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.ADSORPTION_DESORPTION; } }

        #endregion

        #region methods

        #endregion
    }
    #endregion
}
