/*
 * Writes four extended calibration bias values to the instrument. The values come either from a
 * DSCCmdGetFEPExtendedEcalResponse, through the constructor or InitWithCalibration, which also
 * take its GUID, or from setting the properties directly. WriteToBinary then sends the values as
 * four floats after the base header.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
	public class DSCCmdSetFEPExtendedEcalCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
	{
		/// <summary>
		/// Without a calibration, the command gets a new random GUID. With one, its biases and GUID
		/// are taken over instead.
		/// </summary>
		public DSCCmdSetFEPExtendedEcalCommand(IMercuryCalibration response = null) : base(0x0101600a, InstrumentCommandType.Action, "DSCCmdSetFEPExtendedEcalCommand")
		{
			if (response != null)
			{
				InitWithCalibration(response);
			}
			else
			{
				GUID = System.Guid.NewGuid();
			}
		}
		public void InitWithCalibration(IMercuryCalibration response)
		{
			// Any other IMercuryCalibration, or null when this method is called directly, fails
			// the is test and raises ArgumentException before any property changes.
			if (!(response is DSCCmdGetFEPExtendedEcalResponse))
			{
				throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetFEPEcalCommand!");
			}
			DSCCmdGetFEPExtendedEcalResponse feccResponse = response as DSCCmdGetFEPExtendedEcalResponse;
			DeltaTaBias_uV = feccResponse.DeltaTaBias_uV;
			DeltaTbBias_uV = feccResponse.DeltaTbBias_uV;
			DeltaTcBias_uV = feccResponse.DeltaTcBias_uV;
			DeltaT0rBias_uV = feccResponse.DeltaT0rBias_uV;
			GUID = response.GUID;
		}
		public Guid GUID { get; set; }
		public float DeltaTaBias_uV { get; set; }
		public float DeltaTbBias_uV { get; set; }
		public float DeltaTcBias_uV { get; set; }
		public float DeltaT0rBias_uV { get; set; }
		/// <summary>
		/// Only the four biases go on the wire, as 4-byte floats in the order Ta, Tb, Tc, T0r, so
		/// the payload after the base header is 16 bytes. GUID and TimeApplied are not written.
		/// </summary>
		public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
		{
			base.WriteToBinary(writer, instrumentVersion);
			writer.Write(DeltaTaBias_uV);
			writer.Write(DeltaTbBias_uV);
			writer.Write(DeltaTcBias_uV);
			writer.Write(DeltaT0rBias_uV);
		}
		public override string ToString() => nameof(DSCCmdSetFEPExtendedEcalCommand);

		public override void CopyFrom(Object o)
		{
			// Runs the base copy, then the null and type checks, and then copies the four bias
			// values from the other command.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			DSCCmdSetFEPExtendedEcalCommand setCommand = o as DSCCmdSetFEPExtendedEcalCommand;
			CheckParameter.ForAsFailure(setCommand);
			DeltaTaBias_uV = setCommand.DeltaTaBias_uV;
			DeltaTbBias_uV = setCommand.DeltaTbBias_uV;
			DeltaTcBias_uV = setCommand.DeltaTcBias_uV;
			DeltaT0rBias_uV = setCommand.DeltaT0rBias_uV;
		}
		public override Object Clone()
		{
			DSCCmdSetFEPExtendedEcalCommand retVal = new DSCCmdSetFEPExtendedEcalCommand();
			retVal.CopyFrom(this);
			return retVal;
		}

		public DateTime TimeApplied
		{
			get; set;
		}
	}
}
