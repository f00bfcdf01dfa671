/*
 * Requests whether the auxiliary heater is enabled, as a GetProperty command with no payload
 * fields. The constructor fixes the code, type and name string, and ToString returns the same
 * string. Clone passes the new instance and this through CheckParameter.ForMismatchedType before
 * CopyFrom copies base state.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUGetAuxiliaryHeaterEnableCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUGetAuxiliaryHeaterEnableCommand()
            : base(
                0x03003011u,
                InstrumentCommandType.GetProperty,
                "TGAPCUGetAuxilaryHeaterEnableCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUGetAuxilaryHeaterEnableCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUGetAuxiliaryHeaterEnableCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
