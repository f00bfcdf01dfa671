using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    /// <summary>
    /// Reply to the second purge gas query. After the base part the payload is one unsigned 32-bit
    /// gas type.
    /// </summary>
    public class TmaCmdGetGas2TypeResponse : MercuryResponse
    {

        public TmaCmdGetGas2TypeResponse()
        {
        }

        public GasTypeEnum GasType2 { get; set; }
        #region Operations
        /// <summary>
        /// This method sets the properties for this response object from the passed-in
        /// binary reader.  It assumes that the reader is currently pointing at the 
        /// first "payload" byte for this response.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // There is no range check, so numbers outside GasTypeEnum survive as unnamed values.
            GasType2 = (GasTypeEnum)reader.ReadUInt32();
        }
        
        /// <summary>
        /// Returns the string for this response object.
        /// </summary>
        public override string ToString()
        {
            // The label is the same text as the first gas response, so only the value tells the
            // two apart.
            return String.Format("Gas Type Response: GasType: {0}", GasType2);
        }
        #endregion

        #region IMergable interface
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdGetGas2TypeResponse that = o as TmaCmdGetGas2TypeResponse;
            CheckParameter.ForAsFailure(that);
            GasType2 = that.GasType2;
        }

        public override object Clone()
        {
            TmaCmdGetGas2TypeResponse temp = new TmaCmdGetGas2TypeResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
