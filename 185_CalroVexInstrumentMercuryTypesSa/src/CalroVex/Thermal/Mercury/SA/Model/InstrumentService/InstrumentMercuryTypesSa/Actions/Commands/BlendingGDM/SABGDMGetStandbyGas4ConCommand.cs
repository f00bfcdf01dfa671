/*
 * Builds a get-property request for the standby gas 4 concentration that carries no fields of its
 * own, only the fixed command id, command type and name handed to the base constructor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.BlendingGDM
{
    public class SABGDMGetStandbyGas4ConCommand : MercuryCommand
    {
        // ------------------------------------------------------------
        public SABGDMGetStandbyGas4ConCommand()
            : base(
                  50360330u,
                InstrumentCommandType.GetProperty,
                "SABGDMGetStandbyGas4ConCommand")
        {
        }

        public override string ToString()
        {
            return "SABGDMGetStandbyGas4ConCommand";
        }

        public override object Clone()
        {
            var copy = new SABGDMGetStandbyGas4ConCommand();
            // Checks the fresh copy against this instance's type before the base CopyFrom fills it
            // in.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
