/*
 * Requests the autosampler option setting as a GetProperty command with no payload fields. The
 * constructor supplies the fixed code, type and name, and ToString returns that same name. Clone
 * passes the new instance through CheckParameter.ForMismatchedType before CopyFrom copies base
 * state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetAutoSamplerOption : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUGetAutoSamplerOption()
            : base(0x0300300Fu, InstrumentCommandType.GetProperty, "TGAPCUGetAutoSamplerOption")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUGetAutoSamplerOption";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUGetAutoSamplerOption();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
