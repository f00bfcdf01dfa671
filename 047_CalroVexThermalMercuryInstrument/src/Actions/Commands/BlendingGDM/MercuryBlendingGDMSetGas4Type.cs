/*
 * Holds the set and get commands for the gas 4 gas type and the response that carries it back. The
 * set override writes only the enum, as one unsigned 32-bit value. The get command has no fields
 * of its own. The response reads one signed 32-bit value back into the same enum type.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
   public class MercuryBlendingGDMSetGas4Type : MercuryCommand
   {
      public MercurySourceTwoGasType GasType { get; set; }

      public MercuryBlendingGDMSetGas4Type()
       : base(0x03017004, InstrumentCommandType.Set, "MercuryBlendingGDMSetGas4Type")
      {
      }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // The enum is cast to uint, so exactly four bytes are written.
         writer.Write((uint)GasType);
      }

      public override string ToString()
      {
         // Enum.GetName returns null for a value with no named member, so such a value prints only
         // the label text.
         return "Gas 4 Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), GasType);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryBlendingGDMSetGas4Type ot = o as MercuryBlendingGDMSetGas4Type;
         CheckParameter.ForAsFailure(ot);

         GasType = ot.GasType;
      }

      public override object Clone()
      {
         MercuryBlendingGDMSetGas4Type clone = new MercuryBlendingGDMSetGas4Type();
         clone.CopyFrom(this);
         return clone;
      }
   }

   /// <summary>
   /// Carries no fields of its own, so Clone relies on the base CopyFrom alone.
   /// </summary>
   public class MercuryBlendingGDMGetGas4Type : MercuryCommand
   {
      public MercuryBlendingGDMGetGas4Type()
       : base(0x03007004, InstrumentCommandType.Get, "MercuryBlendingGDMGetGas4Type")
      {
      }

      public override string ToString()
      {
         return "MercuryBlendingGDMGetGas4Type";
      }

      public override object Clone()
      {
         MercuryBlendingGDMGetGas4Type clone = new MercuryBlendingGDMGetGas4Type();
         clone.CopyFrom(this);
         return clone;
      }
   }


   public class MercuryBlendingGDMGetGas4TypeResponse : MercuryResponse
   {
      public MercurySourceTwoGasType GasType { get; set; }


      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // The int is cast without a range check. An unknown number is kept as is, and ToString
         // then prints just the label.
         GasType = (MercurySourceTwoGasType)reader.ReadInt32();
      }

      public override string ToString()
      {
         return "Gas 4 Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), GasType);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryBlendingGDMGetGas4TypeResponse ot = o as MercuryBlendingGDMGetGas4TypeResponse;
         CheckParameter.ForAsFailure(ot);

         GasType = ot.GasType;
      }

      public override object Clone()
      {
         MercuryBlendingGDMGetGas4TypeResponse clone = new MercuryBlendingGDMGetGas4TypeResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
