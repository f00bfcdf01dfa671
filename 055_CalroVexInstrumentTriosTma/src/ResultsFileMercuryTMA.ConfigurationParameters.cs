/*
 * Turns the records in a get bucket, each raw device reply tagged by its command code in
 * Substatus, into named export parameters for a results file. Every method looks up a record by
 * its code, decodes everything after the record's first four bytes into a typed response with the
 * current InstrumentProtocolVersion, and adds the decoded value as a ParameterInformation. The
 * procedure-action record is decoded in both the signal and the configuration methods, because the
 * signal list and the choice of preload source come from it. The order in which items are added is
 * the order in which they appear in the returned list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.VelroLio;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercury;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosTma
{
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        /// <summary>
        /// Gets the localized signals list for the specific interface (xml definition) installed on the instrument.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // Unlike the optional records handled below, this lookup is not checked for null, so
            // the method expects the bucket to hold a procedure-action reply.
            var record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetProcedureAction);
            var procedure = new TMACmdGetProcedureAction();
            Exception outException;
            // The first four bytes of the record's data are skipped and only the payload is
            // decoded. Any decode error is returned through outException, which this method does
            // not read.
            InstrumentItemBase.FromBinary(procedure, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
            // Maps a signal id to its display label, for example a description "Force" with units
            // "N" becomes "Force (N)".
            var signalDictionary = new Dictionary<Int32, String>();

            IVariablePreferences preferences = (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler
               .VariablePreferences;

            // Fills the label map from the variables that GetSpecificLocalizedSignalsList selects.
            // Dictionary.Add throws if the same key comes up twice.
            foreach (KeyValuePair<Int32, IMercuryVariable> item in this.SignalsService.GetEnumerator(GetSpecificLocalizedSignalsList()))
            {
                IMercuryVariable mercuryVariable = item.Value;

                Variable variable = VariablesManager.Instance.FindVariable((item.Value).VariableDisplay.Id);
                // A non-empty description takes priority. Otherwise the variable's name in the
                // user's current preferences is used, and both cases get the same units suffix.
                if (item.Value.Description != "")
                {
                    signalDictionary.Add(item.Key, item.Value.Description + (mercuryVariable.Units == "" ? "" : " (" + mercuryVariable.Units + ")"));
                }
                else
                {
                    // When Units is empty, no suffix is added, so a unitless variable shows only
                    // its name.
                    signalDictionary.Add(item.Key, variable.GetCurrentName(preferences, "{0}")
                      + (mercuryVariable.Units == "" ? "" : " (" + mercuryVariable.Units + ")"));

                }
            }
            // Builds a lazy query with one string parameter for each id in the procedure's signal
            // section, in that order. An id that has no entry in the map falls back to its
            // TmaSignalIds enum name. The display name is Resources.Signal formatted with the
            // 1-based position, so the first signal gets 1. IndexOf returns the first match, so an
            // id that appears twice gets the same number both times.
            return from signal in procedure.SignalSection
                   let d = new
                   {
                       signal,
                       localizedString = signalDictionary.TryGetValue(signal, out var str) ? str : ((TmaSignalIds)signal).ToString()
                   }
                   select ParameterInformation.CreateString(d.localizedString, null, string.Format(Resources.Signal, procedure.SignalSection.IndexOf(d.signal) + 1), default(Guid), "Signal");
        }


        /// <summary>
        /// Gets the configuration parameters.
        /// </summary>
        /// <param name="getBucket">The get bucket.</param>
        /// <param name="exportModes">The export modes.</param>
        /// <returns>The configuration parameters.</returns>
        public override IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // Base parameters come first, then the model-specific ones, then the items below, and
            // the output list keeps that order.
            var parameters = new ParameterInformationList(exportModes);
            parameters.AddRange(base.GetConfigurationParameters(getBucket, exportModes));
            GetSpecificConfigurationParameters(parameters, getBucket);

            #region Initial Length
            // Each optional record that is missing from the bucket is skipped, so its parameter is
            // simply absent from the output.
            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetInitialLength);
            if (record != null)
            {
                var initialLength = new TMACmdGetInitialLengthResponse();
                Exception outException;
                InstrumentItemBase.FromBinary(initialLength, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                // The raw InitalLengthMicroMeter value is used as both the value and its text
                // form, with no unit conversion.
                parameters.Add(ParameterInformation.CreateSingle(initialLength.InitalLengthMicroMeter, InstrumentConfiguration.InitialLength, Resources.InitialLength, initialLength.InitalLengthMicroMeter.ToString(), default(Guid), "InitialLength"));
            }
            #endregion

            #region ProbeType
            // probeType is created before the null check, but it is only used when the record
            // exists.
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetProbeTypeId);
            var probeType = new TmaCmdGetProbeTypeResponse();
            if (record != null)
            {
                Exception outException;
                InstrumentItemBase.FromBinary(probeType, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                // The probe type is exported as text through ToString on the decoded value.
                parameters.Add(ParameterInformation.CreateString(probeType.ProbeType.ToString(), InstrumentConfiguration.ProbeType, Resources.ProbeType, default(Guid), "ProbeType"));
            }
            #endregion
            /// Get the Procedure Data
            var procedureRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetProcedureAction);
            var procedure = new TMACmdGetProcedureAction();
            Exception procedureException;
            // The procedure is decoded here as well because its setup section decides where the
            // preload value is read from.
            InstrumentItemBase.FromBinary(procedure, procedureRecord.Data.GetRange(4, procedureRecord.Data.Count() - 4), InstrumentProtocolVersion, out procedureException);
            // The 'as' cast gives null if the setup section is not TMA setup data, and the next
            // line reads it without a check.
            var setupSectionData = (procedure.SetupSection as TMASetupSectionData);

            #region Preload Force
            // When the procedure uses the default preload, the value is read from the instrument's
            // own preload reply. Otherwise the setup section's value is exported as text with no
            // configuration key, so only one preload entry is produced either way.
            if (setupSectionData.UseDefaultPreloadForce)
            {
                record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetPreLoadForce);
                var preLoad = new TmaCmdGetPreloadForceResponse();
                if (record != null)
                {
                    Exception outException;
                    InstrumentItemBase.FromBinary(preLoad, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                    parameters.Add(ParameterInformation.CreateDouble(preLoad.PreLoadForce, InstrumentConfiguration.PreloadForce, Resources.PreloadForce, preLoad.PreLoadForce.ToString(), default(Guid), "PreloadForce"));
                }
            }
            else
            {
                // The preload text comes from the procedure's setup section, which is already decoded.
                parameters.Add(ParameterInformation.CreateString(setupSectionData.PreLoadForce.ToString(), null, Resources.PreloadForce, default(Guid), "PreloadForce"));
            }
            #endregion

            #region PoissonRatio
            // A missing preferences record adds no Poisson ratio parameter.
            TmaCmdGetPreferencesCommandResponse preferences = new TmaCmdGetPreferencesCommandResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetPreferences);
            if (record != null)
            {
                Exception outException;
                InstrumentItemBase.FromBinary(preferences, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                // Only PoissonRatio is taken from the decoded preferences reply.
                parameters.Add(ParameterInformation.CreateSingle(preferences.PoissonRatio, InstrumentConfiguration.PoissonRatio, Resources.PoissonRatio, preferences.PoissonRatio.ToString(), default(Guid), "PoissonRatio"));
            }
            #endregion
            #region Film/Fiber Offset
            // The film/fiber offset is exported as a double, and its ToString text is the
            // displayed value.
            TmaCmdGetFilmFiberOffsetResponse ffOffset = new TmaCmdGetFilmFiberOffsetResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCCGetFilmFiberOffset);
            if (record != null)
            {
                Exception outException;
                InstrumentItemBase.FromBinary(ffOffset, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                parameters.Add(ParameterInformation.CreateDouble(ffOffset.OffsetValue, InstrumentConfiguration.FilmFiberOffset, Resources.FilmFiberoffset, ffOffset.OffsetValue.ToString(), default(Guid), "FilmFiberOffset"));
            }
            #endregion
            // The returned list is the same ParameterInformationList built with exportModes, so
            // the items carry that mode.
            return parameters;
        }

        /// <summary>
        /// Gets the version parameters.
        /// </summary>
        /// <param name="getBucket">The get bucket.</param>
        /// <param name="exportModes">The export modes.</param>
        /// <returns>The version parameters.</returns>
        public override IEnumerable<ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            /// Add base version parameters
            var parameters = new ParameterInformationList(exportModes, base.GetVersionParameters(getBucket, exportModes));

            #region FEP
            // The FEP version reply is decoded into the shared MercuryGetVersionResponse type, and
            // its ToString gives the version text.
            var version = new MercuryGetVersionResponse();
            var record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCHGetFepVersion);
            if (record != null)
            {
                Exception outException;
                InstrumentItemBase.FromBinary(version, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                parameters.Add(ParameterInformation.CreateString(version.ToString(), InstrumentConfigurationVersions.FEP, Resources.FEPVersion, default(Guid), "FEPVersion"));
            }
            #endregion

            #region FEP CBOOT
            var fepCBootVersion = new MercuryGetVersionResponse();
            // The CBoot version uses a separate response object, so the two decodes do not share
            // fields.
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryCommandCode.MCHGetFepCBootVersion);
            if (record != null)
            {
                Exception outException;
                InstrumentItemBase.FromBinary(fepCBootVersion, record.Data.GetRange(4, record.Data.Count() - 4), InstrumentProtocolVersion, out outException);
                // The display name is built as the FEP resource string followed by "CBoot", for
                // example "FEP CBoot".
                parameters.Add(ParameterInformation.CreateString(fepCBootVersion.ToString(), InstrumentConfigurationVersions.FEPBootloader, string.Format("{0} {1}", Resources.FEP, "CBoot"), default(Guid), "FEPCBoot"));
            }
            #endregion

            #region Add TMA specific parameters
            // Model-specific version entries are added last, after the base and FEP entries.
            GetSpecificVersionParameters(parameters, getBucket);
            #endregion

            // Version entries are added only for the records present in the bucket, so the list
            // can hold just the base entries.
            return parameters;
        }
    }
}
