/*
 * Builds the action that writes an isothermal cell constant calibration to the instrument.
 * InitWithCalibration accepts either the firmware-format get response or an
 * IsothermalKCellCalibrationResponse and turns both into IsoKcellFirmwareEntry points; without
 * one, the command starts with no points and a new GUID. WriteToBinary appends the GUID, time and
 * points after the base fields, and CopyFrom clones each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.MercuryDeviceSupport;
using System.IO;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command sets the DSC isothermal cell constant calibration on the instrument.</summary>
	public class DSCCmdSetIsoKcellCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
	{
		public DSCCmdSetIsoKcellCalibrationCommand(IMercuryCalibration response = null)
			: base((uint)DSCCommsSubCommandId.DSCCmdSetIsoKcellCalibrationCommand, InstrumentCommandType.Action, "DSCCmdSetIsoKcellCalibrationCommand")
		{
			Entries = new List<IsoKcellFirmwareEntry>();
			if(response != null)
			{
				InitWithCalibration(response);
			}
			else
			{
				GUID = Guid.NewGuid();
			}
		}

		public void InitWithCalibration(IMercuryCalibration response)
		{
			// The firmware response's entries are cloned, so the command never shares points with
			// the response.
			if(response is DSCCmdGetIsoKcellCalibrationResponse roffsetResp)
			{
				GUID = roffsetResp.GUID;
				TimeApplied = roffsetResp.TimeApplied;

				Entries = roffsetResp.Entries.Select(e => (IsoKcellFirmwareEntry)e.Clone()).ToList();
			}
			else if(response is IsothermalKCellCalibrationResponse oresp)
			{
				GUID = oresp.GUID;
				TimeApplied = oresp.TimeApplied;

				// Each point is rebuilt as a firmware entry; the float casts round the values if
				// the source fields are wider than float.
				Entries = oresp.Entries.Select(
					e => new IsoKcellFirmwareEntry
					{
						Temperature = (float)e.Temperature,
						KCell = (float)e.KCell
					}).ToList();
			}
			else
			{
				// Any other calibration type is rejected with ArgumentException before any field
				// is changed.
				throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetIsoKcellCalibrationCommand!");
			}
		}

		public Guid GUID { get; set; }
		public DateTime TimeApplied { get; set; }
		public List<IsoKcellFirmwareEntry> Entries { get; set; }

		public void SetEmptyGuid()
		{
			GUID = Guid.Empty;
		}

		/// <summary>
		/// Layout after the base fields: 16-byte GUID, 8-byte time, 4-byte count, 8 bytes per
		/// point; 3 points give 52 bytes. The instrument version does not change this layout.
		/// </summary>
		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			writer.Write(GUID.ToByteArray());
			writer.Write(TimeApplied.ToBinary());

			writer.Write((uint)Entries.Count);
			foreach(var entry in Entries)
			{
				writer.Write(entry.Temperature);
				writer.Write(entry.KCell);
			}
		}

		public override string ToString()
		{
			return "DSCCmdSetIsoKcellCalibrationCommand";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdSetIsoKcellCalibrationCommand compSrc = o as DSCCmdSetIsoKcellCalibrationCommand;
			CheckParameter.ForAsFailure(compSrc);

			GUID = compSrc.GUID;
			TimeApplied = compSrc.TimeApplied;
			Entries = compSrc.Entries.Select(e => (IsoKcellFirmwareEntry)e.Clone()).ToList();
		}

		public override object Clone()
		{
			var copy = new DSCCmdSetIsoKcellCalibrationCommand();
			copy.CopyFrom(this);
			return copy;
		}
	}
}
