/*
 * Holds one value read from an instrument response in PumpEnable. It supports copying that value
 * into another response of the same type.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetMakeupPumpEnableResponse : MercuryResponse
    {
        #region Public properties

        public float PumpEnable { get; set; }

        #endregion // Public properties

        #region IMercuryBinaryReadable

        /// <summary>
        /// Reads exactly four bytes as an IEEE single-precision float and does not call the base
        /// reader. A stream shorter than four bytes makes ReadSingle throw EndOfStreamException.
        /// </summary>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            PumpEnable = reader.ReadSingle();
            return;
        }

        #endregion // IMercuryBinaryReadable

        #region ToString Method

        public override String ToString()
        {
            return "Pump Enable = " + PumpEnable.ToString();
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// After the base copy, the as-cast check rejects a source of any other type before
        /// PumpEnable is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAGetMakeupPumpEnableResponse seg = o as SAGetMakeupPumpEnableResponse;
            CheckParameter.ForAsFailure(seg);

            this.PumpEnable = seg.PumpEnable;
        }

        public override object Clone()
        {
            SAGetMakeupPumpEnableResponse clone = new SAGetMakeupPumpEnableResponse();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
