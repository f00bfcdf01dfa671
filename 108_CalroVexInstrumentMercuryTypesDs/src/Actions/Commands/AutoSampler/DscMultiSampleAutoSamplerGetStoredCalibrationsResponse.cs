/*
 * Holds the reply to the multi-sample stored-calibration request. ReadFromBinary reads the base
 * response fields and then hands the same reader to CalibrationPoints, which consumes its twelve
 * coordinates. CopyFrom and Clone copy the reply, sharing the position object rather than
 * duplicating it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DscMultiSampleAutoSamplerGetStoredCalibrationsResponse : MercuryResponse
    {
        #region Public Properties

        public DscMultiSampleAutoSamplerPositionData CalibrationPoints { get; set; }

        #endregion Public Properties

        #region Constructor and Related Methods

        public DscMultiSampleAutoSamplerGetStoredCalibrationsResponse() : base()
        {
            // Created up front so ReadFromBinary can fill it in place without a null check.
            CalibrationPoints = new DscMultiSampleAutoSamplerPositionData();

        }

        #endregion Constructor and Related Methods

        #region Public Methods

        #region Serialization Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reads 12 Int32 values, 48 bytes, right after the base fields.
            CalibrationPoints.ReadFromBinary(reader, instrumentVersion);
        }

        #endregion Serialization Methods

        #region Other Public Methods

        public override string ToString()
        {
            return "DscMultiSampleAutoSamplerGetStoredCalibrationsResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DscMultiSampleAutoSamplerGetStoredCalibrationsResponse instance = o as DscMultiSampleAutoSamplerGetStoredCalibrationsResponse;
            CheckParameter.ForAsFailure(instance, null);

            // Assigns the reference, so a clone and its source share one
            // DscMultiSampleAutoSamplerPositionData, and a change through either, along with its
            // PropertyChanged handlers, is seen by both.
            this.CalibrationPoints = instance.CalibrationPoints;           
        }

        public override object Clone()
        {
            DscMultiSampleAutoSamplerGetStoredCalibrationsResponse clone = new DscMultiSampleAutoSamplerGetStoredCalibrationsResponse();

            clone.CopyFrom(this);

            return clone;
        }

        #endregion Other Public Methods

        #endregion Public Methods
    }
}
