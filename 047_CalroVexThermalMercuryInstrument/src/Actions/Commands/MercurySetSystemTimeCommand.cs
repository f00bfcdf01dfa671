/*
 * Set command that sends the host's local clock as eight 16-bit fields. The fields go in the same
 * order the system time response reads them.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercurySetSystemTimeCommand : MercuryCommand
  {
    public MercurySetSystemTimeCommand() : base(0x0001_0001, InstrumentCommandType.Set, "MercurySetSystemTimeCommand")
    {
    }

    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
      // The time is taken when the command is serialized, not when it is built or cloned, so a
      // command written later sends a later time.
      DateTime dateTime = DateTime.Now;

      writer.Write((UInt16)dateTime.Year);
      writer.Write((UInt16)dateTime.Month);
      // DayOfWeek converts to 0 for Sunday through 6 for Saturday before the cast.
      writer.Write((UInt16)(int)dateTime.DayOfWeek);//dayofweek
      writer.Write((UInt16)dateTime.Day);
      writer.Write((UInt16)dateTime.Hour);
      writer.Write((UInt16)dateTime.Minute);
      writer.Write((UInt16)dateTime.Second);//second
      writer.Write((UInt16)dateTime.Millisecond);//milli-second
    }

    public override object Clone()
    {
      var newItem = new MercurySetSystemTimeCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
