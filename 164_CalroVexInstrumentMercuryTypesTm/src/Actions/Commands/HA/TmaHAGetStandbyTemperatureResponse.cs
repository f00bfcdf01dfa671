/*
 * Parses a reply whose payload after the base part is one single-precision float, stored as
 * StandbyTemp. CopyFrom and Clone copy that value, and ToString prints it on a line ending in a
 * newline.
 */
using System;
using System.IO;
using System.Text;

using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetStandbyTemperatureResponse : MercuryResponse
    {
        #region Properties --------------------------------------------------------

        public float StandbyTemp { get; set; }

        #endregion ----------------------------------------------------------------
        #region Implemented Methods
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads exactly four bytes after the base part; ReadSingle throws EndOfStreamException
            // if the stream ends sooner.
            StandbyTemp = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            // Formats with the current culture, so 25.5 may appear as 25.5 or 25,5.
            msg.AppendFormat("Get StandbyTemp: {0}", StandbyTemp);
            msg.AppendLine();
            return msg.ToString();
        }
        #region IMergable Members
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaHAGetStandbyTemperatureResponse that = o as TmaHAGetStandbyTemperatureResponse;
            CheckParameter.ForAsFailure(that);

            // This single field is the whole state, so the copy is complete here.
            StandbyTemp = that.StandbyTemp;
        }

        public override object Clone()
        {
            TmaHAGetStandbyTemperatureResponse that = new TmaHAGetStandbyTemperatureResponse();
            that.CopyFrom(this);
            return that;
        }

        public TmaHAGetStandbyTemperatureResponse()
        {
        }
        #endregion
        #endregion
    }
}
