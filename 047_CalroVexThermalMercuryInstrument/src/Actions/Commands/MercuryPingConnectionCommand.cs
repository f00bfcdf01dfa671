/*
 * Parameterless get command with no payload. Its ToString returns the class name, and Clone builds
 * a fresh instance and copies base state into it.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryPingConnectionCommand : MercuryCommand
  {
    public MercuryPingConnectionCommand() : base(0x0F, InstrumentCommandType.Get, "MercuryPingConnectionCommand")
    {
    }

    public override string ToString()
    {
      return "MercuryPingConnectionCommand";
    }

    public override object Clone()
    {
      var newItem = new MercuryPingConnectionCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
