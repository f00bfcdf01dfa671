/*
 * Acknowledges the command that sets the standby-when-idle behaviour. Only the base response part
 * is read, and this class adds no fields.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response to the command that sets the standby-when-idle behaviour.
    /// </summary>
    public class TmaCmdsetStandByTempResponse : MercuryResponse
    {
        public TmaCmdsetStandByTempResponse()
        {
            // dummy parameterless constructor required by command factory
        }

      

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // No flag is echoed back here; any bytes after the base part stay unread.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"{typeof(TmaCmdsetStandByTempResponse).Name} ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The cast is only checked, since there are no fields of this class to copy after the
            // base state.
            CheckParameter.ForAsFailure(o as TmaCmdsetStandByTempResponse);
        }

        public override object Clone()
        {
            var copy = new TmaCmdsetStandByTempResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
