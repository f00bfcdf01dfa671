/*
 * Builds the configuration and signal parameter lists exported with a results file, by decoding
 * raw instrument get-records. Each value is found in the bucket by its Substatus code. The first
 * four data bytes are skipped, and the rest is deserialized into a typed response whose fields
 * become localized ParameterInformation entries. GetConfigurationParameters starts from the base
 * class list and appends gas types, flow and channel settings, thermocouple type, exotherm
 * direction and sampling mode, in that order. GetLocalizedSignalsList turns the signal ids of the
 * stored procedure into numbered, named entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT
{
    #region Using Directives
    using CalroVex.InstrumentMercuryTypesSdt;
    using CalroVex.InstrumentMercurySdt;
    using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
    using Properties = CalroVex.ThermalResources.Properties;
    #endregion

    public partial class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Gets the configuration parameters.
        /// </summary>
        /// <param name="getBucket">The get bucket.</param>
        /// <returns>IEnumerable&lt;ParameterInformation&gt;.</returns>
        public override IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // The list carries the caller's export modes. Base-class parameters are added first,
            // so the entries below always follow them in the exported order.
            ParameterInformationList configParameters = new ParameterInformationList(exportModes);
            configParameters.AddRange(base.GetConfigurationParameters(getBucket, exportModes));
            #region GasSource Type
            var getSourceOneTypeResponse = new MercuryGDMGetSourceOneGasResponse();
            // FirstOrDefault means only the first record with this Substatus is used; any later
            // duplicates are ignored. A record whose data is shorter than four bytes would make
            // GetRange throw, because the count passed would be negative.
            MercuryGetRecord gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x0100800Au);
            if (gasSourceOneGasTypeRecord != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getSourceOneTypeResponse, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                string gas1Type = LocalizedEnums.GasSourceTypeToUserString(getSourceOneTypeResponse.SourceOneSampleGas);
                configParameters.Add(ParameterInformation.CreateString(gas1Type, InstrumentConfiguration.Gas1Type, Properties.Resources.Gas1Type, Guid.Empty, "Gas1Type"));
            }
            else
            {
                // When the record is missing, the entry still appears with the Unknown text, but
                // it passes a null configuration key instead of InstrumentConfiguration.Gas1Type.
                configParameters.Add(ParameterInformation.CreateString(Properties.Resources.Unknown, null, Properties.Resources.Gas1Type, Guid.Empty, "Gas1Type"));
            }

            var getSourceTwoTypeResponse = new MercuryGDMGetSourceTwoGasTypeResponse();
            // The same local is reused for every later record lookup in this method, whatever gas
            // or setting the record holds.
            gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x01008008u);
            if (gasSourceOneGasTypeRecord != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getSourceTwoTypeResponse, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                string gas2Type = LocalizedEnums.GasSourceTypeToUserString(getSourceTwoTypeResponse.SourceTwoSampleGas);
                configParameters.Add(ParameterInformation.CreateString(gas2Type, InstrumentConfiguration.Gas2Type, Properties.Resources.Gas2Type, Guid.Empty, "Gas2Type"));
            }
            else
            {
                configParameters.Add(ParameterInformation.CreateString(Properties.Resources.Unknown, null, Properties.Resources.Gas2Type, Guid.Empty, "Gas2Type"));
            }

            // Gas 3 and gas 4 have no else branch. If their records are absent, no entry is added
            // at all, unlike gas 1 and gas 2, which fall back to Unknown.
            var getSourceGas3TypeResponse = new MercuryBlendingGDMGetGas3TypeResponse();
            gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03007003u);
            if (gasSourceOneGasTypeRecord != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getSourceGas3TypeResponse, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                string gas3Type = LocalizedEnums.GasSourceTypeToUserString(getSourceGas3TypeResponse.GasType);
                configParameters.Add(ParameterInformation.CreateString(gas3Type, InstrumentConfiguration.Gas3Type, Properties.Resources.Gas3Type, Guid.Empty, "Gas3Type"));
            }

            var getSourceGas4TypeResponse = new MercuryBlendingGDMGetGas4TypeResponse();
            gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03007004u);
            if (gasSourceOneGasTypeRecord != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getSourceGas4TypeResponse, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                string gas4Type = LocalizedEnums.GasSourceTypeToUserString(getSourceGas4TypeResponse.GasType);
                configParameters.Add(ParameterInformation.CreateString(gas4Type, InstrumentConfiguration.Gas4Type, Properties.Resources.Gas4Type, Guid.Empty, "Gas4Type"));
            }

            #endregion
            #region FlowRates and Selected Channel

            var getFlowRatesResponse = new MercuryBlendingGDMGetSampleFlowRateResponse();
            // Whether this flow-rate record is present decides which entries appear. With it, the
            // total flow, the channel B percentage and both channel selections are exported.
            // Without it, only the single selected gas channel from the record read in the else
            // branch is exported.
            gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03007000u);
            if (gasSourceOneGasTypeRecord != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getFlowRatesResponse, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                // The numeric flow rate is stored as is, while its display text is formatted with
                // the current culture, so the decimal separator follows the user's locale.
                configParameters.Add(ParameterInformation.CreateSingle(getFlowRatesResponse.FlowRate, InstrumentConfiguration.TotalSampleFlow, Properties.Resources.TotalSampleFlow, getFlowRatesResponse.FlowRate.ToString(System.Globalization.CultureInfo.CurrentCulture), Guid.Empty, "TotalSampleFlow"));

                // Only the primary gas percentage is read; channel B gets the remainder. For
                // example, a primary value of 70 gives 100 - 70 = 30, shown as "30%" with the "%"
                // unit.
                var channelBPercent = 100.0f - getFlowRatesResponse.PrimaryGasPercent;
                configParameters.Add(ParameterInformation.CreateSingle(channelBPercent, InstrumentConfiguration.ChannelBGasPercentage, Properties.Resources.ChannelB, channelBPercent.ToString(System.Globalization.CultureInfo.CurrentCulture) + "%", Guid.Empty, "ChannelB", false, null, "%"));
                // The label is composed from two resources, channel A name then "gas selected".
                // The value is the digit from GetGasSelectionString, or "None".
                configParameters.Add(ParameterInformation.CreateString(GetGasSelectionString(getFlowRatesResponse.PrimaryChannel), InstrumentConfiguration.ChannelASelectedGas, string.Format("{0} {1}", Properties.Resources.ChannelA, Properties.Resources.GasSelected), Guid.Empty, "ChannelAGasSelected"));
                configParameters.Add(ParameterInformation.CreateString(GetGasSelectionString(getFlowRatesResponse.SecondaryChannel), InstrumentConfiguration.ChannelBSelectedGas, string.Format("{0} {1}", Properties.Resources.ChannelB, Properties.Resources.GasSelected), Guid.Empty, "ChannelBGasSelected"));
            }
            else
            {
                var nonBlendingGasSelects = new MercuryGDMGetSampleGasInputResponse();
                gasSourceOneGasTypeRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x01008007u);
                if (gasSourceOneGasTypeRecord != null)
                {
                    Exception serializationExceptionKeeper;
                    InstrumentItemBase.FromBinary(nonBlendingGasSelects, gasSourceOneGasTypeRecord.Data.GetRange(4, gasSourceOneGasTypeRecord.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                    // Only the Gas1 state shows as "1"; every other input state, whatever its
                    // value, is reported as "2".
                    configParameters.Add(ParameterInformation.CreateString(nonBlendingGasSelects.SampleGasInput == MercurySampleGasInputState.Gas1 ? "1" : "2", InstrumentConfiguration.SelectedGasChannel, Properties.Resources.SelectedGasChannel, Guid.Empty, "SelectedGasChannel"));
                }
                else
                {
                    configParameters.Add(ParameterInformation.CreateString(Properties.Resources.Unknown, null, Properties.Resources.SelectedGasChannel, Guid.Empty, "SelectedGasChannel"));
                }
            }



            #endregion
            #region Misc  

            var getThermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();
            MercuryGetRecord thermocoupleType = getBucket.FirstOrDefault(x => x.Substatus == 0x03000002u);
            if (thermocoupleType != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getThermocoupleTypeResponse, thermocoupleType.Data.GetRange(4, thermocoupleType.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);

                // The thermocouple enum is turned into display text by LocalizedEnumsValues, not
                // by LocalizedEnums as the gas types are.
                string thermoCoupleType = LocalizedEnumsValues.ThermalCoupleType(getThermocoupleTypeResponse.ThermocoupleType);
                configParameters.Add(ParameterInformation.CreateString(thermoCoupleType, InstrumentConfiguration.ThermocoupleType, Properties.Resources.ThermocoupleType, Guid.Empty, "ThermocoupleType"));
            }
            else
            {
                configParameters.Add(ParameterInformation.CreateString(Properties.Resources.Unknown, null, Properties.Resources.ThermocoupleType, Guid.Empty, "ThermocoupleType"));
            }


            // Called here so that the exotherm direction entry sits between the thermocouple type
            // and the sampling mode in the exported list.
            AddExothermDirectionItem(getBucket, configParameters);

            var getSampleModeResponse = new SDTCmdGetSampleModeResponse();
            MercuryGetRecord sampleMode = getBucket.FirstOrDefault(x => x.Substatus == 0x03000010u);
            if (sampleMode != null)
            {
                Exception serializationExceptionKeeper;
                InstrumentItemBase.FromBinary(getSampleModeResponse, sampleMode.Data.GetRange(4, sampleMode.Data.Count() - 4), InstrumentProtocolVersion, out serializationExceptionKeeper);
                // Any mode other than SingleComponent is reported with the dual-sample text.
                configParameters.Add(ParameterInformation.CreateString(getSampleModeResponse.Mode == SampleModeEnum.SingleComponent ? Properties.Resources.SingleSampleMode : Properties.Resources.DualSampleMode, InstrumentConfiguration.SamplingMode, Properties.Resources.SamplingMode, Guid.Empty, "SamplingMode"));
            }
            else
            {
                configParameters.Add(ParameterInformation.CreateString(Properties.Resources.Unknown, null, Properties.Resources.SamplingMode, Guid.Empty, "SamplingMode"));
            }

            #endregion
            return configParameters;
        }

        /// <summary>
        /// Maps a blending channel selection to its digit, "1" through "4". Any value not listed,
        /// including values outside the enum, yields "None".
        /// </summary>
        private string GetGasSelectionString(BlendingChannelSelectionEnum value)
        {
            switch (value)
            {
                case BlendingChannelSelectionEnum.BlendingChannel1:
                    return "1";
                case BlendingChannelSelectionEnum.BlendingChannel2:
                    return "2";
                case BlendingChannelSelectionEnum.BlendingChannel3:
                    return "3";
                case BlendingChannelSelectionEnum.BlendingChannel4:
                    return "4";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Returns all of the signals and their localized string from the procedure.
        /// </summary>
        /// <param name="getBucket">The get bucket.</param>
        /// <returns>IEnumerable&lt;ParameterInformation&gt;.</returns>
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // The stored procedure record supplies the signal ids. If it is absent, the method
            // returns only an error entry.
            MercuryGetRecord rawProcedure = getBucket.FirstOrDefault(x => x.Substatus == 0x03000000u);

            if (rawProcedure != null)
            {
                SDTCmdGetProcedureAction procedure = new SDTCmdGetProcedureAction();
                Exception exception;
                // The procedure is decoded the same way as the configuration records, skipping the
                // first four bytes of data.
                InstrumentItemBase.FromBinary(procedure, rawProcedure.Data.GetRange(4, rawProcedure.Data.Count() - 4), InstrumentProtocolVersion, out exception);

                // Maps a signal id to its display name. It stays empty when the main application
                // does not implement IVariablesApp, and then every signal falls back to its enum
                // name below.
                Dictionary<int, string> signalDictionary = new Dictionary<int, string>();
                IVariablesApp variablesApp = CalroVex.Utils.MainApp.App as IVariablesApp;
                if (variablesApp != null)
                {
                    IVariablePreferences variablePreferences = variablesApp.VariablesHandler.VariablePreferences;
                    // Covers every signal defined for the SDT instrument, not just those in the
                    // procedure. Dictionary.Add throws if the enumerator yields the same key
                    // twice.
                    foreach (var variable in SignalsService.GetEnumerator(MercuryInstrumentTypes.InstrumentSdt))
                    {
                        var signalsDescription = variable.Value;
                        // The variable is looked up for every signal, but its name is only used
                        // when the signal has no description.
                        Variable mercuryVariable = VariablesManager.Instance.FindVariable(variable.Value.VariableDisplay.Id);

                        // A non-empty description wins over the variable name. Units are appended
                        // in parentheses only when present, so a description "Heat Flow" with
                        // units "mW" becomes "Heat Flow (mW)", and with empty units stays "Heat
                        // Flow".
                        if (variable.Value.Description != "")
                        {
                            signalDictionary.Add(variable.Key, variable.Value.Description + (signalsDescription.Units == "" ? "" : " (" + signalsDescription.Units + ")"));
                        }
                        else
                        {
                            // GetCurrentName applies the user's variable preferences, so the
                            // exported name follows the current naming choice.
                            signalDictionary.Add(variable.Key, mercuryVariable.GetCurrentName(variablePreferences) + (signalsDescription.Units == "" ? "" : " (" + signalsDescription.Units + ")"));
                        }
                    }
                }

                // The result is a lazy LINQ sequence, evaluated when the caller enumerates it. It
                // is not a ParameterInformationList, so exportModes is applied only in the error
                // branch. An id missing from the dictionary is shown as its SdtSignalIds name with
                // the first two characters removed. Labels are numbered by IndexOf plus one, which
                // finds the first occurrence, so ids [5, 9, 5] give Signal1, Signal2, Signal1.
                return procedure.SignalSection
                                .Select(signal => new { signal = signal, localizedString = (string)(!signalDictionary.TryGetValue(signal, out string signalName) ? ((SdtSignalIds)signal).ToString().Remove(0, 2) : signalName) })
                                .Select(a => ParameterInformation.CreateString(a.localizedString, null, string.Format(Properties.Resources.Signal, procedure.SignalSection.IndexOf(a.signal) + 1), Guid.Empty, "Signal" + (procedure.SignalSection.IndexOf(a.signal) + 1).ToString()));
            }
            else
            {
                // A single entry wrapped in a list built with the caller's export modes, reporting
                // that the signals could not be read.
                return new ParameterInformationList(exportModes, ParameterInformation.CreateString(Properties.Resources.ErrorReading, null, Properties.Resources.Signals, Guid.Empty, "Signals"));
            }
        }

        /// <summary>
        /// Looks up the exotherm direction from the bucket and appends exactly one entry: Down, Up,
        /// or Unknown for any other value. Unlike the other fallbacks in
        /// GetConfigurationParameters, the Unknown case still passes the ExothermDirection
        /// configuration key rather than null.
        /// </summary>
        private void AddExothermDirectionItem(IEnumerable<MercuryGetRecord> getBucket, IParameterInformationList items)
        {
            MercuryExothermDirectionEnum exothermDirection = GetExothermDirection(getBucket);
            string displayValue;

            switch (exothermDirection)
            {
                case MercuryExothermDirectionEnum.ExothermDown:
                    displayValue = Properties.Resources.Down;
                    break;

                case MercuryExothermDirectionEnum.ExothermUp:
                    displayValue = Properties.Resources.Up;
                    break;

                default:
                    displayValue = Properties.Resources.Unknown;
                    break;
            }

            items.Add(ParameterInformation.CreateString(displayValue, InstrumentConfiguration.ExothermDirection, Properties.Resources.ExothermDirection, Guid.Empty, "ExothermDirection"));
        }

        #endregion
    }
}
