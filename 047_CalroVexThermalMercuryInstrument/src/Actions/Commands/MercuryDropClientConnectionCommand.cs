/*
 * Set command whose payload is a single 32-bit handle value. CopyFrom and Clone carry that handle
 * into copies.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
  public class MercuryDropClientConnectionCommand : MercuryCommand
  {
    public UInt32 Handle { get; set; }

    public MercuryDropClientConnectionCommand() : base(0x0001_000C, InstrumentCommandType.Set, "MercuryDropClientConnectionCommand")
    {
    }

    public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
    {
      // Only the handle is written, as four little-endian bytes. base.WriteToBinary is not called
      // here, so nothing from the base precedes it.
      writer.Write(Handle);
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      CheckParameter.ForNull(o, nameof(o));

      MercuryDropClientConnectionCommand response = o as MercuryDropClientConnectionCommand;

      CheckParameter.ForAsFailure(response, nameof(response));

      Handle = response.Handle;
    }

    public override object Clone()
    {
      var newItem = new MercuryDropClientConnectionCommand();
      newItem.CopyFrom(this);
      return newItem;
    }
  }
}
