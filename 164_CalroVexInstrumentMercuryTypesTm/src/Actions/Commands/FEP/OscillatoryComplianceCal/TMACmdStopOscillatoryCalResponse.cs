/*
 * Represents the reply to the stop-oscillatory-calibration command. It holds no data, and both its
 * reading and its text form are empty.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{


    public class TMACmdStopOscillatoryCalResponse : MercuryResponse
    {
        /// <summary>
        /// Consumes no bytes, so the reader's position stays where it was on entry.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
           
        }

        public override string ToString()
        {
            // The builder receives nothing, so ToString always returns an empty string.
            StringBuilder myStringBuilder = new StringBuilder();

            return myStringBuilder.ToString();
        }

        public override void CopyFrom(object o)
        {
            
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as TMACmdStopOscillatoryCalResponse;
            CheckParameter.ForAsFailure(other);
           
        }

        public override object Clone()
        {
            var oTMACmdStopOscillatoryCalResponse = new TMACmdStopOscillatoryCalResponse();
            oTMACmdStopOscillatoryCalResponse.CopyFrom(this);
            return oTMACmdStopOscillatoryCalResponse;
        }
    }
}
