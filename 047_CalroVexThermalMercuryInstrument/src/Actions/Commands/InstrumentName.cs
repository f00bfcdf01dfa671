/*
 * Sets and reads the instrument's name as a fixed 24-character UTF-16 field. The set command uses
 * the Name command id with bit 16 set, while the get command uses the plain id. The get response
 * decodes 48 bytes, the same size the set command writes, back into a string. Each type copies
 * through CopyFrom and clones by building a fresh instance and copying into it.
 */
using System.IO;
using System.Text;

using StaticCheck = CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{

	public class MercurySetNameCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
	{
		public MercurySetNameCommand()
			: base((uint)MercuryCommandType.Name | 0x10000u, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercurySetNameCommand")
		{ }
		public string InstrumentName { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base packet is written first and the fixed name field is appended after it.
            base.WriteToBinary(writer, instrumentVersion);

            // PadRight pads short names to 24 characters, which is 48 bytes in UTF-16. A longer
            // name is cut to 24 characters, so it always writes 48 bytes. A null name throws here.
            writer.Write(Encoding.Unicode.GetBytes(InstrumentName.PadRight(24, (char)0).Substring(0, 24)));

        }

		public override string ToString()
		{
            // Returns null when no name has been set.
            return InstrumentName;
		}

		public override void CopyFrom(object o)
		{
            base.CopyFrom(o);
            StaticCheck.CheckParameter.ForNull(o);
            MercurySetNameCommand rhs = o as MercurySetNameCommand;
            StaticCheck.CheckParameter.ForAsFailure(rhs);

            InstrumentName = rhs.InstrumentName;
		}

		public override object Clone()
		{
			MercurySetNameCommand clone = new MercurySetNameCommand();
			clone.CopyFrom(this);
			return clone;
		}
	}

    public class MercuryGetNameCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public MercuryGetNameCommand()
            : base((uint)MercuryCommandType.Name, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryGetNameCommand")
        { }

        public override string ToString()
        {
            return "MercuryGetNameCommand";
        }

        public override object Clone()
        {
            MercuryGetNameCommand clone = new MercuryGetNameCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class MercuryGetNameResponse : CalroVex.MercuryDeviceSupport.MercuryResponse
    {
        public string InstrumentName { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // ReadBytes returns fewer than 48 bytes if the stream ends early, and the name then
            // comes out shorter.
            byte[] byteArray = reader.ReadBytes(48);

            // Removing every null drops the padding, so "AB" padded to 24 characters comes back as
            // "AB"; a null inside the name is removed too.
            InstrumentName = Encoding.Unicode.GetString(byteArray).Replace("\0", "");
        }

        public override string ToString()
        {
            return InstrumentName;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            StaticCheck.CheckParameter.ForNull(o);
            MercuryGetNameResponse rhs = o as MercuryGetNameResponse;
            StaticCheck.CheckParameter.ForAsFailure(rhs);

            InstrumentName = rhs.InstrumentName;
        }

        public override object Clone()
        {
            MercuryGetNameResponse clone = new MercuryGetNameResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

}
