/*
 * Defines the query for the instrument's Event1 state and the response that decodes that state as
 * a boolean; both copy and clone through CopyFrom.
 */
using StaticCheck = CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
	public class MercuryCortexEvent1GetCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
	{
		public MercuryCortexEvent1GetCommand()
            : base((uint)MercuryCommandType.MercuryCortexEvenet1Get, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryCortexEvent1GetCommand")
		{ }

		public override string ToString()
		{
			return "MercuryCortexEvent1GetCommand";
		}

		public override object Clone()
		{
			MercuryCortexEvent1GetCommand clone = new MercuryCortexEvent1GetCommand();
			clone.CopyFrom(this);
			return clone;
		}
	}

	public class MercuryCortexEvent1GetResponse : CalroVex.MercuryDeviceSupport.MercuryResponse
	{
		public bool Event1On { get; set; }

		public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// Only an Int32 of exactly 1 counts as on; 0, 2 or any other value reads as off.
			Event1On = (reader.ReadInt32() == 1);
			
		}

		public override string ToString()
		{
			// Shows the decoded flag, for example "Event1 Repsonse = True".
			return "Event1 Repsonse = " + Event1On.ToString();
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			StaticCheck.CheckParameter.ForNull(o);
			MercuryCortexEvent1GetResponse rhs = o as MercuryCortexEvent1GetResponse;
			StaticCheck.CheckParameter.ForAsFailure(rhs);

			Event1On = rhs.Event1On;
		}

		public override object Clone()
		{
			MercuryCortexEvent1GetResponse clone = new MercuryCortexEvent1GetResponse();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
