using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Statuses
{
    /// <summary>
    /// Weight calibration status
    /// </summary>
    public class WeightCalibrationStatus : MercuryStatus
    {
        /// <summary>
        /// Values of State the weight calibration view model tells apart; of our own choosing.
        /// </summary>
        public static class EnumeratedState
        {
            public const int Failure = 1;
            public const int Success = 2;
        }

        /// <summary>
        /// Values of FailureReason; of our own choosing, None (0) being no reason given.
        /// </summary>
        public static class EnumeratedFailureReasonType
        {
            public const int None = 0;
            public const int UserStop = 1;
            public const int ModuleError = 2;
            public const int SystemError = 3;
        }

        private int _state;
        private int _failureReason; 

        /// <summary>
        /// The state of the weight calibration.
        /// </summary>
        public int State
        {
            get
            {
                return _state;
            }
        }

        public int FailureReason
        {
            get
            {
                return _failureReason;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WeightCalibrationStatus()
                : base(50503688u, "WeightCalibrationStatus")
        {
        }

        /// <summary>
        /// Called when the instrument gives us data as a binary stream.
        /// We get raw, unencoded data from the instrument in little endian format.
        /// </summary>
        /// <param name="reader">reader</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The first 16 bytes of the payload are skipped; State and FailureReason are read as
            // the two little-endian Int32 values that follow them.
            reader.ReadBytes(16);
            _state = reader.ReadInt32();
            _failureReason = reader.ReadInt32();
        }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            // FailureReason is not part of this text.
            sb.AppendFormat("WeightCalibrationStatus:{0}", _state);
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Copy from.
        /// </summary>
        /// <param name="o">other object</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks below.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o should not be null");
            WeightCalibrationStatus other = o as WeightCalibrationStatus;
            // The type is checked, then _state and _failureReason are copied.
            CheckParameter.ForAsFailure(other, "expected statuscap");
            _state = other._state;
            _failureReason = other._failureReason;

        }

        public override object Clone()
        {
            WeightCalibrationStatus newObject = new WeightCalibrationStatus();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
