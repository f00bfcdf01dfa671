/*
 * Builds a GetProperty request for the initial sample length that carries no payload of its own
 * and is tagged with its TMA sub-command id and name; TMACmdGetInitialLengthResponse decodes the
 * reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the initial sample length; answered by TMACmdGetInitialLengthResponse.
    /// </summary>
    public class TMACmdGetInitialLengthCommand : MercuryCommand
    {
        public TMACmdGetInitialLengthCommand()
            : base(TMACommsSubCommandId.TMACmdGetInitialLengthCommand, InstrumentCommandType.GetProperty, "TMACmdGetInitialLengthCommand")
        {
        }

        public override string ToString()
        {
            return "TMACmdGetInitialLengthCommand";
        }

        public override object Clone()
        {
            // The type check runs before CopyFrom, and because the class has no CopyFrom override,
            // only base-class state is copied.
            var copy = new TMACmdGetInitialLengthCommand();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
