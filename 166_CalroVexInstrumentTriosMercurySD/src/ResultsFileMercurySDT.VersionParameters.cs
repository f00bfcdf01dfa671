/*
 * Adds the transducer, PCU and autosampler firmware and bootloader versions to the general version
 * parameters produced by the base results class. Each version is looked up in the supplied get
 * records by its substatus code. The record's data, minus its first four bytes, is decoded into a
 * version response using the instrument protocol version, and the text of that response becomes a
 * string parameter. A version whose record is absent is left out, so the list holds only what the
 * instrument reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Documents;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Common.Variables;
using CalroVex.Common.General;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public partial class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
    {
        /// <summary>
        /// Returns the base entries followed by up to six device-specific entries in a fixed order:
        /// transducer, transducer bootloader, PCU, PCU bootloader, autosampler, autosampler
        /// bootloader.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            //First put in general versions.
            var result = new ParameterInformationList(exportModes);
            // General versions go in first so they lead the exported list ahead of the
            // device-specific ones.
            result.AddRange(base.GetVersionParameters(getBucket, exportModes));

            //Try and get specific parameters.
            var tempVersion = new MercuryGetVersionResponse();
            // Only the first record with a matching substatus is used, and any later duplicates
            // are ignored; with no match this is null and the entry is skipped.
            var parameterRecord =
                getBucket.FirstOrDefault(x => x.Substatus == (uint) MercuryGetterSubstatusAdditions.TransducerVersion);
            if (parameterRecord != null)
            {
                // The first four bytes of the record data are skipped before decoding; for
                // example, a 12-byte record gives an 8-byte payload taken from index 4. The
                // decoder's out value is discarded.
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);

                // Each entry pairs the decoded version text with its configuration identifier, a
                // localized display name, an empty Guid and a fixed key string.
                result.Add(ParameterInformation.CreateString(tempVersion.ToString(),
                    InstrumentConfigurationVersions.Transducer, Resources.TransducerVersion, Guid.Empty,
                    "TransducerVersion"));
            }

            // A fresh response object is made before each lookup so that fields decoded for one
            // device cannot leak into the next device's text.
            tempVersion = new MercuryGetVersionResponse();
            parameterRecord =
                getBucket.FirstOrDefault(x => x.Substatus == (uint) MercuryGetterSubstatusAdditions.TransducerBootloaderVersion);
            if (parameterRecord != null)
            {
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);

                // Bootloader entries have no single resource name, so the display name joins two
                // localized words with a space, such as the transducer word followed by the
                // bootloader word.
                result.Add(ParameterInformation.CreateString(tempVersion.ToString(),
                    InstrumentConfigurationVersions.TransducerBootloader,
                    string.Format("{0} {1}", Resources.Transducer, Resources.Bootloader), Guid.Empty,
                    "TransducerBootloader"));
            }

            tempVersion = new MercuryGetVersionResponse();
            parameterRecord =
                getBucket.FirstOrDefault(x => x.Substatus == (uint) MercuryGetterSubstatusAdditions.PCUVersion);
            if (parameterRecord != null)
            {
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);

                result.Add(ParameterInformation.CreateString(tempVersion.ToString(), InstrumentConfigurationVersions.PCU,
                    Resources.PCUVersion, Guid.Empty, "PCUVersion"));
            }

            tempVersion = new MercuryGetVersionResponse();
            parameterRecord =
                getBucket.FirstOrDefault(x => x.Substatus == (uint) MercuryGetterSubstatusAdditions.PCUBootLoaderVersion);
            if (parameterRecord != null)
            {
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);


                // Same pattern as the transducer bootloader: the PCU and bootloader resource
                // strings are joined to form the display name.
                result.Add(ParameterInformation.CreateString(tempVersion.ToString(), InstrumentConfigurationVersions.PCUBootloader,
                    string.Format("{0} {1}", Resources.PCU, Resources.Bootloader), Guid.Empty, "PCUBootloader"));
            }

            tempVersion = new MercuryGetVersionResponse();
            parameterRecord =
                getBucket.FirstOrDefault(x => x.Substatus == (uint) MercuryGetterSubstatusAdditions.AutoSamplerVersion);
            if (parameterRecord != null)
            {
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);

                // Autosampler versions are added only when the instrument returned that record.
                result.Add(ParameterInformation.CreateString(tempVersion.ToString(), InstrumentConfigurationVersions.AutoSampler,
                    Resources.AutoVersion, Guid.Empty, "AutoVersion"));
            }

            tempVersion = new MercuryGetVersionResponse();
            parameterRecord =
                getBucket.FirstOrDefault(x =>
                    x.Substatus == (uint) MercuryGetterSubstatusAdditions.AutoSamplerBootLoaderVersion);
            if (parameterRecord != null)
            {
                InstrumentItemBase.FromBinary(tempVersion,
                    parameterRecord.Data.GetRange(4, parameterRecord.Data.Count() - 4), InstrumentProtocolVersion,
                    out var _);


                result.Add(ParameterInformation.CreateString(tempVersion.ToString(),
                    InstrumentConfigurationVersions.AutoSamplerBootloader,
                    string.Format("{0} {1}", Resources.AutoSampler, Resources.Bootloader), Guid.Empty,
                    "AutoSamplerBootloader"));
            }

            // The list is returned even when no device-specific record was found, in which case it
            // holds only the base entries.
            return result;
        }
    }
}
