/*
 * Holds one 32-bit value read from an instrument response in StopOnError. It supports copying that
 * value into another response of the same type.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetStopOnSauratorFluidResponse : MercuryResponse
    {
        #region Public properties

        public UInt32 StopOnError { get; set; }

        #endregion // Public properties

        #region IMercuryBinaryReadable

        /// <summary>
        /// Consumes exactly four bytes as a little-endian unsigned integer and does not call the
        /// base reader. A stream shorter than four bytes throws EndOfStreamException.
        /// </summary>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            StopOnError = reader.ReadUInt32();
            return;
        }

        #endregion // IMercuryBinaryReadable

        #region ToString Method

        public override String ToString()
        {
            return "Stop on Error = " + StopOnError.ToString();
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// After the base copy, the as-cast check rejects a source of any other type before
        /// StopOnError is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAGetStopOnSauratorFluidResponse seg = o as SAGetStopOnSauratorFluidResponse;
            CheckParameter.ForAsFailure(seg);

            this.StopOnError = seg.StopOnError;
        }

        public override object Clone()
        {
            SAGetStopOnSauratorFluidResponse clone = new SAGetStopOnSauratorFluidResponse();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
