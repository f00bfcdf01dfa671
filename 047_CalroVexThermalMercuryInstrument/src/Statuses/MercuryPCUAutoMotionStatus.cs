/*
 * Decodes one motion status message for the pan-handling mechanism. It holds the motion state,
 * five home and furnace sensor states, the loader option, punch availability, and the punch sensor
 * voltage and force. ReadFromBinary is the only place outside CopyFrom that sets these values,
 * reading them in a fixed order from the stream without calling the base. ToString prints every
 * field on one line, and Clone builds a new instance that CopyFrom fills after the base copy.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryPCUAutoMotionStatus : MercuryStatus
    {
        /// <summary>
        /// Setters are private, so values change only through ReadFromBinary and CopyFrom.
        /// </summary>
        public MovingStatuses MotionState { get; private set; }
        public SensorStates FurnaceOpenSensor { get; private set; }
        public SensorStates FurnaceCloseSensor { get; private set; }
        public SensorStates ExtendHomeSensor { get; private set; }
        public SensorStates RotateHomeSensor { get; private set; }
        public SensorStates PunchHomeSensor { get; private set; }
        public TGAAutoSamplerOption LoaderType { get; private set; }
        public bool PanPunchAvailable { get; private set; }
        public float PunchSensorVoltage { get; private set; }
        public float PunchSensorForce { get; private set; }

        /// <summary>
        /// The base receives the numeric status identifier and the class name.
        /// </summary>
        public MercuryPCUAutoMotionStatus() : base(50475014u, 
            nameof(MercuryPCUAutoMotionStatus))
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Ten 4-byte values, 40 bytes in all, in this fixed order. ReadInt32 and ReadUInt32
            // both advance 4 bytes, so mixing them does not shift later fields.
            MotionState = (MovingStatuses)reader.ReadInt32();
            FurnaceOpenSensor = (SensorStates)reader.ReadInt32();
            FurnaceCloseSensor = (SensorStates)reader.ReadUInt32();
            ExtendHomeSensor = (SensorStates)reader.ReadUInt32();
            RotateHomeSensor = (SensorStates)reader.ReadInt32();
            PunchHomeSensor = (SensorStates)reader.ReadUInt32();
            LoaderType = (TGAAutoSamplerOption) reader.ReadUInt32();
            // Only exactly 1 gives true; 0, 2 or -1 all give false.
            PanPunchAvailable = reader.ReadInt32() == 1;
            PunchSensorVoltage = reader.ReadSingle();
            PunchSensorForce = reader.ReadSingle();
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // All ten values appear on one line in read order, followed by a newline.
            stringBuilder.AppendFormat("MotionState:{0} " +
                                       "FurnaceOpenSensor:{1} " +
                                       "FurnaceCloseSensor:{2} " +
                                       "ExtendHomeSensor:{3} " +
                                       "RotateHomeSensor:{4} " +
                                       "PunchHomeSensor:{5} " +
                                       "LoaderType:{6} " +
                                       "PanPunchAvailable:{7} " +
                                       "PunchSensorVoltage:{8} " +
                                       "PunchSensorForce:{9}",
                                       MotionState,
                                       FurnaceOpenSensor,
                                       FurnaceCloseSensor,
                                       ExtendHomeSensor,
                                       RotateHomeSensor,
                                       PunchHomeSensor,
                                       LoaderType,
                                       PanPunchAvailable,
                                       PunchSensorVoltage,
                                       PunchSensorForce);
            stringBuilder.AppendLine();

            return stringBuilder.ToString();

        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // The base copy has run first. The as cast below returns null for another type, which
            // ForAsFailure checks.
            CheckParameter.ForNull(o, nameof(o));

            MercuryPCUAutoMotionStatus status = o as MercuryPCUAutoMotionStatus;
            CheckParameter.ForAsFailure(status, nameof(o));

            // Each of the ten properties read in ReadFromBinary is copied here. A new property
            // needs a line in both methods.
            MotionState = status.MotionState;
            FurnaceOpenSensor = status.FurnaceOpenSensor;
            FurnaceCloseSensor = status.FurnaceCloseSensor;
            ExtendHomeSensor = status.ExtendHomeSensor;
            RotateHomeSensor = status.RotateHomeSensor;
            PunchHomeSensor = status.PunchHomeSensor;
            LoaderType = status.LoaderType;
            PanPunchAvailable = status.PanPunchAvailable;
            PunchSensorVoltage = status.PunchSensorVoltage;
            PunchSensorForce = status.PunchSensorForce;

        }

        public override object Clone()
        {
            // The new instance gets its identifier from the constructor and its values from
            // CopyFrom.
            MercuryPCUAutoMotionStatus pcuMotionStatus = new MercuryPCUAutoMotionStatus();
            pcuMotionStatus.CopyFrom(this);
            return pcuMotionStatus;
        }
    }
}
