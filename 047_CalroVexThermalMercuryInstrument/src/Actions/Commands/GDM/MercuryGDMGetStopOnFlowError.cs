/*
 * Pairs a request with no fields of its own for the stop-on-flow-error setting with the response
 * that reads it. The response turns one signed 32-bit value into a bool. The matching set command
 * writes 1 or 0 for the same setting.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMGetStopOnFlowErrorCommand : MercuryCommand
   {
      public MercuryGDMGetStopOnFlowErrorCommand()
         : base(0x01008004, InstrumentCommandType.Get, "MercuryGDMGetStopOnFlowErrorCommand")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetStopOnFlowErrorCommand";
      }

      public override object Clone()
      {
         MercuryGDMGetStopOnFlowErrorCommand clone = new MercuryGDMGetStopOnFlowErrorCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }


   public class MercuryGDMGetStopOnFlowErrorResponse : MercuryResponse
   {
      public bool StopOnFlowError { get; set; }

      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // Only 1 maps to true; 0, 2 or -1 all give false.
         StopOnFlowError = (1 == reader.ReadInt32());
      }
      public override string ToString()
      {
         // Prints only the type name, not the flag.
         return "MercuryGDMGetStopOnFlowErrorResponse";
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetStopOnFlowErrorResponse ot = o as MercuryGDMGetStopOnFlowErrorResponse;
         CheckParameter.ForAsFailure(ot);

         // Copied after o is null-checked and cast; a failed cast leaves ot null when it is passed
         // to ForAsFailure.
         StopOnFlowError = ot.StopOnFlowError;
      }

      public override object Clone()
      {
         MercuryGDMGetStopOnFlowErrorResponse clone = new MercuryGDMGetStopOnFlowErrorResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
