/*
 * Action command with code 0x1018008 whose written payload is exactly one 4-byte float flow rate.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMSetBalanceFlowRateCommand : MercuryCommand
    {
        public float FlowRate { get; set; }

        public TGAGDMSetBalanceFlowRateCommand()
            : base(0x1018008, InstrumentCommandType.Action, "TGAGDMSetBalanceFlowRateCommand")
        { }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Written as a 4-byte little-endian float, the same size
            // TGAGDMGetBalanceFlowRateResponse reads.
            writer.Write(FlowRate);
        }

        public override string ToString()
        {
            return "Balance Flow Rate = " + FlowRate;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TGAGDMSetBalanceFlowRateCommand;
            CheckParameter.ForAsFailure(source);
            // Copying FlowRate here is what lets Clone keep the rate.
            FlowRate = source.FlowRate;
        }

        public override object Clone()
        {
            var cloneCommand = new TGAGDMSetBalanceFlowRateCommand();
            cloneCommand.CopyFrom(this);
            return cloneCommand;
        }

    }
}
