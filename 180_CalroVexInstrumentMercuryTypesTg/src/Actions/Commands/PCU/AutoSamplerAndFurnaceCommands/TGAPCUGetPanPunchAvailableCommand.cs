/*
 * Requests whether the pan punch is available, as a GetProperty command with no payload fields of
 * its own. The constructor supplies the fixed code, type and name, and Clone runs the new instance
 * and this through CheckParameter.ForMismatchedType before CopyFrom copies base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetPanPunchAvailableCommand : MercuryCommand
    {

        #region Constructors and Destructors

        public TGAPCUGetPanPunchAvailableCommand()
            : base(
                0x03003010u,
                InstrumentCommandType.GetProperty,
                "TGAPCUGetPanPunchAvailableCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUGetPanPunchAvailableCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUGetPanPunchAvailableCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
