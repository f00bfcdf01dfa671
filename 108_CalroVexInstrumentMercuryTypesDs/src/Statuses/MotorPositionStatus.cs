using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for motor position status
    /// </summary>
    public class MotorPositionStatus : ICloneable, IDeepCopyableFrom
    {
        #region Public Properties

        /// <summary>
        /// MotorSelection
        /// </summary>
        public MotorSelection Motor { get; private set; }

        /// <summary>
        /// current position
        /// </summary>
        public int CurrentPosition { get; set; }

        /// <summary>
        /// target position
        /// </summary>
        public int TargetPosition { get; set; }

        /// <summary>
        /// velocity at time of insturction
        /// </summary>
        public int InitialVelocity { get; set; }

        /// <summary>
        /// velocity when reaching target, typically 0
        /// </summary>
        public int FinalVelocity { get; set; }

        /// <summary>
        /// acceleration
        /// </summary>
        public int Acceleration { get; set; }

        /// <summary>
        /// running velocity, should match upsdate factor
        /// </summary>
        public int CurrentVelocity { get; set; }

        /// <summary>
        /// home sensor 1 is home
        /// </summary>
        public int HomeSensor { get; set; }

        /// <summary>
        /// home position
        /// </summary>
        public int HomePosition { get; set; }

        /// <summary>
        /// direction A
        /// </summary>
        public int DirectionA { get; set; }

        /// <summary>
        /// direction B
        /// </summary>
        public int DirectionB { get; set; }

        /// <summary>
        /// motor number
        /// </summary>
        public int MotorNumber { get; set; }

        /// <summary>
        /// description from manual "(Update Interval [count] * Update Interval [ms]) = speed interval"
        /// </summary>
        public int UpdateFactor { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="motor">motor selection</param>
        /// <param name="reader">stream adapter</param>
        public MotorPositionStatus(MotorSelection motor, BinaryReader reader)
        {
            // The constructor reads exactly 14 Int32 values, 56 bytes, in wire order; the reads
            // must stay in this order and count or every later field and the next record shift.
            Motor = motor;
            CurrentPosition = reader.ReadInt32();
            TargetPosition = reader.ReadInt32();
            InitialVelocity = reader.ReadInt32();
            FinalVelocity = reader.ReadInt32();
            Acceleration = reader.ReadInt32();
            CurrentVelocity = reader.ReadInt32();
            // This slot between CurrentVelocity and HomeSensor is consumed but kept nowhere, so it
            // must still be read to stay aligned.
            reader.ReadInt32(); //unused padding
            HomeSensor = reader.ReadInt32();
            HomePosition = reader.ReadInt32();
            DirectionA = reader.ReadInt32();
            DirectionB = reader.ReadInt32();
            MotorNumber = reader.ReadInt32();
            UpdateFactor = reader.ReadInt32();
            // The trailing slot brings the record to 14 words; dropping this read leaves 4 bytes
            // for the next reader.
            reader.ReadInt32(); //unused padding            
        }

        /// <summary>
        /// apparently we need a default constructor for Clone to work
        /// </summary>
        public MotorPositionStatus()
        {

        }

        #endregion Constructors

        #region IDeepCopyable Methods

        /// <summary>
        /// deep copy from another MotorPositionStatus
        /// </summary>
        /// <param name="o">object to copy from</param>
        public void CopyFrom(object o)
        {
            // A null or non-MotorPositionStatus argument makes obj null, and the next line then
            // throws NullReferenceException; there is no guard here as in the other statuses.
            MotorPositionStatus obj = o as MotorPositionStatus;
            Motor = obj.Motor;
            CurrentPosition = obj.CurrentPosition;
            TargetPosition = obj.TargetPosition;
            InitialVelocity = obj.InitialVelocity;
            FinalVelocity = obj.FinalVelocity;
            Acceleration = obj.Acceleration;
            CurrentVelocity = obj.CurrentVelocity;
            HomeSensor = obj.HomeSensor;
            HomePosition = obj.HomePosition;
            DirectionA = obj.DirectionA;
            DirectionB = obj.DirectionB;
            MotorNumber = obj.MotorNumber;
            UpdateFactor = obj.UpdateFactor;
        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods

        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public object Clone()
        {
            // Clone relies on the parameterless constructor, since the reading constructor needs a
            // stream; Motor is copied through CopyFrom even though its setter is private.
            MotorPositionStatus iStatus = new MotorPositionStatus();
            iStatus.CopyFrom(this);
            return iStatus;
        }

        #endregion ICloneable Methods
    }
}
