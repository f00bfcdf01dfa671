/*
 * Parses a reply whose payload after the base part is a single-precision float, kept as
 * StandbyHumidity. CopyFrom and Clone copy that one value, and ToString prints it on a line that
 * ends with a newline.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetStandbyHumidityResponse : MercuryResponse
    {
        #region Properties --------------------------------------------------------

        public float StandbyHumidity { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Consumes exactly four bytes after the base part; ReadSingle throws
            // EndOfStreamException if fewer remain.
            StandbyHumidity = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Formats with the current culture, so 40.5 may print as 40.5 or 40,5.
            msg.AppendFormat("Get Standby Humidity: {0}", StandbyHumidity);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHAGetStandbyHumidityResponse that = o as TmaHAGetStandbyHumidityResponse;
            CheckParameter.ForAsFailure(that);

            // This single value is the class's whole state.
            StandbyHumidity = that.StandbyHumidity;
        }

        public override object Clone()
        {
            TmaHAGetStandbyHumidityResponse that = new TmaHAGetStandbyHumidityResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaHAGetStandbyHumidityResponse()
        {
        }
        #endregion
        #endregion
    }
}
