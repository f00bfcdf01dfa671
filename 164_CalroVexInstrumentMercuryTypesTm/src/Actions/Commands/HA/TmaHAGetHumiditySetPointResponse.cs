/*
 * Parses a reply whose payload after the base part is one single-precision float, stored as
 * HumiditySetPoint. CopyFrom and Clone copy that value, and ToString formats it on one line ending
 * in a newline.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetHumiditySetPointResponse : MercuryResponse
    {
        #region Properties --------------------------------------------------------

        public float HumiditySetPoint { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads exactly four bytes after the base part; ReadSingle throws EndOfStreamException
            // if the stream ends sooner.
            HumiditySetPoint = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Formats with the current culture, so 45.5 may appear as 45.5 or 45,5.
            msg.AppendFormat("Get HumiditySetPoint: {0}", HumiditySetPoint);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHAGetHumiditySetPointResponse that = o as TmaHAGetHumiditySetPointResponse;
            CheckParameter.ForAsFailure(that);

            // This is the only property, so this line completes the copy.
            HumiditySetPoint = that.HumiditySetPoint;
        }

        public override object Clone()
        {
            TmaHAGetHumiditySetPointResponse that = new TmaHAGetHumiditySetPointResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaHAGetHumiditySetPointResponse()
        {
        }
        #endregion
        #endregion
    }
}
