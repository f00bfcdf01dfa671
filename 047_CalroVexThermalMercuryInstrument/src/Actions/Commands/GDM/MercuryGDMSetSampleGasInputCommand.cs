/*
 * Sends the chosen sample gas input to the instrument as one unsigned 32-bit value. The get
 * response reads the same enum back from a signed 32-bit value of the same width.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetSampleGasInputCommand : MercuryCommand
   {
      public MercurySampleGasInputState SampleGasInput { get; set; }

      public MercuryGDMSetSampleGasInputCommand()
         : base(0x01018002, InstrumentCommandType.Set, "MercuryGDMSetSampleGasInputCommand")
      {
      }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Cast to uint, so exactly four bytes are written.
         writer.Write((uint)SampleGasInput);
      }
      public override string ToString()
      {
         // Enum.GetName returns null for a number with no named member, so only the label shows.
         return "Sample Gas Source = " + Enum.GetName(typeof(MercurySampleGasInputState), SampleGasInput);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetSampleGasInputCommand ot = o as MercuryGDMSetSampleGasInputCommand;
         CheckParameter.ForAsFailure(ot);

         SampleGasInput = ot.SampleGasInput;
      }
      public override object Clone()
      {
         MercuryGDMSetSampleGasInputCommand clone = new MercuryGDMSetSampleGasInputCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
