/*
 * Pairs a request with no fields of its own for the sample flow rate with a response that reads it
 * back as a 64-bit double. On both types, Clone builds a new instance and copies into it through
 * CopyFrom, so the response's FlowRate comes across with the base state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMGetSampleFlowRateAction : MercuryCommand
   {
      public MercuryGDMGetSampleFlowRateAction()
         : base(0x0100800B, InstrumentCommandType.Get, "MercuryGDMGetSampleFlowRateAction")
      {
      }

      public override string ToString()
      {
         return "MercuryGDMGetSampleFlowRateAction";
      }

      public override object Clone()
      {
         MercuryGDMGetSampleFlowRateAction clone = new MercuryGDMGetSampleFlowRateAction();
         clone.CopyFrom(this);
         return clone;
      }
   }


   public class MercuryGDMGetSampleFlowRateResponse : MercuryResponse
   {
      public double FlowRate { get; set; }

      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // Reads eight bytes, unlike the balance flow rate response, which reads a four-byte
         // float.
         FlowRate = reader.ReadDouble();
      }
      public override string ToString()
      {
         // The double is turned into text with the current culture's format.
         return "Sample Response FlowRate = " + FlowRate;
      }
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMGetSampleFlowRateResponse ot = o as MercuryGDMGetSampleFlowRateResponse;
         CheckParameter.ForAsFailure(ot);

         FlowRate = ot.FlowRate;
      }

      public override object Clone()
      {
         MercuryGDMGetSampleFlowRateResponse clone = new MercuryGDMGetSampleFlowRateResponse();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
