/*
 * Builds a GetProperty request for the cooler type that carries no payload of its own and is
 * tagged with its TMA sub-command id and name; TMACmdGetCoolerTypeResponse decodes the reply.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Requests the cooler type; answered by TMACmdGetCoolerTypeResponse.
    /// </summary>
    public class TMACmdGetCoolerType : MercuryCommand
    {
        public TMACmdGetCoolerType()
            : base(TMACommsSubCommandId.TMACmdGetCoolerType, InstrumentCommandType.GetProperty, "TMACmdGetCoolerType")
        {
        }

        public override string ToString()
        {
            return "TMACmdGetCoolerType";
        }

        public override object Clone()
        {
            // The class has no CopyFrom override, so the copy gets only the state the base class
            // copies, and the type check runs before that.
            var copy = new TMACmdGetCoolerType();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
