/*
 * Sends an air cool solenoid state to the instrument as one unsigned 32-bit value. ToString names
 * the state, and Clone copies it through CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
   public class MercuryGDMSetAirCoolAction : MercuryCommand
   {
      public MercurySolenoidState Solenoid { get; set; }

      public MercuryGDMSetAirCoolAction()
         : base(0x01018000, InstrumentCommandType.Set, "MercuryGDMSetAirCoolAction")
      {
      }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Cast to uint, so the payload is four bytes holding the enum's number.
         writer.Write((uint)Solenoid);
      }

      public override string ToString()
      {
         // Enum.GetName yields null for an unnamed value, which leaves only the label.
         return "Air Cool Set To " + Enum.GetName(typeof(MercurySolenoidState), Solenoid);
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryGDMSetAirCoolAction ot = o as MercuryGDMSetAirCoolAction;
         CheckParameter.ForAsFailure(ot);

         Solenoid = ot.Solenoid;
      }

      public override object Clone()
      {
         MercuryGDMSetAirCoolAction clone = new MercuryGDMSetAirCoolAction();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
