using System;
using System.Runtime.InteropServices;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using ControlIds = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// A class to manage the Ares Motor
    /// </summary>
    public class MotorControlBase : InstrControlBase, IMotorControl
    {
        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instr"></param>
        public MotorControlBase(IInstrument instr)
            : base(instr, MotorBucketGuid)
        {
        }
        #endregion Construction/Destruction

        #region Overrides

        /// <summary>
        /// Seeds the command scalars with starting values once the base scalars are set up, so each
        /// command property reads a defined number before anything writes it.
        /// </summary>
        protected override void initScalars()
        {
            // The base scalars must be set up before the command buckets are added.
            base.initScalars();
        
            // Set command defaults
            //
            AddBucket(TartScalarIds.CntrlMotorFreqCmdG, 1.0);
            // The starting magnitude is 0.1 and the starting steady rate is 0.01, while torque,
            // strain and strain rate all start at zero.
            AddBucket(TartScalarIds.CntrlMotorMagCmdG, 0.1);   
            AddBucket(TartScalarIds.CntrlMotorStdyRateCmdG, 0.01);   
            AddBucket(TartScalarIds.CntrlMotorStdyTorqCmdG, 0.0);
            AddBucket(TartScalarIds.CntrlMotorStrainCmdG, 0.0);   
            AddBucket(TartScalarIds.CntrlMotorStrainRateCmdG, 0.0);   
          }
     
        #endregion Overrides

        #region Public Properties
        /// <summary>
        /// A plain flag held in memory; unlike the other properties it is not stored in the bucket.
        /// </summary>
        public bool ManualFlag { get; set; }

        /// <summary>
        /// Gets/sets command operation status
        /// </summary>
        public MotorControlCmd MotorCmdStatus
        {
            get
            {
                // The bucket keeps the command as an int, so any stored int converts to the enum,
                // including values outside its defined members.
                return (MotorControlCmd)(this.Bucket[TartScalarIds.MotorControlCmd].GetInt());
            }
            set
            {
                this.Bucket[TartScalarIds.MotorControlCmd].SetValue((int)value);
            }
        }

        /// <summary>
        /// Gets Motor operational mode, Motor_Mode_Osc, etc.
        /// </summary>
        public int MotorOp
        {
            get
            {
                // Returns the raw mode number, not an enum, so callers compare it against the
                // control's Op_Mode values themselves.
                return (this.Bucket[CntrlMotorOpG].GetInt());
            }
        }

        /// <summary>
        /// Gets current position in radians multiplied by 2 pi
        /// </summary>
        public double CurrPos
        {
            get
            {
                double ptheta = (this.Bucket[TartScalarIds.CntrlMotorCurrPosG].GetDouble());
                // Raw readings below zero are moved up by one full turn of 2*pi, so -0.5 comes
                // back as about 5.783. Only a single turn is added, so a reading below -2*pi stays
                // negative.
                return ptheta >= 0 ? ptheta : ptheta + 2 * Math.PI;
            }
        }

        /// <summary>
        /// Gets current raw displacement
        /// </summary>
        public double CurrRawDisplacement
        {
            get
            {
                // Passed through unchanged; no wrap into 0 to 2*pi is applied here, unlike
                // CurrPos.
                double rawDisp = (this.Bucket[CntrlMotorRawDispG].GetDouble());
                return rawDisp;
            }
        }

        /// <summary>
        /// Gets current displacement; which is raw displacement plus displacement offset.
        /// </summary>
        public double CurrDisplacement
        {
            get
            {
                // The control supplies this value with the offset already added, so it is not
                // added again here.
                double currDisp = (this.Bucket[CntrlMotorCurrDispG].GetDouble());
                return currDisp;
            }
        }

        /// <summary>
        /// Gets current Frequency, in Hertz
        /// </summary>
        public double CurrFreq
        {
            get
            {
                return (this.Bucket[cntrlMotorCurrFreqG].GetDouble());
            }
        }

        /// <summary>
        /// Gets current Magnitude
        /// </summary>
        public double CurrMag
        {
            get
            {
                return (this.Bucket[cntrlMotorCurrMagG].GetDouble());
            }
        }

        /// <summary>
        /// Gets current Velocity
        /// </summary>
        public double CurrVel
        {
            get
            {
                return (this.Bucket[CntrlMotorCurrVelG].GetDouble());
            }
        }

        /// <summary>
        /// Gets/sets Position command
        /// </summary>
        public double PosCmd
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorPosCmdG].GetDouble());
            }
            set
            {
                // Numeric commands go through SetNumericValue, while the power flag and
                // MotorCmdStatus use SetValue.
                this.Bucket[TartScalarIds.CntrlMotorPosCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets Frequency command, in Hertz
        /// </summary>
        public double FreqCmd
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorFreqCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorFreqCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets Magnitude command
        /// </summary>
        public double MagCmd
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorMagCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorMagCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets Strain command
        /// </summary>
        public double StrainCmd
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorStrainCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorStrainCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets Strain rate command
        /// </summary>
        public double StrainRateCmd
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorStrainRateCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorStrainRateCmdG].SetNumericValue(value);
            }
        }
        
        /// <summary>
        /// Gets/sets Velocity command
        /// </summary>
        public double VelCmd
        {
            get
            {
                // The velocity command is stored under the steady rate scalar, so VelCmd and the
                // steady rate default of 0.01 share one bucket entry.
                return (this.Bucket[TartScalarIds.CntrlMotorStdyRateCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorStdyRateCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets Torque command
        /// </summary>
        public double TqCmd
        {
            get
            {
                // The torque command is stored under the steady torque scalar.
                return (this.Bucket[TartScalarIds.CntrlMotorStdyTorqCmdG].GetDouble());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorStdyTorqCmdG].SetNumericValue(value);
            }
        }

        /// <summary>
        /// Gets/sets motor power
        /// </summary>
        public bool MotorPower
        {
            get
            {
                return (this.Bucket[TartScalarIds.CntrlMotorPowerG].GetBool());
            }
            set
            {
                this.Bucket[TartScalarIds.CntrlMotorPowerG].SetValue(value);
            }
        }

        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// The base motor accepts no commands and always returns false; derived controls override
        /// this to act.
        /// </summary>
        public virtual bool DoCmd(MotorControlCmd cmd)
        {
            return (false);
        }

        /// <summary>
        /// Always false here, so the base class reports every command as unavailable.
        /// </summary>
        public virtual bool CanDoCmd(MotorControlCmd cmd)
        {
            return false;
        }

        /// <summary>
        /// Converts geometry type to motor center and sends command
        /// </summary>
        public virtual bool PushGeometry(out double ks, out double kt)
        {
            // Out values are zeroed and false is returned, so callers must not use ks and kt
            // unless the call returns true.
            ks = 0;
            kt = 0;
            return (false);
        }

        #endregion Public Methods

        #region Public Fields and Constants

        /// <summary>
        /// ScalarBucket Guid of MotorBucket
        /// </summary>
        public static Guid MotorBucketGuid = new Guid("F471E73E-C973-43ca-BDE1-904BC808AC9D"); 

        /// <summary>
        /// Operational mode (see control Op_Mode_* definitions)
        /// </summary>
        public static Guid CntrlMotorOpG = TartScalar.toGuid(ControlIds.CntrlMotorOpG);

        /// <summary>
        /// Current velocity
        /// </summary>
        public static Guid CntrlMotorCurrVelG = TartScalar.toGuid(ControlIds.CntrlMotorCurrVelG);

        /// <summary>
        /// Current physical position
        /// </summary>
        public static Guid CntrlMotorRawDispG = TartScalar.toGuid(ControlIds.CntrlMotorRawDispG);

        /// <summary>
        /// Current displacement offset
        /// </summary>
        public static Guid CntrlMotorDispOffsetG = TartScalar.toGuid(ControlIds.CntrlMotorDispOffsetG);

        /// <summary>
        /// Current displacement; includes displacement offset; Rad*2pi.
        /// </summary>
        public static Guid CntrlMotorCurrDispG = TartScalar.toGuid(ControlIds.CntrlMotorCurrDispG);

        /// <summary>
        /// Last frequeny point
        /// </summary>
        private static readonly Guid cntrlMotorCurrFreqG = TartScalar.toGuid(ControlIds.CntrlMotorCurrFreqG);
        
        /// <summary>
        /// Last magnitude point
        /// </summary>
        private static readonly Guid cntrlMotorCurrMagG = TartScalar.toGuid(ControlIds.CntrlMotorCurrMagG);
        
        #endregion Public Fields and Constants

    }
}
