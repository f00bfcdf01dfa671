/*
 * Sends the source two gas type as one unsigned 32-bit value. The source two get response reads it
 * back as a signed 32-bit value into the same enum.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetSourceTwoGasTypeCommand : MercuryCommand
   {
      public MercurySourceTwoGasType SourceTwoSampleGas { get; set; }


      public MercuryGDMSetSourceTwoGasTypeCommand()
         : base(0x01018003, InstrumentCommandType.Set, "MercuryGDMSetSourceTwoGasTypeCommand")
      {
      }


      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Four bytes: the enum's number cast to uint.
         writer.Write((uint)SourceTwoSampleGas);
      }


      public override string ToString()
      {
         // Enum.GetName gives null for an unnamed number, leaving only the label text.
         return "Source Two Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), SourceTwoSampleGas);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetSourceTwoGasTypeCommand ot = o as MercuryGDMSetSourceTwoGasTypeCommand;
         CheckParameter.ForAsFailure(ot);

         SourceTwoSampleGas = ot.SourceTwoSampleGas;
      }
      public override object Clone()
      {
         MercuryGDMSetSourceTwoGasTypeCommand clone = new MercuryGDMSetSourceTwoGasTypeCommand();
         // CopyFrom fills the new instance with the base state and SourceTwoSampleGas.
         clone.CopyFrom(this);
         return clone;
      }
   }
}
