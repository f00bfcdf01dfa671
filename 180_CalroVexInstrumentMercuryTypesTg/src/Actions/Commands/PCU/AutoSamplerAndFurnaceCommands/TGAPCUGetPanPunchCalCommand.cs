/*
 * Requests the pan punch calibration values as a GetProperty command that has no payload fields.
 * Its constructor supplies the fixed code, type and name, and ToString returns that name. Clone
 * passes the new instance through CheckParameter.ForMismatchedType before CopyFrom copies base
 * state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetPanPunchCalCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUGetPanPunchCalCommand()
            : base(
                0x03003016u,
                InstrumentCommandType.GetProperty,
                "TGAPCUGetPanPunchCalCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUGetPanPunchCalCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUGetPanPunchCalCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
