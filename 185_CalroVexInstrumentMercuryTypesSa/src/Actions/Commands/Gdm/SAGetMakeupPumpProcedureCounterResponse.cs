using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Answer to SAGetMakeupPumpProcedureCounterCommand.
    /// </summary>
    public class SAGetMakeupPumpProcedureCounterResponse : MercuryResponse
    {
        public SAGetMakeupPumpProcedureCounterResponse()
        {
            // parameterless constructor required by the command factory
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"SAGetMakeupPumpProcedureCounterResponse: ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as SAGetMakeupPumpProcedureCounterResponse;
            CheckParameter.ForAsFailure(castedO);
        }

        public override object Clone()
        {
            var copy = new SAGetMakeupPumpProcedureCounterResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
