/*
 * Parameterless set command with no payload of its own. Clone makes a fresh instance and lets
 * CopyFrom bring over whatever the base command holds.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryInstrumentRestartAction : MercuryCommand
  {
    public MercuryInstrumentRestartAction() : base(0x1001C, InstrumentCommandType.Set, "MercuryInstrumentRestartAction")
    {
    }

    public override object Clone()
    {
      var newItem = new MercuryInstrumentRestartAction();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
