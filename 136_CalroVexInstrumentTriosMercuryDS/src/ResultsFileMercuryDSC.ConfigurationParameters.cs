/*
 * Builds the list of configuration parameters reported with a DSC results file by decoding
 * instrument reply records from getBucket. The base class's common parameters come first. Each DSC
 * setting is then found by an exact substatus code, and the payload after the record's first four
 * bytes is parsed into a typed response object. Its value is added with a localized display string
 * and a configuration key; if the record is absent, an Unknown string entry with a null key is
 * added under the same label and tag instead. Some entries depend on replies parsed earlier, so
 * the order of the blocks matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class ResultsFileMercuryDSC : CalroVex.Mercury.General.ResultsFileMercury, IThermalKCellResults
    {
        public override IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes = ParameterInformationExportMode.Results)
        {
            // The list is built with the caller's export modes, and entries keep the order they
            // are added in: common parameters first, then the DSC entries in the order of the
            // blocks below.
            ParameterInformationList result = new ParameterInformationList(exportModes);

            // Instrument common parameters
            result.AddRange(base.GetConfigurationParameters(getBucket, exportModes));

            // Created before any lookup so it exists even when the cell info record is missing;
            // the cooler block further down reads its CellType whether or not it was ever parsed.
            var cellType = new DSCCmdGetFEPCellInfoResponse();

            // Calculate selected heat flow
            DSCCmdGetHeatFlowTypeResponse cortexHeatFlow = new DSCCmdGetHeatFlowTypeResponse();

            // FirstOrDefault takes only the first record with this substatus, so duplicates are
            // ignored. A missing record leaves cortexHeatFlow as a freshly constructed response,
            // which the factor blocks below still test.
            var rec = getBucket.FirstOrDefault(x => x.Substatus == 0x0100000Au);
            if (rec != null)
            {
                // Every parse here skips the first four bytes of the record data. For a 12-byte
                // record, GetRange(4, 8) passes bytes 4 to 11. A record shorter than four bytes
                // gives a negative count, and GetRange throws.
                InstrumentItemBase.FromBinary(cortexHeatFlow, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                string heatFlowTypeLocalized;
                // Each heat-flow type listed here maps to its own resource string; any other
                // value, including one added to the enum later, is shown as Unknown.
                switch (cortexHeatFlow.HeatFlowType)
                {
                    case MercuryHeatFlowType.HeatFlowT1:
                        heatFlowTypeLocalized = Resources.T1;
                        break;
                    case MercuryHeatFlowType.HeatFlowT4:
                        heatFlowTypeLocalized = Resources.T4;
                        break;
                    case MercuryHeatFlowType.HeatFlowT4P:
                        heatFlowTypeLocalized = Resources.T4P;
                        break;
                    case MercuryHeatFlowType.HeatFlowT4PX:
                        // The T4PX display text is built by appending a literal "X" to the T4P
                        // resource, not taken from a resource of its own.
                        heatFlowTypeLocalized = Resources.T4P + "X";
                        break;
                    default:
                        heatFlowTypeLocalized = Resources.Unknown;
                        break;
                }

                result.Add(ParameterInformation.CreateString(heatFlowTypeLocalized, InstrumentConfiguration.SelectedHeatFlow, Resources.SelectedHeatFlow, default(Guid), "SelectedHeatFlow"));
            }
            else
            {
                // The label and tag match the found case, but the configuration key is null, so
                // consumers keyed on SelectedHeatFlow see no value when the reply is missing.
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.SelectedHeatFlow, default(Guid), "SelectedHeatFlow"));
            }

            // Exotherm Direction
            DSCCmdGetExothermDownResponse TCHarmonyapiSetExothermUpCommand = new DSCCmdGetExothermDownResponse();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01000009u);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(TCHarmonyapiSetExothermUpCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                // Only ExothermUp gives Up; every other enum value, including an unrecognised one,
                // is shown as Down.
                string exothamDirection = TCHarmonyapiSetExothermUpCommand.ExothermDirection == MercuryExothermDirectionEnum.ExothermUp ? Resources.Up : Resources.Down;
                result.Add(ParameterInformation.CreateString(exothamDirection, InstrumentConfiguration.ExothermDirection, Resources.ExothermDirection, default(Guid), "ExothermDirection"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.ExothermDirection, default(Guid), "ExothermDirection"));
            }

            // Calculate Pan Resistance Factor - IsApplied - only relevant in T4PX heat flow mode
            if (cortexHeatFlow != null && cortexHeatFlow.HeatFlowType == MercuryHeatFlowType.DSCHeatFlow2PX)
            {
                DSCCmdGetPanResistanceFactorResponse TCHarmonyapiGetPanResistanceFactorCommand = new DSCCmdGetPanResistanceFactorResponse();

                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01000021u);
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(TCHarmonyapiGetPanResistanceFactorCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                    // The display text is bool.ToString(), so it reads "True" or "False" and is
                    // not localized, unlike the ON/OFF and Yes/No texts used elsewhere.
                    result.Add(ParameterInformation.CreateBool(TCHarmonyapiGetPanResistanceFactorCommand.IsApplied, InstrumentConfiguration.PanResistanceFactorApplied, Resources.PanResistanceFactorApplied, TCHarmonyapiGetPanResistanceFactorCommand.IsApplied.ToString(), default(Guid), "PanFactorApplied"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.PanResistanceFactorApplied, default(Guid), "PanFactorApplied"));
                }
            }

            // Calculate Interpan Heat Exchange Factor - IsApplied - only relevant in T4PX heat flow mode
            if (cortexHeatFlow != null && cortexHeatFlow.HeatFlowType == MercuryHeatFlowType.DSCHeatFlow2PX)
            {
                // Uses the same heat-flow gate as the pan resistance block. When the gate fails,
                // neither factor entry is added at all, not even as Unknown.
                DSCCmdGetInterpanFactorResponse TCHarmonyapiGetHeatExchangeFactorCommand = new DSCCmdGetInterpanFactorResponse();

                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01000020u);
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(TCHarmonyapiGetHeatExchangeFactorCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                    result.Add(ParameterInformation.CreateBool(TCHarmonyapiGetHeatExchangeFactorCommand.IsApplied, InstrumentConfiguration.InterpanHeatExchangeFactorApplied, Resources.InterpanHeatExchangeFactorApplied, TCHarmonyapiGetHeatExchangeFactorCommand.IsApplied.ToString(), default(Guid), "HeatExchangeFactorApplied"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.InterpanHeatExchangeFactorApplied, default(Guid), "HeatExchangeFactorApplied"));
                }
            }

            // Cell Type and Serial Number - Feb 2021 - Add Cell Type and Cell Serial Number - INSTR-12321
            // Get the serial number and type from the FEP board.  This should tell us whether it is standard cell or MTM cell and the serial number.
            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01006008u); // DSCCmdGetFEPCellInfo_000.  To get the Cell Type and Cell Serial Number.

            if (rec != null)
            {
                // The same cellType object created at the top is filled here, and only its serial
                // number is exported; its CellType is read later to decide whether cooler entries
                // are added.
                InstrumentItemBase.FromBinary(cellType, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);
                result.Add(ParameterInformation.CreateString(cellType.CellSerialNumber, InstrumentConfiguration.CellSerialNumber, Resources.CellSerialNumber, default(Guid), "CellSerialNumber"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.CellSerialNumber, default(Guid), "CellSerialNumber"));
            }

            // The firmware revision entry is added only when the current user level compares at or
            // below Engineer; other users get no FEPFWREV entry at all, not an Unknown one.
            if (App.UserLevel <= UserLevels.Engineer)
            {
                // Add the FEP version number if we are an engineer.

                var fepVer = new DSCCmdGetFEPFWRevResponse();

                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x0100600Au); // DSCCmdGetFEPFWRev_000 - Need this for MAESTRO to gather FEP FW Version via Meta data.
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(fepVer, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);
                    // The label is a fixed English string, not a Resources entry, so it is not
                    // localized.
                    result.Add(ParameterInformation.CreateString(fepVer.Rev.ToString(), InstrumentConfigurationVersions.FEPFirmwareRevision, "Current Front End Board FW Change Revision", default(Guid), "FEPFWREV"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, "Current Front End Board FW Change Revision", default(Guid), "FEPFWREV"));
                }
            }

            // Lid Type
            DSCCmdGetLidTypeResponse TCHarmonyapiGetLidType = new DSCCmdGetLidTypeResponse();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x0100000Bu);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(TCHarmonyapiGetLidType, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                // A model is passed to the lid display only for the Mercury_DSC_FEP_GC instrument
                // type; every other instrument type passes null and gets the display helper's
                // default wording.
                var fepType = this.InstrumentType == InstrumentType.Mercury_DSC_FEP_GC
                    ? MercuryInstrumentModels.Mercury_DSC_FEP_GC
                    : (MercuryInstrumentModels?)null;
                string lidText = MercuryLidTypeLocalizedDisplay.GetDisplayString(TCHarmonyapiGetLidType.LidType, fepType);
                result.Add(ParameterInformation.CreateString(lidText, InstrumentConfiguration.LidType, Resources.LidType, default(Guid), "LidType"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.LidType, default(Guid), "LidType"));
            }

            // For a KCP cell both the cooler type and the leave-cooler entries are left out
            // completely. When no cell info record existed, the decision rests on the CellType of
            // the unparsed response.
            if (cellType.CellType != CellTypes.KCP_Cell)
            {
                // Add Cooler Type
                DSCCmdGetFEPCoolerTypeResponse TCHarmonyapiGetFEPCoolerType = new DSCCmdGetFEPCoolerTypeResponse();
                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01006002u);
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(TCHarmonyapiGetFEPCoolerType, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                    string coolerType;
                    // Eight cooler types have their own resource strings; any other value,
                    // including one added to the enum later, becomes Unknown.
                    switch (TCHarmonyapiGetFEPCoolerType.CoolerType)
                    {
                        case MercuryCoolerTypeEnum.FinnedCooler:
                            coolerType = Resources.FinnedAirCooler;
                            break;
                        case MercuryCoolerTypeEnum.NitrogenPlus:
                            coolerType = Resources.LN2P;
                            break;
                        case MercuryCoolerTypeEnum.QuenchCooler:
                            coolerType = Resources.QuenchCooler;
                            break;
                        case MercuryCoolerTypeEnum.RCS40:
                            coolerType = Resources.RCS40;
                            break;
                        case MercuryCoolerTypeEnum.RCS90:
                            coolerType = Resources.RCS90;
                            break;
                        case MercuryCoolerTypeEnum.RCS120:
                            coolerType = Resources.RCS120;
                            break;
                        case MercuryCoolerTypeEnum.RCS_80L:
                            coolerType = Resources.RCS_80L;
                            break;
                        case MercuryCoolerTypeEnum.CC_FAC:
                            coolerType = Resources.CC_FAC;
                            break;
                        default:
                            coolerType = Resources.Unknown;
                            break;
                    }

                    result.Add(ParameterInformation.CreateString(coolerType, InstrumentConfiguration.CoolerType, Resources.CoolerType, default(Guid), "CoolerType"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.CoolerType, default(Guid), "CoolerType"));
                }

                // Calculate Leave Cooler On Between Runs
                DSCCmdGetLeaveCoolerOnBetweenRunsResponse TCHarmonyapiGetLeaveCoolerOnBetweenRuns = new DSCCmdGetLeaveCoolerOnBetweenRunsResponse();

                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01000010u);
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(TCHarmonyapiGetLeaveCoolerOnBetweenRuns, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                    // Only the Selected enum value counts as on; every other value gives false and
                    // the OFF text.
                    bool isSelected = TCHarmonyapiGetLeaveCoolerOnBetweenRuns.LeaveCoolerOnBetweenRuns == MercuryLeaveCoolerOnBetweenRunsEnum.Selected;
                    var valueLocalized = isSelected ? Resources.ON : Resources.OFF;

                    result.Add(ParameterInformation.CreateBool(isSelected, InstrumentConfiguration.LeaveCoolerOnBetweenRuns, Resources.LeaveCoolerOnEndOfSequence, valueLocalized, default(Guid), "LeaveCoolerOnEndOfSequence"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.LeaveCoolerOnEndOfSequence, default(Guid), "LeaveCoolerOnEndOfSequence"));
                }
            }

            // Calculate gas types
            MercuryGDMGetSourceTwoGasTypeResponse GDMGetSourceTwoGasTypeCommand = new MercuryGDMGetSourceTwoGasTypeResponse();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01008008u);
            if (rec != null)
            {
                // This response is parsed before the sample gas input block because the channel 2
                // text below reuses its SourceTwoSampleGas. If this record is missing, that later
                // text is built from a default-constructed response.
                InstrumentItemBase.FromBinary(GDMGetSourceTwoGasTypeCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                var gas2Localized = LocalizedEnums.GasSourceTypeToUserString(GDMGetSourceTwoGasTypeCommand.SourceTwoSampleGas);
                result.Add(ParameterInformation.CreateString(gas2Localized, InstrumentConfiguration.Gas2Type, Resources.Gas2Type, default(Guid), "Gas2Type"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.Gas2Type, default(Guid), "Gas2Type"));
            }

            MercuryGDMGetSampleGasInputResponse GDMGetSampleGasInputCommand = new MercuryGDMGetSampleGasInputResponse();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01008007u);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(GDMGetSampleGasInputCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                // The channel is compared as a localized string against Resources.Channel2, so the
                // branch depends on both strings coming from the same resource set.
                var gasSelected = LocalizedEnums.SelectedChannelDscToUserString(GDMGetSampleGasInputCommand.SampleGasInput);
                // For channel 2 we store both channel & gas type in labels/attributes
                if (gasSelected == Resources.Channel2)
                {
                    // Channel 2 is stored as "<channel text> : <gas text>" with the SelectedGas
                    // key; for example, a channel text C and gas text G give "C : G".
                    result.Add(ParameterInformation.CreateString(gasSelected + " : " + LocalizedEnums.GasSourceTypeToUserString(GDMGetSourceTwoGasTypeCommand.SourceTwoSampleGas), InstrumentConfiguration.SelectedGas, Resources.GasSelected, default(Guid), "GasSelected"));
                }
                else
                {
                    // Channels other than channel 2 are added with a null configuration key, so
                    // only the channel 2 case is written under SelectedGas.
                    result.Add(ParameterInformation.CreateString(gasSelected, null, Resources.GasSelected, default(Guid), "GasSelected"));
                }
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.GasSelected, default(Guid), "GasSelected"));
            }

            DSCCmdGDMGetSampleFlowSetting GDMGetSampleFlowSettingCommand = new DSCCmdGDMGetSampleFlowSetting();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x0100800Au);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(GDMGetSampleFlowSettingCommand, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                // The numeric flow rate is stored as a double, and the display text joins its
                // ToString() with the unit. For example, 50 becomes "50 " plus the mL/min
                // resource, formatted with the current culture.
                result.Add(ParameterInformation.CreateDouble(GDMGetSampleFlowSettingCommand.FlowRatemLmin, InstrumentConfiguration.FlowRate, Resources.FlowRate, GDMGetSampleFlowSettingCommand.FlowRatemLmin.ToString() + " " + Resources.UnitMlperMin, default(Guid), "FlowRate", units: Resources.UnitMlperMin));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.FlowRate, default(Guid), "FlowRate"));
            }

            // Calculate Secondary Purge On When Lid Is Open
            DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse TCHarmonyapiGetSecondaryPurgeOnWhenLidIsOpen = new DSCCmdGetSecondaryPurgeOnWhenLidIsOpenResponse();

            rec = getBucket.FirstOrDefault(x => x.Substatus == 0x0100000Fu);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(TCHarmonyapiGetSecondaryPurgeOnWhenLidIsOpen, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                // Only the Selected enum value counts as on, the same rule as the leave-cooler
                // entry.
                bool isSelected = TCHarmonyapiGetSecondaryPurgeOnWhenLidIsOpen.SecondaryPurgeWhenLidOpen == MercurySecondaryPurgeWhenLidOpenEnum.Selected;
                var valueLocalized = isSelected ? Resources.ON : Resources.OFF;

                result.Add(ParameterInformation.CreateBool(isSelected, InstrumentConfiguration.SecondaryPurgeWhenLidOpen, Resources.SecondaryPurge, valueLocalized, default(Guid), "SecondaryPurge"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.SecondaryPurge, default(Guid), "SecondaryPurge"));
            }

            // Calculate Licensed Heat Flow 
            // Only relevant for standard instrument  
            if (ObjectTypeId != 13810)
            {
                // A separate response of the same type as the selected heat flow, read from a
                // different substatus and shown through the shared heat-flow helper, not the
                // switch used for the selected heat flow.
                DSCCmdGetHeatFlowTypeResponse TCHarmonyapiGetHeatFlowType = new DSCCmdGetHeatFlowTypeResponse();

                rec = getBucket.FirstOrDefault(x => x.Substatus == 0x01000014u);
                if (rec != null)
                {
                    InstrumentItemBase.FromBinary(TCHarmonyapiGetHeatFlowType, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);
                    result.Add(ParameterInformation.CreateString(LocalizedEnums.HeatFlowEnumToUserString(TCHarmonyapiGetHeatFlowType.HeatFlowType), InstrumentConfiguration.LicensedHeatFlow, Resources.LicensedHeatFlow, default(Guid), "LicensedHeatFlow"));
                }
                else
                {
                    result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.LicensedHeatFlow, default(Guid), "LicensedHeatFlow"));
                }
            }

            // Is Modulation Licensed
            var TCHarmonyapiGetModulationEnabled = new MercuryCmdIsModulatedEnabledCommandResponse();

            // Matched against the exact value 20, unlike the other lookups, which use codes of the
            // form 0x0100xxxx.
            rec = getBucket.FirstOrDefault(x => x.Substatus == 20u);
            if (rec != null)
            {
                InstrumentItemBase.FromBinary(TCHarmonyapiGetModulationEnabled, rec.Data.GetRange(4, rec.Data.Count() - 4), InstrumentProtocolVersion, out var errorMsg);

                bool modulationLicensed = TCHarmonyapiGetModulationEnabled.IsEnabled;
                // Shown as Yes or No, not ON or OFF, though it is stored as a bool like the other
                // on/off entries.
                var valueLocalized = modulationLicensed ? Resources.Yes : Resources.No;
                result.Add(ParameterInformation.CreateBool(modulationLicensed, InstrumentConfiguration.ModulationLicensed, Resources.ModulationLicensed, valueLocalized, default(Guid), "ModulationEnabled"));
            }
            else
            {
                result.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.ModulationLicensed, default(Guid), "ModulationEnabled"));
            }

            // Each block above adds its entry, or an Unknown entry, unless skipped by its gate:
            // heat flow type for the two factors, user level for firmware revision, cell type for
            // the cooler entries and ObjectTypeId for licensed heat flow.
            return result;
        }
    }
}
