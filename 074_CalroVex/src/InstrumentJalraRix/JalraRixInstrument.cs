/*
 * Describes this instrument type to the shared Mercury framework. It supplies limits and settings,
 * maps signal names and ids through JalraRixSignalIds, builds a procedure object for each
 * supported MercuryProcedureType, and registers its command definitions and node list.
 * InitializeDefinitions creates the TPVMFC node before putting it in Nodes, so TPVMFC stays null
 * until that runs. Signal lists and procedure signals are read from Cortex. A busy change reported
 * by a Cortex node goes through NodeOnPropertyChanged into ValidateInstrumentCanRun, which updates
 * CanRun and CanRunString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentGartanorTypesTga;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupportComms;
using CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga;
using CalroVex.InstrumentRuboTga.Nodes;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.InstrumentRuboTGA.ProcedureClasses;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentJalraRix
{
    public class JalraRixInstrument : MercuryInstrument, IJalraRixInstrument
    {

        /// <summary>
        /// Assigned only in InitializeDefinitions, and the same instance is then put in Nodes, so
        /// TPVMFC and the node list refer to one object.
        /// </summary>
        private ITPVMFCNode _tpvmfc;

        /// <summary>
        /// Null until the Nodes are initialized
        /// </summary>
        public ITPVMFCNode TPVMFC
        {
            get { return _tpvmfc; }
        }

        /// <summary>
        /// A fixed id returned for the pressure query; the same value appears in
        /// GetCustomerSignalOrder's list.
        /// </summary>
        public int GetPressureEnum() => 31;

        /// <summary>
        /// Both constructors call Initialize, so Limits and Settings are set whichever one is used.
        /// </summary>
        public JalraRixInstrument(IMercuryCommsEx comms)
            : base(comms)
        {
            Initialize();
        }

        public JalraRixInstrument()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The limits object is given this instrument.
            Limits = new JalraRixInstrumentLimits(this);
            Settings = new JalraRixInstrumentSettings();
        }

        /// <summary>
        /// No force is applied to the sample, so the idle force is zero.
        /// </summary>
        public override float GetIdleForce() => 0f;

        public override string InstrumentTypeName
        {
            get
            {
                return "JalraRix";
            }
        }

        /// <summary>
        /// The names follow the declaration order of JalraRixSignalIds, and a new list is built on
        /// each call.
        /// </summary>
        public override List<String> GetSupportedSignalNames()
        {
            return Enum.GetNames(typeof(JalraRixSignalIds)).ToList();
        }

        public override MercuryInstrumentTypes GetInstrumentType
        {
            get
            {
                return MercuryInstrumentTypes.HPTGA;
            }
        }

        public override String GetInstrumentTypeUserString
        {
            get
            {
                return "HPTGA";
            }
        }

        /// <summary>
        /// Enum.Parse throws on a name not in JalraRixSignalIds; the match is case-sensitive.
        /// </summary>
        public override int SignalNameToId(string name)
        {
            return (int)Enum.Parse(typeof(JalraRixSignalIds), name);
        }

        public override String SignalIdToName(int id)
        {
            // The cast succeeds for any int; an id with no matching enum member comes back as its
            // number in text, so 999 gives "999".
            return ((JalraRixSignalIds)id).ToString();
        }
        /// <summary>
        /// Creates a new procedure for the given type, then adds Cortex's basic signals to it;
        /// types with no procedure here throw UnknownProcedureTypeException carrying the type's
        /// numeric value.
        /// </summary>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            IMercuryProcedure procedure;

            switch (type)
            {
                // Unknown and SelfTest get the same custom procedure class as StandardCustom.
                case MercuryProcedureType.Unknown:
                case MercuryProcedureType.SelfTest:
                    procedure = new TGAStandardCustomProcedure();
                    break;

                case MercuryProcedureType.StandardHeatHold:
                    procedure = new TGAHeatHoldStandardProcedure();
                    break;

                case MercuryProcedureType.StandardTGRamp:
                    procedure = new TGARampStandardProcedure();
                    break;

                case MercuryProcedureType.BulbCheck:
                    procedure = new TGAIRBulbCheckStandardProcedure();
                    break;

                case MercuryProcedureType.StandardStepwiseIsothermal:
                    procedure = new TGAStepwiseIsoStandardProcedure();
                    break;

                case MercuryProcedureType.StandardVerifyCurie:
                    // The Curie-point procedure and the calibration procedures below are given
                    // this instrument; the others are created without it.
                    procedure = new TGACuriePointStandardProcedure(this);
                    break;

                case MercuryProcedureType.HiResDynamic:
                    procedure = new TGAHiResDynamicStandardProcedure();
                    break;

                case MercuryProcedureType.HiResConstantReactionRate:
                    procedure = new TGAHiResConstantStandardProcedure();
                    break;

                // These two calibration types are rejected in the same way as unlisted types.
                case MercuryProcedureType.CalibrationCurieMass:
                case MercuryProcedureType.CalibrationWeightPan:
                    throw new UnknownProcedureTypeException((int)type);

                case MercuryProcedureType.CalibrationCurie:
                    procedure = new JalraRixCalibrationCurieProcedure(this);
                    break;

                case MercuryProcedureType.CalibrationMagnet:
                    procedure = new JalraRixCalibrationMagnetProcedure(this);
                    break;

                case MercuryProcedureType.CalibrationTgaDta:
                    procedure = new TGADTACalibrationProcedure(this);
                    break;

                // These weight calibration types and HardwareConfiguration also throw rather than
                // returning a procedure.
                case MercuryProcedureType.CalibrationWeightMain:
                case MercuryProcedureType.CalibrationWeight:
                case MercuryProcedureType.CalibrationWeightPan2:
                case MercuryProcedureType.CalibrationWeightPan3:
                case MercuryProcedureType.HardwareConfiguration:
                    throw new UnknownProcedureTypeException((int)type);

                case MercuryProcedureType.ModulatedHiRes:
                    procedure = new TGAModHiResProcedure();
                    break;

                case MercuryProcedureType.ModulatedStandard:
                    procedure = new TGAModStandardProcedure();
                    break;

                case MercuryProcedureType.TGACmdSetProcedureAction:
                    procedure = new TGACmdSetProcedureAction();
                    break;

                case MercuryProcedureType.StandardCustom:
                    procedure = new TGAStandardCustomProcedure();
                    break;

                default:
                    throw new UnknownProcedureTypeException((int)type);

            }

            // This step is reached only when a case has assigned a procedure, because every
            // rejecting case throws first.
            procedure.SignalSection.AddList(Cortex.GetBasicSignals());
            // The procedure is enumerated as items with an Id; if any item has Id 196617u,
            // Cortex's modulated basic signals are added as well.
            if (procedure.Any(x => x.Id == 196617u))
            {
                procedure.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
            }
            return procedure;
        }

        /// <summary>
        /// Built on the first read of PanTypesList and returned as the same list afterwards, so a
        /// caller that changes it changes the cached list.
        /// </summary>
        private List<MercuryPanType> _panTypeList;

        public override List<MercuryPanType> PanTypesList => _panTypeList
                   ?? (_panTypeList = new List<MercuryPanType>{
                new MercuryPanType(MercuryPanTypesEnum.Other, Resources.Other),
                new MercuryPanType(MercuryPanTypesEnum.Alumina100ul, Resources.Alumina100uL)});
        public override MercuryPanType GetDefaultPanType()
        {
            // A new object each call, with the same type and name as the first entry of
            // PanTypesList.
            return new MercuryPanType(MercuryPanTypesEnum.Other, Resources.Other);
        }

        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            // Converts through the type's name, so the result is the MercuryPanTypesEnum member
            // with that name; Enum.Parse throws if no member matches.
            var convert = (MercuryPanTypesEnum)Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
            return (int)convert;
        }

        protected override void InitializeDefinitions()
        {
            // Base definitions are added first, and the Nodes assignment at the end replaces the
            // node list with this instrument's own six nodes.
            base.InitializeDefinitions();

            // Each of the seven weight reads uses GetWeightResponse to parse its reply and has a
            // ResponseTimeout of 10000.
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetTareWeight_A",
                                      new GetTareWeight_A(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetSampleWeight_B",
                                      new GetSampleWeight_B(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetPrepEndWeight_C",
                                      new GetPrepEndWeight_C(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetPreTestWeight_D",
                                      new GetPreTestWeight_D(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetMeasureWeight_E",
                                      new GetMeasureWeight_E(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetMeasureWeight_F",
                                      new GetMeasureWeight_F(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetMeasureWeight_G",
                                      new GetMeasureWeight_G(),
                                      new GetWeightResponse())
                { ResponseTimeout = 10000 });

            // The calibration factor read parses its reply with GetWeightCalResponse rather than
            // the weight response.
            CommandDefinitions.Add(
                new CommandDefinition(InstrumentCommandType.Read, "GetCalibrationFactor",
                                      new GetCalibrationFactor(), 
                                      new GetWeightCalResponse())
                { ResponseTimeout = 10000 });

            // Write commands here are registered with a null response object.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Write, nameof(TGACmdSetProcedureAction),
                                                         new TGACmdSetProcedureAction(), null) { ResponseTimeout = 10000 });
            // The get-procedure-action read uses one class for both the request and the response.
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Read, nameof(TGACmdGetProcedureAction),
                                                         new TGACmdGetProcedureAction(), new TGACmdGetProcedureAction()) { ResponseTimeout = 10000 });

            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Write, "StartWeightCalibration",
                                                         new StartWeightCalibration(), null) { ResponseTimeout = 10000 });
            CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Write, "SetWeightCalibration",
                                                         new SetWeightCalibration(), null) { ResponseTimeout = 10000 });

            // Created before the list so that the field and the node list share one instance.
            _tpvmfc = new TPVMFCNode(this);

            List<IMercuryNode> nodes = new List<IMercuryNode>
                                       {
                                           new TGACortexNode(this),
                                           new CMeasureNode(this),
                                           new CPSNode(this),
                                           new CurieNode(this),
                                           _tpvmfc,
                                           new NanoCtrlNode(this)
                                       };
            Nodes = nodes;
        }

        /// <summary>
        /// User levels None and Customer get the fundamental lists, and every other level gets the
        /// standard custom lists; a model outside the three named ones falls back to the 75 list,
        /// so a Customer on MercuryJalraRix750 gets FundamentalList750.
        /// </summary>
        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel) =>
            userLevel switch
            {
                ApplicationUserLevel.None or ApplicationUserLevel.Customer => Cortex.Model switch
                {
                    MercuryInstrumentModels.MercuryJalraRix75 => RuboTgaSignalLists.FundamentalList75,
                    MercuryInstrumentModels.MercuryJalraRix750 => RuboTgaSignalLists.FundamentalList750,
                    MercuryInstrumentModels.MercuryJalraRix7500 => RuboTgaSignalLists.FundamentalList7500,
                    _ => RuboTgaSignalLists.FundamentalList75,
                },
                _ => Cortex.Model switch
                {
                    MercuryInstrumentModels.MercuryJalraRix75 => RuboTgaSignalLists.StandardCustomList75,
                    MercuryInstrumentModels.MercuryJalraRix750 => RuboTgaSignalLists.StandardCustomList750,
                    MercuryInstrumentModels.MercuryJalraRix7500 => RuboTgaSignalLists.StandardCustomList7500,
                    _ => RuboTgaSignalLists.StandardCustomList75,
                },
            };

        /// <summary>
        /// Fixed ids for temperature, control temperature and weight; each appears in
        /// GetCustomerSignalOrder.
        /// </summary>
        public override int GetTemperatureEnum()
        {
            return 18;
        }

        public override int GetControlTemperatureEnum()
        {
            return 51;
        }

        public override int GetWeightEnum()
        {
            return 55;
        }

        public override List<int> GetCustomerSignalOrder()
        {
            // A new list each call with a fixed order of ids: it starts with 1 and then the weight
            // id 55, and the pressure id 31 comes soon after the temperature id 18.
            return new List<int>
                   {
                       1,
                       55,
                       7,
                       18,
                       31,
                       28,
                       29,
                       30,
                       23,
                       32,
                       24,
                       33,
                       25,
                       34,
                       26,
                       35,
                       56,
                       57,
                       58,
                       2,
                       50,
                       51,
                       52,
                       53,
                       59,
                       60,
                       61,
                       62,
                       63,
                       64,
                       65,
                       66,
                       67,
                       68,
                       11,
                       8,
                       9,
                       10,
                       14,
                       13,
                       12,
                       19,
                       20,
                       21,
                       22,
                       15,
                       36,
                       37,
                       38,
                       39,
                       16,
                       17,
                       40,
                       41,
                       42,
                       43,
                       44,
                       45,
                       46,
                       47,
                       48,
                       49,
                       3,
                       4,
                       5,
                       6,
                   };
        }

        public override string GetSignalEnumToString(int signalEnum)
        {
            // Works the same way as SignalIdToName, so an undefined id comes back as its number in
            // text.
            return ((JalraRixSignalIds)signalEnum).ToString();
        }

        /// <summary>
        /// Pan numbers are bounded by 1 and 25.
        /// </summary>
        public override int MaxPanNumber => 25; 
        public override int MinPanNumber => 1;
        /// <summary>
        /// A new empty list is returned on every read.
        /// </summary>
        public override List<int> MfgSignals { get => new(); }

        public override List<int> GetAccessoryBasedSignals()
        {
            return new List<int>();
        }

        /// <summary>
        /// True when Cortex is not busy and either the autosampler is disabled or it is enabled
        /// with no critical and no major error; a disabled autosampler with an idle Cortex gives
        /// true whatever its error flags are.
        /// </summary>
        public override bool CanTare => !Cortex.InstrumentIsBusy && (!AutoSampler.IsEnabled || (!AutoSampler.IsCriticalErrorActive && !AutoSampler.IsMajorErrorActive));

        public override float GetIdleTemperature()
        {
            return 25.0f;
        }

        public override float GetDefaultGdmFlow()
        {
            return 50.0f;
        }

        /// <summary>
        /// This check and the two after it accept every input, returning true with an empty reason.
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

        /// <summary>
        /// Segment creation goes through the shared factory instance.
        /// </summary>
        public override IInstrumentItemSegmentFactory SegmentFactory => JalraRixInstrumentItemSegmentFactory.Instance;

        protected override void NodeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The base handler runs before the checks below.
            base.NodeOnPropertyChanged(sender, propertyChangedEventArgs);

            // Property changes from a node that has not finished initializing are ignored.
            if (!((IMercuryNodeBase)sender).NodeInitialized)
            {
                return;
            }

            // Only an InstrumentIsBusy change coming from a cortex triggers revalidation.
            if (sender is IMercuryCortex && propertyChangedEventArgs.PropertyName == nameof(IMercuryCortex.InstrumentIsBusy))
            {
                ValidateInstrumentCanRun();
            }
        }

        public override bool ValidateInstrumentCanRun()
        {
            // If the base check fails, the method returns false without setting CanRun itself.
            if (!base.ValidateInstrumentCanRun())
            {
                return false;
            }

            if (Cortex.InstrumentIsBusy)
            {
                // While the cortex is busy, its progress mode text becomes the reason shown in
                // CanRunString.
                CanRunString = Cortex.ProgressMode.ToString()!;
                CanRun = false;
                return false;
            }

            CanRun = true;

            return true;
        }
    }
}
