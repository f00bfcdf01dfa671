/*
 * Pairs a request with no fields of its own for the balance flow rate with the response that reads
 * it back. The response takes a single 32-bit float from the reader. Both types clone by creating
 * a fresh instance and calling CopyFrom on it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMGetBalanceFlowRateCommand : MercuryCommand
   {
      public MercuryGDMGetBalanceFlowRateCommand()
         : base(0x0100800C, InstrumentCommandType.Get, "MercuryGDMGetBalanceFlowRateCommand")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetBalanceFlowRateCommand";
      }

      public override object Clone()
      {
         MercuryGDMGetBalanceFlowRateCommand clone = new MercuryGDMGetBalanceFlowRateCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }


   public class MercuryGDMGetBalanceFlowRateResponse : MercuryResponse
   {
      public float FlowRate { get; set; }

      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // Reads exactly four bytes as a float. The sample flow rate response reads a double
         // instead, so the two are not interchangeable.
         FlowRate = reader.ReadSingle();
      }
      public override string ToString()
      {
         return "Balance Response FlowRate = " + FlowRate;
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetBalanceFlowRateResponse ot = o as MercuryGDMGetBalanceFlowRateResponse;
         CheckParameter.ForAsFailure(ot);

         FlowRate = ot.FlowRate;
      }

      public override object Clone()
      {
         MercuryGDMGetBalanceFlowRateResponse clone = new MercuryGDMGetBalanceFlowRateResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
