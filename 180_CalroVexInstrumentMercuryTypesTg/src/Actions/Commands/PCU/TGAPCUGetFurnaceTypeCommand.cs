/*
 * Requests the furnace type as a GetProperty command with no payload fields. The constructor
 * supplies the fixed code, type and name, and ToString returns that name. Clone passes the new
 * instance through CheckParameter.ForMismatchedType before CopyFrom copies base state.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUGetFurnaceTypeCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUGetFurnaceTypeCommand()
            : base(0x03003012u, InstrumentCommandType.GetProperty, "TGAPCUGetFurnaceTypeCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUGetFurnaceTypeCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUGetFurnaceTypeCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
