/*
 * Defines the parameterless GetProperty command that queries weight calibration status; it carries
 * no payload, its ToString returns a shorter text than the name given to the base constructor, and
 * Clone makes a new instance, type-checks it against this one and copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
    public class TGATransducerGetWeightCalStatusCommand : MercuryCommand
    {
        public TGATransducerGetWeightCalStatusCommand() 
            : base(50335749u, 
                  InstrumentCommandType.GetProperty, 
                  "TGATransducerGetWeightCalStatusCommand")
        {
            
        }

        public override string ToString()
        {
            return "TGAGetWeightCalStatusCommand";
        }

        public override object Clone()
        {
            TGATransducerGetWeightCalStatusCommand cmd = new TGATransducerGetWeightCalStatusCommand();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }


    }


}
