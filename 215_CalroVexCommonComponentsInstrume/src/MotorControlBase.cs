using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Base of the ARES G2 motor control: holds the motor command set points and the live motor
    /// values in the motor bucket.
    /// </summary>
    public class MotorControlBase : InstrControlBase, IMotorControl
    {
        public static Guid MotorBucketGuid = new Guid("F471E73E-C973-43ca-BDE1-904BC808AC9D");

        /// <summary>
        /// The motor operation the instrument reports (the TOC 09 command op object).
        /// </summary>
        public static Guid CntrlMotorOpG = TartScalar.toGuid(TartToc009.tcmdop);

        public static Guid CntrlMotorCurrVelG = TartScalarIds.CntrlMotorCurrVelG;

        public static Guid CntrlMotorCurrDispG = TartScalarIds.CntrlMotorCurrDispG;

        /// <summary>
        /// The motor operation of a motor conditioning move (the rate then runs both ways).
        /// </summary>
        public const CalroVex.ISLCode.BaseOp.OpId MOTOR_OPERATION_TYPE_CONDITION_MOTOR = CalroVex.ISLCode.BaseOp.OpId.CondMmeMove;

        /// <summary>
        /// Constructor
        /// </summary>
        public MotorControlBase(IInstrument instr) : base(instr, MotorBucketGuid) { }

        /// <summary>
        /// Adds the command set points with their starting values.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            AddBucket(TartScalarIds.CntrlMotorFreqCmdG, 1.0);
            AddBucket(TartScalarIds.CntrlMotorMagCmdG, 0.1);
            AddBucket(TartScalarIds.CntrlMotorStdyRateCmdG, 0.01);
            AddBucket(TartScalarIds.CntrlMotorStdyTorqCmdG, 0.0);
            AddBucket(TartScalarIds.CntrlMotorStrainCmdG, 0.0);
            AddBucket(TartScalarIds.CntrlMotorStrainRateCmdG, 0.0);
            AddBucket(TartScalarIds.CntrlMotorPosCmdG, 0.0);
        }

        /// <summary>
        /// Held in memory only, not in the bucket.
        /// </summary>
        public bool ManualFlag { get; set; }

        public MotorControlCmd MotorCmdStatus
        {
            get { return (MotorControlCmd)this.Bucket[TartScalarIds.MotorControlCmd].GetInt(); }
            set { this.Bucket[TartScalarIds.MotorControlCmd].SetValue((int)value); }
        }

        public int MotorOp
        {
            get { return this.Bucket[CntrlMotorOpG].GetInt(); }
        }

        /// <summary>
        /// Motor position in radians, wrapped once into 0..2 pi.
        /// </summary>
        public double CurrPos
        {
            get
            {
                double ptheta = this.Bucket[TartScalarIds.CntrlMotorCurrPosG].GetDouble();
                return ptheta >= 0 ? ptheta : ptheta + 2 * Math.PI;
            }
        }

        /// <summary>
        /// Motor position as the instrument reports it, before the zero position is taken off.
        /// </summary>
        public double CurrRawDisplacement
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorCurrPosG].GetDouble(); }
        }

        public double CurrDisplacement
        {
            get { return this.Bucket[CntrlMotorCurrDispG].GetDouble(); }
        }

        public double CurrFreq
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorCurrFreqG].GetDouble(); }
        }

        public double CurrMag
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorCurrMagG].GetDouble(); }
        }

        public double CurrVel
        {
            get { return this.Bucket[CntrlMotorCurrVelG].GetDouble(); }
        }

        public double PosCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorPosCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorPosCmdG].SetNumericValue(value); }
        }

        public double FreqCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorFreqCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorFreqCmdG].SetNumericValue(value); }
        }

        public double MagCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorMagCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorMagCmdG].SetNumericValue(value); }
        }

        public double StrainCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorStrainCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorStrainCmdG].SetNumericValue(value); }
        }

        public double StrainRateCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorStrainRateCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorStrainRateCmdG].SetNumericValue(value); }
        }

        /// <summary>
        /// Stored under the steady rate set point.
        /// </summary>
        public double VelCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorStdyRateCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorStdyRateCmdG].SetNumericValue(value); }
        }

        /// <summary>
        /// Stored under the steady torque set point.
        /// </summary>
        public double TqCmd
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorStdyTorqCmdG].GetDouble(); }
            set { this.Bucket[TartScalarIds.CntrlMotorStdyTorqCmdG].SetNumericValue(value); }
        }

        public bool MotorPower
        {
            get { return this.Bucket[TartScalarIds.CntrlMotorPowerG].GetBool(); }
            set { this.Bucket[TartScalarIds.CntrlMotorPowerG].SetValue(value); }
        }

        public virtual bool DoCmd(MotorControlCmd cmd)
        {
            return false;
        }

        public virtual bool CanDoCmd(MotorControlCmd cmd)
        {
            return false;
        }

        public virtual bool PushGeometry(out double ks, out double kt)
        {
            ks = 0;
            kt = 0;
            return false;
        }
    }
}
