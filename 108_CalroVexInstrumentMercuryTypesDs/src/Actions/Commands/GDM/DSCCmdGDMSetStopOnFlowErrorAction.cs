/*
 * Turns the flow-error stop on or off. WriteToBinary writes the flag as an Int32, and ToString
 * reports the flag as True or False.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.GDM
{
    public class DSCCmdGDMSetStopOnFlowErrorAction : MercuryCommand
    {
        public DSCCmdGDMSetStopOnFlowErrorAction() : base(0x01018004, InstrumentCommandType.Action, "DSCCmdGDMSetStopOnFlowErrorAction") { }
        public bool StopOnFlowError { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The int literals make this a 4-byte Int32 write instead of the single byte that
            // Write(bool) would produce. True is 01 00 00 00 and false is four zero bytes, and the
            // response side treats only 1 as true.
            writer.Write((StopOnFlowError) ? 1 : 0);
        }

        public override string ToString() => $"Stop On Flow Rate Error = {StopOnFlowError}";

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            DSCCmdGDMSetStopOnFlowErrorAction gdmCommand = o as DSCCmdGDMSetStopOnFlowErrorAction;

            CheckParameter.ForAsFailure(gdmCommand);

            StopOnFlowError = gdmCommand.StopOnFlowError;
        }

        public override object Clone()
        {
            DSCCmdGDMSetStopOnFlowErrorAction retVal = new DSCCmdGDMSetStopOnFlowErrorAction();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
