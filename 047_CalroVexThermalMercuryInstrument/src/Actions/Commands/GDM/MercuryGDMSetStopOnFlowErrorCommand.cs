/*
 * Sends the stop-on-flow-error setting as one signed 32-bit value and clones through CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetStopOnFlowErrorCommand : MercuryCommand
   {
      public MercuryGDMSetStopOnFlowErrorCommand()
         : base(0x01018004, InstrumentCommandType.Set, "MercuryGDMSetStopOnFlowErrorCommand")
      {
      }


      public bool StopOnFlowError { get; set; }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Writes int 1 or 0, four bytes, rather than BinaryWriter's one-byte bool; the get
         // response treats only 1 as true.
         writer.Write(StopOnFlowError ? 1 : 0);
      }

      public override string ToString()
      {
         // Prints the bool as True or False.
         return "Stop On Flow Rate Error = " + StopOnFlowError;
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetStopOnFlowErrorCommand ot = o as MercuryGDMSetStopOnFlowErrorCommand;
         CheckParameter.ForAsFailure(ot);

         // Copied after the base state, and after o is checked and cast to this type.
         StopOnFlowError = ot.StopOnFlowError;
      }
      public override object Clone()
      {
         MercuryGDMSetStopOnFlowErrorCommand clone = new MercuryGDMSetStopOnFlowErrorCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }

}
