/*
 * Sends a standby temperature as one float, the only payload this command writes. CopyFrom and
 * Clone carry the temperature along with the base command members.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands
{
    public class DSCCmdStandbyAction : MercuryCommand
    {
        public float StandbyTemperature { get; set; }

        public DSCCmdStandbyAction() : base(0x0, InstrumentCommandType.Action, "DSCStandbyAction") { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(StandbyTemperature);
        }

        public override string ToString()
        {
            // Returns just the number, formatted by the current culture, with no label.
            return StandbyTemperature.ToString();
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DSCCmdStandbyAction cmd = o as DSCCmdStandbyAction;
            CheckParameter.ForAsFailure(cmd, null);

            StandbyTemperature = cmd.StandbyTemperature;
        }

        public override Object Clone()
        {
            // The clone is filled through CopyFrom, so later changes to the source's temperature
            // do not reach it.
            DSCCmdStandbyAction newCmd = new DSCCmdStandbyAction();
            newCmd.CopyFrom(this);
            return (Object)newCmd;
        }
    }
}
