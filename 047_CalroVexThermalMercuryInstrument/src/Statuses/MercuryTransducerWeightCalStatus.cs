/*
 * Holds the weight calibration progress reported by the instrument: the calibration mode, the
 * current point, the weight range and the state. ReadFromBinary decodes four 4-byte values in
 * order. CopyFrom and Clone duplicate them, and ToString reports three of them.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryTransducerWeightCalStatus : MercuryStatus
    {
        public WeightCalibrationModes CalibrationType { get; private set; }
        public WeightCalibrationPoint CalibrationPoint { get; private set; }
        /// <summary>
        /// Uses the same WeightCalibrationPoint enum as CalibrationPoint, but is read from its own
        /// slot, third in the stream.
        /// </summary>
        public WeightCalibrationPoint CalibrationWeightRange { get; private set; }
        public WeightCalibrationStates CalibrationState { get; private set; }


        public MercuryTransducerWeightCalStatus() : base(50466822u, "MercuryTransducerWeightCalStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Four values of 4 bytes each, read from the current position without calling
            // base.ReadFromBinary.
            CalibrationType = (WeightCalibrationModes)reader.ReadInt32();
            CalibrationPoint = (WeightCalibrationPoint)reader.ReadInt32();
            CalibrationWeightRange = (WeightCalibrationPoint)reader.ReadInt32();
            CalibrationState = (WeightCalibrationStates)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // CalibrationWeightRange is not part of this text; only the type, point and state are
            // printed.
            sb.AppendFormat("Weight Cal Status: Cal Type:{0},  Cal Point {1}, Cal State:{2}", CalibrationType, CalibrationPoint, CalibrationState);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, nameof(o));
            MercuryTransducerWeightCalStatus status = o as MercuryTransducerWeightCalStatus;
            CheckParameter.ForAsFailure(status, nameof(o));

            CalibrationType = status.CalibrationType;
            CalibrationPoint = status.CalibrationPoint;
            CalibrationWeightRange = status.CalibrationWeightRange;
            CalibrationState = status.CalibrationState;
        }

        public override object Clone()
        {
            // The constructor sets the identifier and name, and CopyFrom then copies all four
            // values.
            MercuryTransducerWeightCalStatus newStatus = new MercuryTransducerWeightCalStatus();
            newStatus.CopyFrom(this);
            return newStatus;
        }
    }
}
