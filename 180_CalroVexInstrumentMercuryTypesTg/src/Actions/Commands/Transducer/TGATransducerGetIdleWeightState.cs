/*
 * Defines a parameterless GetProperty command that carries only its fixed identifier and display
 * name, with no payload of its own; Clone makes a new instance, runs a type check against this
 * one, then copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetIdleWeightState : MercuryCommand
    {
        const uint TransducerGetIdleWeightStateCommand = 50335755;
        public TGATransducerGetIdleWeightState() 
           : base(TransducerGetIdleWeightStateCommand,
                  InstrumentCommandType.GetProperty, 
                   "TGATransducerGetIdleWeightState")
        {
        }

        public override string ToString()
        {
            return "TGATransducerGetIdleWeightState";
        }
        public override object Clone()
        {
            TGATransducerGetIdleWeightState cmd = new TGATransducerGetIdleWeightState();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }

    }

}
