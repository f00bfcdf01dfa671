/*
 * Builds the action that writes a cell constant calibration to the instrument. It is filled either
 * from a DSCCmdGetCellConstantCalibrationResponse through InitWithCalibration or, when none is
 * given, from defaults with a new GUID. WriteToBinary appends the GUID and the three KCell values
 * after the base fields, then adds more fields as the instrument version rises. CopyFrom
 * deep-copies the entry and the points, whereas InitWithCalibration shares them with the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command sends the DSC cell constant calibration to the instrument.</summary>
	public class DSCCmdSetCellConstantCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
	{
		public DSCCmdSetCellConstantCalibrationCommand(IMercuryCalibration response = null)
			: base((uint)DSCCommsSubCommandId.DSCCmdSetCellConstantCalibrationCommand, InstrumentCommandType.Action, "DSCCmdSetCellConstantCalibrationCommand")
		{
			KcellEntry = new KCellEntryOld();

			AdditionalEntries = new List<KCellPoint>();
			if(response != null)
			{
				InitWithCalibration(response);
			}
			else
			{
				// Without a calibration the command gets a newly generated GUID and keeps the
				// default entry and empty point list.
				GUID = Guid.NewGuid();
			}
		}

		public void InitWithCalibration(IMercuryCalibration response)
		{
			if(!(response is DSCCmdGetCellConstantCalibrationResponse cec))
				throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETCELLCONSTANTCALIBRATIONCOMMAND!");

			// Limits are applied to the response itself before its values are taken; the entry and
			// point list are then shared by reference, not cloned, so later changes on either side
			// show on both.
			cec.ApplyWireFormatAdditionalEntryLimits();

			KcellEntry = cec.KcellEntry;
			AdditionalEntries = cec.AdditionalEntries;
			GUID = response.GUID;
			// The cast throws InvalidCastException if the response does not implement
			// ISupportTimeApplied.
			TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
		}

		public Guid GUID { get; set; }

		public KCellEntryOld KcellEntry { get; set; }

		public List<KCellPoint> AdditionalEntries { get; set; }

		public void SetEmptyGuid()
		{
			GUID = Guid.Empty;
		}

		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			writer.Write(GUID.ToByteArray());

			// Each KCell that KCellPoint.IsSpecialValue flags is replaced by 1.01e+37f; the three
			// are written as 4-byte floats in T4P, T4, T1 order.
			writer.Write(KCellPoint.IsSpecialValue(KcellEntry.KCellT4P) ? 1.01e+37f : KcellEntry.KCellT4P);
			writer.Write(KCellPoint.IsSpecialValue(KcellEntry.KCellT4) ? 1.01e+37f : KcellEntry.KCellT4);
			writer.Write(KCellPoint.IsSpecialValue(KcellEntry.KCellT1) ? 1.01e+37f : KcellEntry.KCellT1);

			// Versions up to 6 stop after the GUID and KCells, 28 bytes past the base fields;
			// version 7 adds the 8-byte time applied.
			if(instrumentVersion > 6)
			{
				writer.Write(TimeApplied.ToBinary());
			}
			// Version 8 and above also write the three onset slopes, the known melt temperature, a
			// signed 4-byte point count and then each point through the legacy writer.
			if(instrumentVersion > 7)
			{
				writer.Write(KcellEntry.OnsetSlopeT4P);
				writer.Write(KcellEntry.OnsetSlopeT4);
				writer.Write(KcellEntry.OnsetSlopeT1);
				writer.Write(KcellEntry.KnownMeltTemp);

				writer.Write(AdditionalEntries.Count);
				// The legacy writer wraps the same BinaryWriter and is disposed once all points
				// are written.
				using(LegacyTriFileFormatWriter legacyFormatWriter = new LegacyTriFileFormatWriter(writer, true))
				{
					foreach(KCellPoint cp in AdditionalEntries)
					{
						cp.Write(legacyFormatWriter, null, null);
					}
				}
			}
		}

		public override string ToString()
		{
			return "DSCCmdSetCellConstantCalibrationCommand";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdSetCellConstantCalibrationCommand compSrc = o as DSCCmdSetCellConstantCalibrationCommand;
			CheckParameter.ForAsFailure(compSrc);

			GUID = compSrc.GUID;
			// Entry and points are cloned so the copy does not share them with the source.
			// TimeApplied is copied as well.
			TimeApplied = compSrc.TimeApplied;
			KcellEntry = (KCellEntryOld)compSrc.KcellEntry.Clone();
			AdditionalEntries = compSrc.AdditionalEntries.Select(item => (KCellPoint)item.Clone()).ToList();
		}

		public override object Clone()
		{
			var copy = new DSCCmdSetCellConstantCalibrationCommand(null);
			copy.CopyFrom(this);
			return copy;
		}

		public DateTime TimeApplied { get; set; }

	}
}
