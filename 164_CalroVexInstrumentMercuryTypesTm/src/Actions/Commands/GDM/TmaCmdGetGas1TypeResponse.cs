using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    /// <summary>
    /// Reply to the first purge gas query. After the base part the payload is one unsigned 32-bit
    /// gas type.
    /// </summary>
    public class TmaCmdGetGas1TypeResponse : MercuryResponse
    {
        public TmaCmdGetGas1TypeResponse()
        {
        }
        public GasTypeEnum GasType {get; set;}
        #region Operations
        /// <summary>
        /// This method sets the properties for this response object from the passed-in
        /// binary reader.  It assumes that the reader is currently pointing at the 
        /// first "payload" byte for this response.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The cast does no range check, so a number with no named GasTypeEnum member is kept
            // as an unnamed enum value. ToString then shows it as a number.
            GasType = (GasTypeEnum)reader.ReadUInt32();
        }
        
        /// <summary>
        /// Returns the string for this response object.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Gas Type Response: GasType: {0}", GasType);
        }
        #endregion

        #region IMergable interface
        /// <summary>
        /// Copies GasType after the null and type checks.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdGetGas1TypeResponse that = o as TmaCmdGetGas1TypeResponse;
            CheckParameter.ForAsFailure(that);
            GasType = that.GasType;
        }

        public override object Clone()
        {
            TmaCmdGetGas1TypeResponse temp = new TmaCmdGetGas1TypeResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
