/*
 * Pairs a request with no fields of its own for the sample gas input state with the response that
 * decodes it. The response reads one signed 32-bit value and casts it to
 * MercurySampleGasInputState. ToString prints the enum member name, and both types clone through
 * CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   /// <summary>
   /// Has no fields of its own, so cloning copies only the base state.
   /// </summary>
   public class MercuryGDMGetSampleGasInputCommand : MercuryCommand
   {
      public MercuryGDMGetSampleGasInputCommand()
         : base(0x01008007, InstrumentCommandType.Get, "MercuryGDMGetSampleGasInputCommand")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetSampleGasInputCommand";
      }

      public override object Clone()
      {
         MercuryGDMGetSampleGasInputCommand clone = new MercuryGDMGetSampleGasInputCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }

   public class MercuryGDMGetSampleGasInputResponse : MercuryResponse
   {
      public MercurySampleGasInputState SampleGasInput { get; set; }


      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // No range check: a number with no enum member is kept as is.
         SampleGasInput = (MercurySampleGasInputState)reader.ReadInt32();
      }
      public override string ToString()
      {
         // Enum.GetName gives null for such a number, so only the label is printed.
         return "Sample Gas Source = " + Enum.GetName(typeof(MercurySampleGasInputState), SampleGasInput);
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetSampleGasInputResponse ot = o as MercuryGDMGetSampleGasInputResponse;
         CheckParameter.ForAsFailure(ot);

         SampleGasInput = ot.SampleGasInput;
      }

      public override object Clone()
      {
         MercuryGDMGetSampleGasInputResponse clone = new MercuryGDMGetSampleGasInputResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
