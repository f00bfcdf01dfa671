/*
 * Turns recorded instrument get-responses into TMA procedure and version parameter entries for a
 * results file. Each lookup takes the first record in the bucket with a given substatus, skips its
 * first 4 data bytes and decodes the rest into a response object using InstrumentProtocolVersion.
 * Entries are appended to the list the caller passes in, and that same list is returned. The
 * signals method returns a fixed instrument type.
 */
#region usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercury;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
#endregion usings

namespace CalroVex.InstrumentTriosTma
{
    #pragma warning disable 1570, 1591

    /// <summary>
    /// Mercury ResultFile from which results are read for analysis.
    /// </summary>
    public partial class ResultsFileMercuryTMA : ResultsFileMercury
    {
        #region Protocol Specific Parameters

        /// <summary>
        /// Returns Specific Protocol parameters
        /// for ResultsFileMercuryTMA
        /// </summary>
        protected virtual IEnumerable<ParameterInformation> GetSpecificProcedureParameters(
            IParameterInformationList tmaProcedureItems, List<MercuryGetRecord> getBucket)
        {
            // FirstOrDefault yields null when no record carries this substatus. Every branch below
            // checks gpBucket for null before using it.
            var gpBucket = getBucket.FirstOrDefault(x => x.Substatus == 0x06000001u);

            // Now pull out the protocol specific data
            var procedure = new TMACmdGetProcedureAction();
            if (gpBucket != null)
            {
                // The payload starts after a 4-byte prefix. For a 20-byte Data, GetRange(4, 16)
                // passes bytes 4 to 19 to the decoder. Data must hold at least 4 bytes for the
                // range to be valid.
                InstrumentItemBase.FromBinary(
                    procedure, gpBucket.Data.GetRange(
                        4, gpBucket.Data.Count() - 4),
                    InstrumentProtocolVersion, out _);
            }
            // The as cast yields null when SetupSection is not a TMASetupSectionData.
            var procMethodData = procedure.SetupSection as TMASetupSectionData;

            // The test type comes from ProcedurePreamble rather than the decoded record, so it is
            // added whether or not the procedure record was found.
            tmaProcedureItems.Add(
                ParameterInformation.CreateString(
                    TmaTestTypes.GetName(ProcedurePreamble.Test_TestType), null, Resources.TestType));


            // Yes or No is shown only when the procedure record was found. Without it the value is
            // an empty string, so missing data never reads as a setting.
            if (procMethodData.UsePostTestTempWindow)
            {
                tmaProcedureItems.Add(
                    ParameterInformation.CreateString(
                    gpBucket == null ? string.Empty : Resources.Yes, null, Resources.PostTestTemperatureWindow));
            }
            else
            {
                tmaProcedureItems.Add(
                    ParameterInformation.CreateString(
                    gpBucket == null ? string.Empty : Resources.No, null, Resources.PostTestTemperatureWindow));
            }

            // The lower and upper window temperatures are added as plain ToString text even when
            // the record was absent and no Yes/No text was shown.
            tmaProcedureItems.Add(
               ParameterInformation.CreateString(
               procMethodData.MinPostTestTempWindowVal.ToString(), null, Resources.LowerTemperatureValue));

            tmaProcedureItems.Add(
             ParameterInformation.CreateString(
             procMethodData.MaxPostTestTempWindowVal.ToString(), null, Resources.UpperTemperatureValue));

            if (procMethodData.PostTestOpenFurnace)
            {
                tmaProcedureItems.Add(
                  ParameterInformation.CreateString(
                  gpBucket == null ? string.Empty : Resources.Yes, null, Resources.OpenFurnace));
            }
            else
            {
                tmaProcedureItems.Add(
                   ParameterInformation.CreateString(
                   gpBucket == null ? string.Empty : Resources.No, null, Resources.OpenFurnace));
            }

            // The cooler setting uses its own wording, "cooler off after run" or "no change",
            // instead of Yes/No, with the same empty-string rule for a missing record.
            if (procMethodData.PostTestCoolerOff)
            {
                tmaProcedureItems.Add(
                   ParameterInformation.CreateString(
                   gpBucket == null ? string.Empty : Resources.CoolerOffAfterRun, null, Resources.CoolerOff));
            }
            else
            {
                tmaProcedureItems.Add(
                  ParameterInformation.CreateString(
                  gpBucket == null ? string.Empty : Resources.NoChange, null, Resources.CoolerOff));
            }

            if (procMethodData.AirCoolEnable)
            {
                tmaProcedureItems.Add(
                       ParameterInformation.CreateString(
                       gpBucket == null ? string.Empty : Resources.Yes, null, Resources.AirCoolEnable));
            }
            else
            {
                tmaProcedureItems.Add(
                       ParameterInformation.CreateString(
                       gpBucket == null ? string.Empty : Resources.No, null, Resources.AirCoolEnable));
            }

            var coolerTypeResponse = new TMACmdGetCoolerTypeResponse();
            // gpBucket is reused to hold the cooler-type record, which is found by a different
            // substatus.
            gpBucket = getBucket.FirstOrDefault(x => x.Substatus == 0x0600200Eu);

            if (gpBucket != null)
            {
                // The cooler-type payload is decoded with the same 4-byte skip as the procedure
                // record.
                InstrumentItemBase.FromBinary(
                    coolerTypeResponse,
                    gpBucket.Data.GetRange(
                        4, gpBucket.Data.Count() - 4),
                    InstrumentProtocolVersion, out _);
            }

            // Returns the same list instance that was passed in, so callers see the added entries
            // through either the argument or the return value.
            return tmaProcedureItems;
        }
        #endregion

        #region Protocol Specific Signals
        /// <summary>
        /// Returns InstrumentTypes for protocol
        /// specific Sensitivity,Offset and Data Signals
        /// </summary>

        protected virtual MercuryInstrumentTypes GetSpecificLocalizedSignalsList()
        {
            // Returns the same constant on every call, whatever the file holds.
            return MercuryInstrumentTypes.FCM;
        }
        #endregion


        #region Version Specific Parameters
        /// <summary>
        /// Returns Specific Version parameters
        /// for ResultsFileMercuryTMA
        /// </summary>
        protected virtual IEnumerable<ParameterInformation> GetSpecificVersionParameters(
          IParameterInformationList items, List<MercuryGetRecord> getBucket)
        {
            // Extract the FCM Version Information
            var fcmVersion = new MercuryGetVersionResponse();
            // Unlike the procedure entries, a version entry is added only when its record exists.
            // An absent record drops the line entirely instead of showing an empty value.
            var gvBucket = getBucket.FirstOrDefault(x => x.Substatus == 0x06004000u);

            if (gvBucket != null)
            {
                InstrumentItemBase.FromBinary(
                    fcmVersion,
                    gvBucket.Data.GetRange(
                        4, gvBucket.Data.Count() - 4),
                    InstrumentProtocolVersion, out _);

                // The entry carries an export-schema key as well as the display label.
                items.Add(
                    ParameterInformation.CreateString(
                        fcmVersion.ToString(),
                        Common.DataExportSchema.InstrumentConfigurationVersions.FCM, Resources.FCMVersion));
            }

            // Extract the FCM CBoot Version Information
            var fcmBootVersion = new MercuryGetVersionResponse();
            // gvBucket is reused for the bootloader version record, which has its own substatus.
            gvBucket = getBucket.FirstOrDefault(x => x.Substatus == 0x06004003u);

            if (gvBucket != null)
            {
                InstrumentItemBase.FromBinary(
                    fcmBootVersion,
                    gvBucket.Data.GetRange(
                        4, gvBucket.Data.Count() - 4),
                    InstrumentProtocolVersion, out _);

                // The display label joins the FCM resource text and "CBoot" with a single space.
                items.Add(
                    ParameterInformation.CreateString(
                        fcmBootVersion.ToString(),
                        Common.DataExportSchema.InstrumentConfigurationVersions.FCMBootloader,
                        string.Format("{0} {1}", Resources.FCM, "CBoot")));
            }

            // Returns the caller's list with zero, one or two version entries appended.
            return items;
        }
        #endregion
    }
}
