/*
 * Sets the prevent-run-below flag. WriteToBinary follows the base header with a single Int32, 1
 * for true and 0 for false, and CopyFrom and Clone duplicate the flag.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP
{
    public class DSCCmdLNPSetPreventRunBelowPercentage : MercuryCommand
    {
        public DSCCmdLNPSetPreventRunBelowPercentage() : base(0x0101a00c, InstrumentCommandType.Action, "DSCCmdLNPSetPreventRunBelowPercentage") { }
        public Boolean PreventRunBelow5Percent { get; set; }
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The int literals give a 4-byte field instead of the one byte that Write(bool) would
            // emit. DSCCmdLNPGetPreventRunBelowPercentageResponse reads this field back as an
            // Int32 and treats only 1 as true.
            writer.Write((PreventRunBelow5Percent) ? 1 : 0);
        }
        public override string ToString() => nameof(DSCCmdLNPSetPreventRunBelowPercentage);

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            DSCCmdLNPSetPreventRunBelowPercentage setCommand = o as DSCCmdLNPSetPreventRunBelowPercentage;
            CheckParameter.ForAsFailure(setCommand);
            PreventRunBelow5Percent = setCommand.PreventRunBelow5Percent;
        }
        public override Object Clone()
        {
            DSCCmdLNPSetPreventRunBelowPercentage retVal = new DSCCmdLNPSetPreventRunBelowPercentage();
            retVal.CopyFrom(this);
            return retVal;
        }
    }
}
