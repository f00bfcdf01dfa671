/*
 * Requests the stop-on-aux-gas-concentration setting as a get-property command with no payload.
 * Clone builds a new instance through the constructor and lets CopyFrom bring over the base state.
 */
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetStopOnAuxGasConcCommand : MercuryCommand
    {
        public SAGetStopOnAuxGasConcCommand()
            : base(
                67108870u,
                InstrumentCommandType.GetProperty,
                "SAGetStopOnAuxGasConcCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetStopOnAuxGasConcCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetStopOnAuxGasConcCommand();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
