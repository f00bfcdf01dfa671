using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Reply to the furnace position query. After the base part the payload is one unsigned 32-bit
    /// FurnaceDownStateEnum value.
    /// </summary>
    public class TmaCmdGetFurnacePositionStateResponse : MercuryResponse
    {
        #region Construction
        public TmaCmdGetFurnacePositionStateResponse()
        {
        }
        #endregion
        public FurnaceDownStateEnum FurnaceDown { get; set; }
        #region Operations
        /// <summary>
        /// This method sets the properties for this response object from the passed-in
        /// binary reader.  It assumes that the reader is currently pointing at the 
        /// first "payload" byte for this response.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The cast has no range check, so an unlisted number is kept as an unnamed enum value.
            FurnaceDown = (FurnaceDownStateEnum) reader.ReadUInt32();
        }
        /// <summary>
        /// Returns the string for this response object.
        /// </summary>
        public override string ToString()
        {
            // The text does not include FurnaceDown. Read the property to get the state.
            return "TmaCmdGetFurnacePositionStateResponse ";
        }
        #endregion
        #region IMergable interface
        /// <summary>
        /// Copies FurnaceDown after the null and type checks.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdGetFurnacePositionStateResponse that = o as TmaCmdGetFurnacePositionStateResponse;
            CheckParameter.ForAsFailure(that);
            FurnaceDown = that.FurnaceDown;
        }

        public override object Clone()
        {
            TmaCmdGetFurnacePositionStateResponse temp = new TmaCmdGetFurnacePositionStateResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
