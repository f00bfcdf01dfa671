/*
 * Pairs a request with no fields of its own for the source one gas with the response that decodes
 * it. The response reads one signed 32-bit value into MercurySourceTwoGasType, the same enum used
 * for source two and gas 4, and ToString names it.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMGetSourceOneGasCommand : MercuryCommand
   {
      public MercuryGDMGetSourceOneGasCommand()
         : base(0x0100800A, InstrumentCommandType.Get, "MercuryGDMGetSourceOneGasCommand")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetSourceOneGasCommand";
      }

      public override object Clone()
      {
         MercuryGDMGetSourceOneGasCommand clone = new MercuryGDMGetSourceOneGasCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }

   public class MercuryGDMGetSourceOneGasResponse : MercuryResponse
   {
      public MercurySourceTwoGasType SourceOneSampleGas { get; set; }


      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // Cast without a range check, so unknown numbers are kept unchanged.
         SourceOneSampleGas = (MercurySourceTwoGasType)reader.ReadInt32();
      }
      public override string ToString()
      {
         // An unnamed value makes Enum.GetName return null, leaving only the label text.
         return "Source One Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetSourceOneGasResponse ot = o as MercuryGDMGetSourceOneGasResponse;
         CheckParameter.ForAsFailure(ot);

         // Copied after the base state, and after o has been checked and cast to this type.
         SourceOneSampleGas = ot.SourceOneSampleGas;
      }

      public override object Clone()
      {
         MercuryGDMGetSourceOneGasResponse clone = new MercuryGDMGetSourceOneGasResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
