/*
 * Parses a reply whose payload after the base part is one single-precision float, kept as
 * TempSetPoint. CopyFrom and Clone copy it, and ToString prints it on a line ending in a newline.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetTemperatureSetPointResponse : MercuryResponse
    {
        #region Properties --------------------------------------------------------

        public float TempSetPoint { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Takes exactly four bytes after the base part; ReadSingle throws EndOfStreamException
            // if the stream ends sooner.
            TempSetPoint = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Formats with the current culture, so 120.5 may print as 120.5 or 120,5.
            msg.AppendFormat("Get TempSetPoint: {0}", TempSetPoint);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHAGetTemperatureSetPointResponse that = o as TmaHAGetTemperatureSetPointResponse;
            CheckParameter.ForAsFailure(that);

            // This one value is the whole state of the response.
            TempSetPoint = that.TempSetPoint;
        }

        public override object Clone()
        {
            TmaHAGetTemperatureSetPointResponse that = new TmaHAGetTemperatureSetPointResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaHAGetTemperatureSetPointResponse()
        {
        }
        #endregion
        #endregion
    }
}
