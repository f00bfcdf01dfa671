/*
 * Acknowledges the set-standby-temperature command. ReadFromBinary consumes only the base response
 * part, so there is no payload to decode or copy.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response to the command that sets the standby temperature.
    /// </summary>
    public class TmaCmdSetTempResponse : MercuryResponse
    {
        public TmaCmdSetTempResponse()
        {
            // dummy parameterless constructor required by command factory
        }

      

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // No further bytes are read; anything after the base part stays in the reader.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"{typeof(TmaCmdSetTempResponse).Name} ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The cast is only checked, since there are no fields of this class to copy after the
            // base state.
            CheckParameter.ForAsFailure(o as TmaCmdSetTempResponse);
        }

        public override object Clone()
        {
            var copy = new TmaCmdSetTempResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
