using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Reply to the furnace open command. It carries nothing beyond the base part.
    /// </summary>
    public class TmaCmdFurnaceOpenResponse : MercuryResponse
    {
        #region Construction
        public TmaCmdFurnaceOpenResponse()
        {
        }
        #endregion

        #region Operations
        /// <summary>
        /// This method sets the properties for this response object from the passed-in
        /// binary reader.  It assumes that the reader is currently pointing at the 
        /// first "payload" byte for this response.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            // Reads only the base part.
            base.ReadFromBinary(reader, instrumentVersion);
        }
        /// <summary>
        /// Returns the string for this response object.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdFurnaceOpenResponse ";
        }
        #endregion

        #region IMergable interface
        /// <summary>
        /// There are no fields to copy. Only the null and type checks run.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as TmaCmdFurnaceOpenResponse);
        }

        public override object Clone()
        {
            TmaCmdFurnaceOpenResponse temp = new TmaCmdFurnaceOpenResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
