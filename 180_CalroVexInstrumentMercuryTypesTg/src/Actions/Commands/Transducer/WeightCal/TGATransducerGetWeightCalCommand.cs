/*
 * Defines the parameterless GetProperty command that requests the stored weight calibration; it
 * has no payload of its own, and Clone creates a new instance, checks it against this one's type
 * and copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
    public class TGATransducerGetWeightCalCommand : MercuryCommand
    {
        public TGATransducerGetWeightCalCommand() : 
                    base(50335748u, 
                         InstrumentCommandType.GetProperty, 
                         "TGATransducerGetWeightCalCommand")
        {
        }

        public override string ToString()
        {
            return "TGATransducerGetWeightCalCommand";
        }
        public override object Clone()
        {
            TGATransducerGetWeightCalCommand cmd = new TGATransducerGetWeightCalCommand();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }

    }


}
