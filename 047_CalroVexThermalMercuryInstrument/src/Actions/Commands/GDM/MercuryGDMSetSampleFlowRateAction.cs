/*
 * Sends a new sample flow rate as one 32-bit float, while the sample flow rate response reads the
 * value back as an eight-byte double.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetSampleFlowRateAction : MercuryCommand
   {

      public MercuryGDMSetSampleFlowRateAction()
         : base(0x01018001, InstrumentCommandType.Set, "MercuryGDMSetSampleFlowRateAction")
      {
      }


      public float FlowRate { get; set; }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Four bytes: FlowRate is a float, so BinaryWriter.Write picks its float overload.
         writer.Write(FlowRate);
      }

      public override string ToString()
      {
         // Formatted with the current culture when joined to the label.
         return "Sample Flow Rate = " + FlowRate;
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetSampleFlowRateAction ot = o as MercuryGDMSetSampleFlowRateAction;
         CheckParameter.ForAsFailure(ot);

         // Copied after the base state and the type check.
         FlowRate = ot.FlowRate;
      }
      public override object Clone()
      {
         MercuryGDMSetSampleFlowRateAction clone = new MercuryGDMSetSampleFlowRateAction();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
