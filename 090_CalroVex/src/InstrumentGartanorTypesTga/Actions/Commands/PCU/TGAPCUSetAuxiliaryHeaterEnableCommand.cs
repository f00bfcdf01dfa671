/*
 * Defines an action command that carries one flag and serializes it as a 4-byte integer. CopyFrom
 * and Clone carry the flag into the copy after the base state.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU;
using CalroVex.CommonComponents.General;
using System.IO;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
	public class TGAPCUSetAuxiliaryHeaterEnableCommand : MercuryCommand
	{
		/// <summary>
		/// Uses the Action kind rather than GetProperty, with its own fixed identifier and name
		/// string.
		/// </summary>
		public TGAPCUSetAuxiliaryHeaterEnableCommand() : base(50409489U, InstrumentCommandType.Action, "TGAPCUSetAuxilaryHeaterEnableCommand")
		{
		}

		public bool Enabled { get; set; }

		public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
		{
			// Writes 1 for true and 0 for false. TGAPCUGetAuxiliaryHeaterEnableResponse reads only
			// 1 as true, so the two agree.
			writer.Write(this.Enabled ? 1 : 0);
		}

		public override string ToString()
		{
			return "Auxilliary Heater is Enabled = " + this.Enabled.ToString();
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o, null);
			// o must be this command type; ForAsFailure receives the result of the as cast.
			TGAPCUSetAuxiliaryHeaterEnableCommand rtn = o as TGAPCUSetAuxiliaryHeaterEnableCommand;
			CheckParameter.ForAsFailure(rtn, null);
			this.Enabled = rtn.Enabled;
		}

		public override object Clone()
		{
			TGAPCUSetAuxiliaryHeaterEnableCommand rtn = new TGAPCUSetAuxiliaryHeaterEnableCommand();
			rtn.CopyFrom(this);
			return rtn;
		}
	}
}
