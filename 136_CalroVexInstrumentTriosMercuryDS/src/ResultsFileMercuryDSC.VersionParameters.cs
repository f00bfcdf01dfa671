/*
 * Builds the list of firmware version parameters exported with a Mercury DSC results file. It
 * starts from the base class's version parameters and then looks in the retrieved get records for
 * up to eight module version responses, each found by a fixed Substatus code. Each response found
 * is decoded into a MercuryGetVersionResponse and added as a string parameter under its export
 * schema field and display label. A module whose record is absent is simply left out, so the
 * output never holds a placeholder entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalroVex.Mercury.General;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosMercuryDSC
{
	//----------------------------------------------------------------------------------
	/// <summary>
	/// MercuryDSC Result File Implementation.
	/// </summary>
	//----------------------------------------------------------------------------------
	public partial class ResultsFileMercuryDSC : ResultsFileMercury, IThermalKCellResults
	{
		/// <summary>
		/// Returns the base parameters first, then the module versions in a fixed order: FEP, FEP
		/// bootloader, auto sampler, auto sampler bootloader, FCM, FCM bootloader, LN pump, LN pump
		/// bootloader.
		/// </summary>
		public override IEnumerable<CalroVex.Utils.ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket, CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
		{
			// The list is created with the caller's export modes, so the same modes apply to the
			// base entries and to the ones added here.
			var parameters = new CalroVex.Common.RenmeDor.ParameterInformationList(exportModes);

			// Add the base parameters
			//
			parameters.AddRange(base.GetVersionParameters(getBucket, exportModes));

			// A new response object is made for each lookup, so a decode can never carry values
			// over from an earlier module.
			var versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			// FirstOrDefault takes the first record with this Substatus if several match, and null
			// if none does, which skips this module.
			var record = getBucket.FirstOrDefault(x => x.Substatus == 0x1006004);
			if (record != null)
			{
				// The first four entries of the record data are dropped and the rest is decoded
				// using the instrument protocol version, so the data must hold at least four
				// entries. For example, a record of 20 entries passes entries 4 to 19, a range of
				// 16.
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.FEP,
					CalroVex.ThermalResources.Properties.Resources.FEPVersion, Guid.Empty, "FEPVersion"));
			}

			// Bootloader entries share a pattern: the label joins the module name resource and the
			// bootloader resource with one space between them, and the last argument gives the
			// entry a fixed key, here "FEPBootloader".
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x1006007);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.FEPBootloader,
					String.Format("{0} {1}", CalroVex.ThermalResources.Properties.Resources.FEP, CalroVex.ThermalResources.Properties.Resources.Bootloader), Guid.Empty, "FEPBootloader"));
			}
			// The record with Substatus 0x1002000 is exported as the AutoSampler field under the
			// key "AutoVersion".
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x1002000);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.AutoSampler,
					CalroVex.ThermalResources.Properties.Resources.AutoVersion, Guid.Empty, "AutoVersion"));
			}
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x1002004);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.AutoSamplerBootloader,
					String.Format("{0} {1}", CalroVex.ThermalResources.Properties.Resources.AutoSampler, CalroVex.ThermalResources.Properties.Resources.Bootloader), Guid.Empty, "AutoSamplerBootloader"));
			}
			// The record with Substatus 0x1004000 is exported as the FCM field.
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x1004000);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.FCM,
					CalroVex.ThermalResources.Properties.Resources.FCMVersion, Guid.Empty, "FCMVersion"));
			}
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x1004003);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.FCMBootloader,
					String.Format("{0} {1}", CalroVex.ThermalResources.Properties.Resources.FCM, CalroVex.ThermalResources.Properties.Resources.Bootloader), Guid.Empty, "FCMBootloader"));
			}
			// The record with Substatus 0x100A001 goes to the LNPump schema field, while both its
			// label resource and its key use the name LN2P.
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x100A001);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.LNPump,
					CalroVex.ThermalResources.Properties.Resources.LN2PVersion, Guid.Empty, "LN2PVersion"));
			}
			versions = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.MercuryGetVersionResponse();
			record = getBucket.FirstOrDefault(x => x.Substatus == 0x100A004);
			if (record != null)
			{
				versions.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4)
					, InstrumentProtocolVersion, out Exception exception);

				// Add the result.
				parameters.Add(CalroVex.Utils.ParameterInformation.CreateString(versions.ToString(), CalroVex.Common.DataExportSchema.InstrumentConfigurationVersions.LNPumpBootloader,
					String.Format("{0} {1}", CalroVex.ThermalResources.Properties.Resources.LN2P, CalroVex.ThermalResources.Properties.Resources.Bootloader), Guid.Empty, "LN2PBootloader"));
			}
			// The result can hold only the base entries if none of the eight Substatus codes
			// appears in getBucket.
			return parameters;
		}
	}
}
