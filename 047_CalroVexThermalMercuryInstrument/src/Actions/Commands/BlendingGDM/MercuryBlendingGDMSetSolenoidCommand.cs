/*
 * Sends one solenoid selection to the instrument: WriteToBinary writes the enum as a signed 32-bit
 * integer, and Clone builds a new instance and fills it through CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
   public class MercuryBlendingGDMSetSolenoidCommand : MercuryCommand
   {
      public BlendingSolenoidSelectionEnum ValveSetting { get; set; }

      public MercuryBlendingGDMSetSolenoidCommand()
        : base(0x0301700A, InstrumentCommandType.Set, "MercuryBlendingGDMSetSolenoidCommand")
      {
      }

      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // Written as int, so the payload is four bytes holding the enum's numeric value.
         writer.Write((int)ValveSetting);
      }

      public override string ToString()
      {
         // Enum ToString prints the member name, or the number when the value has no named member.
         return "Valve Setting = " + ValveSetting.ToString();
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);

         CheckParameter.ForNull(o);
         MercuryBlendingGDMSetSolenoidCommand ot = o as MercuryBlendingGDMSetSolenoidCommand;
         CheckParameter.ForAsFailure(ot);

         ValveSetting = ot.ValveSetting;
      }

      public override object Clone()
      {
         MercuryBlendingGDMSetSolenoidCommand clone = new MercuryBlendingGDMSetSolenoidCommand();
         clone.CopyFrom(this);
         return clone;
      }
   }
}
