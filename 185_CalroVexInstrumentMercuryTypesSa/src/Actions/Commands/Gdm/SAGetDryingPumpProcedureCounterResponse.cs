using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Answer to SAGetDryingPumpProcedureCounterCommand.
    /// </summary>
    public class SAGetDryingPumpProcedureCounterResponse : MercuryResponse
    {
        public SAGetDryingPumpProcedureCounterResponse()
        {
            // parameterless constructor required by the command factory
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"SAGetDryingPumpProcedureCounterResponse: ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as SAGetDryingPumpProcedureCounterResponse;
            CheckParameter.ForAsFailure(castedO);
        }

        public override object Clone()
        {
            var copy = new SAGetDryingPumpProcedureCounterResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
