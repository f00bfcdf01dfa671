/*
 * Get command for the location text and a response that decodes it from a fixed 48-byte UTF-16
 * field. CopyFrom copies the string reference, and ToString returns the decoded text as is.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryGetLocationCommand : MercuryCommand
  {
    public MercuryGetLocationCommand() : base(0x4, InstrumentCommandType.Get, "MercuryGetLocationCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryGetLocationCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryGetLocationCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }

  public class MercuryGetLocationResponse : MercuryResponse
  {
    public string Location { get; set; }

    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
      base.ReadFromBinary(reader, instrumentVersion);

      // Exactly 48 bytes are requested, which is 24 UTF-16 code units. If the stream ends early,
      // ReadBytes returns fewer bytes and the text is shorter.
      byte[] nameBytes = reader.ReadBytes(48);
      // Every NUL is removed, not only the trailing padding, so the result can be shorter than 24
      // characters.
      Location = System.Text.Encoding.Unicode.GetString(nameBytes).Replace("\0", "");
    }

    public override string ToString()
    {
      return Location;
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryGetLocationResponse response = o as MercuryGetLocationResponse;

      CheckParameter.ForAsFailure(response, nameof(response));

      Location = response.Location;
    }

    public override object Clone()
    {
      var newItem = new MercuryGetLocationResponse();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
