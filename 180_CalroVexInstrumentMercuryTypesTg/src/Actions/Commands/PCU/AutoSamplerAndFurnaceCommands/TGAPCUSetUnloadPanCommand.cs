/*
 * Sends the unload-pan Action command, which has no payload fields. The constructor supplies the
 * fixed code, type and name, and ToString returns that name. Clone copies base state into a fresh
 * instance without a ForMismatchedType call.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetUnloadPanCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUSetUnloadPanCommand()
         : base(0x03013013u, InstrumentCommandType.Action, "TGAPCUSetUnloadPanCommand")
        {
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return "TGAPCUSetUnloadPanCommand";
        }
        public override object Clone()
        {
            var clone = new TGAPCUSetUnloadPanCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
