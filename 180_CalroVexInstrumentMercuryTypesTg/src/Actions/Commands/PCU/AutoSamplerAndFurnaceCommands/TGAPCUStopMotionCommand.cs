/*
 * Sends the stop-motion Action command, which has no payload fields. It passes null as its name
 * and does not override ToString, and Clone copies base state into a new instance.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUStopMotionCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUStopMotionCommand()
         : base(0x03013002u, InstrumentCommandType.Action, null)
        {
        }

        #endregion
        public override object Clone()
        {
            var clone = new TGAPCUStopMotionCommand();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
