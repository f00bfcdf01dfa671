/*
 * Defines the parameterless GetProperty command that queries the tare sequence state; it sends no
 * payload beyond the base command, and Clone creates a new instance, type-checks it against this
 * one, then copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetTareSequenceStateCommand : MercuryCommand
    {
        public TGATransducerGetTareSequenceStateCommand() : 
            base(50335751u, 
                 InstrumentCommandType.GetProperty, 
                 "TGATransducerGetTareSequenceStateCommand")
        {
        }

        public override string ToString()
        {
            return "TGATransducerGetTareSequenceStateCommand";
        }

        public override object Clone()
        {
            TGATransducerGetTareSequenceStateCommand cmd = new TGATransducerGetTareSequenceStateCommand();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }

    }


}
