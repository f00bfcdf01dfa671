/*
 * Set command carrying a single boolean, Event1On, appended as a 32-bit integer after the base
 * command's output. CopyFrom and Clone carry the flag over to copies.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryCortexEvent1SetCommand : MercuryCommand
  {
    public bool Event1On { set; get; }
    public MercuryCortexEvent1SetCommand() : base(0x0001_0017, InstrumentCommandType.Set, "MercuryCortexEvent1SetCommand")
    {
    }

    public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
    {
      base.WriteToBinary(writer, instrumentVersion);
      // The conditional yields an int, so the Write(int) overload puts four bytes on the wire: 1
      // for true, 0 for false.
      writer.Write(Event1On ? 1 : 0);
    }

    public override string ToString()
    {
      return Event1On.ToString();
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryCortexEvent1SetCommand response = o as MercuryCortexEvent1SetCommand;

      CheckParameter.ForAsFailure(response, nameof(response));

      Event1On = response.Event1On;
    }

    public override object Clone()
    {
      var newItem = new MercuryCortexEvent1SetCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
