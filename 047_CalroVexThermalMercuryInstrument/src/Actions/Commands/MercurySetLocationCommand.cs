/*
 * Set command that writes the location text as a UTF-16 field after the base command's output,
 * matching the 48-byte field the get response decodes. CopyFrom and Clone carry the text into
 * copies.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercurySetLocationCommand : MercuryCommand
  {
    public string Location { get; set; }

    public MercurySetLocationCommand() : base(0x0001_0004, InstrumentCommandType.Set, "MercurySetLocationCommand")
    {
    }

    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      base.WriteToBinary(writer, instrumentVersion);
      // Padding to 24 characters with NUL gives exactly 48 bytes only when Location has at most 24
      // characters. Longer text is written in full, and a null Location throws here.
      writer.Write(System.Text.Encoding.Unicode.GetBytes(Location.PadRight(24, '\0')));
    }


    public override string ToString()
    {
      return this.Location;
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercurySetLocationCommand response = o as MercurySetLocationCommand;

      CheckParameter.ForAsFailure(response, nameof(response));

      Location = response.Location;
    }

    public override object Clone()
    {
      var newItem = new MercurySetLocationCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
