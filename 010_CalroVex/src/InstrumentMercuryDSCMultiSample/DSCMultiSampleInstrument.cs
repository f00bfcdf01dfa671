/*
 * Builds the multi-sample form of the DSC instrument by overriding a few DSCInstrument hooks.
 * GetProcedureOfType first narrows the caller's temperature limits to suit the online FEP node's
 * cell and cooler type. It then builds the requested procedure with those limits, or falls back to
 * the base class for types it does not list, and attaches Cortex signal lists.
 * InitializeDefinitions runs the base setup, swaps two inherited command definitions for
 * multi-sample procedure and calibration commands, and replaces the node list.
 * GetRealTimeSignalList chooses real-time signal ids by user level.
 */
namespace CalroVex.InstrumentMercuryDSCMultiSample
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using InstrumentMercuryDSC;
    using InstrumentMercuryDsc.Nodes;
    using InstrumentMercuryDsc.ProcedureClasses.Calibrations;
    using InstrumentMercuryDsc.ProcedureClasses.Mfg;
    using InstrumentMercuryDsc.ProcedureClasses.Standard;
    using InstrumentMercuryTypesDsc;
    using InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
    using InstrumentMercuryDsc.ProcedureClasses.MDSC;
    using InstrumentMercuryDSCMultiSample.ProcedureClasses.Calibrations;
    using Thermal.Mercury.InstrumentSupport;
    using InstrumentMercuryTypesDsc.Actions.Commands.FEP;
    using Thermal.Mercury.InstrumentMercuryTypes.Segments;
    using InstrumentMercury.Nodes;

    /// <summary>
    /// Represents a Mercury DSC multi-sample instrument
    /// </summary>
    public class DSCMultiSampleInstrument : DSCInstrument
    {
        /// <summary>
        /// InitializeDefinitions looks up these two sub-command ids to remove the matching
        /// inherited command definitions before the multi-sample definitions are added.
        /// </summary>
        private const uint MultiSampleTzeroSetSubCommandId = 0x01010000;
        private const uint MultiSampleTzeroGetSubCommandId = 0x01000000;
        /// <summary>
        /// GetProcedureOfType compares this against each segment's Id; a procedure holding any
        /// segment with this id also gets the Cortex modulated signal list.
        /// </summary>
        private const uint ModulatedSegmentId = 0x00030009;

        /// <summary>
        /// Returns a procedure objecxt for the specified type
        /// </summary>
        /// <param name="type">Procedure type</param>
        /// <param name="upperLimitC">Cryo cooler upper temp limit</param>
        /// <param name="lowerLimitC">Cryo cooler lower temp limit</param>
        /// <returns>Procedure object or null</returns>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            // These are working copies that the hardware checks below may overwrite; the default
            // case still passes the caller's untouched values to the base class.
            float lowerLimit = lowerLimitC;
            float upperLimit = upperLimitC;
            // override the default temperature limits for the CellType
            if (FEP.IsOnline && FEP is DSCFEPNode fepNode)
            {
                // The high-temperature cell check comes first, so for that cell the cooler type is
                // never looked at. For example, a high-temperature cell fitted with a Chiller300C
                // gets limits of 50 and 400, not the caller's lower limit.
                if (fepNode.CellType == CellTypes.HighTemperature)
                {
                    lowerLimit = 50;
                    upperLimit = 400;

                    // Only when Cortex is present and online with helium or nitrogen selected for
                    // the pressure cell does the upper limit drop from 400 to 350; the lower limit
                    // stays at 50.
                    if (Cortex != null && Cortex.IsOnline && (((DSCCortexNode)Cortex).SelectedPressureCellGasType == DscPressureGasTypesEnum.Helium || ((DSCCortexNode)Cortex).SelectedPressureCellGasType == DscPressureGasTypesEnum.Nitrogen))
                    {
                        upperLimit = 350;
                    }
                }
                else if (fepNode.CoolerType == MercuryCoolerTypeEnum.USRefrigerator)
                {
                    // Only the lower limit is replaced here; the upper limit keeps the caller's
                    // value.
                    lowerLimit = 50;
                }
                else if (fepNode.CoolerType == MercuryCoolerTypeEnum.ExternalCooler || fepNode.CoolerType == MercuryCoolerTypeEnum.Chiller150C || fepNode.CoolerType == MercuryCoolerTypeEnum.Chiller300C || fepNode.CoolerType == MercuryCoolerTypeEnum.PortableCryoCooler)
                {
                    // For these four cooler types only the upper limit is replaced; the lower
                    // limit keeps the caller's value.
                    upperLimit = 400;
                }
            }

            IMercuryProcedure newProcedure;

            // Every case that builds a procedure falls through to the signal step after the
            // switch; only the default case returns early.
            switch (type)
            {
                // Manufacturing and StandardCustom build the same procedure class with no
                // arguments, so neither uses the adjusted limits.
                case MercuryProcedureType.Manufacturing:
                    newProcedure = new DSCStandardCustomProcedure();
                    break;
                case MercuryProcedureType.StandardCustom:
                    newProcedure = new DSCStandardCustomProcedure();
                    break;

                case MercuryProcedureType.StandardCellConditioning:
                    newProcedure = new DSCCellConditioningStandardProcedure();
                    break;

                case MercuryProcedureType.StandardCyclic:
                    // The cyclic, baseline and stabilization procedures take the same fixed middle
                    // arguments, so only the limits change with the hardware.
                    newProcedure = new DSCCyclicStandardProcedure(lowerLimit, 5f, 20, upperLimit);
                    break;

                case MercuryProcedureType.MfgBaselineCycle:
                    newProcedure = new DSCMfgBaselineStandardProcedure(lowerLimit, 5f, 20, upperLimit);
                    break;

                case MercuryProcedureType.MfgStabilization:
                    newProcedure = new DSCMfgStabilizationProcedure(lowerLimit, 5f, 20, upperLimit);
                    break;

                case MercuryProcedureType.DSC_Standard_TzeroSampleVerification:
                    newProcedure = new DSCTzeroStandardVerificationProcedure(this, 20, lowerLimit, upperLimit, 10);

                    // High-temperature cells start the verification from 50, matching their lower
                    // limit set above; other cells start from the adjusted lower limit.
                    float equilibrateTemperature = ((DSCFEPNode)FEP).CellType == CellTypes.HighTemperature ? 50 : lowerLimit;

                    // Make equilibrate temp greater than lower limit
                    var equilibrateSegment = (newProcedure.FirstOrDefault(x => x is MercuryEquilibrateSegment)) as MercuryEquilibrateSegment;
                    var rampSegment = (newProcedure.FirstOrDefault(x => x is MercuryRampSegment)) as MercuryRampSegment;

                    if (rampSegment != null && equilibrateSegment != null)
                    {
                        // The equilibrate point is raised by two minutes' worth of the first
                        // ramp's rate. For example, a lower limit of -90 and a ramp of 10 degrees
                        // per minute give -90 + 2 * 10 = -70. If either segment is missing, the
                        // procedure keeps its own equilibrate temperature.
                        equilibrateSegment.EquilibrateTemperature = equilibrateTemperature + 2 * rampSegment.DegreesPerMinute;
                    }

                    break;
                case MercuryProcedureType.StandardIsothermal:
                    newProcedure = new DSCIsothermalStandardProcedure();
                    break;
                case MercuryProcedureType.StandardRamp:
                    // The ramp procedure receives the lower limit first and the upper limit last.
                    newProcedure = new DSCRampStandardProcedure(lowerLimit, 10, upperLimit);
                    break;
                case MercuryProcedureType.StandardHeatCoolHeat:
                    // The heat-cool-heat constructor takes the upper limit before the lower limit,
                    // the reverse order of the ramp case above.
                    newProcedure = new DSCHeatCoolHeatStandardProcedure(35, 10, upperLimit, 5, lowerLimit);
                    break;
                case MercuryProcedureType.StandardVerifyTemperature:
                // Both verification types map to the same temperature verification procedure with
                // the same arguments.
                case MercuryProcedureType.TemperatureWheelAltAs:
                    newProcedure = new DSCTempStandardVerificationProcedure(10, lowerLimit, upperLimit);
                    break;

                case MercuryProcedureType.CalibrationTzero:
                    // Tzero calibration uses the multi-sample calibration class from this project,
                    // built with this instrument so the procedure can reach it.
                    newProcedure = new DSCTZeroMultiSampleCalibrationProcedure(this, 20, lowerLimit, upperLimit, 10);
                    break;

                case MercuryProcedureType.CalibrationT1:
                    // Uses the same start rule as the Tzero verification case: 50 for a
                    // high-temperature cell, otherwise the adjusted lower limit.
                    newProcedure = new DSCT1CalibrationProcedure(this, 20, (((DSCFEPNode)FEP).CellType == CellTypes.HighTemperature ? 50f : lowerLimit), upperLimit, 1);
                    break;

                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.TCalibrationWheelAltAs:
                    newProcedure = new DSCTempCalibrationProcedure(10, lowerLimit, upperLimit);
                    break;

                case MercuryProcedureType.CalibrationStdHeatCapacity:
                    newProcedure = new DSCDirectCpCalibrationProcedure(this, 20, lowerLimit, upperLimit, 10);
                    break;

                case MercuryProcedureType.CalibrationRevHeatCapacity:
                    // The reversing heat capacity calibration takes more fixed arguments than the
                    // other calibrations; they are passed as given.
                    newProcedure = new DSCRevCpCalibrationProcedure(this, 2, lowerLimit, upperLimit, 10, 120, 1);
                    break;

                case MercuryProcedureType.ModulatedConventional:
                    // The conventional and heat-only modulated procedures share their fixed
                    // arguments apart from the conventional one's leading 1.
                    newProcedure = new DSCConventionalMdscProcedure(1, 120, 2, lowerLimit, upperLimit);
                    break;

                case MercuryProcedureType.ModulatedHeatOnly:
                    newProcedure = new DSCHeatOnlyMdscProcedure(120, 2, lowerLimit, upperLimit);
                    break;

                case MercuryProcedureType.ModulatedQuasiIsothermal:
                    newProcedure = new DSCQuasiIsothermalMdscProcedure();
                    break;

                // Special XML Procedure
                case MercuryProcedureType.DSC_SetProcedure:
                    // The XML procedure is built with the multi-sample flag set, and the check
                    // below keeps it out of the signal step.
                    newProcedure = new DSCCmdSetProcedureAction(true);
                    break;

                default:
                    // Unlisted types go to the base class with the caller's original limits, so
                    // neither the hardware adjustments above nor the signal step below applies to
                    // them.
                    return base.GetProcedureOfType(type, upperLimitC, lowerLimitC);
            }

            // Override the default signals IF this is NOT an XML file procedure
            if (type != MercuryProcedureType.DSC_SetProcedure)
            {
                // Basic Cortex signals are added to every procedure built by the switch apart from
                // the XML procedure.
                newProcedure.SignalSection.AddList(Cortex.GetBasicSignals());
                // The procedure is enumerated as its segments, so any single segment with the
                // modulated id is enough to add the modulated signal list.
                if (newProcedure.Any(x => x.Id == ModulatedSegmentId))
                {
                    newProcedure.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
                }
            }

            return newProcedure;
        }

        /// <summary>
        /// Initializes this instrument's version of some specific definitions
        /// </summary>
        protected override void InitializeDefinitions()
        {
            // The base definitions must be in place first, so that the two inherited entries exist
            // to be removed and the node list set at the end replaces whatever the base assigned.
            base.InitializeDefinitions();

            // Only the first definition matching each sub-command id is removed; the multi-sample
            // set and get Tzero definitions are added later in this method.
            var responseRecord = this.CommandDefinitions.FirstOrDefault(x => x.SubCommandId == MultiSampleTzeroSetSubCommandId);
            this.CommandDefinitions.Remove(responseRecord);
            responseRecord = this.CommandDefinitions.FirstOrDefault(x => x.SubCommandId == MultiSampleTzeroGetSubCommandId);
            this.CommandDefinitions.Remove(responseRecord);

            // Add the DSC Cortex commands definitions
            this.CommandDefinitions.Add(
                    new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                                                    nameof(DSCCmdSetProcedureAction),
                                                    new DSCCmdSetProcedureAction(isMultiSample: true),
                                                    null,
                                                    uint.MaxValue,
                                                    int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // Every definition in this method uses a 10000 response timeout and the same two
            // maximum values. Get commands are ReadWrite with a response template, and Set
            // commands are WriteOnly with no response. Here the get-procedure action serves as
            // both request and response template, built with false where the set action above uses
            // true.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetProcedureAction),
                new DSCCmdGetProcedureAction(false),
                new DSCCmdGetProcedureAction(false),
            uint.MaxValue,
            int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // The multi-sample Tzero calibration values are read with this get pair and written
            // with the set definition that follows.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetMultiTZeroCommand),
                new DSCCmdGetMultiTZeroCommand(),
                new DSCCmdGetMultiTZeroResponse(),
            uint.MaxValue,
            int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // Write-only, so no response template is registered for the Tzero set.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                nameof(DSCCmdSetMultiTZeroCommand),
                new DSCCmdSetMultiTZeroCommand(),
                null,
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // The multi-sample temperature calibration uses the same get and set pattern as Tzero.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetMultiTemperatureCalibrationCommand),
                new DSCCmdGetMultiTemperatureCalibrationCommand(),
                new DSCCmdGetMultiTemperatureCalibrationResponse(),
            uint.MaxValue,
            int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                nameof(DSCCmdSetMultiTemperatureCalibrationCommand),
                new DSCCmdSetMultiTemperatureCalibrationCommand(),
                null,
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // The cell constant calibration also follows the read-with-response,
            // write-without-response pattern.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetMultiCellConstantCalibrationCommand),
                new DSCCmdGetMultiCellConstantCalibrationCommand(),
                new DSCCmdGetMultiCellConstantCalibrationResponse(),
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                nameof(DSCCmdSetMultiCellConstantCalibrationCommand),
                new DSCCmdSetMultiCellConstantCalibrationCommand(),
                null,
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // This definition and the reverse-heat-capacity one below are each registered
            // under the name of their own get command, distinct from the Tzero
            // get definition.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetMultiSampleHeatCapacityCalibrationCommand),
                new DSCCmdGetMultiSampleHeatCapacityCalibrationCommand(),
                new DSCCmdGetMultiSampleHeatCapacityCalibrationResponse(),
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // This is the write side of the heat capacity calibration read defined just above.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                nameof(DSCCmdSetMultiSampleHeatCapacityCalibrationCommand),
                new DSCCmdSetMultiSampleHeatCapacityCalibrationCommand(),
                null,
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.ReadWrite,
                nameof(DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand),
                new DSCCmdGetMultiSampleRevHeatCapacityCalibrationCommand(),
                new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse(),
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // This is the write side of the reversing heat capacity calibration, and the last
            // command definition added.
            this.CommandDefinitions.Add(new CommandDefinition(MercuryDeviceSupport.InstrumentCommandType.WriteOnly,
                nameof(DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand),
                new DSCCmdSetMultiSampleRevHeatCapacityCalibrationCommand(),
                null,
                uint.MaxValue,
                int.MaxValue)
            {
                ResponseTimeout = 10000
            });

            // Add the DSC nodes AND the basic nodes
            var nodes = new List<IMercuryNode>
            {
                new DSCMultiSampleCortexNode(this),
                new MercuryGDMNode(this),
                new DSCFEPNode(this),
                new MercuryFCMNode(this),
                new DSCMultiSampleASNode(this),
                new DscLnpNode(this),
                new DscPCANode(this)
            };
            
            // The list replaces Nodes wholesale. It holds seven nodes: the multi-sample Cortex and
            // AS classes alongside the shared DSC and Mercury nodes.
            this.Nodes = nodes;
        }

        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            // User levels not named in the switch get this list back empty.
            var signals = new List<int>();

            // Here filter the signal list based on the user level
            switch (userLevel)
            {
                case ApplicationUserLevel.Service:
                case ApplicationUserLevel.Development:
                case ApplicationUserLevel.Factory:
                    {
                        // Higher access levels get every DSCSignalIds value in enum order except
                        // Undefined and PTGuardStatusRealtimeSignalId, cast to int.
                        signals.AddRange(((DSCSignalIds[])Enum.GetValues(typeof(DSCSignalIds))).Where(value => value != DSCSignalIds.Undefined && value != DSCSignalIds.PTGuardStatusRealtimeSignalId).Cast<int>());
                        break;
                    }

                case ApplicationUserLevel.Admin:
                case ApplicationUserLevel.User:
                case ApplicationUserLevel.PowerUser:
                    // Lower access levels get a fixed set of ids, added in groups in the order
                    // shown here.
                    signals.Add(222);
                    signals.Add(448);
                    signals.Add(449);
                    signals.Add(450);
                    signals.Add(591);

                    signals.Add(6);
                    signals.Add(445);
                    signals.Add(446);
                    signals.Add(447);

                    signals.Add(226);
                    signals.Add(228);
                    signals.Add(223);

                    signals.Add(9);
                    signals.Add(18);
                    signals.Add(3);
                    signals.Add(225);

                    signals.Add(374);
                    signals.Add(379);
                    signals.Add(384);

                    signals.Add(354);
                    signals.Add(359);
                    signals.Add(364);
                    signals.Add(369);

                    // One extra id is added only when the FEP reports a portable cryo cooler.
                    if (((DSCFEPNode)FEP).CoolerType == MercuryCoolerTypeEnum.PortableCryoCooler)
                    {
                        signals.Add(294);
                    }
                    break;
            }

            return signals;
        }

        public override int GetTemperatureEnum()
        {
            // Returns the same constant whatever the hardware.
            return 9;
        }

        /// <summary>
        /// Reports true for every instance of this class.
        /// </summary>
        public override bool IsMultiSample => true;

        #region Constructors

        /// <summary></summary>
        public DSCMultiSampleInstrument(InstrumentSupportComms.IMercuryCommsEx comms)
            : base(comms)
        {
        }

        /// <summary></summary>
        public DSCMultiSampleInstrument()
            : base()
        {
        }

        #endregion Constructors
    }
}
