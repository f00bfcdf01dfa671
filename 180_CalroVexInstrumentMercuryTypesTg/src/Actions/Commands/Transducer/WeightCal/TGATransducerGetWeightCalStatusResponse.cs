/*
 * Decodes the weight calibration status reply into four enum values: calibration mode, point,
 * weight range and state. ReadFromBinary reads them in a fixed order from four unsigned 32-bit
 * words, and ToString formats them on one line. CopyFrom and Clone copy base state and then all
 * four values.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;
    using System;
    using System.Text;
    using Thermal.Mercury.InstrumentSupport;
    using Thermal.Mercury.InstrumentMercuryTypes.Statuses;

    #endregion

    public class TGATransducerGetWeightCalStatusResponse : MercuryResponse
    {
        #region Public Properties

        public WeightCalibrationModes CalibrationType { get; set; }

        public WeightCalibrationPoint CalibrationPoint { get; set; }

        /// <summary>
        /// This property uses the WeightCalibrationPoint enum, the same type as CalibrationPoint,
        /// and is filled from the third word of the reply.
        /// </summary>
        public WeightCalibrationPoint CalibrationWeightRange { get; set; }

        public WeightCalibrationStates CalibrationState { get; set; }
        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The read order is fixed: mode, point, weight range, then state, 16 bytes in all. The
            // enum casts accept any number, and ReadUInt32 throws EndOfStreamException if the
            // reply is short.
            CalibrationType = (WeightCalibrationModes)reader.ReadUInt32();
            CalibrationPoint = (WeightCalibrationPoint)reader.ReadUInt32();
            CalibrationWeightRange = (WeightCalibrationPoint)reader.ReadUInt32();
            CalibrationState = (WeightCalibrationStates)reader.ReadUInt32();
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.AppendFormat("Get Weight Cal Status: "+
                "Cal Type:{0}, Cal Point {1}, Cal Weight Range {2}, Cal State:{3}",
                CalibrationType, 
                CalibrationPoint, 
                CalibrationWeightRange, 
                CalibrationState);
            // AppendLine adds Environment.NewLine, so this string ends in a line break, unlike the
            // other ToString results in these types.
            builder.AppendLine();

            return builder.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGATransducerGetWeightCalStatusResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            CalibrationType = objectPassed.CalibrationType;
            CalibrationPoint = objectPassed.CalibrationPoint;
            CalibrationWeightRange = objectPassed.CalibrationWeightRange;
            CalibrationState = objectPassed.CalibrationState;
        }

        public override object Clone()
        {
            var clone = new TGATransducerGetWeightCalStatusResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
