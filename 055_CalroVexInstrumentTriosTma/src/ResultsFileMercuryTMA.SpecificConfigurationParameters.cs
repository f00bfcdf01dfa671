/*
 * Turns the configuration replies collected from a thermal instrument into display-ready parameter
 * entries for a results file. The entry method scans a shared list of get-records, picks the first
 * record whose Substatus matches a fixed code, and decodes its payload into a typed response
 * object using the file's protocol version. It then appends a ParameterInformation entry with a
 * localized label to the caller's list. The one `record` variable is reused from block to block,
 * and the entries are appended in a fixed order. A small helper maps probe-type values to
 * localized names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Utils;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;

namespace CalroVex.InstrumentTriosTma
{
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        /// <summary>
        /// Maps a probe type to its localized display name; any value without its own case,
        /// including values added to the enum later, falls to the default branch.
        /// </summary>
        private string GetProbeTypeLocalizedString(ProbeTypeEnum value)
        {
            switch (value)
            {
                case ProbeTypeEnum.None:
                    return ThermalResources.Properties.Resources.None;
                case ProbeTypeEnum.Expansion:
                    return ThermalResources.Properties.Resources.Expansion;
                case ProbeTypeEnum.Penetration:
                    return ThermalResources.Properties.Resources.Penetration;
                case ProbeTypeEnum.Macroexpansion:
                    return ThermalResources.Properties.Resources.Macroexpansion;
                case ProbeTypeEnum.Hemispherical:
                    return ThermalResources.Properties.Resources.Hemispherical;
                case ProbeTypeEnum.Flexural:
                    return ThermalResources.Properties.Resources.Flexural;
                case ProbeTypeEnum.Volumetric:
                    return ThermalResources.Properties.Resources.Volumetric;
                case ProbeTypeEnum.ParallelPlateRheometer:
                    return ThermalResources.Properties.Resources.ParallelPlateRheometer;
                case ProbeTypeEnum.FilmORFiber:
                    return ThermalResources.Properties.Resources.FilmORFiber;
                // The catch-all keeps the method total, so callers always get a displayable string
                // rather than an exception or null.
                default:
                    return ThermalResources.Properties.Resources.Unknown;
            }
        }

        /// <summary>
        /// Appends entries to `items` and returns that same list, so the caller's list is changed
        /// in place. Blocks whose record is absent add nothing, except the three gas blocks.
        /// Example: a bucket holding only the sample-flow-rate record yields FlowRate plus three
        /// Unknown entries for Gas1Type, Gas2Type and GasSelected. Being virtual, a subclass can
        /// replace the whole set of parameters.
        /// </summary>
        protected virtual IEnumerable<ParameterInformation> GetSpecificConfigurationParameters(IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // FirstOrDefault means that if several records share a substatus, only the earliest in
            // the bucket is used; null signals the reply was never collected.
            var record = getBucket.FirstOrDefault(x => x.Substatus == 16809988u);
            if (record != null)
            {
                var action = new MercuryGDMGetStopOnFlowErrorResponse();
                // The first four entries of the record data are skipped, and only the rest is
                // handed to the decoder, so every record here is assumed to hold at least four
                // entries. The decoder is driven by InstrumentProtocolVersion, so the same bytes
                // can decode differently under another protocol version.
                InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                // Boolean entries carry both the raw value and a localized Yes/No text, so
                // exporters can use the typed value while viewers show the text. Here the text is
                // Yes/No.
                items.Add(ParameterInformation.CreateBool(action.StopOnFlowError, InstrumentConfiguration.StopOnGasFlowError,
                                                          ThermalResources.Properties.Resources.StopOnFlowError,
                                                          action.StopOnFlowError
                                                              ? ThermalResources.Properties.Resources.Yes
                                                              : ThermalResources.Properties.Resources.No,
                                                          default(Guid), "StopOnFlowError"));
            }

            {
                {
                    // The extra brace blocks give each response its own scope, which lets every
                    // block reuse the local names `action` and `coreFailure`.
                    var action = new TMACmdGetCoolerTypeResponse();
                    record = getBucket.FirstOrDefault(x => x.Substatus == 100671502u);

                    if (record != null)
                    {
                        InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out var coreFailure);
                        // The cooler type is stored as a string produced by ToString on the
                        // decoded value, not as a typed field.
                        items.Add(ParameterInformation.CreateString(action.CoolerType.ToString(), InstrumentConfiguration.CoolerType,
                                                                  ThermalResources.Properties.Resources.CoolerType,
                                                                  default(Guid), "CoolerType"));
                    }
                }



                {
                    // One electronic-calibration reply supplies three separate entries, so a
                    // missing record drops all three biases together.
                    var action = new TmaCmdGetElectronicCalibrationResponse();
                    record = getBucket.FirstOrDefault(x => x.Substatus == 100671493u);

                    if (record != null)
                    {
                        InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out var coreFailure);
                        // The display text comes from float ToString, which formats with the
                        // current culture, so the decimal separator follows the machine's locale.
                        items.Add(ParameterInformation.CreateSingle(action.FurnaceBias, InstrumentConfiguration.FurnaceBias,
                                                                    ThermalResources.Properties.Resources.FurnaceBias,
                                                                    action.FurnaceBias.ToString(),
                                                                    default(Guid), "FurnaceBias"));
                        items.Add(ParameterInformation.CreateSingle(action.HeaterBias, InstrumentConfiguration.HeaterBias,
                                                                    ThermalResources.Properties.Resources.HeaterBias,
                                                                    action.HeaterBias.ToString(),
                                                                    default(Guid), "HeaterBias"));
                        items.Add(ParameterInformation.CreateSingle(action.SampleBias, InstrumentConfiguration.SampleBias,
                                                                    ThermalResources.Properties.Resources.SampleBias,
                                                                    action.SampleBias.ToString(),
                                                                    default(Guid), "SampleBias"));
                    }
                }

                {
                    {
                        {
                            // This nesting level opens the gas-related group; its blocks share the
                            // reused `record` variable with the rest of the method.
                            var action = new MercuryGDMGetSampleFlowRateResponse();
                            record = getBucket.FirstOrDefault(x => x.Substatus == 16809995u);
                            if (record != null)
                            {
                                InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                                // FlowRate is recorded as a double, unlike the single-precision
                                // bias and temperature values.
                                items.Add(ParameterInformation.CreateDouble(action.FlowRate, InstrumentConfiguration.FlowRate, 
                                                                            ThermalResources.Properties.Resources.FlowRate,
                                                                            action.FlowRate.ToString(),
                                                                            default(Guid), "FlowRate"));
                            }
                        }



                        {
                            // Unlike most blocks, the three gas blocks always add an entry, so the
                            // gas rows appear in the output even when the instrument gave no
                            // reply.
                            var action = new MercuryGDMGetSourceOneGasResponse();
                            record = getBucket.FirstOrDefault(x => x.Substatus == 16809994u);
                            if (record != null)
                            {
                                InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                                // The raw gas source value is turned into user text by the shared
                                // localization helper rather than by ToString.
                                var sourceGasStr = LocalizedEnums.GasSourceTypeToUserString(action.SourceOneSampleGas);
                                items.Add(ParameterInformation.CreateString(sourceGasStr, InstrumentConfiguration.Gas1Type, 
                                                                            ThermalResources.Properties.Resources.Gas1Type,
                                                                            default(Guid), "Gas1Type"));
                            }
                            else
                            {
                                // The fallback entry has the Unknown text and a null field, so it
                                // shows a label with no backing configuration field; the cast
                                // picks the string overload.
                                items.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.Unknown, (IField<string>)null,
                                                                            ThermalResources.Properties.Resources.Gas1Type,
                                                                            default(Guid), "Gas1Type"));
                            }

                        }

                        {
                            // Same pattern as the first gas source, reading the second source's
                            // value and mapping it with the same helper.
                            var action = new MercuryGDMGetSourceTwoGasTypeResponse();
                            record = getBucket.FirstOrDefault(x => x.Substatus == 16809992u);
                            if (record != null)
                            {
                                InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                                var sourceGasStr = LocalizedEnums.GasSourceTypeToUserString(action.SourceTwoSampleGas);
                                items.Add(ParameterInformation.CreateString(sourceGasStr, InstrumentConfiguration.Gas2Type, 
                                                                            ThermalResources.Properties.Resources.Gas2Type,
                                                                            default(Guid), "Gas2Type"));
                            }
                            else
                            {
                                items.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.Unknown, (IField<string>)null,
                                                                            ThermalResources.Properties.Resources.Gas2Type,
                                                                            default(Guid), "Gas2Type"));
                            }

                        }

                        {
                            // The selected input channel is mapped with a different helper than
                            // the gas types, since it describes a channel rather than a gas.
                            var action = new MercuryGDMGetSampleGasInputResponse();
                            record = getBucket.FirstOrDefault(x => x.Substatus == 16809991u);
                            if (record != null)
                            {
                                InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                                // The local name `sourceGasStr` is kept from the gas blocks even
                                // though it holds the channel text here.
                                var sourceGasStr = LocalizedEnums.SelectedChannelToUserString(action.SampleGasInput);
                                items.Add(ParameterInformation.CreateString(sourceGasStr, InstrumentConfiguration.SelectedGas, 
                                                                            ThermalResources.Properties.Resources.GasSelected,
                                                                            default(Guid), "GasSelected"));
                            }
                            else
                            {
                                items.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.Unknown, (IField<string>)null,
                                                                            ThermalResources.Properties.Resources.GasSelected,
                                                                            default(Guid), "GasSelected"));
                            }
                        }
                    }



                    {
                        // Enhanced mode is reported as text rather than a bool, based on whether
                        // the decoded value is zero.
                        var action = new TmaCmdGetEnhancedModeEnableCommandResponse();
                        record = getBucket.FirstOrDefault(x => x.Substatus == 100663302u);

                        if (record != null)
                        {
                            InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out var coreFailure);
                            // Zero shows Disabled; any non-zero value, not just one, shows the
                            // mode's own label as the value, so the row's label and value text
                            // match.
                            if (action.EnhancedMode == 0)
                            {
                                items.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.Disabled, InstrumentConfiguration.EMMode,
                                                                    ThermalResources.Properties.Resources.EMMode,
                                                                    default(Guid), "EnhancedMode"));
                            }
                            else
                            {
                                items.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.EMMode, InstrumentConfiguration.EMMode,
                                                                    ThermalResources.Properties.Resources.EMMode,
                                                                    default(Guid), "EnhancedMode"));
                            }
                        }

                        {
                            // Named `action1` because this block sits inside the scope that
                            // already declares `action`, and C# forbids redeclaring that name in a
                            // nested block.
                            var action1 = new MercuryCortexEvent1GetResponse();
                            record = getBucket.FirstOrDefault(x => x.Substatus == 21u);
                            if (record != null)
                            {
                                InstrumentItemBase.FromBinary(action1, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out var coreFailure);
                                // The Event1 entry uses ON/OFF texts where stop-on-flow-error uses
                                // Yes/No, though both are boolean entries.
                                items.Add(ParameterInformation.CreateBool(action1.Event1On, InstrumentConfiguration.Event1On,
                                                                      ThermalResources.Properties.Resources.Event1State,
                                                                      action1.Event1On ? ThermalResources.Properties.Resources.ON : ThermalResources.Properties.Resources.OFF,
                                                                      default(Guid), "Event1State"));
                            }
                        }
                    }

                    {
                        // Only the standby temperature from this reply becomes an entry; nothing
                        // else decoded from it is exported here.
                        var action = new TmaCmdGetTempResponse();
                        record = getBucket.FirstOrDefault(x => x.Substatus == 100671492u);

                        if (record != null)
                        {
                            InstrumentItemBase.FromBinary(action, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out var coreFailure);
                            // Stored as a single with culture-formatted text, the same way as the
                            // bias values.
                            items.Add(ParameterInformation.CreateSingle(action.StandByTemp, InstrumentConfiguration.StandByTemperature,
                                                                        ThermalResources.Properties.Resources.StandbyTemp,
                                                                            action.StandByTemp.ToString(),
                                                                        default(Guid), "Standbytemperature"));
                        }
                    }
                }
            }

            // Returns the list passed in, now with the appended entries, so callers holding
            // `items` see the additions without using the return value.
            return items;
        }
    }
}
