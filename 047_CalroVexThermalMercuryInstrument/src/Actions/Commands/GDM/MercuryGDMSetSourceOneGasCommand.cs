/*
 * Sends the source one gas as one unsigned 32-bit value, using MercurySourceTwoGasType just as the
 * source one get response does.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetSourceOneGasCommand : MercuryCommand
   {
      public MercurySourceTwoGasType SourceOneSampleGas { get; set; }


      public MercuryGDMSetSourceOneGasCommand()
         : base(0x01018007, InstrumentCommandType.Set, "MercuryGDMSetSourceOneGasCommand")
      {
      }


      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // The enum becomes a four-byte uint, and nothing else is written.
         writer.Write((uint)SourceOneSampleGas);
      }


      public override string ToString()
      {
         // An unnamed value makes Enum.GetName return null, so only the label is printed.
         return "Source One Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetSourceOneGasCommand ot = o as MercuryGDMSetSourceOneGasCommand;
         CheckParameter.ForAsFailure(ot);

         // Set after the base state is copied and o is checked and cast.
         SourceOneSampleGas = ot.SourceOneSampleGas;
      }
      public override object Clone()
      {
         MercuryGDMSetSourceOneGasCommand clone = new MercuryGDMSetSourceOneGasCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
