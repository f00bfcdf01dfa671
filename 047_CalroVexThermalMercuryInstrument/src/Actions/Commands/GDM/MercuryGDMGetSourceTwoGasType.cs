/*
 * Pairs a request with no fields of its own for the source two gas type with the response that
 * decodes it. The response reads one signed 32-bit value as MercurySourceTwoGasType. The matching
 * set command writes the same enum as an unsigned 32-bit value, so both sides use four bytes.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMGetSourceTwoGasTypeCommand : MercuryCommand
   {
      public MercuryGDMGetSourceTwoGasTypeCommand()
         : base(0x01008008, InstrumentCommandType.Get, "MercuryGDMGetSourceTwoGasTypeCommand")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetSourceTwoGasTypeCommand";
      }

      public override object Clone()
      {
         MercuryGDMGetSourceTwoGasTypeCommand clone = new MercuryGDMGetSourceTwoGasTypeCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }

   public class MercuryGDMGetSourceTwoGasTypeResponse : MercuryResponse
   {
      public MercurySourceTwoGasType SourceTwoSampleGas { get; set; }


      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // No range check: a number without an enum member is stored unchanged.
         SourceTwoSampleGas = (MercurySourceTwoGasType)reader.ReadInt32();
      }
      public override string ToString()
      {
         // For such a number Enum.GetName returns null, and only the label is printed.
         return "Source Two Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), SourceTwoSampleGas);
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetSourceTwoGasTypeResponse ot = o as MercuryGDMGetSourceTwoGasTypeResponse;
         CheckParameter.ForAsFailure(ot);

         SourceTwoSampleGas = ot.SourceTwoSampleGas;
      }

      public override object Clone()
      {
         // Fills the new instance through CopyFrom, so both the base state and SourceTwoSampleGas
         // are carried over.
         MercuryGDMGetSourceTwoGasTypeResponse clone = new MercuryGDMGetSourceTwoGasTypeResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
