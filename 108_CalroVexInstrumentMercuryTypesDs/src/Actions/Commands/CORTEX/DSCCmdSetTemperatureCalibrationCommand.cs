/*
 * Builds the action that writes a temperature calibration, a list of measured/correct pairs, to
 * the instrument. It is filled from a DSCCmdGetTemperatureCalibrationResponse through
 * InitWithCalibration, or starts with an empty list and a new GUID. WriteToBinary sorts the pairs
 * by corrected value and writes them after the GUID and point count, with the time applied last
 * for newer versions.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	/// <summary>This command sets the DSC temperature calibration on the instrument.</summary>
	public class DSCCmdSetTemperatureCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
	{
		public DSCCmdSetTemperatureCalibrationCommand(IMercuryCalibration response = null)
			: base((uint)DSCCommsSubCommandId.DSCCmdSetTemperatureCalibrationCommand, InstrumentCommandType.Action, "DSCCmdSetTemperatureCalibrationCommand")
		{
			if(response != null)
			{
				InitWithCalibration(response);
			}
			else
			{
				TemperatureTableList = new List<DSCTemperatureOffsetTable>();
				GUID = Guid.NewGuid();
			}
		}

		public void InitWithCalibration(IMercuryCalibration response)
		{
			if(!(response is DSCCmdGetTemperatureCalibrationResponse tcResponse))
				throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCMDSETTEMPERATURECALIBRATION COMMAND!");

			// The list is shared with the response, not copied, so the in-place sort in
			// WriteToBinary also reorders the response's list.
			TemperatureTableList = tcResponse.TemperatureTableList;
			// NumberOfPoints is copied separately and written as it is; nothing here ties it to
			// the list's count.
			NumberOfPoints = tcResponse.NumberOfPoints;

			GUID = response.GUID;
			TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
		}

		public Guid GUID { get; set; }
		public uint NumberOfPoints { get; set; }
		public List<DSCTemperatureOffsetTable> TemperatureTableList { get; set; }

		public void SetEmptyGuid()
		{
			GUID = Guid.Empty;
		}

		public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			writer.Write(GUID.ToByteArray());
			writer.Write(NumberOfPoints);

			// Pairs are sorted ascending by Correct in place before writing; Correct values 150,
			// 50, 100 go out as 50, 100, 150.
			TemperatureTableList.Sort((x, y) => x.Correct.CompareTo(y.Correct));

			if(TemperatureTableList.Count != 0)
			{
				foreach(DSCTemperatureOffsetTable temperatureOffset in TemperatureTableList)
				{
					writer.Write(temperatureOffset.Measured);
					writer.Write(temperatureOffset.Correct);
				}
			}
			// The 8-byte time applied comes after the pairs, and only for versions above 6.
			if(instrumentVersion > 6)
			{
				writer.Write(TimeApplied.ToBinary());
			}
		}

		public override string ToString()
		{
			return "DSCCmdSetTemperatureCalibrationCommand";
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o);

			DSCCmdSetTemperatureCalibrationCommand compSrc = o as DSCCmdSetTemperatureCalibrationCommand;
			CheckParameter.ForAsFailure(compSrc);

			// Rebuilding the GUID from its bytes yields an equal value.
			GUID = new Guid(compSrc.GUID.ToByteArray());
			NumberOfPoints = compSrc.NumberOfPoints;
			TimeApplied = compSrc.TimeApplied;
			// The as cast yields null instead of throwing if Clone's result is not a
			// List<DSCTemperatureOffsetTable>.
			TemperatureTableList = compSrc.TemperatureTableList.Clone() as List<DSCTemperatureOffsetTable>;
		}

		public override object Clone()
		{
			var copy = new DSCCmdSetTemperatureCalibrationCommand();
			copy.CopyFrom(this);
			return copy;
		}

		public DateTime TimeApplied { get; set; }
	}
}
