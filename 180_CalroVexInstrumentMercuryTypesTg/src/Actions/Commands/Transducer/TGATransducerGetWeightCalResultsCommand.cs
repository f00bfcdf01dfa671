/*
 * Defines the parameterless GetProperty command that asks for the weight calibration results; it
 * has no payload beyond the base command, and Clone builds a new instance, checks its type against
 * this one and copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetWeightCalResultsCommand : MercuryCommand
    {
        public TGATransducerGetWeightCalResultsCommand()
            : base(50335757u, 
                   InstrumentCommandType.GetProperty, 
                   "TGATransducerGetWeightCalResultsCommand")
        {
        }

        public override string ToString()
        {
            return "TGATransducerGetWeightCalResultsCommand";
        }

        public override object Clone()
        {
            TGATransducerGetWeightCalResultsCommand cmd = new TGATransducerGetWeightCalResultsCommand();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }

    }


}
