/*
 * Defines the parameterless GetProperty command that asks for the magnet calibration, with the
 * identifier passed as a literal; it adds no payload, and Clone creates a new instance,
 * type-checks it against this one and copies base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetMagnetCalCommand : MercuryCommand
    {
        public TGATransducerGetMagnetCalCommand() : 
                base(50335756u,
                     InstrumentCommandType.GetProperty, 
                     "TGATransducerGetMagnetCalCommand")
        {
        }

        public override string ToString()
        {
            return "TGATransducerGetMagnetCalCommand";
        }
        public override object Clone()
        {
            TGATransducerGetMagnetCalCommand cmd = new TGATransducerGetMagnetCalCommand();
            CheckParameter.ForMismatchedType(cmd, this);
            cmd.CopyFrom(this);
            return cmd;
        }

    }


}
