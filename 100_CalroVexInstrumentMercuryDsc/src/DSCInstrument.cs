/*
 * Models a DSC-type Mercury instrument on top of MercuryInstrument. It registers the DSC status
 * and command definitions and the hardware nodes, builds procedures with temperature limits
 * bounded by the cell and cooler in use, and decides whether a run may start. Both constructors
 * run Initialize, which installs limits and default settings and hooks ConnectionStateChanged so
 * the settings file is reloaded in the background whenever the connection becomes Connected. The
 * role accessors (LNP, DscFEP, PCA, DscCortex) look up the nodes that InitializeDefinitions puts
 * into Nodes, and most later methods branch on FEP cell and cooler type or on the Cortex model and
 * heat flow type. ValidateInstrumentCanRun publishes its verdict through CanRun and CanRunString,
 * and NodeOnPropertyChanged calls it again when a listed node property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.MDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Mfg;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.InstrumentSupportComms;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryDSC
{
    /// <summary>
    /// Shared DSC behaviour. IsMultiSample is virtual, and it switches GetTemperatureEnum and
    /// MfgSignals, so a subclass can change which temperature and manufacturing signals are used.
    /// </summary>
    public class DSCInstrument : MercuryInstrument, IDSCInstrument
    {
        /// <summary>
        /// Cache behind PanTypesList. It stays null until the first read; after that the same list
        /// instance is returned on every read.
        /// </summary>
        protected List<MercuryPanType> _panTypeList;

        #region Constructors
        /// <summary>
        /// Passes the comms object to the base class, then runs the same Initialize as the
        /// parameterless constructor, so both paths end with identical limits, settings and
        /// connection handling.
        /// </summary>
        public DSCInstrument(IMercuryCommsEx comms) : base(comms)
        {
            Initialize();
        }

        /// <summary>
        /// Builds the instrument without a comms object. Initialize still attaches the connection
        /// handler, so settings loading works in the same way once a connection is later reported.
        /// </summary>
        public DSCInstrument()
        {
            Initialize();
        }

        /// <summary>
        /// Must run during construction. It makes sure Limits and Settings are non-null before any
        /// connection event arrives, and it subscribes the handler exactly once for each instance.
        /// </summary>
        private void Initialize()
        {
            // The limits object is handed this instance, so it can read the instrument's state
            // when limits are evaluated.
            Limits = new DSCInstrumentLimits(this);

            //attach default settings
            Settings = new DSCInstrumentSettings();

            // Look for the file
            bool exists =
                File.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                            @"\DscTempCalStandards.xml");

            // Attach event handler for connected state
            ConnectionStateChanged += (state) =>
            {
                // Only the Connected state triggers a reload. Disconnecting or other state changes
                // leave the current Settings object in place.
                if (state == InstrumentConnectionState.Connected)
                {
                    // The load runs as a separate task, so the code that raises the event is not
                    // held up by file I/O. Code that reads Settings right after the Connected
                    // event may still see the previous object until the task has assigned the new
                    // one.
                    Task.Factory.StartNew(() =>
                    {
                        // The settings file is loaded off the event thread each time the
                        // connection reaches Connected. If the load fails, the settings are
                        // replaced with defaults, so stale settings from a previous connection do
                        // not survive.
                        if (!LoadSettingsFile()) Settings = new DSCInstrumentSettings();
                    });
                }
            };
        }

        #endregion //Constructors
        #region Properties
        /// <summary>
        /// False here, so GetTemperatureEnum returns CTemperature and MfgSignals copies
        /// SignalLists.ManufacturingSignals unless a subclass overrides this.
        /// </summary>
        public virtual bool IsMultiSample => false;
        public override string InstrumentTypeName => "Mercury DSC";
        /// <summary>
        /// Discovery_DSC_25 defaults to HighTemperature and every other model defaults to
        /// TzeroAlum. Cortex.Model is read on each access, so Cortex must already be set.
        /// </summary>
        public MercuryPanTypesEnum DefaultPanType => Cortex.Model != MercuryInstrumentModels.Discovery_DSC_25 ? MercuryPanTypesEnum.TzeroAlum : MercuryPanTypesEnum.HighTemperature;

        /// <summary>
        /// The base definitions are registered first and the DSC entries are appended after them.
        /// Every command below has a ResponseTimeout of 10000, and each status definition is given
        /// uint.MaxValue and true as its third and fourth arguments.
        /// </summary>
        protected override void InitializeDefinitions()
        {
            base.InitializeDefinitions();
            // Five FEP and FCM status definitions, each created with a fresh status object as its
            // template.
            StatusDefinitions.Add(new StatusDefinition(@"DSCFEPCriticalStatus", new DSCFEPCriticalStatus(), uint.MaxValue, true));
            StatusDefinitions.Add(new StatusDefinition(@"DSCFCMRmsPowerStatus", new DSCFCMRmsPowerStatus(), uint.MaxValue, true));
            StatusDefinitions.Add(new StatusDefinition(@"DSCFCMBoardStatus", new DSCFCMBoardStatus(), uint.MaxValue, true));
            StatusDefinitions.Add(new StatusDefinition(@"DSCFCMCurrentAndVoltageReadingsStatus", new DSCFCMCurrentAndVoltageReadingsStatus(), uint.MaxValue, true));
            StatusDefinitions.Add(new StatusDefinition(@"DSCFCMSStateStatus", new DSCFCMSStateStatus(), uint.MaxValue, true));

            // arguments: (InstrumentCommandType urlType, string name, IInstrumentItemBinaryWritable send, IInstrumentItemBinaryReadable reply, uint id, int mib, IMercuryNode node)


            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdGDMSetSampleGasInputAction", new DSCCmdGDMSetSampleGasInputAction(), new MercuryEmptyResponse(), 16875522, int.MaxValue, null) { ResponseTimeout = 10000 });
            // This command and the GDM command just above it are the only definitions in this
            // method with explicit numeric ids and a MercuryEmptyResponse reply. Every other
            // command passes uint.MaxValue as its id.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdGDMSetSourceTwoGasTypeAction", new DSCCmdGDMSetSourceTwoGasTypeAction(), new MercuryEmptyResponse(), 16875523, int.MaxValue, null) { ResponseTimeout = 10000 });

            // The set definition passes null as its reply, while the get definition uses
            // DSCCmdGetProcedureAction as both send and reply object. The two action objects are
            // built with different boolean arguments.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetProcedureAction", new DSCCmdSetProcedureAction(false), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetProcedureAction", new DSCCmdGetProcedureAction(true), new DSCCmdGetProcedureAction(true), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            // From here on, most settings come as a Get/Set pair. Each Get pairs a command object
            // with a matching response object used for the reply. Each Set passes null as its
            // reply, and several Set commands are built with a null constructor argument.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetTZeroCalibrationCommand", new DSCCmdGetTZeroCalibrationCommand(), new DSCCmdGetTZeroCalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetTZeroCalibrationCommand", new DSCCmdSetTZeroCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetPanFactorsCommand", new DSCCmdGetPanFactorsCommand(), new DSCCmdGetPanFactorsResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetPanFactorsCommand", new DSCCmdSetPanFactorsCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetEinsteinConstantsCommand", new DSCCmdGetEinsteinConstantsCommand(), new DSCCmdGetEinsteinConstantsResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetEinsteinConstantsCommand", new DSCCmdSetEinsteinConstantsCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetHeatFlowTypeCommand", new DSCCmdGetHeatFlowTypeCommand(), new DSCCmdGetHeatFlowTypeResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetHeatFlowTypeCommand", new DSCCmdSetHeatFlowTypeCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            // The response template is built for MercuryInstrumentModels.DSC_Base, whatever model
            // the Cortex later reports.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetCellConstantCalibrationCommand", new DSCCmdGetCellConstantCalibrationCommand(), new DSCCmdGetCellConstantCalibrationResponse(MercuryInstrumentModels.DSC_Base), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetCellConstantCalibrationCommand", new DSCCmdSetCellConstantCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetIsoKcellCalibrationCommand", new DSCCmdGetIsoKcellCalibrationCommand(), new DSCCmdGetIsoKcellCalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetIsoKcellCalibrationCommand", new DSCCmdSetIsoKcellCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetTemperatureCalibrationCommand", new DSCCmdGetTemperatureCalibrationCommand(), new DSCCmdGetTemperatureCalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetTemperatureCalibrationCommand", new DSCCmdSetTemperatureCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetT1CalibrationCommand", new DSCCmdGetT1CalibrationCommand(), new DSCCmdGetT1CalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetT1CalibrationCommand", new DSCCmdSetT1CalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetECurveCommand", new DSCCmdGetECurveCommand(), new DSCCmdGetECurveResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetECurveCommand", new DSCCmdSetECurveCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetHeatCapacityCalibrationCommand", new DSCCmdGetHeatCapacityCalibrationCommand(), new DSCCmdGetHeatCapacityCalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetHeatCapacityCalibrationCommand", new DSCCmdSetHeatCapacityCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetRevHeatCapacityCalibrationCommand", new DSCCmdGetRevHeatCapacityCalibrationCommand(), new DSCCmdGetRevHeatCapacityCalibrationResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetRevHeatCapacityCalibrationCommand", new DSCCmdSetRevHeatCapacityCalibrationCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetLeaveCoolerOnBetweenRunsCommand", new DSCCmdGetLeaveCoolerOnBetweenRunsCommand(), new DSCCmdGetLeaveCoolerOnBetweenRunsResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetLeaveCoolerOnBetweenRunsCommand", new DSCCmdSetLeaveCoolerOnBetweenRunsCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            // The FEP calibration and cooler-type pairs register Set before Get, the reverse of
            // the earlier pairs.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetFEPEcalCommand", new DSCCmdSetFEPEcalCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetFEPEcalCommand", new DSCCmdGetFEPEcalCommand(), new DSCCmdGetFEPEcalResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetFEPExtendedEcalCommand", new DSCCmdSetFEPExtendedEcalCommand(null), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetFEPExtendedEcalCommand", new DSCCmdGetFEPExtendedEcalCommand(), new DSCCmdGetFEPExtendedEcalResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdSetFEPCoolerTypeCommand", new DSCCmdSetFEPCoolerTypeCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdGetFEPCoolerTypeCommand", new DSCCmdGetFEPCoolerTypeCommand(), new DSCCmdGetFEPCoolerTypeResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            // LNP auto-fill pair. Like the others, the Set passes null as its reply.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, @"DSCCmdLNPGetAutoFillCommand", new DSCCmdLNPGetAutoFillCommand(), new DSCCmdLNPGetAutoFillResponse(), uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.PUT, @"DSCCmdLNPSetAutoFillCommand", new DSCCmdLNPSetAutoFillCommand(), null, uint.MaxValue, int.MaxValue, null) { ResponseTimeout = 10000 });

            //Add in the available hardware, so we can loop through this list to create objects when we connect
            List<IMercuryNode> nodes = new List<IMercuryNode>
            {
                new DSCCortexNode(this),
                new MercuryGDMNode(this),
                new DSCFEPNode(this),
                new MercuryFCMNode(this),
                new DSCASNode(this),
                new DscLnpNode(this),
                new DscPCANode(this)
            };

            // Seven nodes, one per role. The role accessors below search this list, so removing an
            // entry makes the matching accessor throw. ValidateInstrumentCanRun also walks the
            // nodes in this order, so the first failing node it finds sets the message.
            Nodes = nodes;
        }
        #endregion //Properties
        #region Access to Role Specific Nodes

        /// <summary>
        /// Searches Nodes on every access, using a fresh list copy. It throws NotSupportedException
        /// when no node has the LNP role or that node does not implement IDscLnpNode.
        /// ValidateInstrumentCanRun reads it only when the cooler type is LN2P.
        /// </summary>
        public IDscLnpNode LNP
        {
            get
            {
                IDscLnpNode temp = Nodes.ToList().Find(n => n.Role == MercuryNodeRole.LNP) as IDscLnpNode;
                if (temp == null)
                {
                    throw new NotSupportedException("LNP NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return temp;
            }
        }

        /// <summary>
        /// Same lookup as LNP, but for the FEP role, and it returns the concrete DSCFEPNode type.
        /// It throws NotSupportedException when no FEP-role node of that type is found.
        /// </summary>
        public DSCFEPNode DscFEP
        {
            get
            {
                DSCFEPNode temp = Nodes.ToList().Find(n => n.Role == MercuryNodeRole.FEP) as DSCFEPNode;
                if (temp == null)
                {
                    throw new NotSupportedException("LNP NOT AVAILBLE IN THIS INSTRUMENT!");
                }

                return temp;
            }
        }

        /// <summary>
        /// Throws NotSupportedException when no node with the PCA role implements IDscPcaNode.
        /// GetRealTimeSignalList, GetAccessoryBasedSignals and ValidateInstrumentCanRun read
        /// PCA.IsEnabled without any guard, so they depend on the PCA entry that
        /// InitializeDefinitions adds.
        /// </summary>
        public IDscPcaNode PCA
        {
            get
            {
                IDscPcaNode temp = Nodes.ToList().Find(n => n.Role == MercuryNodeRole.PCA) as IDscPcaNode;
                if (temp == null)
                {
                    throw new NotSupportedException("PCA NOT AVAILBLE IN THIS INSTRUMENT!");
                }
                return temp;
            }
        }

        /// <summary>
        /// Explicit cast of the base Cortex. A Cortex of another type throws InvalidCastException,
        /// and a null Cortex passes through as null.
        /// </summary>
        public IDSCCortexNode DscCortex => (IDSCCortexNode)Cortex;
        #endregion //Access to Role Specific Nodes
        #region Abstract Implementation

        /// <summary>
        /// Returns the name of every DSCSignalIds member, including None, in the order
        /// Enum.GetNames gives.
        /// </summary>
        public override List<string> GetSupportedSignalNames()
        {
            return Enum.GetNames(typeof(DSCSignalIds)).ToList();
        }

        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.DSC;

        /// <summary>
        /// The three X3 models get the X3DSC resource string; every other model, including any not
        /// listed, gets the DSC string.
        /// </summary>
        public override string GetInstrumentTypeUserString
        {
            get
            {
                if (DscCortex.Model != MercuryInstrumentModels.X3_DSC_25 &&
                    DscCortex.Model != MercuryInstrumentModels.X3_DSC_100 &&
                    DscCortex.Model != MercuryInstrumentModels.X3_DSC_35)
                {
                    return ThermalResources.Properties.Resources.DSC;
                }
                else
                {
                    return ThermalResources.Properties.Resources.X3DSC;
                }
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException when the name matches no
        /// DSCSignalIds member. For example, "CTemperature" returns that member's integer value.
        /// </summary>
        public override int SignalNameToId(string name)
        {
            return (int)Enum.Parse(typeof(DSCSignalIds), name);
        }

        public override string SignalIdToName(int id)
        {
            // An id with no DSCSignalIds member is not rejected. Enum ToString then yields the
            // number's own digits, so SignalNameToId would not round-trip it.
            return ((DSCSignalIds)id).ToString();
        }

        /// <summary>
        /// The cooler-adjusted limits are worked out before the switch, and only some constructors
        /// receive them. The custom, cell conditioning, isothermal, quasi-isothermal and isothermal
        /// KCell procedures ignore the caller's limits. Any type not listed throws
        /// UnknownProcedureTypeException with the type's integer value.
        /// </summary>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            float lowerCoolerLimit;
            float upperCoolerLimit;
            GetCoolerAdjustedProcedureLimits(upperLimitC, lowerLimitC, out lowerCoolerLimit, out upperCoolerLimit);

            IMercuryProcedure procedure;
            switch (type)
            {
                case MercuryProcedureType.ModulatedCustom:
                    procedure = new DSCStandardCustomMDSCProcedure(false);
                    break;
                case MercuryProcedureType.StandardCustom:
                    procedure = new DSCStandardCustomProcedure(false);
                    break;
                case MercuryProcedureType.StandardCellConditioning:
                    procedure = new DSCCellConditioningStandardProcedure(false);
                    break;
                case MercuryProcedureType.StandardCyclic:
                    // The cyclic, baseline and stabilization procedures all receive the same
                    // constant arguments (5 and 20) between the adjusted lower and upper limits.
                    procedure = new DSCCyclicStandardProcedure(lowerCoolerLimit, 5.0f, 20.0f, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.MfgBaselineCycle:
                    procedure = new DSCMfgBaselineStandardProcedure(lowerCoolerLimit, 5.0f, 20.0f, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.MfgStabilization:
                    procedure = new DSCMfgStabilizationProcedure(lowerCoolerLimit, 5.0f, 20.0f, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.DSC_Standard_TzeroSampleVerification:
                    // After construction, the first equilibrate segment is moved up by twice the
                    // first ramp's rate. With an adjusted lower limit of -90 and a ramp of 20 per
                    // minute, the equilibrate temperature becomes -90 + 2 × 20 = -50. On a
                    // pressure cell the base is 50, giving 90. If either segment is missing, the
                    // procedure is left as built.
                    procedure = new DSCTzeroStandardVerificationProcedure(this, 20.0f, lowerCoolerLimit, upperCoolerLimit, 10.0f, false);

                    //need to start equilibrate temp at 50 on if this is a p cell
                    float equilTemp = ((DSCFEPNode)FEP).CellType == CellTypes.Pressure ? 50.0f : lowerCoolerLimit;
                    MercuryEquilibrateSegment equil = procedure.FirstOrDefault(x => x is MercuryEquilibrateSegment) as MercuryEquilibrateSegment;
                    MercuryRampSegment ramp = procedure.FirstOrDefault(x => x is MercuryRampSegment) as MercuryRampSegment;

                    if (ramp != null && equil != null)
                    {
                        equil.EquilibrateTemperature = equilTemp + (2 * ramp.DegreesPerMinute);
                    }
                    break;
                case MercuryProcedureType.StandardIsothermal:
                    procedure = new DSCIsothermalStandardProcedure(false);
                    break;
                case MercuryProcedureType.StandardRamp:
                    procedure = new DSCRampStandardProcedure(lowerCoolerLimit, 10.0f, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.StandardHeatCoolHeat:
                    // This constructor takes the upper limit before the lower limit, unlike the
                    // ramp and cyclic procedures above.
                    procedure = new DSCHeatCoolHeatStandardProcedure(35.0f, 10.0f, upperCoolerLimit, 5.0f, lowerCoolerLimit, false);
                    break;
                case MercuryProcedureType.StandardVerifyTemperature:
                case MercuryProcedureType.DSC_Standard_TempVerification2:
                    // Both verification type values build the same temperature verification
                    // procedure.
                    procedure = new DSCTempStandardVerificationProcedure(10.0f, lowerCoolerLimit, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.CalibrationTzero:
                    procedure = new DSCTZeroCalibrationProcedure(this, 20.0f, lowerCoolerLimit, upperCoolerLimit, 10.0f, false);
                    break;
                case MercuryProcedureType.CalibrationT1:
                    //need to start equilibrate temp at 50 on if this is a p cell
                    float equilibrateTemp = ((DSCFEPNode)FEP).CellType == CellTypes.Pressure ? 50.0f : lowerCoolerLimit;
                    // The equilibrate temperature, 50 for a pressure cell and otherwise the
                    // adjusted lower limit, is passed where the other calibrations pass
                    // lowerCoolerLimit.
                    procedure = new DSCT1CalibrationProcedure(this, 20.0f, equilibrateTemp, upperCoolerLimit, 1f, false);
                    break;
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.DSC_Calibration_Temperature2:
                    // As with verification, both temperature calibration type values share one
                    // procedure class.
                    procedure = new DSCTempCalibrationProcedure(10.0f, lowerCoolerLimit, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.CalibrationStdHeatCapacity:
                    procedure = new DSCDirectCpCalibrationProcedure(this, 20.0f, lowerCoolerLimit, upperCoolerLimit, 10.0f, false);
                    break;
                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    // Reverse heat capacity calibration is the only calibration here given two
                    // extra constants (120 and 1) after the limits.
                    procedure = new DSCRevCpCalibrationProcedure(this, 2.0f, lowerCoolerLimit, upperCoolerLimit, 10.0f, 120.0f, 1.0f, false);
                    break;
                case MercuryProcedureType.ModulatedConventional:
                    procedure = new DSCConventionalMdscProcedure(1.0f, 120.0f, 2.0f, lowerCoolerLimit, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.ModulatedHeatOnly:
                    procedure = new DSCHeatOnlyMdscProcedure(120.0f, 2.0f, lowerCoolerLimit, upperCoolerLimit, false);
                    break;
                case MercuryProcedureType.ModulatedQuasiIsothermal:
                    procedure = new DSCQuasiIsothermalMdscProcedure(false);

                    break;
                case MercuryProcedureType.CalibrationIsothermalKCell:
                    {
                        procedure = new DSCIsothermalKCellCalibrationProcedure();
                    }
                    break;
                case MercuryProcedureType.DSC_SetProcedure:
                    // The set-procedure command object itself is returned as the procedure, so it
                    // must be assignable to IMercuryProcedure.
                    procedure = new DSCCmdSetProcedureAction(false);
                    break;
                default:
                    throw new UnknownProcedureTypeException((int)type);
            }

            // Every procedure built above gets the default signals. This call skips the step when
            // Cortex is null.
            AttachDefaultProcedureSignals(procedure);

            return procedure;
        }

        /// <summary>
        /// Starts from the caller's values and replaces them, rather than clamping them, so a
        /// narrower caller range can be widened. Checks run in order and stop at the first match.
        /// An offline FEP, or an FEP that is not a DSCFEPNode, leaves the values unchanged. A
        /// pressure cell forces 50..400, or 50..350 with Air or Argon when the Cortex is online.
        /// ASC1 sets only the lower limit to 50. The listed intracoolers, DISCOOLER and LN2P set
        /// only the upper limit to 400, or 600 on Discovery_DSC_25. For example, a caller range of
        /// -90..725 with LN2P becomes -90..400.
        /// </summary>
        protected void GetCoolerAdjustedProcedureLimits(float upperLimitC, float lowerLimitC, out float lowerCooler, out float upperCooler)
        {
            lowerCooler = lowerLimitC;
            upperCooler = upperLimitC;
            if (!FEP.IsOnline)
            {
                return;
            }
            DSCFEPNode dscFEP = FEP as DSCFEPNode;

            if (dscFEP == null)
            {
                return;
            }

            if (CellTypes.Pressure == dscFEP.CellType)
            {
                // The pressure cell overrides both limits whatever the cooler type, because this
                // branch returns before the cooler checks run.
                lowerCooler = 50.0f;
                upperCooler = 400.0f;

                if ((Cortex != null) && Cortex.IsOnline)
                {
                    //TESTS SHOW ISSUES WITH UPPER LIMITS GREATER THAN 350DEG SO CAP IT IF POSSIBLE
                    if (((DSCCortexNode)Cortex).SelectedPressureCellGasType == DscPressureGasTypesEnum.Air ||
                        ((DSCCortexNode)Cortex).SelectedPressureCellGasType == DscPressureGasTypesEnum.Argon)
                    {
                        // The 350 cap needs an online Cortex. With the Cortex offline, an Air or
                        // Argon pressure cell keeps 400 as its upper limit.
                        upperCooler = 350.0f;
                    }
                }

                return;
            }

            if (dscFEP.CoolerType == MercuryCoolerTypeEnum.ASC1)
            {
                // ReSharper disable once RedundantAssignment
                lowerCooler = 50.0f;
                return;
            }

            if (dscFEP.CoolerType == MercuryCoolerTypeEnum.IntraCoolerP ||
                dscFEP.CoolerType == MercuryCoolerTypeEnum.IntraCoolerLN2 ||
                dscFEP.CoolerType == MercuryCoolerTypeEnum.DISCOOLER ||
                dscFEP.CoolerType == MercuryCoolerTypeEnum.LN2P)
            {
                // The lower limit is left as the caller passed it. Only the upper limit changes
                // for these cooler types.
                upperCooler = 400.0f;
                if (Cortex.Model == MercuryInstrumentModels.Discovery_DSC_25) upperCooler = 600;
            }
        }

        /// <summary>
        /// Adds the Cortex basic signals to the procedure's SignalSection. When any of its items
        /// has Id 196617, it also adds the Cortex modulated basic signals. A null procedure or a
        /// null Cortex leaves everything unchanged.
        /// </summary>
        protected void AttachDefaultProcedureSignals(IMercuryProcedure procedure)
        {
            if (procedure == null || Cortex == null)
            {
                return;
            }

            procedure.SignalSection.AddList(Cortex.GetBasicSignals());

            if (procedure.Any(x => x.Id == 196617u))
            {
                procedure.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
            }
        }

        /// <summary>
        /// Twenty entries, from None through OtherDsc, each paired with a localized display
        /// resource. Tzero2Aluminum is labelled with the HighPressureCapsule resource and
        /// PressureApplication with PressureCapsule.
        /// </summary>
        public override List<MercuryPanType> PanTypesList
        {
            // ReSharper disable once ConvertToNullCoalescingCompoundAssignment
            get
            {
                // The resource strings are read once, on first access, and kept in the cached list
                // afterwards.
                if (_panTypeList == null)
                {
                    _panTypeList = new List<MercuryPanType>
                    {
                        new MercuryPanType(MercuryPanTypesEnum.None, CalroVex.ThermalResources.Properties.Resources.None),
                        new MercuryPanType(MercuryPanTypesEnum.TzeroAlum, CalroVex.ThermalResources.Properties.Resources.TzeroAluminum),
                        new MercuryPanType(MercuryPanTypesEnum.TzeroAlumHermetic, CalroVex.ThermalResources.Properties.Resources.TzeroAluminumHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.TzeroAlumPinHoleHermetic, CalroVex.ThermalResources.Properties.Resources.TzeroAluminumPinHoleHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.TzeroAlodAlumHermetic,CalroVex.ThermalResources.Properties.Resources.TzeroAlodAluminumHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.TZeroAluminumLowMass, CalroVex.ThermalResources.Properties.Resources.TZeroAluminumLowMass),
                        new MercuryPanType(MercuryPanTypesEnum.Aluminum, CalroVex.ThermalResources.Properties.Resources.Aluminum),
                        new MercuryPanType(MercuryPanTypesEnum.AluminumHermetic, CalroVex.ThermalResources.Properties.Resources.AluminumHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.AluminumPinHoleHermetic,CalroVex.ThermalResources.Properties.Resources.AluminumPinHoleHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.AlodAluminumHermetic, CalroVex.ThermalResources.Properties.Resources.AlodAluminumHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.HighVolume, CalroVex.ThermalResources.Properties.Resources.HighVolume),
                        new MercuryPanType(MercuryPanTypesEnum.PressureApplication, CalroVex.ThermalResources.Properties.Resources.PressureCapsule),
                        new MercuryPanType(MercuryPanTypesEnum.Gold, CalroVex.ThermalResources.Properties.Resources.Gold),
                        new MercuryPanType(MercuryPanTypesEnum.GoldHermetic, CalroVex.ThermalResources.Properties.Resources.GoldHermetic),
                        new MercuryPanType(MercuryPanTypesEnum.Copper,CalroVex.ThermalResources.Properties.Resources.Copper),
                        new MercuryPanType(MercuryPanTypesEnum.Platinum,CalroVex.ThermalResources.Properties.Resources.Platinum),
                        new MercuryPanType(MercuryPanTypesEnum.Graphite, CalroVex.ThermalResources.Properties.Resources.Graphite),
                        new MercuryPanType(MercuryPanTypesEnum.SfiAluminum,CalroVex.ThermalResources.Properties.Resources.SFIAluminum),
                        new MercuryPanType(MercuryPanTypesEnum.Tzero2Aluminum,CalroVex.ThermalResources.Properties.Resources.HighPressureCapsule),
                        new MercuryPanType(MercuryPanTypesEnum.OtherDsc,CalroVex.ThermalResources.Properties.Resources.Other),
                    };
                }

                return _panTypeList;
            }
        }

        /// <summary>
        /// Builds a new pan type object on each call from DefaultPanType, so it follows the Cortex
        /// model current at call time.
        /// </summary>
        public override MercuryPanType GetDefaultPanType()
        {
            return new MercuryPanType(DefaultPanType);
        }

        /// <summary>
        /// Turns PanType into its name and parses that name as a MercuryPanTypesEnum member,
        /// returning the member's integer value. A name with no matching member makes Enum.Parse
        /// throw ArgumentException.
        /// </summary>
        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            return (int)Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
        }

        /// <summary>
        /// None, User and PowerUser get every signal except None and NucleationSignal. Factory,
        /// Admin and Debug get a shorter list chosen by the hardware. Any other user level falls
        /// through both branches and gets an empty list.
        /// </summary>
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            List<int> signalEnums = new List<int>();
            switch (userLevel)
            {
                case ApplicationUserLevel.None:
                case ApplicationUserLevel.User:
                case ApplicationUserLevel.PowerUser:
                    // Enum.GetValues returns boxed values. The final Cast<int> unboxes them, which
                    // works only while DSCSignalIds has int as its underlying type.
                    signalEnums.AddRange(
                        Enum.GetValues(typeof(DSCSignalIds)).
                            Cast<object>().
                            Where(value => (DSCSignalIds)value != DSCSignalIds.None).
                            Where(value => (int)(DSCSignalIds)value != (int)DSCSignalIds.NucleationSignal).
                            Cast<int>());
                    break;
                case ApplicationUserLevel.Factory:
                case ApplicationUserLevel.Admin:
                case ApplicationUserLevel.Debug:
                    // A pressure cell drops TempDifferentialDelta and SampleC1 from this list and
                    // adds Pressure2 at the end.
                    if (((DSCFEPNode)FEP).CellType != CellTypes.Pressure)
                    {
                        signalEnums.Add((int)DSCSignalIds.TempDifferentialDelta);
                    }
                    signalEnums.Add((int)DSCSignalIds.CTemperature);
                    signalEnums.Add((int)DSCSignalIds.HBaseOverK);
                    signalEnums.Add((int)DSCSignalIds.HF);
                    signalEnums.Add((int)DSCSignalIds.KHeatCapacity);
                    signalEnums.Add((int)DSCSignalIds.LHeatCapacity);
                    if (((DSCFEPNode)FEP).CellType != CellTypes.Pressure)
                    {
                        signalEnums.Add((int)DSCSignalIds.SampleC1);
                    }
                    signalEnums.Add((int)DSCSignalIds.SmTemperature);
                    // SsrSignal appears only for the T4P and T4PPlus heat flow types.
                    if (DscCortex.HeatFlowType == MercuryHeatFlowType.T4P ||
                        DscCortex.HeatFlowType == MercuryHeatFlowType.T4PPlus)
                        signalEnums.Add((int)DSCSignalIds.SsrSignal);
                    signalEnums.Add((int)DSCSignalIds.SampleHeatCapacity);
                    signalEnums.Add((int)DSCSignalIds.SampleHeatCapacity2);
                    signalEnums.Add((int)DSCSignalIds.QtIn);
                    signalEnums.Add((int)DSCSignalIds.ReferenceC1);
                    // The PCA signals need the PCA enabled and a model other than the three RCXX
                    // variants. PCA must resolve here, or the accessor throws.
                    if (PCA.IsEnabled &&
                       DscCortex.Model != MercuryInstrumentModels.RCXX_DSC &&
                       DscCortex.Model != MercuryInstrumentModels.RCXX_DSC_100 &&
                       DscCortex.Model != MercuryInstrumentModels.RCXX_DSC_35)
                    {
                        signalEnums.Add((int)DSCSignalIds.AmplitudeControlled);
                        signalEnums.Add((int)DSCSignalIds.CellCurrent);
                    }
                    // BCooler is listed only when the FEP reports the LN2P cooler.
                    if (((DSCFEPNode)FEP).CoolerType == MercuryCoolerTypeEnum.LN2P)
                    {
                        signalEnums.Add((int)DSCSignalIds.BCooler);
                    }

                    if (((DSCFEPNode)FEP).CellType == CellTypes.Pressure)
                        signalEnums.Add((int)DSCSignalIds.Pressure2);

                    break;
            }
            return signalEnums;
        }

        /// <summary>
        /// Multi-sample instruments report SmTemperature as the temperature signal, and
        /// single-sample ones report CTemperature.
        /// </summary>
        public override int GetTemperatureEnum()
        {
            return IsMultiSample ? (int)DSCSignalIds.SmTemperature : (int)DSCSignalIds.CTemperature;
        }

        public override int GetControlTemperatureEnum()
        {
            return (int)DSCSignalIds.ControlTemperature;
        }

        /// <summary>
        /// Returns -1 in place of a signal id.
        /// </summary>
        public override int GetWeightEnum()
        {
            return -1;
        }

        public override string GetSignalEnumToString(int signalEnum)
        {
            return ((DSCSignalIds)signalEnum).ToString();
        }

        /// <summary>
        /// Together with MinPanNumber, this gives valid pan positions from 0 to 54.
        /// </summary>
        public override int MaxPanNumber => 54;         //Asc4

        public override int MinPanNumber => 0;

        /// <summary>
        /// ToList hands each caller a new copy, so changing the returned list does not alter
        /// SignalLists.
        /// </summary>
        public override List<int> MfgSignals => IsMultiSample ? SignalLists.MsManufacturingSignals.ToList() : SignalLists.ManufacturingSignals.ToList();

        /// <summary>
        /// Builds the accessory part of the Factory-level list: PCA signals, BCooler for LN2P, and
        /// Pressure2 for a pressure cell. Here only RCXX_DSC is excluded from the PCA signals, not
        /// the RCXX_DSC_100 and RCXX_DSC_35 models.
        /// </summary>
        public override List<int> GetAccessoryBasedSignals()
        {
            List<int> signals = new List<int>();

            if (PCA.IsEnabled && (DscCortex.Model != MercuryInstrumentModels.RCXX_DSC))
            {
                signals.Add((int)DSCSignalIds.AmplitudeControlled);
                signals.Add((int)DSCSignalIds.CellCurrent);
            }

            if (((DSCFEPNode)FEP).CoolerType == MercuryCoolerTypeEnum.LN2P)
            {
                signals.Add((int)DSCSignalIds.BCooler);
            }

            if (((DSCFEPNode)FEP).CellType == CellTypes.Pressure)
                signals.Add((int)DSCSignalIds.Pressure2);

            return signals;
        }

        /// <summary>
        /// Taring is never offered for this instrument type.
        /// </summary>
        public override bool CanTare => false;

        /// <summary>
        /// Read from the FEP on each call, so it reflects the current standby setting.
        /// </summary>
        public override float GetIdleTemperature() => FEP.StandbyTemperature;

        /// <summary>
        /// A fixed flow value of 50 is returned, whatever the hardware configuration.
        /// </summary>
        public override float GetDefaultGdmFlow() => 50f;

        /// <summary>
        /// A DSC applies no force to the sample, so its idle force is zero.
        /// </summary>
        public override float GetIdleForce() => 0f;

        /// <summary>
        /// The base handling runs first. Events from nodes that are not yet initialized are then
        /// ignored, so a node's setup burst does not trigger validation. Property names are
        /// compared as literal strings, so renaming CellType, CoolerType, TrayPresent, HeatFlowType
        /// or TankLevelThreshold would silently stop the revalidation.
        /// </summary>
        protected override void NodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);

            if (!((IMercuryNode)sender).NodeInitialized) return;
            // Only a change to CellType or CoolerType on the FEP revalidates. Other FEP properties
            // are ignored.
            if (sender is IMercuryFEP)
            {
                if (propertyChangedEventArgs.PropertyName == "CellType" ||
                    propertyChangedEventArgs.PropertyName == "CoolerType")
                {
                    ValidateInstrumentCanRun();
                }
            }

            // The checks below are independent ifs rather than else-ifs. A node that matched more
            // than one of them would run validation more than once for a single event.
            if (sender is IDSCAutoSampler && propertyChangedEventArgs.PropertyName == "TrayPresent")
            {
                ValidateInstrumentCanRun();
            }

            if (sender is IDSCCortexNode && propertyChangedEventArgs.PropertyName == "HeatFlowType")
            {
                ValidateInstrumentCanRun();
            }

            if (sender is IDscLnpNode && propertyChangedEventArgs.PropertyName == "TankLevelThreshold")
            {
                ValidateInstrumentCanRun();
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets CanRunString and CanRun = false,
        /// then returns false, so only the earliest problem is reported. Passing every check sets
        /// CanRun to true but leaves CanRunString as it was.
        /// </summary>
        public override bool ValidateInstrumentCanRun()
        {
            //Evaluate each node to see if it is ready to run
            foreach (IMercuryNode node in Nodes)
            {
                // An online node that is required but not ready blocks the run with
                // "<LocalizedName> <NotReady>".
                if (node.IsOnline && node.RequiredForExperiment && !node.IsReadyForExperiment)
                {
                    CanRunString = string.Format("{0} {1}", node.LocalizedName, ThermalResources.Properties.Resources.NotReady);
                    CanRun = false;
                    return false;
                }

                // An offline required node blocks the run, with one exception: the autosampler may
                // be offline when the cell type is not Standard. For example, a pressure cell with
                // an offline autosampler passes this loop.
                if (!node.IsOnline)
                {
                    if (node.RequiredForExperiment)
                    {
                        if (!(node.Role == MercuryNodeRole.AutoSampler && ((DSCFEPNode)FEP).CellType != CellTypes.Standard))
                        {
                            CanRunString = string.Format("{0} {1}", node.LocalizedName, ThermalResources.Properties.Resources.Offline);
                            CanRun = false;
                            return false;
                        }
                    }
                }
            }

            //need to verify tray present or proper configuration
            if (AutoSampler.IsOnline && AutoSampler.IsEnabled)
            {
                // Tray presence is checked only while the autosampler is both online and enabled.
                var dscAutoSampler = AutoSampler as DSCASNode;
                if (!dscAutoSampler.TrayPresent)
                {
                    CanRunString = CalroVex.ThermalResources.Properties.Resources.AutosamplerTrayIsMissing;
                    CanRun = false;
                    return false;
                }
            }

            //check for compatible cooler and tankpressure!
            var dscFep = FEP as DSCFEPNode;

            // Debug.Assert is active only in debug builds. In other builds, execution continues
            // straight to the cooler checks.
            Debug.Assert(dscFep != null, "dscFep != null");
            // A quench cooler is accepted only with the T1 heat flow type.
            if (dscFep.CoolerType == MercuryCoolerTypeEnum.QuenchCooler && (DscCortex.HeatFlowType != MercuryHeatFlowType.T1))
            {
                CanRunString = CalroVex.ThermalResources.Properties.Resources.QuenchCoolerNotCompatible;
                CanRun = false;
                return false;
            }

            // A pressure cell is likewise accepted only in T1 heat flow.
            if (dscFep.CellType == CellTypes.Pressure && (DscCortex.HeatFlowType != MercuryHeatFlowType.T1))
            {
                CanRunString = CalroVex.ThermalResources.Properties.Resources.PressureCellOnlyCompatibleInT1HeatFlow;
                CanRun = false;
                return false;
            }

            if (dscFep.CoolerType == MercuryCoolerTypeEnum.LN2P)
            {
                // An empty tank is reported before not-ready. The tank level is only read
                // while the LNP node is online.
                if (LNP.IsOnline && LNP.TankLevel < 0.01)
                {
                    // A tank level below 0.01, such as 0.005, counts as empty.
                    CanRunString = CalroVex.ThermalResources.Properties.Resources.LiquidNitrogenTankEmpty;
                    CanRun = false;
                    return false;
                }

                if (!LNP.IsOnline)
                {
                    // Because this check comes after the tank-level test, an offline LNP always
                    // gets the offline message and never the empty-tank one.
                    CanRunString = CalroVex.ThermalResources.Properties.Resources.LN2POffline;
                    CanRun = false;
                    return false;
                }

                // need to check node ready here too, we may have picked up some alarms after initialization for instance
                if (!LNP.IsReadyForExperiment)
                {
                    // This runs after initialization-time readiness, so a node that later turned
                    // not ready still blocks the run here.
                    CanRunString = CalroVex.ThermalResources.Properties.Resources.LN2PNotReady;
                    CanRun = false;
                    return false;
                }
            }

            if (dscFep.CellType == CellTypes.Pressure && dscFep.CoolerType == MercuryCoolerTypeEnum.LN2P)
            {
                // This check comes after the LN2P node checks, so an offline or not-ready LNP on a
                // pressure cell reports that problem instead of this incompatibility.
                CanRunString = CalroVex.ThermalResources.Properties.Resources.PressureCellAndLN2PIncompatible;
                CanRun = false;
                return false;
            }

            //P_addition
            if (PCA.IsEnabled && (((DSCFEPNode)FEP).CellType == CellTypes.Pressure))
            {
                // An enabled PCA is rejected with a pressure cell, and, in the next check, with
                // the LN2P cooler.
                CanRunString = CalroVex.ThermalResources.Properties.Resources.PCANotCompatiblePressure;
                CanRun = false;
                return false;
            }

            if (PCA.IsEnabled && (((DSCFEPNode)FEP).CoolerType == MercuryCoolerTypeEnum.LN2P))
            {
                CanRunString = CalroVex.ThermalResources.Properties.Resources.PCANotCompatibleLN2P;
                CanRun = false;
                return false;
            }

            if (Cortex.InstrumentIsBusy)
            {
                // The busy check comes last, so a configuration problem is reported before a busy
                // state. When busy, the message is the Cortex ProgressMode name.
                CanRunString = Cortex.ProgressMode.ToString();
                CanRun = false;
                return false;
            }

            // CanRunString is not cleared here, so it keeps the last failure text after a
            // successful check.
            CanRun = true;
            return true;
        }

        /// <summary>
        /// Every test mode is accepted, with an empty reason.
        /// </summary>
        public override bool CanRunMode(MercuryTestMode mode, out string localizedReason)
        {
            localizedReason = "";
            return true;
        }

        public override bool CanRunSegment(IMercurySegment segment, out string localizedReason)
        {
            localizedReason = "";

            // Air cool is rejected only when all three conditions hold: the DSC air-cool segment
            // id, a pressure cell, and a MercuryAirCoolSegment instance. Any other segment passes
            // with an empty reason.
            if (segment.Id == (uint)InstrumentSegmentTypesDsc.DSCSegment_AirCool && ((FEP as DSCFEPNode).CellType == CellTypes.Pressure) && segment is MercuryAirCoolSegment)
            {
                localizedReason = CalroVex.ThermalResources.Properties.Resources.AirCoolNotSupportedOnPressureCell;
                return false;
            }

            return true;
        }
        public override bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason)
        {
            localizedReason = "";

            // Only T4P rejects HighVolume pans. T4PPlus and the other heat flow types accept them.
            if (DscCortex.HeatFlowType == MercuryHeatFlowType.T4P && panType == MercuryPanTypesEnum.HighVolume)
            {
                localizedReason = CalroVex.ThermalResources.Properties.Resources.HighVolumePanTypeNotValidInT4PHeatFlow;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every DSCInstrument returns the same shared factory instance.
        /// </summary>
        public override IInstrumentItemSegmentFactory SegmentFactory => DSCInstrumentItemSegmentFactory.Instance;
        #endregion //Abstract Implementation
    }
}
