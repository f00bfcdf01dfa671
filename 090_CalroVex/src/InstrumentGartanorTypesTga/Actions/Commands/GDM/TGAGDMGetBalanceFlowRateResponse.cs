/*
 * Reply holding one value, a balance flow rate, read as a single 4-byte float.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{

    public class TGAGDMGetBalanceFlowRateResponse : MercuryResponse
    {
        public float FlowRate { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // These four bytes are the entire payload this class reads.
            FlowRate = reader.ReadSingle();
        }

        #region Base Overrides

        // ReSharper disable once InconsistentNaming
        public override string ToString()
        {
            // Concatenating a float uses the current culture, so the decimal separator may be a
            // comma.
            return "Balance Response FlowRate = " + FlowRate;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as TGAGDMGetBalanceFlowRateResponse);
            var source = o as TGAGDMGetBalanceFlowRateResponse;
            // Copying FlowRate here is what lets Clone keep the rate.
            FlowRate = source.FlowRate;
        }

        public override object Clone()
        {
            var clone = new TGAGDMGetBalanceFlowRateResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }
}
