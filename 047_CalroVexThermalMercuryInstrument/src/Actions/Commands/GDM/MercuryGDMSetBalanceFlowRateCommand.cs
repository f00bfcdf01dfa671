/*
 * Sends a new balance flow rate to the instrument as one 32-bit float, the same width the balance
 * flow rate response reads back.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetBalanceFlowRateCommand : MercuryCommand
   {

      public MercuryGDMSetBalanceFlowRateCommand()
         : base(0x01018008, InstrumentCommandType.Set, "MercuryGDMSetBalanceFlowRateCommand")
      {
      }


      public float FlowRate { get; set; }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // The override writes only these four bytes.
         writer.Write(FlowRate);
      }

      public override string ToString()
      {
         // The float is turned into text with the current culture's format.
         return "Balance Flow Rate = " + FlowRate;
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetBalanceFlowRateCommand ot = o as MercuryGDMSetBalanceFlowRateCommand;
         CheckParameter.ForAsFailure(ot);

         FlowRate = ot.FlowRate;
      }
      public override object Clone()
      {
         MercuryGDMSetBalanceFlowRateCommand clone = new MercuryGDMSetBalanceFlowRateCommand();
         // CopyFrom copies the base state and FlowRate into the new instance.
         clone.CopyFrom(this);
         return clone;
      }
   }

}
